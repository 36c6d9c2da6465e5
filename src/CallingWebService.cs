/*
 * Sends player records and leaderboard queries to a web service from a Unity MonoBehaviour, one
 * request at a time. Each public method checks and sets isRequesting, stores the coroutine's name
 * in currentCoroutine, starts the matching request coroutine and then the shared RequestTimer.
 * Every request coroutine builds a WWWForm that carries a certificate from PrepareCertificate. It
 * posts the form with headers from PrepareHeaders to a URL decoded from Configuration, classifies
 * the outcome with checkErrors, stores any parsed result in a field or in playerRequestInfo, sets
 * isRequestComplete and calls StopRequest. Callers poll IsRequesting, IsRequestComplete, Errors
 * and the result properties, and RequestTimer ends a request that is still running after about 40
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CallingWebService : MonoBehaviour {

  /// <summary>
  /// One player's record, held entirely as strings; the fields match the form fields sent and the
  /// keys read back in getTopScoresObject, and fbImage is filled only by getPlayersImages.
  /// </summary>
  public class Player {
    public string id { get; set; }
    public string fb_id { get; set; }
    public string rank { get; set; }
    public string username { get; set; }
    public string fbusername { get; set; }
    public string firstName { get; set; }
    public string lastName { get; set; }
    public string telephone { get; set; }
    public string gender { get; set; }
    public string birthday { get; set; }
    public string playtime { get; set; }
    public string deaths { get; set; }
    public string coins { get; set; }
    public string accesstoken { get; set; }
    public string email { get; set; }
    public string status { get; set; }
    public string liked { get; set; }
    public string registerdate { get; set; }
    public string lastaccessdate { get; set; }
    public Texture2D fbImage { get; set; }
  }

  /// <summary>
  /// Wraps a parsed list of players; the single-player lookup reuses it and takes data[0].
  /// </summary>
  public class TopScoresRootObject {
    public List<Player> data { get; set; }
  }

  /// <summary>
  /// Results shared with callers: existence and like checks are the strings "true" or "false", the
  /// update outcomes are bools reset to false before each request, and the two link texts come from
  /// resetShareContent.
  /// </summary>
  public class PlayerRequestInfo {
    public string playerexist { get; set; }
    public string playerliked { get; set; }
    public bool playerScoreUpdatedSuccessfully { get; set; }
    public bool playerAccessDateUpdatedSuccessfully { get; set; }
    public bool playerAccessTokenUpdatedSuccessfully { get; set; }
    public string linkCaption { get; set; }
    public string linkName { get; set; }
  }

  public class Error {
  }

  private const string certificateKey = "YOUR_CERTIFICATE_KEY";
  private const string securityKey = "YOUR_SECURITY_KEY";

  /// <summary>
  /// Replaced with a new object by Reset, so any reference a caller kept from before a Reset stops
  /// reflecting new results.
  /// </summary>
  public PlayerRequestInfo playerRequestInfo;
  /// <summary>
  /// True from the moment a request is dispatched until StopRequest runs, whether the request
  /// finished or timed out.
  /// </summary>
  private bool isRequesting;
  /// <summary>
  /// Set only by a request coroutine that reached its end; a timeout leaves it false, which lets
  /// callers tell a timeout from a finished request.
  /// </summary>
  private bool isRequestComplete;
  /// <summary>
  /// Holds "no-errors" after a successful transfer, the WWW error text after a failed one, or empty
  /// when no check has run yet.
  /// </summary>
  private string errors;
  private Player requestedPlayer;
  private TopScoresRootObject topNoneZeroScoresRootObj;
  private TopScoresRootObject topTwentyScoresRootObj;
  private TopScoresRootObject topZeroScoresRootObj;
  /// <summary>
  /// Name that RequestTimer hands to StopRequest on timeout; StopRequest clears it.
  /// </summary>
  private string currentCoroutine;
  /// <summary>
  /// Counts from 1 up to 21 in two-second steps while a request runs, so a caller can show
  /// progress.
  /// </summary>
  private int currentRequestTime;



  public int CurrentRequestTime { get { return currentRequestTime; } }
  public bool IsRequesting { get { return isRequesting; } }
  public bool IsRequestComplete { get { return isRequestComplete; } }
  public string Errors { get { return errors; } }
  public PlayerRequestInfo PlayerInfo { get { return playerRequestInfo; } }
  public Player RequestedPlayer { get { return requestedPlayer; } }
  public TopScoresRootObject TopNoneZeroScoresRoot { get { return topNoneZeroScoresRootObj; } }
  public TopScoresRootObject TopTwentyScoresRoot { get { return topTwentyScoresRootObj; } }
  public TopScoresRootObject TopZeroScoresRoot { get { return topZeroScoresRootObj; } }


  // Use this for initialization
  void Start() {
    // Reset swaps in a fresh PlayerRequestInfo, so resetShareContent must run after it or the link
    // texts would be lost.
    Reset();
    resetShareContent();
  }

  /// <summary>
  /// Clears the player result, flags and error text. It does not stop any coroutine and does not
  /// clear the three score lists.
  /// </summary>
  public void Reset() {
    requestedPlayer = null;
    playerRequestInfo = new PlayerRequestInfo();
    isRequesting = false;
    isRequestComplete = false;
    errors = string.Empty;
  }

  public void createPlayer(Player player) {
    // A call made while another request runs, or one with a null player, is dropped without
    // recording an error, so callers should check IsRequesting before calling.
    if (isRequesting || player == null)
      return;

    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "createPlayerRequest";
    StartCoroutine(createPlayerRequest(player));
    startRequestTimer();
  }

  public void updatePlayerScore(Player player) {
    if (isRequesting || player == null)
      return;

    // Cleared before sending so that a true left over from an earlier update is never read as this
    // request's result.
    playerRequestInfo.playerScoreUpdatedSuccessfully = false;
    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "updatePlayerScoreRequest";
    StartCoroutine(updatePlayerScoreRequest(player));
    startRequestTimer();
  }

  public void updatePlayerAccessDate(Player player) {
    if (isRequesting || player == null)
      return;

    playerRequestInfo.playerAccessDateUpdatedSuccessfully = false;
    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "updatePlayerAccessDateRequest";
    StartCoroutine(updatePlayerAccessDateRequest(player));
    startRequestTimer();
  }

  public void updatePlayerLike(Player player) {
    if (isRequesting || player == null)
      return;

    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "updatePlayerLikeRequest";
    StartCoroutine(updatePlayerLikeRequest(player));
    startRequestTimer();
  }

  public void updatePlayerAccessToken(Player player) {
    if (isRequesting || player == null)
      return;

    playerRequestInfo.playerAccessTokenUpdatedSuccessfully = false;
    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "updatePlayerAccessTokenRequest";
    StartCoroutine(updatePlayerAccessTokenRequest(player));
    startRequestTimer();
  }


  public void isPlayerExist(Player player) {
    if (isRequesting || player == null)
      return;

    isRequestComplete = false;
    isRequesting = true;

    // asume false untill the webservice return a true
    playerRequestInfo.playerexist = "false";


    currentCoroutine = "checkPlayerExistRequest";
    StartCoroutine(checkPlayerExistRequest(player));
    startRequestTimer();
  }

  public void isPlayerLiked(Player player) {
    if (isRequesting || player == null)
      return;

    isRequestComplete = false;
    isRequesting = true;
    // asume false untill the webservice return a true
    playerRequestInfo.playerliked = "false";

    currentCoroutine = "checkPlayerIsLikedRequest";
    StartCoroutine(checkPlayerIsLikedRequest(player));
    startRequestTimer();
  }

  public void getAPlayer(Player player) {
    if (isRequesting || player == null)
      return;

    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "getAPlayerRequest";
    StartCoroutine(getAPlayerRequest(player));
    startRequestTimer();
  }

  public void getTopTwentyScores() {
    if (isRequesting)
      return;

    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "topTwentyScoresRequest";
    // The score requests take no argument and are started by name, so StopRequest can end them
    // with StopCoroutine using the same string.
    StartCoroutine("topTwentyScoresRequest");
    startRequestTimer();
  }

  public void getTopZeroScores() {
    if (isRequesting)
      return;

    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "topZeroScoresRequest";
    StartCoroutine("topZeroScoresRequest");
    startRequestTimer();
  }

  public void getTopNoneZeroScores() {
    if (isRequesting)
      return;

    isRequestComplete = false;
    isRequesting = true;

    currentCoroutine = "topNoneZeroScoresRequest";
    StartCoroutine("topNoneZeroScoresRequest");
    startRequestTimer();
  }

  private void startRequestTimer() {
    // Started by name so StopRequest can end it with StopCoroutine("RequestTimer") once the
    // request finishes first.
    StartCoroutine("RequestTimer");
  }

  /// <summary>
  /// Builds the certificate by Base64-encoding an MD5 result of the two keys and then inserting the
  /// first three characters of FB.UserId. Each insert index counts the characters added before it:
  /// "ABCDEFGHIJKL" with id "123" becomes "ABC1DEFGHIJKL", then "ABC1DEF2GHIJKL", then
  /// "ABC1DEF2GHI3JKL". FB.UserId needs at least three characters, and the encoded text needs at
  /// least nine, or an exception is thrown.
  /// </summary>
  private string PrepareCertificate() {
    var id = FB.UserId;
    string certificate = DataEncryption.MD5Encrypt(securityKey, certificateKey, true);
    certificate = DataEncryption.Base64Encode(certificate);
    certificate = certificate.Insert(3, id[0].ToString());
    certificate = certificate.Insert(7, id[1].ToString());
    certificate = certificate.Insert(11, id[2].ToString());
    return certificate;
  }

  /// <summary>
  /// Adds two header pairs to the form's own headers. Configuration.Start stores the four values
  /// Base64-encoded and they are decoded here, so Configuration.Start must already have run.
  /// </summary>
  private Hashtable PrepareHeaders(WWWForm form) {
    Hashtable headers = form.headers;
    headers.Add(DataEncryption.Base64Decode(Configuration.CommonApikey), DataEncryption.Base64Decode(Configuration.CommonApiValue));
    headers.Add(DataEncryption.Base64Decode(Configuration.CommonRequestHashKey), DataEncryption.Base64Decode(Configuration.CommonRequestHashValue));
    return headers;
  }

  private IEnumerator createPlayerRequest(Player player) {
    // Create a form object for sending the player data to the server
    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();

    form.AddField("fb_id", player.fb_id);
    form.AddField("username", player.username);
    form.AddField("fbusername", player.fbusername);
    form.AddField("firstname", player.firstName);
    form.AddField("lastname", player.lastName);
    form.AddField("telephone", player.telephone);
    form.AddField("gender", player.gender);
    form.AddField("playtime", player.playtime);
    form.AddField("coins", player.coins);
    form.AddField("deaths", player.deaths);
    form.AddField("accesstoken", player.accesstoken);
    form.AddField("email", player.email);
    form.AddField("birthday", player.birthday);
    // Status is always sent as 1, whatever player.status holds.
    form.AddField("status", 1);
    form.AddField("liked", player.liked);
    form.AddField("certificate", certificate);

    // Passing form data makes WWW send a POST. The yield suspends the coroutine until the transfer
    // ends or fails.
    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.CREATE_PLAYER_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    isRequestComplete = true;

    StopRequest("createPlayerRequest");
    yield return new WaitForSeconds(0);
  }

  private IEnumerator getAPlayerRequest(Player player) {
    // Cleared first, so a failed or empty lookup leaves RequestedPlayer null rather than showing
    // the previous player.
    requestedPlayer = null;


    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();

    form.AddField("certificate", certificate);
    // An exception while adding fb_id is only logged, and the request is still sent carrying the
    // certificate alone.
    try {
      form.AddField("fb_id", player.fb_id);
    } catch (Exception ex) {
      Debug.Log(ex.Message);
    }
    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.SHOW_APLAYER_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    if (errors == "no-errors") {
      string input = w.text;
      if (!String.IsNullOrEmpty(input)) {
        TopScoresRootObject result = getTopScoresObject(input);
        // Only the first returned row is used; an empty list leaves RequestedPlayer null.
        if (result != null && result.data != null && result.data.Count > 0)
          requestedPlayer = result.data[0];
      } else {
        Debug.Log("null or empty getAplayerRequest result");
      }
    }

    isRequestComplete = true;

    StopRequest("getAPlayerRequest"); 
    yield return new WaitForSeconds(0);

  }

  private IEnumerator topTwentyScoresRequest() {
    // Cleared first, so callers never read an older list while this request runs or after it
    // fails.
    topTwentyScoresRootObj = null;

    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();
    form.AddField("certificate", certificate);

    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.TOP_TWENTY_NONE_ZERO_PLAYERS_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    if (errors == "no-errors") {

      try {
        string input = w.text;
        if (!String.IsNullOrEmpty(input)) {
          topTwentyScoresRootObj = getTopScoresObject(input);
        } else {
          Debug.Log("null or empty topTwentyScoresRequest result");
        }
      } catch (Exception ex) {
        Debug.Log(ex.Message);
      }

      if (topTwentyScoresRootObj != null) {
        if (topTwentyScoresRootObj.data != null) {
          // Pictures load in a separate coroutine that keeps running after isRequestComplete is
          // set, so fbImage may still be null when callers first read the list.
          StartCoroutine(getPlayersImages(topTwentyScoresRootObj));
        }
      } else {
        Debug.Log("null topTwentyScoreRootObj data retuend");
      }
    } else {
      topTwentyScoresRootObj = null;
    }


    isRequestComplete = true;


    StopRequest("topTwentyScoresRequest");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Same flow as topTwentyScoresRequest against another endpoint, but no pictures are loaded for
  /// these players.
  /// </summary>
  private IEnumerator topZeroScoresRequest() {
    topZeroScoresRootObj = null;

    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();
    form.AddField("certificate", certificate);

    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.TOP_ZERO_PLAYERS_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    if (errors == "no-errors") {

      try {
        string input = w.text;

        if (!String.IsNullOrEmpty(input)) {
          topZeroScoresRootObj = getTopScoresObject(input);
        } else {
          Debug.Log("null or empty topZeroRequest result");
        }
      } catch (Exception ex) {
        Debug.Log(ex.Message);
      }

    } else
      topZeroScoresRootObj = null;

    isRequestComplete = true;


    StopRequest("topZeroScoresRequest");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Same flow again for the non-zero list, also without loading pictures.
  /// </summary>
  private IEnumerator topNoneZeroScoresRequest() {
    topNoneZeroScoresRootObj = null;

    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();
    form.AddField("certificate", certificate);

    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.TOP_NONE_ZERO_PLAYERS_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    if (errors == "no-errors") {

      try {
        string input = w.text;
        if (!String.IsNullOrEmpty(input))
          topNoneZeroScoresRootObj = getTopScoresObject(input);
        else {
          Debug.Log("null or empty topNoneZeroRequest result");
        }
      } catch (Exception ex) {
        Debug.Log(ex.Message);
      }

    } else
      topNoneZeroScoresRootObj = null;

    isRequestComplete = true;


    StopRequest("topNoneZeroScoresRequest");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Walks the list and assigns each player a picture. The signed-in user reuses FB.UserImage, and
  /// every other picture is downloaded one after another, since each yield waits for its download.
  /// If building the URL or texture throws, texture stays null, the yield on a null WWW waits one
  /// frame, and that player keeps no image.
  /// </summary>
  private IEnumerator getPlayersImages(TopScoresRootObject rootObj) {
    foreach (Player player in rootObj.data) {
      if (player.fb_id == FB.UserId) {
        player.fbImage = FB.UserImage;
        continue;
      }

      WWW www = null;
      Texture2D texture = null;
      try {
        string picUrl = Configuration.getFaceBookImageUrl(player.fb_id);
        www = new WWW(picUrl);

        // A DXT1 texture sized from FB.imageWidth and FB.imageHeight, which LoadImageIntoTexture
        // then fills with the downloaded picture.
        texture = new Texture2D(FB.imageWidth, FB.imageHeight, TextureFormat.DXT1, false);
      } catch (Exception ex) {
        Debug.Log(ex.Message);
      }

      yield return www;

      if (texture != null) {
        www.LoadImageIntoTexture(texture);
        player.fbImage = texture;
        www.Dispose();
      }
    }

    StopCoroutine("getPlayersImages");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Success is recorded only when the response body is exactly "true". Any other body, an empty
  /// one, or a transfer error leaves the flag at the false set by updatePlayerScore.
  /// </summary>
  private IEnumerator updatePlayerScoreRequest(Player player) {
    // Create a form object for sending high score data to the server
    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();
    form.AddField("fb_id", player.fb_id);
    form.AddField("coins", player.coins);
    form.AddField("deaths", player.deaths);
    form.AddField("playtime", player.playtime);
    form.AddField("username", player.username);
    form.AddField("telephone", player.telephone);
    form.AddField("certificate", certificate);

    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.UPDATE_PLAYER_SCORE_URL), form.data, PrepareHeaders(form));
    yield return w;


    checkErrors(w);

    if (errors == "no-errors") {
      string input = w.text;
      if (!String.IsNullOrEmpty(input)) {
        if (input == "true")
          playerRequestInfo.playerScoreUpdatedSuccessfully = true;
      } else {
        Debug.Log("null or empty updatePlayerScoreRequest result");
      }
    }

    isRequestComplete = true;

    StopRequest("updatePlayerScoreRequest");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Same "true"-only rule as the score update, applied to playerAccessDateUpdatedSuccessfully.
  /// </summary>
  private IEnumerator updatePlayerAccessDateRequest(Player player) {
    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();
    form.AddField("fb_id", player.fb_id);
    form.AddField("certificate", certificate);

    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.UPDATE_PLAYER_ACCESSDATE_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    if (errors == "no-errors") {
      string input = w.text;
      if (!String.IsNullOrEmpty(input)) {
        if (input == "true")
          playerRequestInfo.playerAccessDateUpdatedSuccessfully = true;
      } else {
        Debug.Log("null or empty updatePlayreAccessDateRequest result");
      }
    }

    isRequestComplete = true;

    StopRequest("updatePlayerAccessDateRequest");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Same "true"-only rule, applied to playerAccessTokenUpdatedSuccessfully.
  /// </summary>
  private IEnumerator updatePlayerAccessTokenRequest(Player player) {

    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();

    form.AddField("fb_id", player.fb_id);
    form.AddField("accesstoken", player.accesstoken);
    form.AddField("certificate", certificate);

    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.UPDATE_PLAYER_ACCESSTOKEN_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    if (errors == "no-errors") {
      string input = w.text;
      if (!String.IsNullOrEmpty(input)) {
        if (input == "true")
          playerRequestInfo.playerAccessTokenUpdatedSuccessfully = true;
      } else {
        Debug.Log("null or empty updatePlayerAccessTokenRequest result");
      }
    }

    isRequestComplete = true;

    StopRequest("updatePlayerAccessTokenRequest");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// The response body is not read, so Errors is the only outcome a caller can check for a like
  /// update.
  /// </summary>
  private IEnumerator updatePlayerLikeRequest(Player player) {
    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();
    form.AddField("fb_id", player.fb_id);
    form.AddField("liked", player.liked);
    form.AddField("certificate", certificate);
    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.UPDATE_PLAYER_LIKE_URL), form.data, PrepareHeaders(form));
    yield return w;
    checkErrors(w);
    isRequestComplete = true;

    StopRequest("updatePlayerLikeRequest");
    yield return new WaitForSeconds(0);
  }


  private IEnumerator checkPlayerExistRequest(Player player) {

    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();

    form.AddField("fb_id", player.fb_id);
    form.AddField("certificate", certificate);

    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.CHECK_PLAYER_EXIST_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    // Set before the body is parsed, but nothing yields in between, so a caller polling in a later
    // frame already sees the final playerexist.
    isRequestComplete = true;

    if (errors == "no-errors") {
      string input = w.text;
      if (!String.IsNullOrEmpty(input)) {
        // Only an exact "true" changes the result; anything else keeps the "false" set by
        // isPlayerExist.
        if (input == "true")
          playerRequestInfo.playerexist = "true";
      } else {
        Debug.Log("null or empty checkPlayerExistRequest result");
      }
    }

    StopRequest("checkPlayerExistRequest");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Mirrors checkPlayerExistRequest for the like check, with playerliked preset to "false" by
  /// isPlayerLiked.
  /// </summary>
  private IEnumerator checkPlayerIsLikedRequest(Player player) {

    WWWForm form = new WWWForm();
    string certificate = PrepareCertificate();

    form.AddField("fb_id", player.fb_id);
    form.AddField("certificate", certificate);

    WWW w = new WWW(DataEncryption.Base64Decode(Configuration.CHECK_IFLIKE_URL), form.data, PrepareHeaders(form));
    yield return w;

    checkErrors(w);

    isRequestComplete = true;


    if (errors == "no-errors") {
      string input = w.text;
      if (!String.IsNullOrEmpty(input)) {
        if (input == "true")
          playerRequestInfo.playerliked = "true";
      } else {
        Debug.Log("null or empty checkPlayerIsLikeRequest result");
      }
    }

    StopRequest("checkPlayerIsLikedRequest");
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Times out the current request. The counter goes from 1 to 21 in 20 steps of 2 seconds, so the
  /// timeout comes after 40 seconds. StopRequest then clears isRequesting but leaves
  /// isRequestComplete false and Errors as it was. When the request finishes first, its own
  /// StopRequest call stops this timer.
  /// </summary>
  public IEnumerator RequestTimer() {

    int timeStep = 2;
    currentRequestTime = 1;
    while (currentRequestTime != 21) {
      yield return new WaitForSeconds(timeStep);
      currentRequestTime++;
    }

    StopRequest(currentCoroutine);
    yield return new WaitForSeconds(0);
  }

  /// <summary>
  /// Clears errors first; a null WWW leaves it empty, and since empty is not "no-errors", every
  /// caller treats that case as a failure.
  /// </summary>
  private void checkErrors(WWW w) {

    errors = String.Empty;

    if (w == null)
      return;

    if (w.error == null)
      errors = "no-errors";
    else
      errors = w.error;
  }


  /* HELPER METHOD to convert JSON strings to custom class objects */
  // JSON is a string, and no conversion can be done unless we have the exact class structure

  private TopScoresRootObject getTopScoresObject(string strJson) {
    // Turns the deserialized rows into Players. Any exception, such as a row missing one of the
    // keys read below or a null value, discards the whole list and returns null, not a partial
    // list. Zero rows give an empty list rather than null. username, fbusername and rank are never
    // filled here.
    TopScoresRootObject topScoresRootObj = null;

    try {
      topScoresRootObj = new TopScoresRootObject();
      // output is a List of Dictionary Objects (KeyValue pair)
      var output = Util.DeserializeData(strJson);

      // Now Assemble a structured root object as defined in TopScoreRootObj class
      List<Player> dataList = new List<Player>();

      foreach (var obj in output) {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;

        Player player = new Player();
        player.fb_id = dict["fb_id"].ToString();
        player.id = dict["id"].ToString();
        player.accesstoken = dict["accesstoken"].ToString();
        player.birthday = dict["birthday"].ToString();
        player.playtime = dict["playtime"].ToString();
        player.coins = dict["coins"].ToString();
        player.deaths = dict["deaths"].ToString();
        player.email = dict["email"].ToString();
        player.telephone = dict["telephone"].ToString();
        player.firstName = dict["firstname"].ToString();
        player.lastName = dict["lastname"].ToString();
        player.gender = dict["gender"].ToString();
        player.liked = dict["liked"].ToString();
        player.status = dict["status"].ToString();
        player.lastaccessdate = dict["lastaccessdate"].ToString();
        player.registerdate = dict["registerdate"].ToString();

        dataList.Add(player);
      }

      topScoresRootObj.data = dataList;

    } catch (Exception ex) {
      Debug.Log(ex.Message);
      topScoresRootObj = null;
    }

    return topScoresRootObj;
  }

  /// <summary>
  /// Ends a request by name and stops the timer. It is public, so a caller can abort a request, and
  /// it leaves isRequestComplete unchanged, so an aborted request does not look finished.
  /// </summary>
  public void StopRequest(string requestName) {
    currentCoroutine = String.Empty;
    isRequesting = false;
    StopCoroutine(requestName);
    StopCoroutine("RequestTimer");
  }

  /// <summary>
  /// Sets the share texts; it must follow any Reset, which discards them.
  /// </summary>
  public void resetShareContent() {
    playerRequestInfo.linkName = "Checkout my Friends This Game is Great!";
    playerRequestInfo.linkCaption = "I Just got New Score in This Game";
  }
}
