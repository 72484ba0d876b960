// Replacement of the ads and cross-promotion loader SDK: reads its settings from the file that ships
// with the game (Settings/ads.txt, lines of key=value) instead of the network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public static class AdsLoader
{
    static readonly Dictionary<string, float> values = new Dictionary<string, float>();
    static readonly OnceLoad<Action<bool>> loading = new OnceLoad<Action<bool>>(Load, l => l(loadedOk));
    static bool loadedOk;

    public static void AddOnLoadListener(Action<bool> listener) { loading.Add(listener); }
    public static void RemoveOnLoadListener(Action<bool> listener) { loading.Remove(listener); }

    /// <summary>The number read under key; 0 when the settings hold none. The flag is not used here.</summary>
    public static float GetDelay(string key, bool flag)
    {
        return values.TryGetValue(key, out var v) ? v : 0;
    }

    static void Load()
    {
        var path = Path.Combine(AppContext.BaseDirectory, "Settings", "ads.txt");
        loadedOk = File.Exists(path);
        if (!loadedOk) return;
        foreach (var line in File.ReadAllLines(path))
        {
            var kv = line.Split('=');
            if (kv.Length == 2 && float.TryParse(kv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
                values[kv[0].Trim()] = v;
        }
        AdsConfig.Ads = GetDelay("ads", false) != 0;
    }
}

public static class AdsConfig
{
    /// <summary>Whether ads are on; set from the loader's settings once they have loaded.</summary>
    public static bool Ads;
}
