/*
 * Stand-in for the game's web server (not the real service): an HTTP server on 127.0.0.1 that keeps
 * players in memory and answers the paths named in Configuration. Forms come url-encoded; lists come
 * as {"data":[player, ...]}; a request without the API key header gets 403. `<fb_id>/picture`
 * answers a blank image, for the profile picture. Started as a program (port from its argument)
 * or in-process by the tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
    public const string ScoreUpdatePath = "caaizav16oqc4bafauxbrhszal09qqfaerrpcwqpw8verieiwlcutur3llivdgjtpzbzbfpsvifswbo0erfwz6mm1bvylvdoqubdxzayntvznb5vlfpcfkarkgjytqazo5ar21bekscy4qiyfjsi8ewodyl0uaerubrxgsvtsdu4ezp3zc9ggnnqftaeszbj3aezd";
    public static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
    static readonly string[] Fields = { "id", "fb_id", "username", "fbusername", "firstname", "lastname", "telephone", "gender", "birthday", "playtime", "deaths", "coins", "accesstoken", "email", "status", "liked", "registerdate", "lastaccessdate" };

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Dictionary<string, string>> players = new Dictionary<string, Dictionary<string, string>>();

    public string Url { get; }

    public GameServer(int port)
    {
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public static int FreePort()
    {
        var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static void Main(string[] args)
    {
        using (var server = new GameServer(int.Parse(args[0])))
        {
            Console.WriteLine("Game server stand-in on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string body = null;
        byte[] bytes;
        if (path.EndsWith("/picture")) bytes = BlankPng;
        else if (context.Request.Headers["CommonApikey"] == null) { context.Response.StatusCode = 403; bytes = Encoding.UTF8.GetBytes("Forbidden"); }
        else
        {
            using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
            string answer = Handle(path.Substring(path.LastIndexOf('/') + 1), ParseForm(body));
            if (answer == null) context.Response.StatusCode = 404;
            bytes = Encoding.UTF8.GetBytes(answer ?? "Not Found");
        }
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static Dictionary<string, string> ParseForm(string body)
    {
        return body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
            .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
    }

    string Handle(string action, Dictionary<string, string> form)
    {
        lock (players)
        {
            string fbId;
            form.TryGetValue("fb_id", out fbId);
            Dictionary<string, string> player = fbId != null && players.ContainsKey(fbId) ? players[fbId] : null;
            var withCoins = players.Values.Where(p => Coins(p) > 0).OrderByDescending(Coins).ToList();
            switch (action)
            {
                case "create":
                    player = Fields.ToDictionary(f => f, f => form.ContainsKey(f) ? form[f] : "");
                    player["id"] = (players.Count + 1).ToString();
                    player["registerdate"] = player["lastaccessdate"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
                    players[fbId] = player;
                    return "true";
                case "check-if-exisit": return player != null ? "true" : "false";
                case "check-if-liked": return player != null && player["liked"] == "1" ? "true" : "false";
                case "show-player-by-fbid": return List(player == null ? new List<Dictionary<string, string>>() : new List<Dictionary<string, string>> { player });
                case "show-top-none-zero-players": return List(withCoins);
                case "show-top-twenty-none-zero-players": return List(withCoins.Take(20));
                case "show-top-zero-players": return List(players.Values.Where(p => Coins(p) == 0));
                case "update-player-like": return Update(player, form, "liked");
                case "update-player-access-token": return Update(player, form, "accesstoken");
                case "update-player-last-access-date":
                    form["lastaccessdate"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
                    return Update(player, form, "lastaccessdate");
                case ScoreUpdatePath: return Update(player, form, "coins", "deaths", "playtime", "username", "telephone");
                default: return null;
            }
        }
    }

    static int Coins(Dictionary<string, string> player)
    {
        int coins;
        return int.TryParse(player["coins"], out coins) ? coins : 0;
    }

    static string Update(Dictionary<string, string> player, Dictionary<string, string> form, params string[] fields)
    {
        if (player == null) return "false";
        foreach (string f in fields.Where(form.ContainsKey)) player[f] = form[f];
        return "true";
    }

    static string List(IEnumerable<Dictionary<string, string>> list)
    {
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "data", list.ToList() } });
    }

    public void Dispose() { listener.Close(); }
}
