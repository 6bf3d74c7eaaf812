/*
 * While bBg is set, draws one empty full-screen button with the NothingBg skin at guiDepth,
 * covering the screen.
 */
using UnityEngine;

public class Script_NothingBG : MonoBehaviour
{
	
	// Normal Value
	public GUISkin NothingBg;
	public int guiDepth = 4;
	
	// Only Use
	public bool bBg = false;
	
	void OnGUI() 
	{
		if(bBg) 
		{
			GUI.depth = guiDepth;			
			GUI.skin = NothingBg;
			GUI.Button(new Rect(0.0f, 0.0f, Screen.width, Screen.height), "");
		}
	}
	
}
