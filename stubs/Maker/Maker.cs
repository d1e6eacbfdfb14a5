// Stand-in for the maker's shared library: string building, the game server's base address, the
// saved data store and Crypt, which decodes nothing here (it returns its input).
using UnityEngine;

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
    public static class ActData
    {
        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }
    }
}
