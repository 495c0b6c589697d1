/*
 * Handles the result of a Unity Ads video offered as a continue. Each result is tracked with the
 * level string and the static retry count. A finished video calls the continue UI's onAdsFinish,
 * while a skip or failure goes to game over.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
	[Header("Nombre de continue disponible par partie")]
	public int continueNb;

	[Header("mode test du Ads Unity")]
	public bool testMode = false;
	public static int unityAdsRetrys = 0;

    private static UnityAdsManager _instance;

	
	public static UnityAdsManager Instance
	{
		get
		{
			if(_instance == null)
				_instance = FindObjectOfType<UnityAdsManager>();
			return _instance;
		}
	}

	public void Awake()
	{
		if (_instance == null)
			_instance = this;
	}



	public void Start()
	{
		DontDestroyOnLoad(this);
	}
	public void UnityAdsResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			PluginScript.Instance.track("video/finished/" + Director.Instance.getLevelString() + "/" + unityAdsRetrys);
			ContinueAdsUI.Instance.onAdsFinish ();
			break;
		case ShowResult.Skipped:
			PluginScript.Instance.track("video/skipped/" + Director.Instance.getLevelString() + "/" + unityAdsRetrys);
			ContinueAdsUI.Instance.gotoGameOver ();
			break;
		case ShowResult.Failed:
			PluginScript.Instance.track("video/failed/" + Director.Instance.getLevelString() + "/" + unityAdsRetrys);
			ContinueAdsUI.Instance.gotoGameOver ();
			break;
		}
	}

	public bool hasRetryLeft()
	{
		// With continueNb set to 1, a retry is allowed only while unityAdsRetrys is still 0.
		return unityAdsRetrys < continueNb;
	}

}
