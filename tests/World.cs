using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A fresh engine and game state for each test, and input given as the engine gets it.
public static class World
{
    public static void Fresh()
    {
        Engine.Reset();
        Scenes.Register();
        Scenes.PointAt("http://127.0.0.1:9");
        GeneralObject.isMainMenuActivitate = false;
        LevelPlayMenu.showMenu = false;
        FB.UserId = "";
        FB.UserImage = null;
        Application.externalCall = null;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Screen.width = 800;
        Screen.height = 600;
    }

    public static void Hold(KeyCode key, float seconds)
    {
        Input.keys.Add(key);
        Engine.Run(seconds);
        Input.keys.Remove(key);
    }

    // A click at a screen point, y from the top as the GUI draws.
    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, Screen.height - y, 0);
        Input.mouseHeld = true;
        Engine.Step();
        Input.mouseHeld = false;
        Engine.Step();
    }

    public static void Click(GuiCall call) { Click(call.rect.x + 1, call.rect.y + 1); }

    public static GuiCall Drawn(string kind, string text = null, string style = null)
    {
        return GUI.drawn.FirstOrDefault(c => c.kind == kind && (text == null || c.text == text) && (style == null || c.style == style));
    }

    public static bool Logged(string text) { return Debug.lines.Any(l => l.Contains(text)); }

    // A level as its scene builder makes it, with the general object, after the player's start.
    public static Controls Level(string sceneName)
    {
        Fresh();
        Scenes.General();
        Scenes.Level(sceneName);
        Engine.Run(2.5f);
        return GameObject.Find("Player").GetComponent<Controls>();
    }

    public static void StepUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FixedStep && !done(); i++) Engine.Step();
    }

    // A server on 127.0.0.1 that answers each request by its path: the text given, or 500 for null.
    public static HttpListener Answering(int port, Func<string, string> answer)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                string text = answer(context.Request.Url.AbsolutePath);
                context.Response.StatusCode = text == null ? 500 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(text ?? "error");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        });
        return listener;
    }

    // Steps frames until done, for at most 10 s of real time (answers come over HTTP).
    public static void RunUntil(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 10)
        {
            Engine.Step();
            System.Threading.Thread.Sleep(10);
        }
    }
}
