// The program's start, the Unity player's part: sets the screen and the PlayerPrefs file, loads
// GameScene, then runs a command a line from standard input until quit or the end of input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Screen.SetResolution(args.Length > 1 ? int.Parse(args[0]) : 1080, args.Length > 1 ? int.Parse(args[1]) : 1920, true);
        StandInPlayer.prefsPath = "playerprefs.json";
        GameScene.register();
        SceneManager.LoadScene("GameScene");
        StandInPlayer.RunFrame();
        string line;
        while ((line = Console.ReadLine()) != null && Commands.run(line)) { }
        PlayerPrefs.Save();
    }
}
