/*
 * Exercises the menu scene, the loading screen and several library wrappers through the Play base
 * class, which gives each test a fresh PlayerPrefs file, a fixed random seed and full time scale,
 * and resets the platform to LinuxPlayer on dispose. Scene tests boot with Host.Start and then
 * drive buttons and read UI text. Library tests call the static APIs directly and capture console
 * output with Console to see which native calls would have been made.
 */
using System;
using System.Linq;
using System.Reflection;
using io.topvpn.vpn_api;
using TopVpnBridge;
using Tutela;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Encryption;

/// <summary>The Menu scene, the loading screen, and the library parts.</summary>
public class MenuLoadingAndLibraryTests : Play
{
    [Fact]
    public void TheMenuTankShowsFiveDisplayAnimals()
    {
        Host.Start(Scenes.Menu);
        // Menu display animals are told apart by their manager's isMenu flag; the test expects
        // five of them, yet that manager's fishs list stays empty.
        var display = UnityEngine.Object.FindObjectsOfType<FishBot>().Where(f => f.parrentMannager.isMenu).ToList();
        Assert.Equal(5, display.Count);
        Assert.Empty(display[0].parrentMannager.fishs);
    }

    [Fact]
    public void LevelButtonsShowStarsAndLoadTheGame()
    {
        Host.Start(Scenes.Menu);
        var level = GameObject.Find("ButtonLevel2").GetComponent<LevelButton>();
        // A negative star count locks the button: the sprite becomes "Locked" and Host.Press
        // reports it cannot be pressed.
        level.SetStars(-1);
        Assert.Equal("Locked", level.GetComponent<Image>().sprite.name);
        Assert.False(Host.Press("ButtonLevel2"));
        Assert.False(level.starsLocked[0].activeSelf);
        // Two stars turn on the first two opened-star objects and leave the third off.
        level.SetStars(2);
        Assert.Equal(new[] { true, true, false }, level.starsOpened.Select(s => s.activeSelf));
        Assert.Equal("2", level.textLevelNumber.text);
        // Pressing an unlocked level stores its number under "levelCurrent" before the Game scene
        // loads.
        Press("ButtonLevel3");
        Assert.Equal(3, PlayerPrefs.GetInt("levelCurrent"));
        Assert.Equal(Scenes.Game, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheLoadingScreenListsTheLoadsAndTheCharacters()
    {
        // The loaded flag sits on a private static field, so it can outlast one test; clearing it
        // by reflection keeps the loading screen from treating these loads as already done.
        foreach (var loader in new[] { typeof(AdsLoader), typeof(SheetReader) })
        {
            var loading = loader.GetField("loading", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            loading.GetType().GetField("loaded", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loading, false);
        }
        Host.Start(Scenes.Loading);
        string text = Text("CharText");
        Assert.Contains("Загружены данные по Crosspromo", text);
        Assert.Contains("из <b>файла</b>", text);
        Assert.Contains("2 - Old Bear (70)", text);
        // Each listed character is one line containing " - ", so three such lines means three
        // characters.
        Assert.Equal(3, text.Split('\n').Count(l => l.Contains(" - ")));
        Assert.False(Open("LoadingPanel"));
        Press("ButtonReward");
        // The reward button replaces the whole character text with a single line.
        Assert.Equal("Reward\n", Text("CharText"));
        int scene = SceneManager.GetActiveScene().handle;
        // Restart reloads build index 0 as a new scene instance, so the handle changes even when
        // the scene is the same.
        Press("ButtonRestart");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.NotEqual(scene, SceneManager.GetActiveScene().handle);
    }

    [Fact]
    public void EventManagerCallsItsListenersUntilRemoved()
    {
        int calls = 0;
        UnityEngine.Events.UnityAction count = () => calls++;
        // A trigger with no listener registered must not throw or count; the final count of 1
        // shows that only the middle trigger reached the listener.
        EventManager.TriggerEvent("test_event");
        EventManager.AddEventListener("test_event", count);
        EventManager.TriggerEvent("test_event");
        EventManager.RemoveEventListener("test_event", count);
        EventManager.TriggerEvent("test_event");
        Assert.Equal(1, calls);
    }

    [Fact]
    public void CryptRoundTripsAndRefusesAnEmptyKey()
    {
        // The text includes a non-ASCII character, so the round trip also checks that the encoding
        // is preserved.
        string des = Crypt.TripleDesEncryptBase64("aviary №1", "key");
        Assert.NotEqual("aviary №1", des);
        Assert.Equal("aviary №1", Crypt.TripleDesDecryptBase64(des, "key"));
        Assert.Equal("aviary №1", Crypt.AESDecrypt(Crypt.AESEncrypt("aviary №1", "key"), "key"));
        // An empty or null key gives null rather than an exception.
        Assert.Null(Crypt.TripleDesEncryptBase64("x", ""));
        Assert.Null(Crypt.AESEncrypt("x", ""));
        Assert.Null(Crypt.AESDecrypt("x", null));
    }

    [Fact]
    public void TheBeaconPluginStartsOncePerProcessAndNotWithoutAKey()
    {
        Host.Start(Scenes.Loading);
        // With an empty key, no "[jvm]" call may appear in the console output.
        Assert.DoesNotContain("[jvm]", Console(() =>
        {
            new GameObject("NoKey").AddComponent<BeaconsInSpaceStarter>().key = string.Empty;
            Wait(0.1f);
        }));
        Assert.Contains("BeaconsStarter.Start(YOUR_BEACONSINSPACE_KEY", Console(() =>
        {
            new GameObject("First").AddComponent<BeaconsInSpaceStarter>();
            Wait(0.1f);
        }));
        // A second starter in the same process must print nothing, because the plugin starts only
        // once.
        Assert.DoesNotContain("[jvm]", Console(() =>
        {
            new GameObject("Second").AddComponent<BeaconsInSpaceStarter>();
            Wait(0.1f);
        }));
    }

    [Fact]
    public void TutelaPicksItsSdkAndTheAndroidListenerForwards()
    {
        // On the default LinuxPlayer platform, Create falls back to NullSDK; on Android it returns
        // an SDK whose calls show up in the console.
        Assert.Equal("NullSDK", BaseTutelaSDK.Create().GetType().Name);
        Application.platform = RuntimePlatform.Android;
        var sdk = BaseTutelaSDK.Create();
        Assert.Contains("initializeWithApiKey(KEY)", Console(() => sdk.InitializeWithApiKey("KEY")));
        bool initialized = false;
        string error = null;
        sdk.Initialized += (s, e) => initialized = true;
        sdk.FailedToInitialize += (s, e) => error = e.ErrorMessage;
        // The Android listener type is not public, so it is built by reflection with the SDK as
        // its constructor argument; invoking its Java callback names must raise the matching C#
        // events.
        var listener = (AndroidJavaProxy)Activator.CreateInstance(typeof(BaseTutelaSDK).Assembly.GetType("Tutela.Android.AndroidTutelaListener"),
            BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { sdk }, null);
        listener.Invoke("initialized", new object[0]);
        listener.Invoke("failedToInitialize", new object[] { "no network" });
        Assert.True(initialized);
        Assert.Equal("no network", error);
    }

    [Fact]
    public void VpnManagerInitsOnceAndPassesTheUsersChoice()
    {
        var vpn = new GameObject("Vpn").AddComponent<VpnManager>();
        Assert.Equal(SDKStatus.NONE, vpn.info.status);
        bool? chosen = null;
        Action<bool> listener = c => chosen = c;
        VpnManager.SubscribeSelectionListener(listener);
        Assert.Contains("tos YOUR_POLICY_LINK", Console(() => vpn.Init("aviary")));
        // A second Init is ignored, so the first name stays.
        vpn.Init("other");
        Assert.Equal("aviary", vpn.info.name);
        Assert.Equal(SDKStatus.INITED, vpn.info.status);
        // A selection of 1 reaches the subscribed listener as true.
        api.select(1);
        Assert.True(chosen);
        Application.platform = RuntimePlatform.Android;
        Assert.True(VpnManager.isEnabled);
        Assert.Contains("dialog shown", Console(vpn.CallSwitchState));
        // The listener list is static, so unsubscribing keeps this listener from leaking into
        // later tests.
        VpnManager.UnsubscribeSelectionListener(listener);
    }
}
