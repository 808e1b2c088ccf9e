using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part and no more. It registers the three scenes, launches "Main", then
/// plays one typed command a line from standard input until the input ends or the game quits.
/// </summary>
public static class Host
{
    public const float FrameTime = 1 / 60f;
    /// <summary>The size in pixels of one character of the view that Look draws.</summary>
    public const int CellWidth = 8, CellHeight = 16;

    public static void Main()
    {
        Launch();
        string line;
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>Starts the game as a fresh launch and runs its first frame.</summary>
    public static void Launch()
    {
        Scenes.Register();
        Player.Start("Main");
        Player.Frame(FrameTime);
    }

    static void Run(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                break;
            case "key":
                Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "drag":
                var p = words.Skip(1).Select(float.Parse).ToArray();
                Drag(p[0], p[1], p[2], p[3]);
                break;
            case "wait":
                Wait(float.Parse(words[1]));
                break;
            case "look":
                Console.Write(Look());
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>Clicks the Nth active button of that name, then runs a frame.</summary>
    public static void Click(string name, int n = 1)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.gameObject.name == name).ElementAtOrDefault(n - 1);
        if (button == null || !button.interactable)
        {
            Console.WriteLine(button == null ? "no active button " + name : name + " is not interactable");
            return;
        }
        button.onClick.Invoke();
        Player.Frame(FrameTime);
    }

    public static void Key(KeyCode key)
    {
        Player.PressKey(key);
        Player.Frame(FrameTime);
    }

    /// <summary>Presses at the first point, moves to the second over several frames and lets go.</summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        for (int i = 0; i <= 10; i++)
        {
            Player.SetMouse(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, true);
            Player.Frame(FrameTime);
        }
        Player.SetMouse(x2, y2, false);
        Player.Frame(FrameTime);
    }

    public static void Wait(float seconds)
    {
        for (float waited = 0; waited < seconds - FrameTime / 2; waited += FrameTime)
        {
            Player.Frame(FrameTime);
        }
    }

    /// <summary>
    /// The scene's name, each active text, image and button, the GUI labels, and the 3D view: one
    /// character a cell, the first letter of the sticker's colour, '-' for a hidden one, '.' for none.
    /// </summary>
    public static string Look()
    {
        var screen = new StringBuilder("scene " + Player.SceneName + "\n");
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Button button = go.GetComponent<Button>();
            var parts = new[]
            {
                button == null ? null : button.interactable ? "button" : "button (not interactable)",
                image == null ? null : "image " + image.sprite?.name,
                text == null ? null : $"text \"{text.text}\"" + (text.color.Equals(Color.black) ? "" : " " + text.color),
            }.Where(part => part != null).ToList();
            if (parts.Count > 0)
            {
                screen.AppendLine(go.name + ": " + string.Join(", ", parts));
            }
        }
        Player.Labels.ForEach(label => screen.AppendLine("label \"" + label + "\""));
        Camera camera = Camera.main;
        for (int row = 0; camera != null && row < Screen.height / CellHeight; row++)
        {
            for (int column = 0; column < Screen.width / CellWidth; column++)
            {
                var point = new Vector3((column + 0.5f) * CellWidth, Screen.height - (row + 0.5f) * CellHeight, 0);
                Renderer sticker = Physics.Raycast(camera.ScreenPointToRay(point), out RaycastHit hit, 1000f, camera.cullingMask)
                    ? hit.collider.GetComponent<Renderer>() : null;
                screen.Append(sticker == null ? '.' : sticker.material == Scenes.HideMaterial ? '-' : sticker.material.name[0]);
            }
            screen.AppendLine();
        }
        return screen.ToString();
    }
}
