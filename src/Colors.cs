/*
 * Shared static colors; each channel is a byte value divided by 255, so 139f/255f is about 0.545.
 */
using UnityEngine;

public class Colors : MonoBehaviour {
  public static Color invalidRedColor = new Color(139f / 255f, 3f / 255f, 0 / 255f, 255f / 255f);  //8B0300FF
  public static Color validGreenColor = new Color(3f / 255f, 139f / 255f, 0 / 255f, 255f / 255f); //038B00FF
  public static Color congragulationGreenColor = new Color(0f, 190f / 255f, 0, 0.5f);
}
