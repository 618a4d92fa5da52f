// Stand-in for Easy Save 2 (ES2): values saved by tag in a text file, which the next run reads back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public static class ES2
{
    /// <summary>Not Easy Save's: the file the values are kept in, beside the program.</summary>
    public static string file = Path.Combine(AppContext.BaseDirectory, "es2.txt");

    private static Dictionary<string, string> Read()
    {
        return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
    }

    public static bool Exists(string tag)
    {
        return Read().ContainsKey(tag);
    }

    public static T Load<T>(string tag)
    {
        return (T)Convert.ChangeType(Read()[tag], typeof(T), CultureInfo.InvariantCulture);
    }

    public static void Save<T>(T data, string tag)
    {
        Dictionary<string, string> values = Read();
        values[tag] = Convert.ToString(data, CultureInfo.InvariantCulture);
        File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }
}
