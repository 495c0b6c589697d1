/*
 * Mirrors the remove-ads purchase state into the static adsRemoved flag. On enable it subscribes
 * onInApp to the purchase property's changes and applies the current paid value at once, and each
 * update refreshes the home menu's remove-ads button. buyInApp and restoreInApp pass the purchase
 * and restore requests on.
 */
using UnityEngine;

public class InAppManager : MonoBehaviour
{
    /// <summary>
    /// Static, so GoodJobUI and HomeUI read it without going through the instance.
    /// </summary>
    public static bool adsRemoved = false;
    private static InAppManager _instance;
    public static InAppManager Instance
    {
        get
        {
            return _instance;
        }
    }
    #region Members External
    public InAppRef removeAds;
    #endregion


    #region Methods Unity
    void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        removeAds.prop.onchange += onInApp;
        // Applied immediately, so adsRemoved is set before any change event fires. HomeUI.Instance
        // must resolve at this point.
        onInApp(removeAds.paid);
    }
    void OnDisable()
    {
        // Unsubscribes only when PluginScript exists and has a non-empty listInApp.
        if (PluginScript.Instance != null && PluginScript.Instance.listInApp != null && PluginScript.Instance.listInApp.Count > 0)
        {
            removeAds.prop.onchange -= onInApp;
        }
    }
    void OnDestroy()
    {
        if (PluginScript.Instance != null && PluginScript.Instance.listInApp != null && PluginScript.Instance.listInApp.Count > 0)
        {
            removeAds.prop.onchange -= onInApp;
        }
       
    }
    #endregion
    #region Methods Public
    public void buyInApp()
    {
        removeAds.BuyFeature("removeAds");
    }

    public void restoreInApp()
    {
        PluginScript.Instance.restorePurchases();
    }

    public void onInApp(bool paid)
    {
        adsRemoved = paid;
        HomeUI.Instance.refreshAdsButton();
    }
    #endregion
}
