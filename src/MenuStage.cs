using UnityEngine;

/// <summary>
/// Base of the menu stages. A stage is on screen at its transition's beginning (reached by Leave)
/// and off screen at its end (reached by ComeIn). It takes input only while activated.
/// </summary>
public class MenuStage : MonoBehaviour
{
    protected TransitionWidget _transition;
    protected TweenPosition _position;
    protected bool _activated;
    protected MenuBackground background;

    public bool activated
    {
        get { return _activated; }
    }

    public virtual void Awake()
    {
        _transition = GetComponent<TransitionWidget>();
        _position = GetComponent<TweenPosition>();
        background = FindObjectOfType<MenuBackground>();
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && _activated)
        {
            //Stop Catch back press
            if (PluginScript.Instance.mmusiaIsOpen)
            {
                return;
            }

            SoundManager.Instance.PlaySound("sfx_menu_back");
            back();
        }
    }

    public virtual void show()
    {
        gameObject.SetActive(true);
        _transition.Leave();
    }

    public virtual void hide()
    {
        deactivate();
        _transition.ComeIn();
    }

    /// <summary>
    /// Slides out: to the right when going back, to the left otherwise.
    /// </summary>
    public virtual void nextStage(bool back, bool moveBG)
    {
        deactivate();
        setSide(back);
        _transition.ComeIn();
    }

    /// <summary>
    /// Slides in: from the right when going back, from the left otherwise.
    /// </summary>
    public virtual void previousStage(bool back, bool moveBG)
    {
        gameObject.SetActive(true);
        setSide(back);
        _transition.Leave();
    }

    private void setSide(bool back)
    {
        Vector3 to = _position.to;
        to.x = back ? Mathf.Abs(to.x) : -Mathf.Abs(to.x);
        _position.to = to;
    }

    protected virtual void setActivated(bool active)
    {
        _activated = active;
    }

    public void activate()
    {
        setActivated(true);
    }

    protected void deactivate()
    {
        setActivated(false);
    }

    public virtual void clickHandler(MenuButton button)
    {
    }

    public virtual void back()
    {
        deactivate();
    }

    /// <summary>
    /// Arriving on screen (not played) activates the stage; having left, it turns inactive.
    /// </summary>
    public virtual void onFinish()
    {
        if (!_transition.IsPlayed)
        {
            activate();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
