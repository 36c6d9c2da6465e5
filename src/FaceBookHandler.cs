/*
 * Runs the sign-in flow that turns a Facebook profile into a server-side player record before the
 * main menu is shown. Start hides the main menu and controls and starts a looping loading
 * animation; OnLoggedIn then receives the profile JSON, copies its fields into static FB
 * properties, fetches the profile picture and starts PlayerCheckRequest. That coroutine asks the
 * CallingWebService component whether the player exists, creates the record or updates access date
 * and token, and finally re-enables the menu. A request error or a missing profile field replaces
 * the loading animation with an error screen whose button reruns the check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FaceBookHandler : MonoBehaviour
{
    public static List<object> friends = null;

    private static Dictionary<string, string> profile = null;

    public static List<object> scores = null;

    public static Dictionary<string, Texture> friendImages = new Dictionary<string, Texture>();

    private string errorMessage = string.Empty;
    private Texture2D currentLoadingTexture;
    private CallingWebService callingWebServiceComponent;
    private bool showErrorMenu;
    private bool showLoadingMenu;
    
    public Rect loginButtonRect;
    public Rect vistUsButtonRect;
    public Rect errorMessageRect;
    public Rect loadingRect;
    public GameObject controls;
    public GUISkin guiSkin;

    void Start()
    {
       
        // All server requests go through this one component, whose IsRequestComplete and Errors
        // describe the latest request, so requests are issued one at a time.
        this.callingWebServiceComponent = this.GetComponent<CallingWebService>();
      
        // Start expects a scene object named Main carrying a MainMenu component.
        GameObject.Find("Main").GetComponent<MainMenu>().enabled = false;
        controls.SetActive(false);
        this.startLoadingMenu();

    }

    void OnGUI()
    {
        // The error screen takes priority over the loading animation when both flags are set.
        if (this.showErrorMenu)
        {

            Rect rectScaled = GUITouchScroll.getRelativeScreenRect(this.errorMessageRect);
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            GUI.contentColor = Color.red;
            // Font size scales with screen width: an 800-pixel-wide screen gives 32.
            GUI.skin.label.fontSize = Mathf.CeilToInt(Screen.width * 0.04f);
            GUI.Label(rectScaled, errorMessage);

            Rect loginButtonRectScaled = GUITouchScroll.getRelativeScreenRect(this.loginButtonRect);
            if (GUI.Button(loginButtonRectScaled, string.Empty, guiSkin.GetStyle("TryAgainButtonStyle")))
            {
                // Started by name so that the StopCoroutine calls using the same name can stop it.
                this.StartCoroutine("PlayerCheckRequest");
            }

        }
        else if (this.showLoadingMenu)
        {

            Rect loadingRectScaled = GUITouchScroll.getRelativeScreenRect(this.loadingRect);
            if (this.currentLoadingTexture != null)
                GUI.DrawTexture(loadingRectScaled, this.currentLoadingTexture);

        }

    }


    void OnLoggedIn(string jsonresult)
    {
        try
        {
            this.UserInfoCallback(jsonresult);

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            stopLoadingMenu();
        }

    }


    bool isValidFBId(string fbId) 
    {
        if(string.IsNullOrEmpty(fbId))
        {
            return false;
        }
        return true;
    }

    IEnumerator PlayerCheckRequest()
    {

        // With no user id the error screen is set up and the coroutine stops itself by name; the
        // yield gives the stop a point to take effect, so no request is sent.
        if(!isValidFBId(FB.UserId)) {

            this.stopLoadingMenu ();
            errorMessage = "User is not Authonticated";
            showErrorMenu = true;
            this.StopCoroutine("PlayerCheckRequest");
            yield return new WaitForSeconds(0f);

        }

        this.showErrorMenu = false;
        CallingWebService.Player player = new CallingWebService.Player();
        player.fb_id = FB.UserId;

        // Each request is followed by a per-frame poll of IsRequestComplete, since the component
        // reports completion through that flag.
        this.callingWebServiceComponent.isPlayerExist(player);

        while (!this.callingWebServiceComponent.IsRequestComplete)
        {
            yield return new WaitForSeconds(0f);
        }

        // On a failed request this shows the error screen and stops this coroutine by name.
        checkWebServiceErrors(this.callingWebServiceComponent.Errors, "PlayerCheckRequest");

        yield return new WaitForSeconds(0f);

        // The server answers with the text false for an unknown player; any other value takes the
        // update path.
        if (this.callingWebServiceComponent.PlayerInfo.playerexist == "false")
        {
            // New players start with zero coins and deaths, a zeroed play time and birthday, and
            // profile data copied from the FB fields filled in UserInfoCallback.
            player.coins = "0";       
            player.deaths = "0"; 
            player.playtime = "00:00:00:00";
            player.telephone = string.Empty;
            player.username = string.Empty;
            player.fbusername = FB.FBUsername;
            player.gender = FB.userGender;
            player.firstName = FB.userFirstname;
            player.lastName = FB.userLastname;
            player.birthday = "0000-00-00";       
            player.email = FB.userEmail;
            player.status = "0";
            player.liked = "1";
            player.accesstoken = FB.AccessToken;

            this.callingWebServiceComponent.createPlayer(player);

            while (!this.callingWebServiceComponent.IsRequestComplete)
            {
                yield return new WaitForSeconds(0f);
            }

            checkWebServiceErrors(this.callingWebServiceComponent.Errors, "PlayerCheckRequest");
            yield return new WaitForSeconds(0f);

            this.showMainMenuContents();
            yield return new WaitForSeconds(0f);

        }
        else
        { 
            this.StartCoroutine("updateUserAccessData");
        }

        this.StopCoroutine("PlayerCheckRequest");
        yield return new WaitForSeconds(0f);

    }


    IEnumerator updateUserAccessData(){

        this.showErrorMenu = false;
        CallingWebService.Player player = new CallingWebService.Player();
        player.fb_id = FB.UserId;
        // Access date and then access token are sent as two separate requests, each awaited and
        // error-checked before the next starts.
        this.callingWebServiceComponent.updatePlayerAccessDate(player);

        while (!this.callingWebServiceComponent.IsRequestComplete)
        {
            yield return new WaitForSeconds(0f);
        }

        checkWebServiceErrors(this.callingWebServiceComponent.Errors, "updateUserAccessData");
        yield return new WaitForSeconds(0f);

        player.accesstoken = FB.AccessToken;
        this.callingWebServiceComponent.updatePlayerAccessToken(player);

        while (!this.callingWebServiceComponent.IsRequestComplete)
        {
            yield return new WaitForSeconds(0f);
        }

        checkWebServiceErrors(this.callingWebServiceComponent.Errors, "updateUserAccessData");
        yield return new WaitForSeconds(0f);

        this.showMainMenuContents();

        this.StopCoroutine("updateUserAccessData");
        yield return new WaitForSeconds(0f);

    }

    private void UserInfoCallback(string result)
    {
        try
        {
            // A missing key makes the dictionary indexer throw, which lands in the catch below and
            // shows the not-authenticated error; the picture fetch and player check then do not
            // start.
            profile = Util.DeserializeJSONProfile(result);
            FB.UserId = profile["id"].ToString();
            FB.FBUsername = profile["username"].ToString();
            FB.userFirstname = profile["first_name"].ToString();
            FB.userLastname =profile["last_name"].ToString();
            FB.userGender = profile["gender"].ToString();
            FB.userEmail = profile["email"].ToString();
            FB.AccessToken = profile["token"].ToString();
            FB.userBirthDay = profile["birthday"].ToString();

            Debug.Log("FBUserName: " + FB.FBUsername + " FBID " + FB.UserId
                     + "FirstName " + FB.userFirstname + " LastName " + FB.userLastname + " Email " + FB.userEmail + " Gender " + FB.userGender);


            UserPictureCallback();
            this.StartCoroutine("PlayerCheckRequest");

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            this.stopLoadingMenu();
            errorMessage = "User is not Authonticated";
            showErrorMenu = true;
        }

    }

    private void UserPictureCallback()
    {
        this.StartCoroutine(RequestImageFromUrl());
    }

    IEnumerator RequestImageFromUrl()
    {
        WWW www = null;
        Texture2D texture = null;
        // Setup sits in its own try because C# forbids yield return inside a try block that has a
        // catch clause.
        try
        {

            string picUrl = Configuration.getFaceBookImageUrl(FB.UserId);

            www = new WWW(picUrl);
            // If setup fails, texture stays null and the download result is ignored after the
            // yield.
            texture = new Texture2D(FB.imageWidth, FB.imageHeight, TextureFormat.DXT1, false);

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

        yield return www;

        if (texture != null)
        {
            www.LoadImageIntoTexture(texture);
            FB.UserImage = texture;
        }

        this.StopCoroutine("RequestImageFromUrl");
        yield return new WaitForSeconds(0f);
    }
        


    private void checkWebServiceErrors(string errors, string coroutineName)
    {

        // The component reports success with the exact string no-errors; anything else counts as a
        // failure.
        if (errors != "no-errors")
        {
            this.stopLoadingMenu();
            errorMessage = "Connection To Server Failed";
            showErrorMenu = true;
            // Stopping by name only reaches coroutines started by name, which is why
            // PlayerCheckRequest and updateUserAccessData are started with strings.
            this.StopCoroutine(coroutineName);
        }

    }


    private void startLoadingMenu()
    {
        this.showLoadingMenu = true;
        this.StartCoroutine("WaitingAnimation");
    }

    private void stopLoadingMenu() 
    {
        this.showLoadingMenu = false;
        this.StopCoroutine("WaitingAnimation");
    }

    private void showMainMenuContents()
    {
        GeneralObject.isMainMenuActivitate = true;
        controls.SetActive(true);
        GameObject.Find("Main").GetComponent<MainMenu>().enabled = true;


        this.stopLoadingMenu();

    }


    IEnumerator WaitingAnimation()
    {
        // Frames 10001 through 10023 are shown 0.02 s apart; the index wraps on reaching 10024, so
        // that frame is never loaded.
        float time = 0.02f;
        int startIndex = 10001;
        int endIndex = 10024;
        int currentIndex = startIndex;

        // Frames are kept by their offset from startIndex, so each is loaded on its first showing
        // and reused on later cycles.
        List<Texture2D> textures = new List<Texture2D>();

        while (true)
        {
            bool loadTexture = false;
            int tempIndex = (currentIndex - startIndex);
            if (tempIndex >= 0 && tempIndex < textures.Count) {

                if (textures[tempIndex] != null) {
                    this.currentLoadingTexture = textures[tempIndex];
                } else {
                    loadTexture = true;
                }

            } else {
                loadTexture = true;
            }

            if (loadTexture) {
                this.currentLoadingTexture = Resources.Load("waiting-frames/Untitled-" + currentIndex) as Texture2D;
                // On the first cycle tempIndex equals textures.Count, so Insert appends: offset 0
                // goes to slot 0, offset 1 to slot 1, and so on.
                textures.Insert (tempIndex, this.currentLoadingTexture);
            }

            currentIndex++;
            if (currentIndex == endIndex)
            {
                currentIndex = startIndex;
            }

            yield return new WaitForSeconds(time);
        }
    }
}
