using UnityEngine;

/// <summary>
/// Menu button. Its transition shows it (ComeIn) and hides it (Leave). A click is passed up to the
/// clickHandler of the screen that owns it.
/// </summary>
public class MenuButton : MonoBehaviour
{
    public enum ButtonType
    {
        OK, COMMON_BACK,
        HOME_START, HOME_MOREGAMES, HOME_SETTINGS, HOME_SOCIAL, HOME_FACEBOOK, HOME_SHARE,
        HOME_NEWSLETTER, REMOVE_ADS, HOME_PROMO_SQUADRON, HOME_AOTD, HOME_TEASER_SQUADRON2,
        HOME_PROMO_SQUADRON2,
        GOODJOB_CONTINUE, GOODJOB_HOME,
        SOCIAL_CLOSE, SOCIAL_CONNECT, SOCIAL_LEADERBOARD, SOCIAL_ACHIEVEMENTS,
        WORLD_LEFT, WORLD_RIGHT, WORLD_PLANET, WORLD_SELECT
    }

    public ButtonType type;
    public UISprite icon;
    public UILabel label;
    /// <summary>
    /// When set, the button snaps to its shown (end) state each time it is enabled.
    /// </summary>
    public bool EndPositionAtStart;

    protected BoxCollider2D _collider;
    protected TweenPosition _position;
    protected TransitionWidget _transition;

    private bool _active;
    private bool _enabled = true;

    public virtual void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
        _position = GetComponent<TweenPosition>();
        _transition = GetComponent<TransitionWidget>();
    }

    /// <summary>
    /// Looks the transition up itself, since WorldSelectUI calls this before Awake may have run.
    /// </summary>
    public virtual void OnEnable()
    {
        if (EndPositionAtStart)
        {
            GetComponent<TransitionWidget>().SetToEnd();
        }
    }

    public virtual void show()
    {
        _transition.ComeIn();
    }

    public void show(float delay)
    {
        setDelay(delay);
        _transition.ComeIn();
    }

    public void hide()
    {
        _transition.Leave();
    }

    public void hide(float delay)
    {
        setDelay(delay);
        _transition.Leave();
    }

    private void setDelay(float delay)
    {
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            tween.delay = delay;
        }
    }

    /// <summary>
    /// Clickable or not. A button disabled by setEnabled stays unclickable.
    /// </summary>
    public void setActive(bool active)
    {
        _active = active;
        _collider.enabled = _active && _enabled;
    }

    /// <summary>
    /// Usable (white) or greyed out (gray and unclickable).
    /// </summary>
    public void setEnabled(bool enabled)
    {
        _enabled = enabled;
        Color color = enabled ? Color.white : Color.gray;
        if (label != null)
        {
            label.color = color;
        }
        if (icon != null)
        {
            icon.color = color;
        }
        _collider.enabled = _active && _enabled;
    }

    public void setToStart()
    {
        _transition.ResetToBeginning();
    }

    public void setToEnd()
    {
        _transition.SetToEnd();
    }

    public void forceToEnd()
    {
        EndPositionAtStart = true;
        setToEnd();
    }

    public virtual void onFinish()
    {
    }

    void OnClick()
    {
        SendMessageUpwards("clickHandler", this);
    }
}
