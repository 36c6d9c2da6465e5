/*
 * Makes each CallingWebService request against a local server and checks the result field it sets.
 * Service builds a general object with Configuration and CallingWebService pointed at the base
 * URL, with user id 424242. Player makes a record with fixed deaths, playtime, liked and username.
 * Wait steps until the request ends and requires it to be complete with "no-errors", so each call
 * is followed by Wait before the next one.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// J6: the CallingWebService calls against the game server stand-in.
public class WebServiceTests
{
    static CallingWebService Service(string baseUrl)
    {
        World.Fresh();
        Scenes.PointAt(baseUrl);
        FB.UserId = "424242";
        var go = new GameObject("GeneralObject");
        go.AddComponent<Configuration>();
        CallingWebService service = go.AddComponent<CallingWebService>();
        Engine.Step();
        return service;
    }

    static CallingWebService.Player Player(string id, string coins)
    {
        return new CallingWebService.Player { fb_id = id, coins = coins, deaths = "2", playtime = "00:01:00:00", liked = "1", username = "p" + id };
    }

    static void Wait(CallingWebService service)
    {
        // RunUntil gives up after 10 s of real time, so a hung request fails the IsRequestComplete
        // check instead of looping.
        World.RunUntil(() => !service.IsRequesting);
        Assert.True(service.IsRequestComplete);
        Assert.Equal("no-errors", service.Errors);
    }

    [Fact]
    public void CallsPostTheirFormsAndSetTheirResults()
    {
        using (var server = new GameServer(GameServer.FreePort()))
        {
            CallingWebService service = Service(server.Url);
            service.createPlayer(Player("424242", "0"));
            // Sent while the create is still running, this existence check leaves playerexist
            // null.
            service.isPlayerExist(Player("999", "0"));
            Wait(service);
            Assert.Null(service.PlayerInfo.playerexist);
            service.createPlayer(Player("515151", "0"));
            Wait(service);
            service.isPlayerExist(Player("424242", "0"));
            Wait(service);
            Assert.Equal("true", service.PlayerInfo.playerexist);
            service.isPlayerLiked(Player("424242", "0"));
            Wait(service);
            Assert.Equal("true", service.PlayerInfo.playerliked);

            // A score update for 424242 succeeds, while one for the unknown 777 reports false;
            // token updates behave the same way below.
            service.updatePlayerScore(Player("424242", "1300"));
            Wait(service);
            Assert.True(service.PlayerInfo.playerScoreUpdatedSuccessfully);
            service.updatePlayerScore(Player("777", "5"));
            Wait(service);
            Assert.False(service.PlayerInfo.playerScoreUpdatedSuccessfully);
            CallingWebService.Player unliked = Player("424242", "0");
            unliked.liked = "0";
            // Setting liked to "0" makes the next isPlayerLiked answer "false".
            service.updatePlayerLike(unliked);
            Wait(service);
            service.isPlayerLiked(unliked);
            Wait(service);
            Assert.Equal("false", service.PlayerInfo.playerliked);
            service.updatePlayerAccessDate(Player("424242", "0"));
            Wait(service);
            Assert.True(service.PlayerInfo.playerAccessDateUpdatedSuccessfully);
            CallingWebService.Player token = Player("424242", "0");
            token.accesstoken = "tok-2";
            service.updatePlayerAccessToken(token);
            Wait(service);
            Assert.True(service.PlayerInfo.playerAccessTokenUpdatedSuccessfully);
            service.updatePlayerAccessToken(Player("777", "0"));
            Wait(service);
            Assert.False(service.PlayerInfo.playerAccessTokenUpdatedSuccessfully);
            // The fetched record shows both the new token and the 1300 coins.
            service.getAPlayer(token);
            Wait(service);
            Assert.Equal("tok-2", service.RequestedPlayer.accesstoken);
            Assert.Equal("1300", service.RequestedPlayer.coins);

            // The non-zero list holds only 424242 with 1300 coins, and the zero list holds only
            // 515151.
            service.getTopNoneZeroScores();
            Wait(service);
            Assert.Equal(new[] { "424242" }, service.TopNoneZeroScoresRoot.data.Select(p => p.fb_id));
            service.getTopZeroScores();
            Wait(service);
            Assert.Equal(new[] { "515151" }, service.TopZeroScoresRoot.data.Select(p => p.fb_id));
            // With user id 515151 set, the first top-twenty entry's image arrives after the list,
            // so it gets a separate wait.
            FB.UserId = "515151";
            service.getTopTwentyScores();
            Wait(service);
            World.RunUntil(() => service.TopTwentyScoresRoot.data[0].fbImage != null);
            Assert.Equal(1, service.TopTwentyScoresRoot.data[0].fbImage.width);
        }
    }

    [Fact]
    public void ARecordMissingAFieldGivesNoScores()
    {
        int port = GameServer.FreePort();
        // Every path answers with a record that has only id and fb_id; the request still ends
        // without errors, but TopZeroScoresRoot stays null.
        using (World.Answering(port, path => "{\"data\":[{\"id\":\"1\",\"fb_id\":\"424242\"}]}"))
        {
            CallingWebService service = Service("http://127.0.0.1:" + port);
            service.getTopZeroScores();
            Wait(service);
            Assert.Null(service.TopZeroScoresRoot);
        }
    }

    [Fact]
    public void ARequestWithNoAnswerIsStoppedByTheRequestTimer()
    {
        // Port 0 picks a free port; this listener accepts connections but never replies, so only
        // the request timer can end the call.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            CallingWebService service = Service("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
            service.getTopZeroScores();
            // The request is still running at 39 s and stopped by 40.5 s, not complete and with
            // CurrentRequestTime at 21.
            Engine.Run(39);
            Assert.True(service.IsRequesting);
            Engine.Run(1.5f);
            Assert.False(service.IsRequesting);
            Assert.False(service.IsRequestComplete);
            Assert.Equal(21, service.CurrentRequestTime);
        }
        finally { silent.Stop(); }
    }
}
