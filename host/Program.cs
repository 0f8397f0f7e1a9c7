// The start: loads scene Main through the engine stand-in, then reads one command a line from standard
// input and does what the engine would do with it (run frames, pass input, print the screen) until
// input ends, "quit" comes, or the game quits.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

internal static class Program
{
    private const float FrameTime = 1f / 30f;

    private static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        SceneManager.LoadScene("Main");
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (!Run(words, line))
                {
                    break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("host: cannot read the command: " + e.Message);
            }
        }
        Engine.Broadcast("OnApplicationQuit");
    }

    /// <summary>Does one command; false ends the program.</summary>
    private static bool Run(string[] words, string line)
    {
        switch (words[0])
        {
            case "wait":
                int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime);
                for (int i = 0; i < frames && !Engine.quitRequested; i++)
                {
                    Engine.Frame(FrameTime);
                }
                return true;
            case "click":
                Click(line.Substring(line.IndexOf(' ') + 1));
                return true;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                Input.Press(key);
                Engine.Frame(FrameTime);
                Input.Release(key);
                return true;
            case "mouse":
                if (words[1] != "up")
                {
                    Input.mousePosition = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), 0);
                }
                if (words[1] == "down")
                {
                    Input.Press(KeyCode.Mouse0);
                }
                else if (words[1] == "up")
                {
                    Input.Release(KeyCode.Mouse0);
                }
                return true;
            case "drag":
                Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                return true;
            case "pause":
            case "resume":
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                return true;
            case "show":
                Show();
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine("host: unknown command " + words[0]);
                return true;
        }
    }

    private static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    private static T FindByPath<T>(string path) where T : Component
    {
        foreach (Transform root in Engine.roots.ToArray())
        {
            foreach (T found in root.GetComponentsInChildren<T>())
            {
                string full = PathOf(found.transform);
                if (full == path || full.EndsWith("/" + path))
                {
                    return found;
                }
            }
        }
        return null;
    }

    /// <summary>Clicks the active Button, or turns on the Toggle, whose path ends with path.</summary>
    private static void Click(string path)
    {
        Button button = FindByPath<Button>(path);
        Toggle toggle = button == null ? FindByPath<Toggle>(path) : null;
        bool clicked = button != null ? button.Click() : toggle != null && toggle.Click();
        if (!clicked)
        {
            Console.WriteLine("host: nothing to click at " + path);
        }
    }

    /// <summary>Moves a ScrollRect's content by dx and ends the drag there.</summary>
    private static void Drag(string path, float dx)
    {
        ScrollRect scroll = FindByPath<ScrollRect>(path);
        if (scroll == null)
        {
            Console.WriteLine("host: nothing to drag at " + path);
            return;
        }
        scroll.content.localPosition = scroll.content.localPosition + new Vector3(dx, 0, 0);
        PointerEventData data = new PointerEventData(EventSystem.current);
        foreach (IDragHandler handler in scroll.GetComponents<IDragHandler>())
        {
            handler.OnDrag(data);
        }
        foreach (IEndDragHandler handler in scroll.GetComponents<IEndDragHandler>())
        {
            handler.OnEndDrag(data);
        }
    }

    /// <summary>Prints the active objects under each canvas with their texts, fills, slider values and
    /// toggles, then the moving bodies.</summary>
    private static void Show()
    {
        Console.WriteLine("--- screen ---");
        foreach (Transform root in Engine.roots.ToArray())
        {
            foreach (Canvas canvas in root.GetComponentsInChildren<Canvas>())
            {
                ShowTree(canvas.transform, 0);
            }
        }
        Console.WriteLine("--- bodies ---");
        foreach (Transform root in Engine.roots.ToArray())
        {
            foreach (Rigidbody body in root.GetComponentsInChildren<Rigidbody>())
            {
                if (!body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Console.WriteLine(PathOf(body.transform) + " " + body.transform.position);
            }
        }
        Console.WriteLine("---");
    }

    private static void ShowTree(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        Text text = t.GetComponent<Text>();
        if (text != null && text.text.Length > 0)
        {
            line.Append(": \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        }
        Image image = t.GetComponent<Image>();
        if (image != null && image.fillAmount < 1)
        {
            line.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null)
        {
            line.Append(toggle.isOn ? " [on]" : " [off]");
        }
        Slider slider = t.GetComponent<Slider>();
        if (slider != null)
        {
            line.Append(" value ").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            ShowTree(t.GetChild(i), depth + 1);
        }
    }
}
