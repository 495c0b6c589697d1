using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// The value works as a sign: -1 reverse, 1 forward, 0 toggle.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}

namespace AnimationOrTween
{
    /// <summary>
    /// Uses the same sign convention as Direction.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}

namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
}

namespace AnimationOrTween
{
    /// <summary>
    /// Values are explicit because Unity serializes enums as integers, so reordering the names
    /// keeps saved fields meaning the same thing.
    /// </summary>
    public enum Trigger
    {
        OnClick = 0,
        OnHover = 1,
        OnPress = 2,
        OnHoverTrue = 3,
        OnHoverFalse = 4,
        OnPressTrue = 5,
        OnPressFalse = 6,
        OnActivate = 7,
        OnActivateTrue = 8,
        OnActivateFalse = 9,
        OnDoubleClick = 10,
        OnSelect = 11,
        OnSelectTrue = 12,
        OnSelectFalse = 13,
    }
}


namespace PluginProps
{ 
    /// <summary>
    /// Used to anchor the banner. 
    /// This can be translated using a bitmask. 
    /// i.e. LEFT & BOTTOM : BOTTOM LEFT OF THE SCREEN
    /// BOTTOM | CENTER : BOTTOM OF THE SCREEN
    /// </summary>
    public enum AdPos
    {
        /// <summary>
        /// Each value is its own bit so they combine with |, e.g. BOTTOM | LEFT is 8 | 1 = 9.
        /// </summary>
        LEFT = 1,
        TOP = 2,
        RIGHT = 4,
        BOTTOM = 8,
        CENTER_VERTICAL = 16,
        CENTER_HORIZONTAL = 32,
        CENTER = 64
    }
}
