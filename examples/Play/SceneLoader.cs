// The example host's generic scene loader: it makes a scene from its list, scenes/<Scene>.txt, as the
// engine would load the scene the game was built with. Lines of a list:
//   manager <Class>                 the scene's manager, on an object of its own
//   texts <Name>...                 the TextEvent files (Data/Texts/<Name>.json) for stage_text
//   include <List>                  the lines of another list (Shared: what every scene has)
//   screen <n> <Location name>      a location: its objects follow, indented (children deeper)
//   up <Name>                       a close-up: its objects follow, indented
//   ui <Name> [Component...]        an interface object, away from the room's taps
//     object lines: <Name> [hidden] [off] [nocollider] [Component...]  (hidden: inactive; off: its
//     collider off; nocollider: none, as for a picture that no tap should meet)
//   add <path> <Component>...       components on the object at that field path
//   set <path> <value>...           a field (a path starts at a manager field or an object's name, then
//                                   goes through its script's fields): objects by name, numbers,
//                                   text, x,y,z vectors, r,g,b colours, sprites by name
//   event <path> <Method> [arg]     a UnityEvent field calls the manager's method
//   click <Name> <Method> [arg]     a tap on that object also calls it (as NGUI's OnClick)
//   press <path or Name> <Method> [arg]   a UI button and the handler it calls
//   blocker <path> <z>              a collider over the whole screen at that depth
//   under <path> <path or Name>...  makes the objects children of the first (hidden with it)
// A method is the manager's, or <path>.<Method> for another object's. Every null GameObject or
// component field, nested parts too, is made as a new object named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;

