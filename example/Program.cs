/*
 * The start: plays the engine's part. Builds the "main" and "level1" scenes, answers the page's
 * getInfo with profile.json, points the game's server URLs at the game server stand-in on
 * 127.0.0.1 (port from the argument) and steps frames. Commands on standard input, one a line:
 *   hold KEY SECONDS   (left, right, up, down, space, escape)
 *   click X Y          (screen pixels, y from the top as the GUI draws)
 *   type TEXT
 *   wait SECONDS
 * After each it prints what the GUI drew, the log lines since the last command and the player's state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string profile = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "profile.json"));
        Scenes.Register();
        Scenes.PointAt("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8080"));
        Application.externalCall = (name, callArgs) =>
        {
            if (name == "getInfo") GameObject.Find("GeneralObject").SendMessage("OnResultReturn", profile);
        };
        Application.LoadLevel("main");
        Run(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string[] rest = words.Length > 1 ? words[1].Split(' ') : new string[0];
            if (words[0] == "hold")
            {
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), rest[0] == "space" || rest[0] == "escape" ? rest[0] : rest[0] + "Arrow", true);
                Input.keys.Add(key);
                Run(float.Parse(rest[1]));
                Input.keys.Remove(key);
            }
            else if (words[0] == "click")
            {
                Input.mousePosition = new Vector3(float.Parse(rest[0]), Screen.height - float.Parse(rest[1]), 0);
                Input.mouseHeld = true;
                Engine.Step();
                Input.mouseHeld = false;
            }
            else if (words[0] == "type") Input.inputString = words[1];
            Run(words[0] == "wait" ? float.Parse(rest[0]) : 0.1f);
            Print();
        }
    }

    // Frames at four times real speed, which leaves time for the server's answers.
    static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / Engine.FixedStep); i > 0; i--)
        {
            Engine.Step();
            System.Threading.Thread.Sleep(5);
        }
    }

    static void Print()
    {
        foreach (GuiCall call in GUI.drawn) Console.WriteLine("  gui: " + call);
        foreach (string log in Debug.lines) Console.WriteLine("  log: " + log);
        Debug.lines.Clear();
        GameObject player = GameObject.Find("Player");
        if (player == null) return;
        Controls c = player.GetComponent<Controls>();
        Console.WriteLine("  player: at " + player.transform.position + (c.isBig ? " big" : " small") + (c.IsDead ? " dead" : "")
            + " coins " + Controls.generalObjectComponent.TempCoins + " deaths " + Controls.generalObjectComponent.Deaths);
    }
}
