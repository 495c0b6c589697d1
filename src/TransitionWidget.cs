using System;
using UnityEngine;

/// <summary>
/// Plays every tween on its object together. ComeIn plays them forward and Leave plays them back.
/// When the tweens of a ComeIn or Leave have all finished, onFinish is sent to the object and
/// finished is raised. Snapping to either end sends no notice.
/// </summary>
public class TransitionWidget : MonoBehaviour
{
    public event Action<TransitionWidget> finished;

    private bool _played;
    private bool _running;

    public bool IsPlayed
    {
        get { return _played; }
    }

    public void ComeIn()
    {
        play(true);
    }

    public void Leave()
    {
        play(false);
    }

    public void ResetToBeginning()
    {
        snap(false);
    }

    public void SetToEnd()
    {
        snap(true);
    }

    private void play(bool forward)
    {
        _played = forward;
        _running = true;
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            if (forward)
            {
                tween.PlayForward();
            }
            else
            {
                tween.PlayReverse();
            }
        }
    }

    private void snap(bool end)
    {
        _played = end;
        _running = false;
        float factor = end ? 1f : 0f;
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            tween.tweenFactor = factor;
            tween.Sample(factor, end);
            tween.enabled = false;
        }
    }

    private void Update()
    {
        if (!_running)
        {
            return;
        }

        foreach (UITweener tween in GetComponents<UITweener>())
        {
            if (tween.enabled)
            {
                return;
            }
        }

        // Cleared first, so a receiver may start the next transition.
        _running = false;
        gameObject.SendMessage("onFinish");
        if (finished != null)
        {
            finished(this);
        }
    }
}
