// Stand-in for the native plugin's in-app product state: tells listeners when the paid state is reported.
using System;

public class InAppProp
{
    public event Action<bool> onchange = delegate { };

    internal void Raise(bool paid)
    {
        this.onchange(paid);
    }
}
