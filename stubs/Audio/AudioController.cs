// Stand-in for the audio package's AudioController: it plays nothing; it keeps the sounds asked for
// and whether all is paused, and prints what the game asks it to play, stop, pause and resume.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    public static readonly List<string> played = new List<string>();
    public static bool paused { get; private set; }

    public static void Play(string name)
    {
        played.Add(name);
        Debug.Log("Audio: " + name);
    }

    public static void PlayMusic(string name)
    {
        Debug.Log("Music: " + name);
    }

    public static void StopMusic(float fade_out)
    {
        Debug.Log("Music: stop");
    }

    public static void PauseAll()
    {
        paused = true;
        Debug.Log("Audio: pause");
    }

    public static void UnpauseAll()
    {
        paused = false;
        Debug.Log("Audio: resume");
    }
}
