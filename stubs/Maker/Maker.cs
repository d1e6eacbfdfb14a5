// Stand-in for the maker's shared library: string building, the game server's base address, the
// data store (the values of ActData.json beside this file) and Crypt, which decodes nothing here (it
// returns its input).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class PublicMethod
{
    public static string StringBuild(params object[] parts)
    {
        return string.Concat(parts);
    }
}

public static class ServerExamination
{
    // The address that JsonCheck names, with the game's path segment.
    public static string BaseURL = "https://game-studio.example/sisters/";
}

public static class Crypt
{
    public static string Decrypt(string text)
    {
        return text;
    }
}

namespace Act
{
    // The values that the maker's service hands the game, such as the store address "reviewurl".
    public static class ActData
    {
        private static readonly Dictionary<string, string> values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ActData.json")));

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : string.Empty;
        }
    }
}
