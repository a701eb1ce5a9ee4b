// The start: does the engine's part for the level-select screen. It opens the scene's object, then
// runs a frame for each line of standard input ("click X Y", "Escape", or empty for no input),
// printing each item drawn, until a scene is asked for or the input ends.
using System;
using UnityEngine;

Screen.SetResolution(args.Length > 1 ? int.Parse(args[0]) : 800, args.Length > 1 ? int.Parse(args[1]) : 480, true);
GameObject scene = new GameObject("LevelsMenu");
AudioSource audio = scene.AddComponent<AudioSource>();
LevelsMenuScript menu = scene.AddComponent<LevelsMenuScript>();
try
{
    menu.Start();
    Console.WriteLine("music: " + (audio.isPlaying ? "playing" : "stopped"));
    string line;
    while (Application.loadedLevelName == null && (line = Console.ReadLine()) != null)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 3 && words[0] == "click")
            Frame.Click = (float.Parse(words[1]), float.Parse(words[2]));
        else if (line.Trim() == "Escape")
            Frame.Key = KeyCode.Escape;
        Frame.Drawn.Clear();
        menu.Update();
        menu.OnGUI();
        Frame.End();
        foreach (var (rect, texture) in Frame.Drawn)
            Console.WriteLine($"{texture?.name} {rect.x} {rect.y} {rect.width} {rect.height}");
    }
    if (Application.loadedLevelName != null)
        Console.WriteLine($"scene: {Application.loadedLevelName}, level: {PlayerPrefs.GetInt("level")}");
}
finally
{
    // The engine saves the prefs on quit.
    PlayerPrefs.Save();
}
