/*
 * Runs a multi-phase boss. Start records the starting HP and the drifter's default movement lists,
 * then enters phase 0 through NextPhase. Each Update advances music-time counters. It moves to the
 * next phase when the phase's time limit runs out or the HP fraction reaches the next phase's
 * HealthThreshold, and it spawns a weighted-random core pattern from the pool whenever the core
 * cooldown elapses. NextPhase applies the new phase's limbs, collider, effects, music, scroll
 * target and movement sequence. Hits from BossHitbox and BossLimbHitbox feed RegisterDamage, and
 * reaching zero HP disposes the remaining limbs and runs the end-of-level sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour, IColoredElement
{
	public delegate void ScrollEndedDelegate();
	/// <summary>
	/// Current HP. Update divides it by _base_hp_pool to get the fraction that is compared with
	/// each phase's HealthThreshold.
	/// </summary>
	[ReflectionGUIField] public float HpPool;
	[ReflectionGUIField] public List<BossPhase> Phases;
	/// <summary>
	/// HpPool as it stood at Start; it is the denominator of the health fraction.
	/// </summary>
	private float _base_hp_pool;
	private List<BossLimb> _active_limbs;

	/// <summary>
	/// Starts at -1 so that the first NextPhase lands on index 0. After that it is clamped to the
	/// last phase.
	/// </summary>
	private int _current_phase_index;

	/// <summary>
	/// Weighted bag for the current phase's core patterns. It is null when the phase has none,
	/// which makes SelectPattern return null.
	/// </summary>
	private BallBagRandom	_core_patterns_random;
	private float _time_since_last_pattern;
	private float _time_since_last_phase;

	private SpriteRenderer _sprite_renderer;
	private Collider2D _collider;
	private Blink _blink;
	private Drifter _drifter;
	/// <summary>
	/// The drifter's own lists, captured at Start so that phases without a movement sequence can
	/// put them back. NextPhase compares them by reference, not by content.
	/// </summary>
	private List<Movement> _default_movements;
    private List<bool> _default_can_fire;
    private List<int> _default_loops;

	/// <summary>
	/// Starts as an empty lambda, so LostPart can invoke it when no one has subscribed.
	/// </summary>
	public event Action onLostPart = () => { };

	/// <summary>
	/// Only valid once Start has run NextPhase; at index -1 the list indexer throws.
	/// </summary>
	public BossPhase CurrentPhase { get { return (Phases[_current_phase_index]); } }

	private void	Awake()
	{
	}

	private void	OnEnable()
	{
		// The timeline stays paused until a phase with ResumeTimeLine is entered or the boss
		// explodes.
		Director.Instance.pauseTimeline();
		Director.Instance.currentBoss = this;
	}
	
	private void	OnDisable()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}

    private void Start()
    {
        _sprite_renderer = GetComponentInChildren<SpriteRenderer>();
        _collider = GetComponent<Collider2D>();
		_blink = new Blink(gameObject, 0.1f, new Color(0.25f, 0.25f, 0.25f, 1f));

		// These values are captured before NextPhase because the first phase may replace the
		// drifter's movement lists.
		_base_hp_pool = HpPool;
		_current_phase_index = -1;
		_active_limbs = new List<BossLimb>();
		_drifter = GetComponent<Drifter>();
		_default_movements = _drifter.Movements;
        _default_can_fire = _drifter.MovementsCanFire;
        _default_loops = _drifter.Loops;
        NextPhase();
    }

    private void Update()
    {
		// Counters advance in music time, so pacing follows the BPM. At 120 BPM, one real second
		// adds 2.
		_time_since_last_pattern += TimeHelper.Instance.MusicDeltaTime;
		_time_since_last_phase += TimeHelper.Instance.MusicDeltaTime;

		// A TimeLimit of 0 or less turns off the time-based advance. On the last phase the index
		// cannot grow, so an expiring limit re-runs that phase's setup, limbs included.
		if (CurrentPhase.TimeLimit > 0 && _time_since_last_phase > CurrentPhase.TimeLimit)
		{
			NextPhase();
		}

		// Only a next phase whose threshold differs from the current one can be reached by health.
		// Example: base 1000 and HpPool 500 give 0.5, and a next threshold of 0.5 matches through
		// Approximately, so NextPhase runs. At most one health-triggered step happens per frame.
		if (_current_phase_index + 1 < Phases.Count
		&& Phases[_current_phase_index + 1].HealthThreshold != CurrentPhase.HealthThreshold)
		{
			if (Phases[_current_phase_index + 1].HealthThreshold > HpPool / _base_hp_pool
			|| Mathf.Approximately(Phases[_current_phase_index + 1].HealthThreshold, HpPool / _base_hp_pool ))
			{
				NextPhase();
			}
		}

		// NextPhase sets this counter to infinity, so a new phase fires its first pattern on its
		// first Update.
		if (_time_since_last_pattern > CurrentPhase.CoreFireCooldown)
		{
			_time_since_last_pattern = 0f;
			Drifter pattern = SelectPattern();
			if (pattern != null)
			{
				Drifter pattern_instance = Pool.Instance.GetInstance(pattern.GetComponent<PooledGameobject>()).GetComponent<Drifter>();

				pattern_instance.transform.position = this.transform.position;
				pattern_instance.ParentingAngleOffset = 0f;
                // The pattern follows the boss drifter only if the pattern itself is flagged as
                // parented. InitializeParentData must run after both parents are set.
                pattern_instance.DirectionParent = (pattern_instance.IsDirectionParented() ? _drifter : null);
                pattern_instance.PositionParent = (pattern_instance.IsPositionParented() ? _drifter : null);
				pattern_instance.InitializeParentData();
			}
		}
    }

	/// <summary>
	/// Callback handed to Scrolling.ReachBlock; it advances the phase once the scroll reaches the
	/// target block.
	/// </summary>
	private void	ScrollEnded()
	{
		this.NextPhase();
	}

	private void	NextPhase()
	{
		_time_since_last_phase = 0f;
		_current_phase_index = Mathf.Min(Phases.Count - 1, _current_phase_index + 1);
		Debug.Log("To phase " + _current_phase_index + ": " + CurrentPhase.Name);

        _core_patterns_random = null;
		if (CurrentPhase.CorePatterns.Count > 0)
		{
			// Each pattern index is repeated ProbabilityWeight times. Weights 2 and 1 give [0, 0,
			// 1], and a weight of 0 or less adds nothing.
			List<int>	weights = new List<int>();
			for (int index = 0; index < CurrentPhase.CorePatterns.Count; ++index)
			{
				for (int i = 0; i < CurrentPhase.CorePatterns[index].ProbabilityWeight; ++i)
				{
					weights.Add(index);
				}
			}

			_core_patterns_random = new BallBagRandom(weights.ToArray(), 3);
		}
		_time_since_last_pattern = float.PositiveInfinity;

		// Each limb is placed at the boss position plus RelativePosition and parented like the
		// core patterns. _active_limbs keeps every limb spawned across all phases so that death
		// can dispose those still present.
		for (int index = 0; index < CurrentPhase.LimbSpawns.Count; ++index)
		{
			BossLimb limb_instance = Pool.Instance.GetInstance(CurrentPhase.LimbSpawns[index].Limb.GetComponent<PooledGameobject>()).GetComponent<BossLimb>();
			limb_instance.transform.position = this.transform.position + (Vector3)CurrentPhase.LimbSpawns[index].RelativePosition;
            Drifter limb_drifter = limb_instance.GetComponent<Drifter>();
            limb_drifter.ParentingAngleOffset = 0f;
            limb_drifter.DirectionParent = (limb_drifter.IsDirectionParented() ? _drifter : null);
            limb_drifter.PositionParent = (limb_drifter.IsPositionParented() ? _drifter : null);
            limb_drifter.InitializeParentData();
            // Init comes last, after placement and parenting. It sets limb.Boss, which
            // BossLimb.OnDisable and BossLimbHitbox depend on.
            limb_instance.Init(this);
			_active_limbs.Add(limb_instance);
		}

		if (CurrentPhase.FadeDuration > 0 && CurrentPhase.FadeIndex > -1)
		{
		}

		// BossHitbox's trigger can only fire while the collider is enabled, so the core takes hits
		// only in vulnerable phases.
		_collider.enabled = CurrentPhase.CoreVulnerable;

		for (int index = 0; index < CurrentPhase.Effects.Count; ++index)
		{
			GameObject.Instantiate(CurrentPhase.Effects[index], this.transform.position, Quaternion.identity);
		}

		// The music is looked up by name; an empty name or an unknown track leaves the current
		// music playing.
		if (CurrentPhase.Music != null && CurrentPhase.Music != string.Empty)
		{
			Music	music = MusicLibrary.Instance.GetMusic(CurrentPhase.Music);
			if (music != null)
			{
				MusicSource.Instance.PlayMusic(music);
			}
		}

		if (CurrentPhase.TargetBlock != null)
		{
			// When the target block is reached, ScrollEnded runs and advances the phase again.
			Scrolling.Instance.ReachBlock(CurrentPhase.TargetBlock, 4f, CurrentPhase.TargetBlockHeightOffset, this.ScrollEnded);
		}

        // There are three cases. A phase sequence counts only if both Movements and Loops are
        // non-empty, and its CanFire list is not copied. If the drifter already holds the default
        // list references, nothing needs restarting. Otherwise the defaults are restored. The
        // drifter is re-initialised only when its lists were swapped.
        bool onUpdate = false;
		if (CurrentPhase.MovementSequence.Movements.Count > 0 && CurrentPhase.MovementSequence.Loops.Count > 0)
		{
			_drifter.Movements = CurrentPhase.MovementSequence.Movements;
			_drifter.Loops = CurrentPhase.MovementSequence.Loops;
			onUpdate = true;
		}
        else if (_drifter.Movements == _default_movements && _drifter.Loops == _default_loops && _drifter.MovementsCanFire == _default_can_fire)
        {
            onUpdate = false;
        }
        else
		{
			_drifter.Movements = _default_movements;
			_drifter.Loops = _default_loops;
            _drifter.MovementsCanFire = _default_can_fire;
            onUpdate = true;
        }

        if (onUpdate == true)
        {
            _drifter.Initialize();
            _drifter.InitializeParentData();
        }


        if (CurrentPhase.ResumeTimeLine)
            Director.Instance.resumeTimeline();
    }

	/// <summary>
	/// Returns null when the phase has no core patterns; otherwise it draws an index from the bag.
	/// </summary>
	private Drifter	SelectPattern()
	{
        if (_core_patterns_random == null)
            return null;
        return (CurrentPhase.CorePatterns[_core_patterns_random.PickValue()].Pattern);
    }

    public void SetColor(Color p_color)
    {
        // Unity's overloaded == makes a destroyed component compare equal to null, so calls that
        // arrive after destruction return early.
        if (this == null)
        {
            return;
        }
        // The renderer is looked up lazily because SetColor or GetColor may be called before
        // Start.
        if (_sprite_renderer == null)
        {
            _sprite_renderer = GetComponentInChildren<SpriteRenderer>();
        }
        if (_sprite_renderer == null)
        {
         return;
        }
        _sprite_renderer.color = p_color;
    }

    public Color GetColor()
    {
        if (_sprite_renderer == null)
        {
            _sprite_renderer = GetComponentInChildren<SpriteRenderer>();
        }
        if (_sprite_renderer == null)
        {
            return Color.white;
        }
        return (_sprite_renderer.color);
    }

	/// <summary>
	/// Core hits blink with the Blink's default color, then apply damage and play the hit sound.
	/// </summary>
	public void	RegisterCoreHit(float p_damage)
	{
		if (_blink != null)
		{
			_blink.PerformBlink();
		}
		this.RegisterDamage(p_damage);

		SoundManager.Instance.PlaySound("sfx_ingame_ennemietouched1");
	}

	public void	RegisterLimbHit(float p_damage)
	{
		// BossLimbHitbox passes the damage the limb actually absorbed, which is already capped at
		// the limb's remaining Hp.
		_blink.PerformBlink(new Color(0.25f, 0.25f, 0.25f, 1f));
		this.RegisterDamage(p_damage);
	}

	private void RegisterDamage(float p_damage)
	{
		// A boss at zero has already exploded; later hits, even in the same frame, change nothing.
		if (HpPool == 0)
		{
			return;
		}
		// Damage is scaled by the selected ship's multiplier. A hit of 10 at 1.5 removes 15.
		float   realdamage = p_damage * ShipSelector.Instance.powerMultiply;

		// Clamping to 0 lets the exact zero comparisons here and at the top of the method hold.
		HpPool = Mathf.Max(0, HpPool -  realdamage);
		if (HpPool == 0)
		{
			// Entries can be null, so each one is checked before its pooled object is disposed.
			for (int index = 0; index < _active_limbs.Count; ++index)
			{
				if (_active_limbs[index] != null)
				{
					_active_limbs[index].GetComponent<PooledGameobject>().Dispose();
				}
			}

            explode();
        }
    }

	/// <summary>
	/// Ends the fight: it plays a large explosion, returns the boss to the pool, clears enemies and
	/// bullets, resumes the timeline, disables the player's weapons and ship selection, stops the
	/// music, records the kill and spawns the level-end object.
	/// </summary>
	private void	explode()
	{
		_blink.Dispose();

        // explosion
        PooledGameobject explosion = Pool.Instance.GetInstance("Explosion_" + UnityEngine.Random.Range(1, 4));
        explosion.transform.position = transform.position;
        explosion.transform.localScale = transform.localScale * 10;

        // play sound explosion
        SoundManager.Instance.PlaySound("sfx_ingame_boss_megaexplosion");

        GetComponent<PooledGameobject>().Dispose();
        Squadron.Instance.removeAllEnemiesShip();
        Squadron.Instance.removeAllEnemiesBullets();

        Director.Instance.resumeTimeline();

        Squadron.Instance.setWeaponEnabled(false);
        InGameUIEventHandler.Instance.ShipSelectEnabled = false;
        Director.Instance.forceActiveState();
        MusicSource.Instance.StopMusics();

		PrefManager.addBossDestroyed();

		// the real end
		Pool.Instance.GetInstance("Level_End_Ship_Going");
    }

	/// <summary>
	/// Raised from BossLimb.OnDisable; CheckOthersWeapons subscribes to it to re-check its limb.
	/// </summary>
	public void	LostPart()
	{
		this.onLostPart();
	}
}
