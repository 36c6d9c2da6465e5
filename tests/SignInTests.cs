/*
 * Runs sign-in from loading the main scene. StartMain points the game at a server, answers the
 * page call by sending a profile JSON to the general object's OnResultReturn, and loads "main".
 * The tests wait with World.RunUntil for the menu flag or an error label, then ask
 * CallingWebService what was stored. The cases are a new player, a returning player with a new
 * token, an unreachable server with a retry, a failed create, and profiles with no id or with a
 * field missing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SignInTests
{
    /// <summary>
    /// Tests edit this profile's token and id to make repeat sign-ins and invalid profiles.
    /// </summary>
    const string Profile = "{\"id\":\"555666777\",\"username\":\"kim\",\"first_name\":\"Kim\",\"last_name\":\"Lee\",\"gender\":\"male\",\"email\":\"kim@example.com\",\"token\":\"tok-9\",\"birthday\":\"01/01/1991\"}";

    static void StartMain(string baseUrl, string profile = Profile)
    {
        World.Fresh();
        Scenes.PointAt(baseUrl);
        // Every external call answers at once with the profile, whatever its name or arguments.
        Application.externalCall = (name, args) => GameObject.Find("GeneralObject").SendMessage("OnResultReturn", profile);
        Application.LoadLevel("main");
    }

    [Fact]
    public void NewPlayerIsCreatedThenTheMenuIsShown()
    {
        using (var server = new GameServer(GameServer.FreePort()))
        {
            StartMain(server.Url);
            // One step after loading, the menu is not yet enabled and the "Untitled-10001" texture
            // is drawn while the game waits.
            Engine.Step();
            Assert.False(GameObject.Find("Main") != null && GameObject.Find("Main").GetComponent<MainMenu>().enabled);
            Assert.Equal("Untitled-10001", World.Drawn("DrawTexture").texture.name);
            GameObject controls = GameObject.Find("Main").GetComponent<MainMenu>().controls;
            // Both the menu flag and active controls are true once sign-in finishes, so the wait
            // ends on either one.
            World.RunUntil(() => GeneralObject.isMainMenuActivitate || controls.activeSelf);

            Assert.True(GeneralObject.isMainMenuActivitate);
            Assert.True(GameObject.Find("Main").GetComponent<MainMenu>().enabled);
            Assert.True(controls.activeSelf);
            Assert.Equal("kim", FB.FBUsername);
            // The user image loads after the username, so it gets its own wait; the loaded image
            // is 1 px wide.
            World.RunUntil(() => FB.UserImage != null);
            Assert.Equal(1, FB.UserImage.width);
            CallingWebService service = GameObject.Find("GeneralObject").GetComponent<CallingWebService>();
            // A new player is stored with 0 coins, zero playtime, liked "1" and the token from the
            // profile.
            service.getAPlayer(new CallingWebService.Player { fb_id = "555666777" });
            World.RunUntil(() => service.IsRequestComplete);
            Assert.Equal("0", service.RequestedPlayer.coins);
            Assert.Equal("00:00:00:00", service.RequestedPlayer.playtime);
            Assert.Equal("1", service.RequestedPlayer.liked);
            Assert.Equal("tok-9", service.RequestedPlayer.accesstoken);
        }
    }

    [Fact]
    public void KnownPlayerGetsAccessDateAndTokenUpdated()
    {
        using (var server = new GameServer(GameServer.FreePort()))
        {
            StartMain(server.Url);
            World.RunUntil(() => GeneralObject.isMainMenuActivitate);
            // Signing in again with token tok-10 takes the returning-player path, which sets both
            // update flags and stores the new token.
            StartMain(server.Url, Profile.Replace("tok-9", "tok-10"));
            World.RunUntil(() => GeneralObject.isMainMenuActivitate);
            Assert.True(GameObject.Find("Main").GetComponent<MainMenu>().enabled);

            CallingWebService service = GameObject.Find("GeneralObject").GetComponent<CallingWebService>();
            Assert.True(service.PlayerInfo.playerAccessDateUpdatedSuccessfully);
            Assert.True(service.PlayerInfo.playerAccessTokenUpdatedSuccessfully);
            service.getAPlayer(new CallingWebService.Player { fb_id = "555666777" });
            World.RunUntil(() => service.IsRequestComplete);
            Assert.Equal("tok-10", service.RequestedPlayer.accesstoken);
        }
    }

    [Fact]
    public void UnreachableServerShowsTheErrorAndTryAgainAsksAgain()
    {
        // A free port with nothing listening makes the first request fail. The server is then
        // started on that port, so Try Again, found by its button style, succeeds and the error
        // label goes away.
        int port = GameServer.FreePort();
        StartMain("http://127.0.0.1:" + port);
        World.RunUntil(() => World.Drawn("Label", "Connection To Server Failed") != null);
        Assert.NotNull(World.Drawn("Label", "Connection To Server Failed"));
        Assert.False(GeneralObject.isMainMenuActivitate);

        using (var server = new GameServer(port))
        {
            World.Click(World.Drawn("Button", style: "TryAgainButtonStyle"));
            World.RunUntil(() => GeneralObject.isMainMenuActivitate);
            Assert.True(GeneralObject.isMainMenuActivitate);
            Assert.Null(World.Drawn("Label", "Connection To Server Failed"));
        }
    }

    [Fact]
    public void AFailedCreateShowsTheErrorAndKeepsTheMenuHidden()
    {
        int port = GameServer.FreePort();
        // The existence check answers "false", so a create follows; the create gets a 500 because
        // its answer is null, and any other path gets an empty body.
        using (World.Answering(port, path => path.EndsWith("check-if-exisit") ? "false" : path.EndsWith("create") ? null : ""))
        {
            StartMain("http://127.0.0.1:" + port);
            World.RunUntil(() => World.Drawn("Label", "Connection To Server Failed") != null);
            // One more second shows the error stays and the menu stays disabled.
            Engine.Run(1);
            Assert.NotNull(World.Drawn("Label", "Connection To Server Failed"));
            Assert.False(GeneralObject.isMainMenuActivitate);
            Assert.False(GameObject.Find("Main").GetComponent<MainMenu>().enabled);
        }
    }

    [Fact]
    public void EmptyIdOrAMissingProfileFieldIsNotAuthenticated()
    {
        using (var server = new GameServer(GameServer.FreePort()))
        {
            // An empty id, or a profile missing the email, shows the not-authenticated label and
            // no menu; with the email missing no texture is drawn at all.
            StartMain(server.Url, Profile.Replace("555666777", ""));
            Engine.Run(1);
            Assert.NotNull(World.Drawn("Label", "User is not Authonticated"));
            Assert.False(GeneralObject.isMainMenuActivitate);

            StartMain(server.Url, Profile.Replace(",\"email\":\"kim@example.com\"", ""));
            Engine.Run(1);
            Assert.NotNull(World.Drawn("Label", "User is not Authonticated"));
            Assert.Null(World.Drawn("DrawTexture"));
        }
    }
}
