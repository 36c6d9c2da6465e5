/*
 * Draws the end-of-game screen with Unity's immediate-mode GUI whenever the Controls component on
 * the same object reports ReachedEndOfGame. It shows play time, coins and tries and lets the
 * player type a name. On the scores button it reads the saved list through PlayerDataManager,
 * appends the current result, sorts the list, writes it back and loads the score scene. Fonts and
 * styles come from components on the object named GeneralObject, found once in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
/// <summary>
/// Game Over Menu displayed when the player reach the end of the game
/// The player can enter his name, play again or move to the score.
/// </summary>

public class ReachedEndOfGameMenu : MonoBehaviour
{
    private string userName = "player";
    private string[] userFields;
    private string strTopLableValue = "";

    public Texture2D menuTexture;

    private Controls controls;

    //Object contains a Fonts&Style Components  
    private GeneralObject generalObjectComponent;

    //Style Component
    private Styles stylesComponent;

    //Font Component
    private Fonts fontsComponent;

    //Rect Values get from the Editor 
    public Rect menuButtonRect;
    public Rect menuTopLabelRect;
    public Rect userNameInputIconRect;
    public Rect userNameMessageRect;
    public Rect scoresButtonRect;

    #region Awake Method
    /// <summary>
    /// OnGUI uses these components without null checks, so the scene must contain an object named
    /// GeneralObject that carries Styles, Fonts and GeneralObject, and this object must carry
    /// Controls.
    /// </summary>
    void Awake()
    {
        strTopLableValue = "Your Score";

        GameObject generalObject = GameObject.Find("GeneralObject");

        if (generalObject != null)
        {
            stylesComponent = generalObject.GetComponent<Styles>();
            fontsComponent = generalObject.GetComponent<Fonts>();
            generalObjectComponent = generalObject.GetComponent<GeneralObject>();
        }
        else
        {
            Debug.Log("Null General Object ");
        }

        controls = GetComponent<Controls>();
    }
    #endregion

    #region OnGUI Implementations
    void OnGUI()
    {
        //Draw Reached End of Game Menu 
        if (!controls.ReachedEndOfGame)
            return;

        // The full-screen empty box lies under the menu texture, which is placed at 17.1% and 10%
        // of the screen and sized to 65% by 80% of it.
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "");
        GUI.DrawTexture(new Rect(Mathf.Ceil(Screen.width * 0.171f), Mathf.Ceil(Screen.height * 0.100f), Mathf.Ceil(Screen.width * 0.65f), Mathf.Ceil(Screen.height * 0.8f)), menuTexture);

        //Draw Menu Title
        stylesComponent.style.normal.textColor = new Color(0.7490196f, 0f, 0f, 1);
        // The style is shared with other screens through the Styles component, so colour, size and
        // font are set again before each label instead of relying on earlier values.
        stylesComponent.style.fontSize = Mathf.CeilToInt(Screen.width * 0.04f);
        stylesComponent.style.font = fontsComponent.ahronbdFont;
        GUI.Label(GUITouchScroll.getRelativeScreenRect(menuTopLabelRect), strTopLableValue, stylesComponent.style);

        //Draw The Labels that will contain the game infos that will be recorded and shown on the score screen
        stylesComponent.style.font = fontsComponent.ahronbdFont;
        stylesComponent.style.normal.textColor = new Color(0.7490196f, 0f, 0f, 1);
        stylesComponent.style.fontSize = Mathf.CeilToInt(Screen.width * 0.028f);

        //Name
        GUI.Label(new Rect(Mathf.Ceil((Screen.width / 2.26f) + (Screen.width * -0.15f)), Mathf.Ceil(Screen.height * 0.32f), Screen.width, Screen.height), "Name  : ", stylesComponent.style);

        GUI.skin.textField.font = fontsComponent.ahronbdFont;
        GUI.contentColor = Color.white;
        GUI.skin.textField.alignment = TextAnchor.MiddleLeft;
        GUI.skin.textField.fontSize = Mathf.CeilToInt(Screen.width * 0.02f);
        // The text field caps input at 30 characters. The two replacements then run on every OnGUI
        // pass: the first drops anything that is not an ASCII letter or whitespace, and the second
        // turns each pair of whitespace characters into one space, so three spaces become two and
        // the next pass shortens them again.
        userName = GUI.TextField(new Rect(Mathf.Ceil(Screen.width * 0.43f), Mathf.Ceil(Screen.height * 0.30f), Mathf.Ceil(Screen.width * 0.27f), Mathf.Ceil(Screen.height * 0.08f)), userName, 30);
        userName = Regex.Replace(userName, @"[^A-Za-z\s]", string.Empty);
        userName = Regex.Replace(userName, @"(\s\s)", " ");

        //change background transparancy
        GUI.backgroundColor = new Color(1f, 1f, 1f, 0.91f);

        //Show Button that will drive the player to the Score Screen and record there scores.
        if (GUI.Button(GUITouchScroll.getRelativeScreenRect(scoresButtonRect), "", stylesComponent.skin.GetStyle("ScoresButtonStyle")))
        {
            // ReadScores may return null when nothing has been saved, so an empty list is started
            // instead.
            List<PlayerDataManager.PlayerScore> playerScores = PlayerDataManager.ReadScores();

            //create a new scores list if it doesn't exist
            if (playerScores == null)
            {
                playerScores = new List<PlayerDataManager.PlayerScore>();
            }

            PlayerDataManager.PlayerScore currentPlayerScore = new PlayerDataManager.PlayerScore();
            // TempCoins and Deaths are held as text and must parse as integers here; otherwise
            // int.Parse throws and nothing is saved.
            currentPlayerScore.coins = int.Parse(generalObjectComponent.TempCoins);
            currentPlayerScore.deaths = int.Parse(generalObjectComponent.Deaths);
            currentPlayerScore.time = controls.playTime;
            // A name emptied by the user or by the filters falls back to the default, player.
            if (string.IsNullOrEmpty(userName))
            {
                userName = "player";
            }
            currentPlayerScore.name = userName;

            //add current score to player score list
            playerScores.Add(currentPlayerScore);

            //sort the scores
            playerScores = PlayerDataManager.SortScores(playerScores);

            //store the scores
            PlayerDataManager.WriteScores(playerScores);

            //drive player to score screen          
            generalObjectComponent.gameObject.GetComponent<LoadSceneAsync>().Load("score",controls.sceneName);
            // Clearing the flag stops this menu from drawing on later frames, so the button cannot
            // save the same score twice.
            controls.ReachedEndOfGame = false;
        }

        GUI.skin.font = fontsComponent.ahronbdFont;
        stylesComponent.style.normal.textColor = new Color(0.7490196f, 0f, 0f, 1);
        // labelsiteration is each row's vertical position as a fraction of screen height, stepping
        // by 0.1 so the rows sit at 45%, 55% and 65%. Each value label is drawn 0.01 higher than
        // its caption because of its larger font.
        float labelsiteration = 0.45f;
        stylesComponent.style.fontSize = Mathf.CeilToInt(Screen.width * 0.028f);

        //Play Time
        GUI.Label(new Rect(Mathf.Ceil((Screen.width / 2.26f) + (Screen.width * -0.096f)), Mathf.Ceil(Screen.height * labelsiteration), Screen.width, Screen.height), "Play Time", stylesComponent.style);
        stylesComponent.style.fontSize = Mathf.CeilToInt(Screen.width * 0.038f);
        GUI.Label(new Rect(Mathf.Ceil((Screen.width / 2.26f) + (Screen.width * 0.08f)), Mathf.Ceil(Screen.height * (labelsiteration - 0.01f)), Screen.width, Screen.height), ":  " + controls.playTime, stylesComponent.style);
        labelsiteration += 0.1f;

        //Total Coins
        stylesComponent.style.fontSize = Mathf.CeilToInt(Screen.width * 0.028f);
        GUI.Label(new Rect(Mathf.Ceil((Screen.width / 2.26f) + (Screen.width * -0.096f)), Mathf.Ceil(Screen.height * labelsiteration), Screen.width, Screen.height), "Total Coins", stylesComponent.style);
        stylesComponent.style.fontSize = Mathf.CeilToInt(Screen.width * 0.038f);
        GUI.Label(new Rect(Mathf.Ceil((Screen.width / 2.26f) + (Screen.width * 0.08f)), Mathf.Ceil(Screen.height * (labelsiteration - 0.01f)), Screen.width, Screen.height), ":  " + generalObjectComponent.TempCoins, stylesComponent.style);
        labelsiteration += 0.1f;

        //Number Of Tries
        stylesComponent.style.fontSize = Mathf.CeilToInt(Screen.width * 0.028f);
        GUI.Label(new Rect(Mathf.Ceil((Screen.width / 2.26f) + (Screen.width * -0.096f)), Mathf.Ceil(Screen.height * labelsiteration), Screen.width, Screen.height), "Tries Count", stylesComponent.style);
        stylesComponent.style.fontSize = Mathf.CeilToInt(Screen.width * 0.038f);
        GUI.Label(new Rect(Mathf.Ceil((Screen.width / 2.26f) + (Screen.width * 0.08f)), Mathf.Ceil(Screen.height * (labelsiteration - 0.01f)), Screen.width, Screen.height), ":  " + generalObjectComponent.Deaths, stylesComponent.style);
    }
    #endregion

    #region Done Enter Name Event Handler
    IEnumerator loadScoreLevel()
    {
        yield return new WaitForSeconds(1.1f);
        StopAllCoroutines();
        generalObjectComponent.GetComponent<LoadSceneAsync>().Load("score",controls.sceneName);
        StopCoroutine("loadScoreLevel");
        yield return new WaitForSeconds(0);
    }
    #endregion  
}
