/*
 * Starts a native Android beacon plugin once per app run. Start skips it when key is null or
 * empty; otherwise Init passes the key and the current Unity activity to a static Java method.
 */
using UnityEngine;

public class BeaconsInSpaceStarter : MonoBehaviour {

    /// <summary>
    /// Static, so every instance shares it and it stays set across scene loads.
    /// </summary>
    static bool isInited;
    public string key = "YOUR_BEACONSINSPACE_KEY";

    void Start () {

        if (key == null || key.Length == 0)
        {
            return;
        }

        StartPlugin();
    }

    void StartPlugin()
    {
        if(!isInited)
        {
            Init();
        }
    }

    void Init()
    {
        AndroidJNI.AttachCurrentThread();
        
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activityObj = player.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass StarterClass = new AndroidJavaClass("com.thatgame.beaconsunitywrapper.BeaconsStarter");

            if (StarterClass != null)
            {
                StarterClass.CallStatic("Start", key, activityObj);
                isInited = true;
            }
        }
    }
}
