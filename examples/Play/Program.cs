// The example host: it does the engine player's part. It loads a scene, then reads commands from
// standard input, one a line, and prints a status line after each:
//   wait <seconds>   runs frames
//   pause / resume   OnApplicationPause
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string first = args.Length > 0 ? args[0] : "Opening";
        Engine.sceneLoader = name => Console.WriteLine("scene " + name + ": no scene list yet");
        Engine.Load(first, () => Engine.sceneLoader(first));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "pause":
                case "resume":
                    Engine.Pause(words[0] == "pause");
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    continue;
            }
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0} t={1:0.00}s]", Engine.scene, Engine.time));
        }
    }
}
