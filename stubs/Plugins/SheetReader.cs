// Replacement of the cloud spreadsheet reader: no cloud is reachable, so it reads the local copy
// that ships with the game, Sheets/<sheet id>/<page>.csv (a header row of field names, then rows).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

public static class SheetReader
{
    static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Sheets"); } }

    static readonly OnceLoad<Action<string, bool>> loading = new OnceLoad<Action<string, bool>>(() => { }, l =>
    {
        foreach (var dir in Directory.Exists(Root) ? Directory.GetDirectories(Root) : new string[0])
            l(Path.GetFileName(dir), false);
    });

    /// <summary>Tells the listener, for each sheet, that it has loaded and whether from the cloud.</summary>
    public static void AddOnLoadListener(Action<string, bool> listener) { loading.Add(listener); }
    public static void RemoveOnLoadListener(Action<string, bool> listener) { loading.Remove(listener); }

    /// <summary>The rows of the page, columns matched to T's public fields; null when there is no such page.</summary>
    public static T[] ReadSheet<T>(string sheetId, string pageName) where T : new()
    {
        var path = Path.Combine(Root, sheetId, pageName + ".csv");
        if (!File.Exists(path)) return null;
        var lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray();
        var fields = lines[0].Split(',').Select(h => typeof(T).GetField(h.Trim(), BindingFlags.Public | BindingFlags.Instance)).ToArray();
        return lines.Skip(1).Select(line =>
        {
            var row = new T();
            var cells = line.Split(',');
            for (int i = 0; i < fields.Length && i < cells.Length; i++)
                if (fields[i] != null)
                    fields[i].SetValue(row, Convert.ChangeType(cells[i].Trim(), fields[i].FieldType, CultureInfo.InvariantCulture));
            return row;
        }).ToArray();
    }
}
