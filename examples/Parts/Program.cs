// One short example for the parts of src/ that no scene script starts: it does their callers' part, through
// the real classes and the stand-ins, and prints what they do. The first argument names the part:
//   adcheck                     the ad check against the game server (GAME_SERVER): the list and the error flag
//   panel <call>...             the cross-promotion panel over a sprite's area: EnableDisplay, Display and
//                               Close, in the order given, and what the web view was told after each
//   export <Texts> <folder>     the text export of each TextEvent of Data/Texts/<Texts>.json into the folder
//   tenkey <answer> <key>...    the keypad lock: digits, 100 checks, 101 resets; each event that fires
//   toggle <answer> <tap>...    the toggle lock, one object a digit of the answer: a tap cycles that
//                               object's state (0 to 9), 100 checks, 101 resets; each event that fires
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public static class Parts
{
    public static void Main(string[] args)
    {
        string[] rest = args.Skip(1).ToArray();
        switch (args.FirstOrDefault())
        {
            case "adcheck":
                AdCheck();
                break;
            case "panel":
                Panel(rest);
                break;
            case "export":
                Export(rest[0], rest[1]);
                break;
            case "tenkey":
                Tenkey(rest[0], rest.Skip(1));
                break;
            case "toggle":
                Toggle(rest[0], rest.Skip(1));
                break;
            default:
                Console.WriteLine("usage: adcheck | panel <call>... | export <Texts> <folder> | tenkey <answer> <key>... | toggle <answer> <tap>...");
                break;
        }
    }

    // A scene's script starts the request at launch, then reads the list and the error flag.
    private static void AdCheck()
    {
        MonoBehaviour launcher = null;
        Engine.Load("Parts", () => launcher = new GameObject("Launcher").AddComponent<MonoBehaviour>());
        launcher.StartCoroutine(JsonCheck.IRequestWWW());
        Engine.Run(0.1f);
        Console.WriteLine("Data [" + string.Join(", ", JsonCheck.Data) + "] IsError " + JsonCheck.IsError);
    }

    // The panel, its frame and the sprite whose area it covers, as a scene places them.
    private static void Panel(IEnumerable<string> calls)
    {
        NGUIActPackage panel = null;
        Engine.Load("Parts", () =>
        {
            new GameObject("Camera").AddComponent<Camera>();
            UIBasicSprite sprite = new GameObject("Sprite").AddComponent<UIBasicSprite>();
            sprite.transform.position = new Vector3(540, 960);
            sprite.gameObject.AddComponent<Collider2D>().size = new Vector3(880, 400);
            panel = new GameObject("Panel").AddComponent<NGUIActPackage>();
            Set(panel, "frame", new GameObject("Frame"));
            Set(panel, "sprite", sprite);
        });
        WebViewObject web = panel.GetComponent<WebViewObject>();
        foreach (string call in calls)
        {
            object result = typeof(NGUIActPackage).GetMethod(call).Invoke(panel, null);
            Console.WriteLine(call + (result == null ? string.Empty : " " + result) + ": web view " + (web.loaded_url ?? "-")
                + " | margins " + (web.margins == null ? "-" : string.Join(",", web.margins)) + " | " + (web.visible ? "shown" : "hidden"));
        }
    }

    // The editor's context-menu command, on each TextEvent of one of the game's text files.
    private static void Export(string texts, string folder)
    {
        Application.dataPath = Directory.CreateDirectory(folder).FullName;
        foreach (TextEvent text in SceneLoader.Texts(texts))
        {
            text.TextExport();
            Console.WriteLine("wrote " + Path.Combine(Application.dataPath, text.event_name + ".txt"));
        }
    }

    private static void Tenkey(string answer, IEnumerable<string> keys)
    {
        Gimmic_Tenkey pad = null;
        Engine.Load("Parts", () =>
        {
            pad = new GameObject("Tenkey").AddComponent<Gimmic_Tenkey>();
            pad.tenkey_obj = new GameObject[0];
            pad.display_num = new GameObject[0];
            pad.answer_text = answer;
            pad.input_max = answer.Length;
            Set(pad, "clear", Fired("clear"));
            Set(pad, "faild", Fired("faild"));
        });
        foreach (string key in keys)
        {
            pad.TenkeyInput(int.Parse(key));
            Console.WriteLine(key + ": input " + pad.input_text);
        }
    }

    private static void Toggle(string answer, IEnumerable<string> taps)
    {
        Gimmic_ToggleObject toggle = null;
        Engine.Load("Parts", () =>
        {
            toggle = new GameObject("Toggle").AddComponent<Gimmic_ToggleObject>();
            GameObject[] objects = answer.Select((digit, i) => new GameObject("Object" + i)).ToArray();
            foreach (GameObject obj in objects) obj.AddComponent<Collider>();
            Set(toggle, "mode", Gimmic_ToggleObject.Mode.Position);
            Set(toggle, "input_objs", objects);
            Set(toggle, "change_transform", Enumerable.Range(0, 10).Select(state => new Vector3(0, state)).ToArray());
            toggle.answer_text = answer;
            toggle.input_max = 10;
            Set(toggle, "clear", Fired("clear"));
        });
        Engine.Frame();
        foreach (string tap in taps)
        {
            toggle.ToggleInput(int.Parse(tap));
            Console.WriteLine(tap + ": states " + string.Join(string.Empty, toggle.input_num));
        }
    }

    private static UnityEvent Fired(string name)
    {
        UnityEvent fired = new UnityEvent();
        fired.AddListener(() => Console.WriteLine("event " + name));
        return fired;
    }

    private static void Set(object script, string field, object value)
    {
        SceneLoader.Field(script.GetType(), field).SetValue(script, value);
    }
}
