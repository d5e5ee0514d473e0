// The host: it registers the scenes, loads "Instance" as the game does when it starts, then runs the
// commands read from standard input, one a line, until the input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static bool quit;
    static Vector2 mouse;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Instance");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Runs one command line; "#" starts a comment.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "frames":
                    for (int i = int.Parse(words[1]); i > 0 && !quit; i--)
                    {
                        Engine.RunFrame();
                    }
                    break;
                case "press":
                case "drag":
                    mouse = Point(words, 1);
                    Engine.SetMouse(mouse, true);
                    break;
                case "release":
                    Engine.SetMouse(mouse, false);
                    break;
                case "touch":
                    Engine.AddTouch(int.Parse(words[1]), Enum.Parse<TouchPhase>(words[2], true), Point(words, 3));
                    break;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "click":
                    Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "place":
                    Object.Instantiate(Scenes.prefabs[words[1]], Point(words, 2), Quaternion.identity);
                    break;
                case "focus":
                    Engine.SendFocus(bool.Parse(words[1]));
                    break;
                case "scene":
                    SceneManager.LoadScene(words[1]);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is KeyNotFoundException)
        {
            Console.WriteLine("cannot run: " + line.Trim());
        }
    }

    static Vector2 Point(string[] words, int at) =>
        new Vector2(float.Parse(words[at], CultureInfo.InvariantCulture), float.Parse(words[at + 1], CultureInfo.InvariantCulture));

    /// <summary>Calls a public method of a script on the named scene object, as a UI button does.</summary>
    static void Click(string objectName, string methodName, string argument)
    {
        var types = argument == null ? Type.EmptyTypes : new[] { typeof(string) };
        var script = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(s => s.name == objectName && s.GetType().GetMethod(methodName, types) != null);
        if (script == null)
        {
            Console.WriteLine("no " + methodName + " on " + objectName);
            return;
        }
        try
        {
            script.GetType().GetMethod(methodName, types).Invoke(script, argument == null ? null : new object[] { argument });
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(e.InnerException);
        }
    }

    /// <summary>The scene and time scale, then each active scene object: name, position, and its text, sprite or animator state.</summary>
    static void Show()
    {
        Console.WriteLine(FormattableString.Invariant($"scene {SceneManager.GetActiveScene().name} timeScale {Time.timeScale}"));
        foreach (var go in Object.FindObjectsOfType<GameObject>())
        {
            Vector3 p = go.transform.position;
            string line = FormattableString.Invariant($"  {go.name} ({p.x:0.##}, {p.y:0.##})");
            if (go.GetComponent<Text>() is Text text)
            {
                line += " text \"" + text.text + "\"";
            }
            if ((go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite) is Sprite sprite)
            {
                line += " sprite " + sprite.name;
            }
            if (go.GetComponent<Animator>() is Animator animator && Engine.AnimatorState(animator) != null)
            {
                line += " state " + Engine.AnimatorState(animator);
            }
            Console.WriteLine(line);
        }
    }
}
