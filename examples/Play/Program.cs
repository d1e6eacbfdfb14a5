// The example host: it does the engine player's part. It loads a scene from its list (scenes/), then
// reads commands from standard input, one a line, and prints a status line after each:
//   tap <Name>       a click on that object's spot (what is in front of it takes the click)
//   press <Name>     a click on a UI button, while it is active with its collider on
// Each click takes a tenth of a second, as a finger does.
//   wait <seconds>   runs frames
//   pause / resume   OnApplicationPause
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine(Start(args.Length > 0 ? args[0] : "Opening"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Console.WriteLine(Command(line));
        }
    }

    // Loads the scene and runs its first frame.
    public static string Start(string scene)
    {
        Engine.sceneLoader = Load;
        Engine.Load(scene, () => Load(scene));
        Engine.Frame();
        return Status();
    }

    private static void Load(string scene)
    {
        SceneLoader.manager = null;
        SceneLoader.clicks.Clear();
        SceneLoader.buttons.Clear();
        if (File.Exists(SceneLoader.ListPath(scene))) SceneLoader.Build(scene);
    }

    // Runs one command and returns the status line after it.
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.ElementAtOrDefault(1);
        switch (words[0])
        {
            case "tap":
                GameObject target = SceneLoader.Named(arg);
                if (target == null || !target.activeInHierarchy) return "no " + arg + " on screen";
                RaycastHit hit;
                Input.Click(target.transform.position);
                Physics.Raycast(new Ray(target.transform.position, Vector3.forward), out hit, Mathf.Infinity);
                Engine.Frame();
                Action click;
                if (hit.collider != null && SceneLoader.clicks.TryGetValue(hit.collider.name, out click)) click();
                if (hit.collider != null && hit.collider.name != arg) Console.WriteLine("(" + hit.collider.name + " took the tap)");
                Engine.Run(0.05f);
                break;
            case "press":
                KeyValuePair<GameObject, Action> button;
                if (!SceneLoader.buttons.TryGetValue(arg, out button)) return "no button " + arg;
                if (!Pressable(button.Key)) return arg + " can't be pressed now";
                button.Value();
                Engine.Run(0.1f);
                break;
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            default:
                return "unknown command: " + line;
        }
        return Status();
    }

    // Active, with its collider on.
    private static bool Pressable(GameObject button)
    {
        Collider2D collider2d = button.GetComponent<Collider2D>();
        return button.activeInHierarchy && (collider2d != null ? collider2d.enabled : button.GetComponent<Collider>().enabled);
    }

    // scene | screen and location | close-up | text frame | buttons | item box
    public static string Status()
    {
        GameManager game = SceneLoader.manager;
        if (game == null) return "[" + Engine.scene + "] no scene list: its scripts are not in src/";
        UIManager ui = game.ui;
        List<string> parts = new List<string> { Engine.scene };
        if (game.up_screen.now_up == null)
        {
            // A scene that never starts GameManager's UI (the stage select): its buttons and objects.
            parts.Add("pressable [" + string.Join(" ", SceneLoader.buttons.Where(b => Pressable(b.Value.Key)).Select(b => b.Key)) + "]");
            parts.Add("shown [" + string.Join(" ", SceneLoader.ui_objects.Where(o => o.activeInHierarchy && !SceneLoader.buttons.ContainsKey(o.name)).Select(o => o.name)) + "]");
            return string.Join(" | ", parts);
        }
        parts.Add("screen " + game.screen.now_screen + " \"" + ui.tool.top.location_label.text + "\"");
        parts.Add("up " + (game.up_screen.now_up == string.Empty ? "-" : game.up_screen.now_up));
        if (ui.tool.bottom.text_frame.activeInHierarchy)
        {
            string speaker = ui.chara.name_labels.text == string.Empty ? string.Empty : ui.chara.name_labels.text + ": ";
            parts.Add(speaker + "\"" + ui.text.text_labels.text + "\"" + (ui.text.text_completed ? " (done)" : " ..."));
        }
        string[] shown = { ui.tool.action.btn_tap.activeInHierarchy ? "tap" : null, ui.tool.action.btn_back.activeInHierarchy ? "back" : null };
        parts.Add("action " + (shown.Any(s => s != null) ? string.Join("+", shown.Where(s => s != null)) : "-"));
        if (ui.tool.move.obj.activeInHierarchy)
        {
            UI_Tool.Move move = ui.tool.move;
            parts.Add("move " + string.Join("+", new[] { move.btn_left.activeSelf ? "left" : null, move.btn_center.activeSelf ? "center" : null, move.btn_right.activeSelf ? "right" : null }.Where(s => s != null)));
        }
        if (ui.clear.obj.activeInHierarchy) parts.Add("CLEAR");
        if (ui.joint.obj.activeInHierarchy) parts.Add("joint");
        if (ui.menu.obj.activeInHierarchy) parts.Add("menu");
        if (ui.hint.obj.activeInHierarchy) parts.Add("hint " + string.Join("/", ui.hint.tabs.Select(t => t.activeSelf ? "[" + ui.hint.labels[System.Array.IndexOf(ui.hint.tabs, t)].text + "]" : "-")));
        string state = game.item.item_state;
        IEnumerable<string> items = (game.item.box_state ?? new string[0]).Where(s => s != string.Empty)
            .Select(s => state == s ? s + "*" : state == s + "_up" ? s + "*zoom" : s);
        parts.Add("items [" + string.Join(" ", items) + "]");
        return string.Join(" | ", parts);
    }
}
