/*
 * Drives the planet-selection menu, where swipes or arrow buttons move between planets and several
 * widgets animate in step. WorldSelectUI owns the input and GameManager.selectedPlanet. On a move
 * it deactivates itself, plays Leave on the planet sprite and label, shifts the SelectBar dots and
 * the background, and updates the selected planet. When the outgoing planet finishes, PlanetSprite
 * swaps its texture, calls onPlanetHided to restore the arrows and lock state, and plays the
 * incoming planet. That second finish reactivates the UI. LockBar covers a locked planet, and
 * whether it is active decides if the select button can be used.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Overlay for a locked planet. WorldSelectUI reads gameObject.activeSelf as "the lock is showing",
/// so deactivating it is part of unlocking.
/// </summary>
public class LockBar : MonoBehaviour {
    private TransitionWidget _transition;

    private void Awake() {
        _transition = GetComponent< TransitionWidget >();
    }

    /// <summary>
    /// Rewinds first, then hides, so a later show starts from the beginning.
    /// </summary>
    public void resetToBeginning() {
        _transition.ResetToBeginning();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Activates before jumping, so the widget is visible in its end pose at once.
    /// </summary>
    public void setToEnd() {
        gameObject.SetActive(true);
        _transition.SetToEnd();
    }

    public void show() {
        gameObject.SetActive(true);
        _transition.ComeIn();
    }

    /// <summary>
    /// The object stays active until onFinish sees the Leave end.
    /// </summary>
    public void hide() {
        _transition.Leave();
    }

    /// <summary>
    /// A finish with IsPlayed false is taken as the end of hide's Leave, and only then is the
    /// object turned off.
    /// </summary>
    public void onFinish() {
        if ( !_transition.IsPlayed ) {
            gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// Planet name and completion line. They are swapped by leaving, refreshing at the end of the
/// Leave, and coming back in.
/// </summary>
public class PlanetLabel : MonoBehaviour {
    public UILabel planetName;
    public UILabel bestScore;

    /// <summary>
    /// Set only by changeName, so a plain hide does not trigger a refresh when its Leave finishes.
    /// </summary>
    private bool _changing;
    /// <summary>
    /// The translated template is cached once in Awake, so a later language change does not reach
    /// it.
    /// </summary>
    private string _completed;

    private TransitionWidget _transition;

    private void Awake() {
        _transition = GetComponent< TransitionWidget >();
		_completed = TextManager.translate["res_completed"];
    }

    public void setToEnd() {
        _transition.SetToEnd();
    }

    public void setToStart() {
        _transition.ResetToBeginning();
    }

    public void refreshLabels() {
        planetName.text = TextManager.translate[WorldSelectUI.Instance.planetsNames[GameManager.selectedPlanet - 1]];
        // The planet's percent completion, with one decimal, replaces {0} in the template. For
        // example, 42.5 becomes "42.5%", and the whole line is wrapped as "- … -".
        bestScore.text = "- "+(_completed.Replace("{0}", PrefManager.getPercentCompletion(GameManager.selectedPlanet - 1).ToString("F1") + "%")) +" -";
    }

    public void show() {
        _changing = false;
        _transition.ComeIn();
    }

    public void hide() {
        _changing = false;
        _transition.Leave();
    }

    public void changeName() {
        _changing = true;
        _transition.Leave();
    }

    /// <summary>
    /// Both this and PlanetSprite.onFinish read GameManager.selectedPlanet, which nextPlanet and
    /// previousPlanet have already changed.
    /// </summary>
    public void onFinish() {
        if (_changing && !_transition.IsPlayed) {
            refreshLabels();
            show();
        }
    }
}

/// <summary>
/// Planet picture that slides out and back in when the planet changes. Its finish callback moves
/// the sequence forward.
/// </summary>
public class PlanetSprite : MenuButton {
    /// <summary>
    /// The sprite's own planet number moves by _dir at each swap, separately from
    /// GameManager.selectedPlanet. It starts at 1, so a first setPlanet(1) loads nothing and keeps
    /// the texture already on the component.
    /// </summary>
    private int _current = 1;
    /// <summary>
    /// Direction of the last hide, either 1 or -1. It stays 0 until the first hide, so show() does
    /// nothing before then.
    /// </summary>
    private int _dir;

    private UITexture _texture;

    /// <summary>
    /// Fills the fields inherited from MenuButton without calling the base Awake, then starts fully
    /// in place.
    /// </summary>
    public override void Awake() {
        _texture = GetComponent< UITexture >();
        _collider = GetComponent< BoxCollider2D >();
        _position = GetComponent< TweenPosition >();
        _transition = GetComponent< TransitionWidget >();
        _transition.SetToEnd();
    }

    /// <summary>
    /// Left empty so the base class's enable handling does not run for the planet.
    /// </summary>
    public override void OnEnable() { }

    public void setPlanet( int world ) {
        if ( world == _current ) { return; }
        _current = world;
        // The texture path uses two digits, so world 3 loads "Textures/Planets/Level_03".
        _texture.mainTexture = (Texture2D)Resources.Load("Textures/Planets/Level_"+_current.ToString("D2"));
    }

    public override void show() {
        show(_dir);
    }

    /// <summary>
    /// The slide side comes from the stored _dir, not from this argument. The argument only blocks
    /// a zero call.
    /// </summary>
    public void show( int dir ) {
        if ( dir == 0 ) { return; }
        Vector3 v = _position.from;
        v.x = Mathf.Abs(v.x) * _dir;
        _position.from = v;
        _transition.ComeIn();
    }

    /// <summary>
    /// The tween's start is mirrored to the side opposite dir before Leave. With from.x at 300,
    /// hide(1) sets -300, and the following show sets +300.
    /// </summary>
    public void hide( int dir ) {
        if ( dir == 0 ) { return; }
        _dir = dir;
        Vector3 v = _position.from;
        v.x = -Mathf.Abs(v.x) * _dir;
        _position.from = v;
        _transition.Leave();
    }

    /// <summary>
    /// IsPlayed true means the incoming planet has finished, so input comes back. Otherwise the
    /// outgoing planet has just left, so the texture advances, arrows and lock are updated, and the
    /// new planet plays in.
    /// </summary>
    public override void onFinish() {
        if ( _transition.IsPlayed ) {
            WorldSelectUI.Instance.activate();
        } else {
            setPlanet(_current + _dir);
            WorldSelectUI.Instance.onPlanetHided(_dir);
            show();
        }
    }
}

/// <summary>
/// Row of one dot per world, highlighting the selected planet.
/// </summary>
public class SelectBar : MonoBehaviour {
    public float pointDistance = 20f;

    [Header("Prefab de Point")]
    public GameObject planetPoint;
	
    /// <summary>
    /// One transition per dot, indexed from 0, while planet ids start at 1.
    /// </summary>
    private List< TransitionWidget > _transitions = new List<TransitionWidget>();

    /// <summary>
    /// Zero-based index of the highlighted dot. changePlanet does no bounds check, so nextPlanet
    /// and previousPlanet check the bounds before calling it.
    /// </summary>
    private int _currentPlanet;
    private Color _color;
    private Vector3 _scale;

    private static SelectBar _instance = null;
    public static SelectBar Instance {  get { return _instance; } }

    private void Awake() {
        _instance = this;
        for ( int i = 0; i<GameManager.MAX_WORLD; i++ ) {
            GameObject point = (GameObject)Instantiate(planetPoint);
            // Dots are spaced around the centre. With distance 20 and i from 0 to 3, x is -30,
            // -10, 10, 30, and the 1.5 offset centres a row of four.
            float x = (i-1.5f) * pointDistance;
            point.transform.parent = this.transform;
            point.transform.localPosition = new Vector3(x, 0, 0);
            point.transform.localScale = Vector3.one;
            TransitionWidget tw = point.GetComponent< TransitionWidget >();
			// Setting a component's name renames its GameObject, giving Planet_Selector00 and
			// onward.
			tw.name = "Planet_Selector"+i.ToString("D2");
            _transitions.Add(tw);
        }
        // The prefab's tween end values give the unselected look, so setPlanet can apply it
        // directly.
        _color = planetPoint.GetComponent<TweenColor>().to;
        _scale = planetPoint.GetComponent<TweenScale>().to;
    }

    /// <summary>
    /// The selected dot is rewound to its beginning, white at scale one. The others are put at
    /// their end, tinted and scaled, so in this bar the beginning means selected.
    /// </summary>
    public void setPlanet( int id ) {
        for ( int i = 0; i<GameManager.MAX_WORLD; i ++ ) {
            if ( i == id - 1 ) {
                _transitions[i].ResetToBeginning();
                _transitions[i].gameObject.transform.localScale = Vector3.one;
                _transitions[i].GetComponent<UISprite>().color = Color.white;
				_currentPlanet=i;
            } else {
                _transitions[i].SetToEnd();
                _transitions[i].gameObject.transform.localScale = _scale;
                _transitions[i].GetComponent<UISprite>().color = _color;
            }
        }
    }

    /// <summary>
    /// The old dot plays ComeIn toward the unselected end, and the new dot plays Leave back toward
    /// the selected beginning.
    /// </summary>
    public void changePlanet( int dir ) {
        _transitions[_currentPlanet].ComeIn();
        _currentPlanet += dir;
        _transitions[_currentPlanet].Leave();
    }
}

/// <summary>
/// Menu stage for choosing a world. It handles swipe and button navigation, unlock checks on
/// opening, and hand-off to LevelSelectUI.
/// </summary>
public class WorldSelectUI : MenuStage {
    [Header("Planètes")]
    public PlanetSprite planets;
    public SelectBar selection;
    public LockBar lockBar;

    [Header("Boutons")]
    public MenuButton buttonSelect;
    public MenuButton buttonBack;
    public MenuButton buttonLeft;
    public MenuButton buttonRight;

    [Header("Labels")]
    public PlanetLabel labels;
	
    [Header("Noms des Planètes (non Traduis)")]
    public string[] planetsNames;

    /// <summary>
    /// True while the current press has not moved more than deadZone sideways from where it began.
    /// </summary>
    private bool _inDeadZone = true;

    private TransitionWidget _menuTransition;

    /// <summary>
    /// These fields hold the state of one press, from press to release. _maySwipe turns false if
    /// the finger comes back near the start, and _swipeTime marks when the press left the dead
    /// zone.
    /// </summary>
    private bool _mouseDown;
    private bool _swiping;
    private bool _maySwipe;
    private float _swipeTime;
    private Vector2 _touchStart;
    private Vector2 _touchOld;

    [Header("Paramètres de Swipe")]
    public float deadZone = 5;
    /// <summary>
    /// If the sideways distance drops back below this after leaving the dead zone, the press can no
    /// longer swipe.
    /// </summary>
    public float cancelMove = 2;
    /// <summary>
    /// The longest time, in seconds, from leaving the dead zone to release that still counts as a
    /// swipe.
    /// </summary>
    public float maxTimeToSwipe = 1;
    /// <summary>
    /// The sideways distance at release needed for a swipe. With the defaults, a press must pass 5
    /// to start the timer and end at least 24 away within 1 second.
    /// </summary>
    public float minDistToSwipe = 24;
    /// <summary>
    /// Presses are accepted only inside this band of screen height. A press at 10% of the height is
    /// ignored.
    /// </summary>
    public float yMin = 0.25f;
    public float yMax = 0.85f;

    private static WorldSelectUI _instance = null;
    public static WorldSelectUI Instance { get { return _instance; } }

    public override void Awake() {
        _instance = this;
        _activated = false;
        _menuTransition = buttonSelect.GetComponent<TransitionWidget>();
        buttonBack.OnEnable();
        base.Awake();
        labels.setToEnd();
        // The stage starts hidden, and OnEnable runs its setup each time it is shown.
        gameObject.SetActive(false); 
    }

    private void OnEnable() {
        _transition.SetToEnd();

        PrefManager.refreshPlanetsData();

        // For each difficulty, walks planets 1 to 4. Once a planet's highest zone reaches 9 and
        // the test on the following planet fails, unlockNextZone is called for it; the last planet
        // has no following planet. The break
        // limits this to one planet per difficulty.
        bool strict = true;
        if ( strict ) {
            int higherZone,index;
            bool changed=false;
            for ( int hardness = 0; hardness<GameManager.HARDNESS.Length; hardness++ ) {
                index=0;
                higherZone = 0;
                for ( int i = 1; i<5; i++ ) {
                    int planetHigherZone = PrefManager.getHigherZone(i,hardness);
                    if ( higherZone < planetHigherZone && index < i ) {
                        higherZone = planetHigherZone;
                        if( higherZone>=9 ){ 
                            index++;
                            bool planetUnlocked=PrefManager.isPlanetUnlocked(index+1);
                            // Example: planet 1 has reached zone 9 and planet 2 is unlocked with
                            // zone 0 stars, so the count is reset. Planet 2 then reaches 9, and if
                            // planet 3 is not unlocked, zone 9 of planet 2 is selected and
                            // unlockNextZone runs for that difficulty.
                            if (index < GameManager.MAX_WORLD && !(planetUnlocked && PrefManager.getZoneStars(i+1,0,hardness)>=0)) {
                                GameManager.selectedZone = higherZone;
                                GameManager.selectedPlanet = i;
                                GameManager.selectedHardness = hardness;
                                GameManager.Instance.unlockNextZone();
                                changed = true;
                                break;
                            } else {
                                higherZone = 0;
                            }
                        }
                    }
                }
            }
            // Reloaded so the selection and the lock checks below see what was just unlocked.
            if ( changed ) { PrefManager.refreshPlanetsData(); }
            // On each open this overwrites any selection, including the one set for
            // unlockNextZone. It picks the highest unlocked planet, counting down from MAX_WORLD.
            for ( int i = GameManager.MAX_WORLD; i>0; i-- ) { 
                if ( PrefManager.isPlanetUnlocked(i) ) { 
                    GameManager.selectedPlanet = i;
                    break;
                }
            }
        }
        // Falls back to planet 1 when no planet reports as unlocked.
        if ( GameManager.selectedPlanet <= 0 ) { GameManager.selectedPlanet = 1; }
        // The dots and sprite are set on each open, as the selection above may differ from the
        // planet last browsed; while open, swipes move them.
        selection.setPlanet(GameManager.selectedPlanet);
        planets.setPlanet(GameManager.selectedPlanet);

        labels.refreshLabels();
        labels.setToEnd();

        // An unlocked planet hides and rewinds the lock bar, while a locked one shows it at once
        // without animation.
        if ( PrefManager.isPlanetUnlocked(GameManager.selectedPlanet) ) {
            lockBar.resetToBeginning();
        } else {
            lockBar.setToEnd();
        }

        // The end planets set the arrows directly. For planets in between, neither branch runs and
        // the arrows keep their earlier state.
        if ( GameManager.selectedPlanet == 1 ) {
            buttonLeft.setToStart();
            buttonRight.setToEnd();
        }

        if ( GameManager.selectedPlanet == GameManager.MAX_WORLD ) {
            buttonLeft.setToEnd();
            buttonRight.setToStart();
        }
    }

    public override void Update() {
        base.Update();

        // Input is ignored while a planet change or stage transition is under way.
        if ( !_activated ) { return; }

        if ( Input.GetMouseButtonDown(0) ) {
            _touchStart = Camera.main.WorldToViewportPoint(Input.mousePosition);
            // Checked on raw screen height, and the early return also skips the drag and release
            // checks for this frame.
            float y = Input.mousePosition.y / Screen.height;
            if ( y < yMin || y > yMax ) { return; }
            _touchOld = _touchStart;
            _mouseDown = true;
            _inDeadZone = true;
            _maySwipe = true;
            _swiping = false;
        }

        if ( _mouseDown ) {
            Vector2 mouseCurr = Camera.main.WorldToViewportPoint(Input.mousePosition);
            float d = Mathf.Abs(mouseCurr.x - _touchStart.x);
            // The swipe timer starts only when the press first leaves the dead zone.
            if ( _inDeadZone ) {
                if ( d > deadZone ) {
                    _inDeadZone = false;
                    _swipeTime = Time.time;
                }
            } else if ( d < cancelMove ) {
                _maySwipe = false;
            }
            _touchOld = mouseCurr;
        }

        // While LevelSelectUI is active or swiping, the release is ignored and _mouseDown stays
        // set until the next press.
        if ( Input.GetMouseButtonUp(0) && _mouseDown && !LevelSelectUI.Instance.activated && !LevelSelectUI.Instance._swiping ) {
            _mouseDown = false;
            Vector2 mouseUp = Camera.main.WorldToViewportPoint(Input.mousePosition);
            float d = Mathf.Abs(mouseUp.x - _touchStart.x);
            float t = Time.time - _swipeTime;
            if ( _maySwipe && t <= maxTimeToSwipe && d >= minDistToSwipe ) {
                // A drag to the right gives 1 and goes to the previous planet, and a drag to the
                // left goes to the next. The distance test has already ruled out 0.
                int v = (int)Mathf.Sign(mouseUp.x - _touchStart.x);
                switch ( v ) {
                    case 1:
                        if ( GameManager.selectedPlanet > 1 ) {
                            previousPlanet();
                        }
                        break;
                    case -1:
                        if ( GameManager.selectedPlanet < GameManager.MAX_WORLD ) {
                            nextPlanet();
                        }
                        break;
                }
                // This is set even at an edge where no move happens, and is cleared only by the
                // next press.
                _swiping = true;
            }
        }
    }

    public override void nextStage( bool back, bool moveBG ) {
        base.nextStage(back, moveBG);
        buttonBack.hide();
        buttonLeft.hide();
        buttonRight.hide();
        // Only a backward exit also calls hidePub(0).
        if ( back ) {
            PluginScript.Instance.hidePub(0);
        }
    }

    public override void previousStage( bool back, bool moveBG ) {
        base.previousStage(back, moveBG);
        // The back button appears 0.3 seconds after the stage's own position delay. Each arrow
        // appears only where a neighbour exists.
        buttonBack.show(_position.delay+0.3f);
        if ( GameManager.selectedPlanet > 1 ) {
            buttonLeft.show();
        }
        if ( GameManager.selectedPlanet < GameManager.MAX_WORLD ) {
            buttonRight.show();
        }
    }

    public void showMenus() {
        labels.show();
        buttonSelect.show();
        if ( GameManager.selectedPlanet > 1 ) {
            buttonLeft.show();
        }
        if ( GameManager.selectedPlanet < GameManager.MAX_WORLD ) {
            buttonRight.show();
        }
    }

    public void hideMenus() {
        labels.hide();
        buttonSelect.hide();
        buttonLeft.hide();
        buttonRight.hide();
    }

    private void nextPlanet() {
        if ( GameManager.selectedPlanet >= GameManager.MAX_WORLD ) { return; }
        // Input stays off until the incoming PlanetSprite finishes and calls activate.
        deactivate();
        // Moving on from planet 3 hides the right arrow first. onPlanetHided never shows the arrow
        // for the direction just taken.
        if ( GameManager.selectedPlanet == 3 ) {
            buttonRight.hide();
        }
        planets.hide(1);
        selection.changePlanet(1);
        background.planetScroll(-1);
        // Changed here so PlanetLabel.onFinish and onPlanetHided read the new planet when their
        // Leave transitions end.
        GameManager.selectedPlanet++;
        labels.changeName();
    }

    private void previousPlanet() {
        if ( GameManager.selectedPlanet <= 1 ) { return; }
        deactivate();
        if ( GameManager.selectedPlanet == 2 ) {
            buttonLeft.hide();
        }
        planets.hide(-1);
        selection.changePlanet(-1);
        background.planetScroll(1);
        GameManager.selectedPlanet--;
        labels.changeName();

        // Only a backward move can hide the lock. A locked planet instead shows it through
        // onPlanetHided.
        if ( PrefManager.isPlanetUnlocked(GameManager.selectedPlanet) && lockBar.gameObject.activeSelf ) {
            lockBar.hide();
            buttonSelect.setEnabled(true);
        }
    }

    public void showForLevels() {
        // If the object was inactive, SetActive(true) runs OnEnable first, so the rewind below
        // overrides OnEnable's SetToEnd.
        gameObject.SetActive(true);
        _transition.ResetToBeginning();
        planets.setPlanet(GameManager.selectedPlanet);
        labels.setToStart();
        buttonSelect.setToStart();
    }

    protected override void setActivated( bool active ) {
        base.setActivated(active);
        planets.setActive(active);
        // The select button stays inactive while the lock bar is showing.
        buttonSelect.setActive(active && !lockBar.gameObject.activeSelf);
        buttonBack.setActive(active);
        buttonLeft.setActive(active);
        buttonRight.setActive(active);
    }

    public override void clickHandler( MenuButton button ) {
        if ( !_activated ) { return; }
        switch ( button.type ) {
            case MenuButton.ButtonType.WORLD_LEFT: {
                SoundManager.Instance.PlaySound("sfx_menu_planet");
                previousPlanet();
                break;
            }
            case MenuButton.ButtonType.WORLD_RIGHT: {
                SoundManager.Instance.PlaySound("sfx_menu_planet");
                nextPlanet();
                break;
            }
            case MenuButton.ButtonType.WORLD_PLANET:
            case MenuButton.ButtonType.WORLD_SELECT: {
					// Only a tap on the planet is checked against the lock here. The select button
					// is instead disabled through setEnabled and setActivated while the lock
					// shows.
					if(button.type == MenuButton.ButtonType.WORLD_PLANET && !PrefManager.isPlanetUnlocked(GameManager.selectedPlanet)){
						break;
					}
                    deactivate();
                    SoundManager.Instance.PlaySound("sfx_menu_click");
                    nextStage(false, false);
                    LevelSelectUI.Instance.show();
                    break;
                }
            case MenuButton.ButtonType.COMMON_BACK: {
                    SoundManager.Instance.PlaySound("sfx_menu_back");
                    back();
                    break;
                }
        }
    }

    public override void back() {
        // While LevelSelectUI is active, back brings this stage back. Otherwise it returns to
        // Home, but only while this stage is active, and does nothing during transitions.
        if ( LevelSelectUI.Instance.activated ) {
            previousStage(false, false);
        } else if ( _activated ) {
            base.back();
			PluginScript.Instance.track("level/back");
            nextStage(true, true);
            HomeUI.Instance.previousStage(false, false);
        }
    }

    public override void onFinish() {
        // Input and the ad request come only from a stage finish with IsPlayed false. Ads are
        // skipped once they have been removed.
        if ( !_transition.IsPlayed ) {
            base.onFinish();
            activate();
			if(!InAppManager.adsRemoved){ PluginScript.Instance.showPub(0, 0, 0); }
        }
    }

    public void onMenuFinish() {
        // _menuTransition belongs to the select button, so this fires when that button's
        // transition finishes with IsPlayed true.
        if ( _menuTransition.IsPlayed ) {
            activate();
        }
    }

    /// <summary>
    /// Called between the outgoing and incoming planet animations. dir 1 means a move forward, so
    /// the left arrow returns. For example, moving from 1 to 2 shows the left arrow, and the right
    /// arrow keeps its state.
    /// </summary>
    public void onPlanetHided( int dir ) {
        if ( GameManager.selectedPlanet > 1 && dir > 0 ) {
            buttonLeft.show();
        }
        if ( GameManager.selectedPlanet < GameManager.MAX_WORLD && dir < 0 ) {
            buttonRight.show();
        }
        if ( !PrefManager.isPlanetUnlocked(GameManager.selectedPlanet) ) {
            lockBar.show();
            buttonSelect.setEnabled(false);
        }
    }
}
