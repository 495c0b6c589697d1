// Stand-in for the Unity Ads result type and the native Android plugin's managed side (the callback base
// class and Google Play Games services): sign-in succeeds at once; nothing leaves the machine.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }
}

namespace AndroidPlugin
{
    /// <summary>Receives the native plugin's callbacks; the latest awake handler is the one called.</summary>
    public class EventHandler : MonoBehaviour
    {
        internal static EventHandler current;

        private void Awake()
        {
            current = this;
        }

        public virtual void Adskit_onInterstitialAdLoaded(int index) { }
        public virtual void Adskit_onInterstitialAdClosed(int index) { }
        public virtual void Adskit_onVideoLoaded(int index) { }
        public virtual void Adskit_onVideoClosed(int index) { }
        public virtual void Adskit_onVideoReward(int index) { }
        public virtual void Adskit_onVideoAdFailedToLoad(int index) { }
        public virtual void Adskit_onVideoAdLeftApplication(int index) { }
        public virtual void Adskit_onVideoAdOpened(int index) { }
        public virtual void Adskit_onVideoStarted(int index) { }
        public virtual void Zalrivia_AppOfTheDayReady(string key) { }
        public virtual void GameServices_onSignInSucceeded() { }
        public virtual void GameServices_onSignInCanceled() { }
        public virtual void GameServices_onSignInFailed() { }
        public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) { }
        public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) { }
    }

    public static class GameServices
    {
        private static bool _signedIn;

        public static bool isSignedIn()
        {
            return _signedIn;
        }

        public static void signIn()
        {
            Debug.Log("GameServices: signed in");
            _signedIn = true;
            if (EventHandler.current) { EventHandler.current.gameObject.SendMessage("GameServices_onSignInSucceeded"); }
        }

        public static void signOut()
        {
            Debug.Log("GameServices: signed out");
            _signedIn = false;
        }

        public static void unlockAchievement(string id)
        {
            Debug.Log("GameServices: achievement " + id);
        }

        public static class AppState
        {
            /// <summary>No saved game is ever kept on the service: every load answers with empty data.</summary>
            public static void load(int stateKey)
            {
                if (EventHandler.current) { EventHandler.current.GameServices_onStateLoaded(0, stateKey, new byte[0]); }
            }
        }
    }
}
