/*
 * Receives the Android plugin's ad, app-of-the-day and game-services callbacks and passes them to
 * the game's singletons. Interstitial and video load and close events go to PluginScript. A video
 * close or reward fires the static onvideoend event with Finished and asks PluginScript to reload
 * that slot. Sign-in outcomes refresh the Home screen's social UI, and loaded cloud state is
 * handed to CloudManager.
 */
using System;
using UnityEngine;
using AndroidPlugin;
using Ionic.Zip;
using UnityEngine.Advertisements;
using Debug = UnityEngine.Debug;

public class MyEventHandler : AndroidPlugin.EventHandler {
    /// <summary>
    /// Listeners fire only once: after each invoke the event is reset to an empty delegate, so
    /// subscribers must register again for every video.
    /// </summary>
    public static event Action<ShowResult> onvideoend = delegate {};

    public override void Adskit_onInterstitialAdLoaded (int index) {
        PluginScript.Instance.NotifyInterstitielLoaded();
    }

    public override void Adskit_onInterstitialAdClosed (int index) {
        PluginScript.Instance.NotifyInterstitielClosed();
    }

    public override void Adskit_onVideoLoaded(int index) {
        PluginScript.Instance.Adskit_onVideoLoaded(index);
        Debug.Log("Adskit_onVideoLoaded (" + index + ")");
    }

    public override void Adskit_onVideoClosed(int index) {
        Debug.Log("Adskit_onVideoClosed ("+index+")");
        onvideoend(ShowResult.Finished);
        
        // If both reward and close arrive for one video, the second call finds only the empty
        // delegate, so each subscriber hears Finished once. Both calls still reload the slot.
        onvideoend = delegate {};
        PluginScript.Instance.Adskit_reload(index);
    }
	
	public override void Adskit_onVideoReward(int index) {
        Debug.Log("Adskit_onVideoReward ("+index+")");
		onvideoend(ShowResult.Finished);
        
        onvideoend = delegate {};
        PluginScript.Instance.Adskit_reload(index);
	}
	
    public override void Adskit_onVideoAdFailedToLoad(int index) {
        Debug.Log("Adskit_onVideoAdFailedToLoad ("+index+")");
    }

    public override void Adskit_onVideoAdLeftApplication(int index) {
        Debug.Log("Adskit_onVideoAdLeftApplication ("+index+")");
    }

    public override void Adskit_onVideoAdOpened(int index) {
        Debug.Log("Adskit_onVideoAdOpened ("+index+")");
    }

    public override void Adskit_onVideoStarted(int index) {
        
    }
	
	/// <summary>
	/// The key is dropped when no AppOfTheDayU5 instance exists.
	/// </summary>
	public override void Zalrivia_AppOfTheDayReady(String key) { 
		if(AppOfTheDayU5.Instance){
			AppOfTheDayU5.Instance.AppOfTheDayReady(key);
		}
	}
	
	/// <summary>
	/// Only a successful sign-in calls AppState.load. All three outcomes refresh the social UI, and
	/// only while the Home scene is loaded.
	/// </summary>
	public override void GameServices_onSignInSucceeded(){
		AndroidPlugin.GameServices.AppState.load(0);
        if ( Application.loadedLevelName == "Home" ) {
            HomeUI.Instance.refreshSocial();
            HomeUI.Instance.socialPopup.refresh();
        }
	}
	public override void GameServices_onSignInCanceled(){
        if ( Application.loadedLevelName == "Home" ) {
            HomeUI.Instance.refreshSocial();
            HomeUI.Instance.socialPopup.refresh();
        }
	}
	public override void GameServices_onSignInFailed(){
        if ( Application.loadedLevelName == "Home" ) {
            HomeUI.Instance.refreshSocial();
            HomeUI.Instance.socialPopup.refresh();
        }
	}
	public override void GameServices_onStateConflict(int stateKey, String resolvedVersion,
			byte[] localData, byte[] serverData){ }
	/// <summary>
	/// The bytes go to CloudManager without checking statusCode or stateKey.
	/// </summary>
	public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data){
        Debug.Log("Squadron : Cloud Loaded");
        CloudManager.Instance.onCloudLoaded(data);
	}
}
