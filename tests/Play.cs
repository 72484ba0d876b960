using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player at the example host: a fresh save, then the host's scenes, buttons and frames.</summary>
public abstract class Play : IDisposable
{
    protected Play()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        Time.timeScale = 1;
        UnityEngine.Random.InitState(7);
        Debug.unityLogger.logEnabled = false;
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>The Game scene with its tutorial closed.</summary>
    protected static void StartGame()
    {
        Host.Start(Scenes.Game);
        Press("ButtonTutorExit");
    }

    protected static void Press(string button) { Assert.True(Host.Press(button), "no button " + button); }
    protected static void Wait(float seconds) { EngineHost.Run(seconds, Host.FrameTime); }
    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    protected static bool Open(string name) { return GameObject.Find(name) != null; }
    protected static int Coins { get { return ShopController.Instance.scores; } }
    protected static AnimalManagger Tank { get { return ValterController.Instance.currentValter.animalManagger; } }

    /// <summary>Buys young animals of the current aviary's type from the shop.</summary>
    protected static void Buy(int count)
    {
        Press("ButtonShop");
        for (int i = 0; i < count; i++)
            Press("ButtonBuyAnimal" + ValterController.Instance.currentValter.animalType);
        Press("ButtonCloseShop");
    }

    /// <summary>Two young animals and a decoration; once grown up, the space key asks them to pair.</summary>
    protected static void HappyPair()
    {
        Buy(2);
        Press("ButtonShop");
        Press("ButtonBuyDecor0");
        Press("ButtonCloseShop");
        Wait(31);
        Input.PressKey("space");
    }

    /// <summary>What the console shows while act runs.</summary>
    protected static string Console(Action act)
    {
        var old = System.Console.Out;
        var s = new StringWriter();
        System.Console.SetOut(s);
        try { act(); }
        finally { System.Console.SetOut(old); }
        return s.ToString();
    }
}
