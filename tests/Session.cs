using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene through the host, with the commands a person types, and reads what it shows.
/// </summary>
internal static class Session
{
    public static string Load(string scene)
    {
        return Capture(() => Assert.True(Program.Run(scene, TextReader.Null)));
    }

    /// <summary>Runs the commands on the loaded scene; returns what they printed, errors included.</summary>
    public static string Do(params string[] commands)
    {
        return Capture(() => Array.ForEach(commands, Program.Execute));
    }

    private static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        TextWriter error = Console.Error;
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
            Console.SetError(error);
        }
        return output.ToString();
    }

    /// <summary>An object by its path from an active object, such as "HUD/Finish/NewBest".</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject go = GameObject.Find(names[0]);
        foreach (string name in names.Skip(1))
        {
            go = go.transform.Cast<Transform>().First(t => t.gameObject.name == name).gameObject;
        }
        return go;
    }

    public static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    public static Vector3 At(string path)
    {
        return Find(path).transform.position;
    }

    public static int Count(Texture texture, Color color)
    {
        return ((Texture2D)texture).GetPixels().Count(c => c == color);
    }
}
