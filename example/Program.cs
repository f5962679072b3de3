using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds a scene, runs its frames and takes typed commands, one a line.
/// Start with no argument for the main scene, or with CreateDataTable for the data-table tool.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var session = new Session(args.FirstOrDefault());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            session.Run(line);
        }
    }
}

public class Session
{
    public readonly GameObject Root;

    public Session(string scene)
    {
        Root = scene == "CreateDataTable" ? Scenes.CreateDataTableScene() : Scenes.MainScene();
        Root.SetActive(true);
        Host.Frame();
        Host.Frame();
    }

    public void Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                Click(rest);
                break;
            case "key":
                Host.Key(rest);
                break;
            case "hold":
                Host.Hold(rest.Split(' ')[0], float.Parse(rest.Split(' ')[1], CultureInfo.InvariantCulture));
                break;
            case "wheel":
                Host.Wheel(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "frames":
                for (int i = 0; i < int.Parse(rest); i++)
                {
                    Host.Frame();
                }
                break;
            case "type":
                Active(Root.transform).Select(o => o.GetComponent<TMP_InputField>()).First(f => f != null).text = rest.Replace("\\n", "\n");
                Host.Frame();
                break;
            case "show":
                Show(Root.transform, 0);
                Console.WriteLine("clipboard: " + GUIUtility.systemCopyBuffer.Replace("\n", "\\n"));
                Host.Frame();
                break;
            default:
                Console.WriteLine("commands: click NAME [N], key KEY, hold KEY SECONDS, wheel DELTA, frames N, type TEXT, show");
                Host.Frame();
                break;
        }
        // A request in flight is waited for, as the engine would go on running frames meanwhile.
        var clock = Stopwatch.StartNew();
        while (Host.Waiting && clock.Elapsed.TotalSeconds < 15)
        {
            System.Threading.Thread.Sleep(10);
            Host.Frame();
        }
    }

    /// <summary>Clicks the Nth active button whose object is named NAME or shows the text NAME.</summary>
    private void Click(string rest)
    {
        var parts = rest.Split(' ');
        int n = 1;
        var name = parts.Length > 1 && int.TryParse(parts[^1], out n) ? string.Join(" ", parts[..^1]) : rest;
        n = Math.Max(n, 1);
        var button = Active(Root.transform).Select(o => o.GetComponent<Button>())
            .Where(b => b != null && (b.name == name || Active(b.transform).Any(o => o.GetComponent<TextMeshProUGUI>()?.text == name)))
            .Skip(n - 1).FirstOrDefault();
        if (button == null)
        {
            Console.WriteLine("no button " + name);
        }
        else if (!button.Click())
        {
            Console.WriteLine(name + " is disabled");
        }
        Host.Frame();
    }

    public static IEnumerable<GameObject> Active(Transform transform)
    {
        if (!transform.gameObject.activeSelf)
        {
            yield break;
        }
        yield return transform.gameObject;
        for (int i = 0; i < transform.childCount; i++)
        {
            foreach (var child in Active(transform.GetChild(i)))
            {
                yield return child;
            }
        }
    }

    private static void Show(Transform transform, int depth)
    {
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        var line = new string(' ', depth * 2) + transform.name;
        var text = transform.GetComponent<TextMeshProUGUI>()?.text ?? transform.GetComponent<TMP_InputField>()?.text;
        if (text != null)
        {
            line += " \"" + text.Replace("\n", "\\n") + "\"";
        }
        if (transform.GetComponent<Button>() is Button button && !button.enabled)
        {
            line += " (disabled)";
        }
        if (transform.GetComponent<Scrollbar>() is Scrollbar scrollbar)
        {
            line += " value=" + scrollbar.value.ToString("0.00", CultureInfo.InvariantCulture);
        }
        if (transform.localPosition.y != 0)
        {
            line += " y=" + transform.localPosition.y.ToString("0.##", CultureInfo.InvariantCulture);
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), depth + 1);
        }
    }
}
