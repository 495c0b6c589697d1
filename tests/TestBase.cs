// Shared start of every test: a fresh player, the example's scenes, and the game's statics that outlive
// a scene put back as at launch. The engine is static, so tests run one at a time.
using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestBase : IDisposable
{
    private readonly TextWriter _out = Console.Out;
    private readonly StringWriter _log = new StringWriter();

    protected TestBase()
    {
        Console.SetOut(_log);
        Host.Reset();
        Scenes.Register();
        PrefManager.refreshPlanetsData();
        GameManager.runOnce = true;
        GameManager.ask4RateOnce = true;
        LoadingUI.nextScene = LoadingUI.NextScene.Home;
        InAppManager.adsRemoved = false;
        UnityAdsManager.unityAdsRetrys = 0;
        Core.amazonStore = false;
        AndroidPlugin.GameServices.signOut();
        UnityEngine.Random.InitState(1);
        Select(-1, -1, -1);
    }

    public void Dispose()
    {
        Console.SetOut(_out);
    }

    /// <summary>Everything logged since the test began (or since ClearLog).</summary>
    protected string Log
    {
        get { return _log.ToString(); }
    }

    protected void ClearLog()
    {
        _log.GetStringBuilder().Clear();
    }

    /// <summary>GameManager's static selection, which the next scene's GameManager reads in Awake.</summary>
    protected static void Select(int planet, int zone, int hardness)
    {
        string[] fields = { "_selectedPlanet", "_selectedZone", "_selectedHardness" };
        int[] values = { planet, zone, hardness };
        for (int i = 0; i < fields.Length; i++)
        {
            typeof(GameManager).GetField(fields[i], BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, values[i]);
        }
    }

    protected static void Home()
    {
        Host.LoadScene("Home");
        Host.Run(3f);
    }

    protected static void Play(int planet, int zone, int hardness)
    {
        Select(planet, zone, hardness);
        Host.LoadScene("Game");
        Host.Step();
    }

    /// <summary>Saved progress written as the game keys it, then read back into PrefManager's cache.</summary>
    protected static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PrefManager.refreshPlanetsData();
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static bool Click(string name)
    {
        return Host.Click(Host.Find(name));
    }

    protected static void Wait(float seconds)
    {
        Host.Run(seconds);
    }

    protected static string Text(string name)
    {
        return Host.Find(name).GetComponent<UILabel>().text;
    }

    protected static bool Clickable(string name)
    {
        GameObject go = Host.Find(name);
        return go.activeInHierarchy && go.GetComponent<BoxCollider2D>().enabled;
    }

    protected static void Send(string name, string method, string arg)
    {
        Host.Send(Host.Find(name), method, arg);
        Host.Step();
    }

    /// <summary>Plays the current plain zone until its good job screen takes clicks.</summary>
    protected static void FinishZone()
    {
        Wait(23f);
    }

    protected static void NoErrors()
    {
        Assert.Empty(Host.Errors);
    }
}
