using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads a scene, then runs typed commands, one a line, until the input ends.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1 || !Run(args[0], Console.In))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- coloring|runner|maze");
            return 1;
        }
        return 0;
    }

    /// <summary>Loads the scene and plays the commands; false for an unknown scene.</summary>
    public static bool Run(string scene, TextReader input)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (!Scenes.Load(scene))
        {
            return false;
        }
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Execute(line);
        }
        return true;
    }

    /// <summary>Runs one typed command on the loaded scene.</summary>
    public static void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                Driver.Run(float.Parse(w[1]));
                break;
            case "hold":
            case "release":
                Input.SetKey(Enum.Parse<KeyCode>(w[1]), w[0] == "hold");
                break;
            case "tilt":
                Input.acceleration = new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
                break;
            case "click":
                Press(w[1], w[2], w[1], w[2]);
                break;
            case "swipe":
                Press(w[1], w[2], w[3], w[4]);
                break;
            case "send":
                GameObject target = GameObject.Find(w[1]);
                if (target == null)
                {
                    Console.WriteLine("no object " + w[1]);
                    break;
                }
                target.SendMessage(w[2], w.Length > 3 ? GameObject.Find(w[3]) : null);
                break;
            case "screen":
                Screen.width = int.Parse(w[1]);
                Screen.height = int.Parse(w[2]);
                break;
            case "show":
                foreach (GameObject root in Driver.Roots())
                {
                    Show(root, 0);
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>Mouse button 0 down at the first point on one frame, up at the second on the next.</summary>
    private static void Press(string x1, string y1, string x2, string y2)
    {
        Input.mousePosition = new Vector3(float.Parse(x1), float.Parse(y1));
        Input.SetMouseButton(true);
        Driver.Step();
        Input.mousePosition = new Vector3(float.Parse(x2), float.Parse(y2));
        Input.SetMouseButton(false);
        Driver.Step();
    }

    private static void Show(GameObject go, int depth)
    {
        string line = new string(' ', 2 * depth) + go.name + " " + go.transform.position;
        if (go.transform.localScale != Vector3.one)
        {
            line += " scale " + go.transform.localScale;
        }
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null)
        {
            line += (renderer.enabled ? "" : " hidden") + Texture(renderer.material.mainTexture);
        }
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
        {
            line += " \"" + label.text + "\"";
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            line += $" sprite {sprite.spriteName} alpha {sprite.alpha:0.00} fill {sprite.fillAmount:0.00}";
        }
        UITexture texture = go.GetComponent<UITexture>();
        if (texture != null)
        {
            line += $" uv {texture.uvRect.x:0.00}" + Texture(texture.mainTexture);
        }
        Console.WriteLine(line);
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                Show(child.gameObject, depth + 1);
            }
        }
    }

    /// <summary>A texture's name and its count of pixels of each colour.</summary>
    private static string Texture(Texture texture)
    {
        if (!(texture is Texture2D pixels))
        {
            return "";
        }
        return " texture " + texture.name + string.Concat(pixels.GetPixels().GroupBy(Hex).Select(g => $" {g.Key}:{g.Count()}"));
    }

    private static string Hex(Color c)
    {
        return "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => Mathf.RoundToInt(v * 255f).ToString("X2")));
    }
}
