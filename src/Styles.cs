/*
 * Holds editor-assigned GUI styles and a skin; ReachedEndOfGameMenu reads them from the
 * GeneralObject scene object and changes the shared style while drawing.
 */
using UnityEngine;

public class Styles : MonoBehaviour
{
    public GUIStyle style;
    public GUIStyle menuButtonStyle;
    public GUIStyle tryAgainStyle;
    public GUISkin skin;
    public GUIStyle homeButtonStyle;
    public GUIStyle mutedSoundButtonStyle;
    public GUIStyle unmutedSoundButtonStyle;
    public GUIStyle backButtonStyle;
    public GUIStyle centeredButtonStyle;
    public GUIStyle aboutUsButtonStyle;
    public GUIStyle aboutGameButtonStyle;
    public GUIStyle reloadGameButtonStyle;
    public GUIStyle tryAgainButtonStyle;   
}
