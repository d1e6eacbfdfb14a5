// Stand-in for the Unity engine's services: saved settings, the log, the application, JSON, scenes,
// events and web requests, with the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    // Kept between runs in a file, as the engine keeps them for the user, and read back at the first use
    // in a run. Removing the file starts afresh.
    public static class PlayerPrefs
    {
        private static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EscapeGame", "prefs.json");
        private static Dictionary<string, object> values;

        // The file; pointing it at another reads that one's values, as a run started on it would.
        public static string file
        {
            get { return path; }
            set { path = value; values = null; }
        }

        private static Dictionary<string, object> Values
        {
            get { return values ?? (values = Load()); }
        }

        public static int GetInt(string key, int default_value = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int ? (int)value : default_value;
        }

        public static string GetString(string key, string default_value = "")
        {
            return Values.TryGetValue(key, out object value) && value is string ? (string)value : default_value;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(path);
        }

        // A JSON object: numbers for the ints, strings for the strings.
        private static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            if (!File.Exists(path)) return loaded;
            foreach (JsonProperty kept in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
            {
                loaded[kept.Name] = kept.Value.ValueKind == JsonValueKind.Number ? kept.Value.GetInt32() : kept.Value.GetString();
            }
            return loaded;
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }
    }

    public static class Application
    {
        public static readonly List<string> opened_urls = new List<string>();
        public static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");

        public static void OpenURL(string url)
        {
            opened_urls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class WWW
    {
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        // Sets each field that the JSON names and leaves the others as they are.
        public static void FromJsonOverwrite(string json, object target)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    FieldInfo field = target.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (field != null) field.SetValue(target, property.Value.Deserialize(field.FieldType, options));
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The scene changes at the end of the frame.
        public static void LoadScene(string name)
        {
            Engine.pending_scene = name;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.scene };
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction action)
        {
            listeners.Add(action);
        }

        public void Invoke()
        {
            foreach (UnityAction action in listeners.ToArray()) action();
        }
    }
}

namespace UnityEngine.Networking
{
    // Real HTTP. The setting GAME_SERVER, where set, takes the place of the scheme and host of each
    // address, so that the game server's requests go to a server on this machine.
    // The request is made when it is sent, and the coroutine that waits on it goes on at once.
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public static readonly List<string> sent = new List<string>();     // "<code> <address>", each request
        public string url;
        public long responseCode;
        public string error;
        public bool isNetworkError;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest { url = url };
        }

        public AsyncOperation Send()
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            string address = url;
            if (!string.IsNullOrEmpty(server))
            {
                Uri uri = new Uri(url);
                address = server.TrimEnd('/') + uri.PathAndQuery;
            }
            try
            {
                using (HttpResponseMessage response = client.GetAsync(address).GetAwaiter().GetResult())
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            sent.Add(responseCode + " " + address);
            return new AsyncOperation { isDone = true };
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public string text = string.Empty;
    }
}
