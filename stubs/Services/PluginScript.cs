// Stand-in for the maker's native plugin facade (ads, tracking, sign-in, sharing, store pages): every call
// is logged and the state the game reads back is kept; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public class PluginScript : MonoBehaviour
{
    private static PluginScript _instance;
    public static PluginScript Instance { get { return _instance; } }

    public bool mmusiaIsOpen;
    public string googlshare;
    public string minipage;
    public string newsletterURl;
    public List<object> listInApp = new List<object>();

    /// <summary>Whether the banner of each ad slot is showing.</summary>
    public bool[] pubShown = new bool[2];

    private void Awake()
    {
        _instance = this;
    }

    private void Call(string what)
    {
        Debug.Log("Plugin: " + what);
    }

    public void track(string eventName) { this.Call("track " + eventName); }

    public void hidePub(int index)
    {
        this.pubShown[index] = false;
    }

    public void showPub(int index, int a, int b)
    {
        this.Call("banner " + index + " shown");
        this.pubShown[index] = true;
    }

    public void GPGSLogin() { AndroidPlugin.GameServices.signIn(); }
    public void GPGSLogout() { AndroidPlugin.GameServices.signOut(); }
    public bool isSignedIn() { return AndroidPlugin.GameServices.isSignedIn(); }
    public void showPromo() { this.Call("showPromo"); }
    public void showMoreGames() { this.Call("showMoreGames"); }
    public void showMagmaFacebook() { this.Call("showFacebook"); }
    public void share(string text, string subject, string title, string url) { this.Call("share \"" + text + "\" \"" + subject + "\" \"" + title + "\" " + url); }
    public void restorePurchases() { this.Call("restorePurchases: nothing to restore"); }
    public void showLeaderboards() { this.Call("showLeaderboards"); }
    public void showAchievements() { this.Call("showAchievements"); }
    public void NotifyInterstitielLoaded() { this.Call("interstitial loaded"); }
    public void NotifyInterstitielClosed() { this.Call("interstitial closed"); }
    public void Adskit_onVideoLoaded(int index) { this.Call("video loaded " + index); }
    public void Adskit_reload(int index) { this.Call("video reload " + index); }
}
