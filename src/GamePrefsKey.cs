/*
 * Gathers the string keys the game uses for its stored data in one static class, so callers refer
 * to each key through a field instead of repeating the literal.
 */
using UnityEngine;
/// <summary>
/// ключи основных данных
/// </summary>
public static class GamePrefsKey
{
    public static readonly string alga = "alga_";
    public static readonly string countFishType = "CountFishType";
    /// <summary>
    /// Its value differs from levelOpened only by the trailing underscore, so the two name separate
    /// entries.
    /// </summary>
    public static readonly string levelOpened_podval = "levelOpened_";
    public static readonly string firstEnter = "firstEnter";
    public static readonly string levelCurrent = "levelCurrent";
    public static readonly string tutorStart = "tutorStart";
    public static readonly string openShopAfterLoad = "OpenShopAfterLoad";
    public static readonly string levelOpened = "levelOpened";
    public static readonly string levelMax = "levelMax";
    public static readonly string levelStars = "levelStars";
    public static readonly string scores = "scores";
    public static readonly string pause = "pause";
    public static readonly string valterBuy = "valterBuy";
    public static readonly string FirstLoad = "FirstLoad";
}