public static class SceneLoader
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();
    public static readonly Dictionary<string, KeyValuePair<GameObject, Action>> buttons = new Dictionary<string, KeyValuePair<GameObject, Action>>();
    public static readonly List<GameObject> ui_objects = new List<GameObject>();
    private static readonly HashSet<GameObject> declared = new HashSet<GameObject>();     // made by the list's lines
    public static GameManager manager;
    private static int serial;

    public static string ListPath(string scene)
    {
        return Path.Combine(AppContext.BaseDirectory, "scenes", scene + ".txt");
    }

    // Builds the scene's objects; Engine.Load calls Awake once they all exist.
    public static void Build(string scene)
    {
        serial = 0;
        ui_objects.Clear();
        declared.Clear();
        Stack<KeyValuePair<int, Transform>> parents = new Stack<KeyValuePair<int, Transform>>();
        foreach (string raw in Lines(scene))
        {
            string[] words = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int indent = raw.Length - raw.TrimStart().Length;
            if (indent > 0)
            {
                while (parents.Peek().Key >= indent) parents.Pop();
                GameObject child = Make(words, parents.Peek().Value, 0);
                parents.Push(new KeyValuePair<int, Transform>(indent, child.transform));
                continue;
            }
            parents.Clear();
            string rest = string.Join(" ", words.Skip(2));
            switch (words[0])
            {
                case "manager":
                    manager = (GameManager)new GameObject("GameManager").AddComponent(Type(words[1]));
                    Fill(manager);
                    break;
                case "texts":
                    foreach (string name in words.Skip(1)) manager.stage_text.AddRange(Texts(name));
                    break;
                case "screen":
                    GameObject room = Make(new[] { "Screen" + words[1], "nocollider" }, null, 0);
                    manager.screen.screens = manager.screen.screens.Append(room).ToArray();
                    manager.screen.location_names = manager.screen.location_names.Append(string.Join(" ", words.Skip(2))).ToArray();
                    parents.Push(new KeyValuePair<int, Transform>(0, room.transform));
                    break;
                case "up":
                    GameObject up = Make(new[] { words[1], "nocollider" }, null, -2);
                    manager.up_screen.objects.Add(up);
                    parents.Push(new KeyValuePair<int, Transform>(0, up.transform));
                    break;
                case "ui":
                    ui_objects.Add(Make(words.Skip(1).ToArray(), null, 0));
                    ui_objects.Last().transform.position = new Vector3(serial * 3, -1000);
                    break;
                case "add":
                    GameObject target = Obj(Resolve(words[1]));
                    foreach (string type in words.Skip(2)) target.AddComponent(Type(type));
                    break;
                case "set":
                    Set(words[1], words.Skip(2).ToArray());
                    break;
                case "event":
                    UnityEvent e = (UnityEvent)Resolve(words[1]);
                    Action call = Method(words[2], words.ElementAtOrDefault(3));
                    e.AddListener(() => call());
                    break;
                case "click":
                    clicks[words[1]] = Method(words[2], words.ElementAtOrDefault(3));
                    break;
                case "press":
                    GameObject button = Named(words[1]) ?? Obj(Resolve(words[1]));
                    if (button.GetComponent<Collider>() == null && button.GetComponent<Collider2D>() == null) button.AddComponent<Collider>();
                    button.transform.position = new Vector3(++serial * 3, -1000);
                    buttons[button.name] = new KeyValuePair<GameObject, Action>(button, Method(words[2], words.ElementAtOrDefault(3)));
                    break;
                case "under":
                    Transform holder = Obj(Resolve(words[1])).transform;
                    foreach (string name in words.Skip(2)) (Named(name) ?? Obj(Resolve(name))).transform.parent = holder;
                    break;
                case "blocker":
                    Collider cover = Obj(Resolve(words[1])).AddComponent<Collider>();
                    cover.size = new Vector3(1e7f, 1e7f);
                    cover.transform.position = new Vector3(0, 0, float.Parse(words[2]));
                    break;
                default:
                    throw new FormatException(scene + ": " + raw);
            }
        }
        foreach (ItemData data in manager.item.item_setting.data.Where(d => !manager.up_screen.objects.Any(o => o.name == d.sprite_name)))
        {
            manager.up_screen.objects.Add(Make(new[] { data.sprite_name, "nocollider" }, null, -2));
        }
        foreach (Component component in Engine.objects.ToList().SelectMany(o => o.GetComponents<Component>()).ToList()) Fill(component);
    }

    private static IEnumerable<string> Lines(string scene)
    {
        foreach (string line in File.ReadAllLines(ListPath(scene)))
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            if (line.StartsWith("include ")) foreach (string inner in Lines(line.Substring(8).Trim())) yield return inner;
            else yield return line;
        }
    }

    public static List<TextEvent> Texts(string name)
    {
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Texts", name + ".json"));
        List<TextEvent> events = new List<TextEvent>();
        foreach (JsonElement element in JsonDocument.Parse(json).RootElement.EnumerateArray())
        {
            TextEvent text = ScriptableObject.CreateInstance<TextEvent>();
            JsonUtility.FromJsonOverwrite(element.GetRawText(), text);
            events.Add(text);
        }
        return events;
    }

    // An object of the room or a close-up, at a spot of its own, tappable unless told otherwise.
    private static GameObject Make(string[] words, Transform parent, float z)
    {
        GameObject obj = new GameObject(words[0]);
        declared.Add(obj);
        obj.transform.parent = parent;
        obj.transform.position = new Vector3(++serial * 3, 0, parent == null ? z : parent.position.z);
        obj.AddComponent<SpriteRenderer>();
        if (!words.Contains("nocollider")) obj.AddComponent<Collider>().enabled = !words.Contains("off");
        obj.SetActive(!words.Contains("hidden"));
        foreach (string type in words.Skip(1).Except(new[] { "hidden", "off", "nocollider" })) obj.AddComponent(Type(type));
        return obj;
    }

    private static Type Type(string name)
    {
        return typeof(GameManager).Assembly.GetType(name) ?? typeof(GameManager).Assembly.GetType("UnityEngine." + name) ?? throw new TypeLoadException(name);
    }

    private static GameObject Obj(object value)
    {
        return value is Component ? ((Component)value).gameObject : (GameObject)value;
    }

    public static GameObject Named(string name)
    {
        return Engine.objects.Where(o => o.name == name).OrderBy(o => declared.Contains(o) ? 0 : 1).ThenBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    // The value at a field path from the manager (or from a named object's script), made on the way
    // where it is missing.
    private static object Resolve(string path)
    {
        string[] names = path.Split('.');
        object value = Field(manager.GetType(), names[0], false) == null && Named(names[0]) != null ? Named(names[0]) : manager;
        foreach (string name in value == manager ? names : names.Skip(1))
        {
            object owner = value is GameObject ? ((GameObject)value).GetComponent<MonoBehaviour>() : value;
            FieldInfo field = Field(owner.GetType(), name);
            value = field.GetValue(owner) ?? New(field.FieldType, name);
            field.SetValue(owner, value);
        }
        return value;
    }

    public static FieldInfo Field(Type type, string name, bool needed = true)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
            if (field != null) return field;
        }
        if (needed) throw new MissingFieldException(type.Name, name);
        return null;
    }

    private static void Set(string path, string[] values)
    {
        int dot = path.LastIndexOf('.');
        object owner = dot < 0 ? manager : Resolve(path.Substring(0, dot));
        if (owner is GameObject) owner = ((GameObject)owner).GetComponent<MonoBehaviour>();
        FieldInfo field = Field(owner.GetType(), path.Substring(dot + 1));
        Type type = field.FieldType;
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(type.GetElementType(), values.Length);
            for (int i = 0; i < values.Length; i++) array.SetValue(Value(type.GetElementType(), values[i]), i);
            field.SetValue(owner, array);
        }
        else field.SetValue(owner, Value(type, string.Join(" ", values)));
    }

    private static object Value(Type type, string text)
    {
        if (type == typeof(GameObject)) return Named(text);
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject obj = Named(text);
            return typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(obj, null) ?? obj.AddComponent(type);
        }
        if (type == typeof(Sprite)) return new Sprite { name = text };
        float[] xyz = type == typeof(Vector3) || type == typeof(Color) ? text.Split(',').Select(float.Parse).ToArray() : null;
        if (type == typeof(Vector3)) return new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0);
        if (type == typeof(Color)) return new Color(xyz[0], xyz[1], xyz[2], xyz.Length > 3 ? xyz[3] : 1);
        if (type.IsEnum) return Enum.Parse(type, text);
        return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    // A handler: "Method" on the manager or "path.Method", with its argument.
    private static Action Method(string name, string arg)
    {
        int dot = name.LastIndexOf('.');
        object target = dot < 0 ? manager : Resolve(name.Substring(0, dot));
        if (target is GameObject) target = ((GameObject)target).GetComponent<MonoBehaviour>();
        MethodInfo method = target.GetType().GetMethods(Fields).First(m => m.Name == name.Substring(dot + 1) && m.GetParameters().Length == (arg == null ? 0 : 1));
        return () =>
        {
            object[] args = arg == null ? new object[0] : new[] { Value(method.GetParameters()[0].ParameterType, arg) };
            try
            {
                IEnumerator routine = method.Invoke(target, args) as IEnumerator;
                if (routine != null) manager.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Engine.Fail(e.InnerException);
            }
        };
    }

    private static object New(Type type, string name)
    {
        if (type == typeof(GameObject)) return new GameObject(name);
        if (typeof(ScriptableObject).IsAssignableFrom(type))
        {
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type);
            string json = Path.Combine(AppContext.BaseDirectory, "Data", type.Name + ".json");
            if (File.Exists(json)) JsonUtility.FromJsonOverwrite(File.ReadAllText(json), asset);
            return asset;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            Component component = new GameObject(name).AddComponent(type);
            Fill(component);
            return component;
        }
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        object made = Activator.CreateInstance(type);
        Fill(made);
        return made;
    }

    // Makes every null serialized GameObject, component, part, array, list and event field of a
    // script (public or [SerializeField], as the engine saves them in a scene).
    private static void Fill(object target)
    {
        if (target.GetType().Assembly != typeof(GameManager).Assembly) return;
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                Type type = field.FieldType;
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.IsDefined(typeof(HideInInspector))) continue;
                if (field.GetValue(target) != null || type == typeof(string) || type.IsValueType || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type)) continue;
                if (!type.IsArray && type.Assembly != typeof(GameManager).Assembly && !type.IsGenericType) continue;
                field.SetValue(target, New(type, field.Name));
            }
        }
    }
}
