/*
 * Draws a titled box and a single row of 100 fixed-width labels with Unity's layout GUI.
 */
using UnityEngine;

public class TableViewer : MonoBehaviour {

	void OnGUI()
	{
		GUI.Box(new Rect(10,10,500,500),"My Table");    
		GUILayout.BeginArea(new Rect(10,10,550,550));
		GUILayout.EndArea();
		GUILayout.BeginHorizontal();
		for(int i = 0 ; i < 100 ; i ++)
		{
			GUILayout.Label("Hello", GUILayout.Width(100));
		}
		GUILayout.EndHorizontal();

	}
}
