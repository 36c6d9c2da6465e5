using System.Linq;
using UnityEngine;
using Xunit;

public class SignInTests
{
    const string Profile = "{\"id\":\"555666777\",\"username\":\"kim\",\"first_name\":\"Kim\",\"last_name\":\"Lee\",\"gender\":\"male\",\"email\":\"kim@example.com\",\"token\":\"tok-9\",\"birthday\":\"01/01/1991\"}";

    static void StartMain(string baseUrl, string profile = Profile)
    {
        World.Fresh();
        Scenes.PointAt(baseUrl);
        Application.externalCall = (name, args) => GameObject.Find("GeneralObject").SendMessage("OnResultReturn", profile);
        Application.LoadLevel("main");
    }

    [Fact]
    public void NewPlayerIsCreatedThenTheMenuIsShown()
    {
        using (var server = new GameServer(GameServer.FreePort()))
        {
            StartMain(server.Url);
            Engine.Step();
            Assert.False(GameObject.Find("Main") != null && GameObject.Find("Main").GetComponent<MainMenu>().enabled);
            Assert.Equal("Untitled-10001", World.Drawn("DrawTexture").texture.name);
            World.RunUntil(() => GeneralObject.isMainMenuActivitate);

            Assert.True(GeneralObject.isMainMenuActivitate);
            Assert.True(GameObject.Find("Main").GetComponent<MainMenu>().enabled);
            Assert.True(GameObject.Find("controls").activeSelf);
            Assert.Equal("kim", FB.FBUsername);
            World.RunUntil(() => FB.UserImage != null);
            Assert.Equal(1, FB.UserImage.width);
            CallingWebService service = GameObject.Find("GeneralObject").GetComponent<CallingWebService>();
            service.getAPlayer(new CallingWebService.Player { fb_id = "555666777" });
            World.RunUntil(() => service.IsRequestComplete);
            Assert.Equal("0", service.RequestedPlayer.coins);
            Assert.Equal("00:00:00:00", service.RequestedPlayer.playtime);
            Assert.Equal("1", service.RequestedPlayer.liked);
            Assert.Equal("tok-9", service.RequestedPlayer.accesstoken);
        }
    }
}
