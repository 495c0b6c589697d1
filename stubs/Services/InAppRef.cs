// Stand-in for the native plugin's in-app product reference (billing): the store always answers unpaid.
// Only a test's own call to setPaidForTest changes the paid state.
using UnityEngine;

[System.Serializable]
public class InAppRef
{
    public InAppProp prop = new InAppProp();
    public bool paid { get; private set; }

    public void BuyFeature(string feature)
    {
        Debug.Log("Billing: " + feature + " not bought");
        this.prop.Raise(this.paid);
    }

    public void setPaidForTest(bool value)
    {
        this.paid = value;
        this.prop.Raise(value);
    }
}
