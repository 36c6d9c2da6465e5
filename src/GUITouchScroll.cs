using UnityEngine;

public class GUITouchScroll : MonoBehaviour {

    // Rects set in the editor are fractions of the screen; this turns them into pixels.
    public static Rect getRelativeScreenRect(Rect rect) {
        return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
    }

    public static Vector2 getRelativeVector(Vector2 vector) {
        return new Vector2(vector.x * Screen.width, vector.y * Screen.height);
    }
}
