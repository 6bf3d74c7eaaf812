/*
 * Draws stringTemp as a single IMGUI label, with position and size scaled from a 960-wide
 * reference layout. Awake sets the scale factors, font and font size before any OnGUI call uses
 * them.
 */
using UnityEngine;
using System.Collections;

public class tempNumbering : MonoBehaviour 
{
	public GUIStyle	styleTemp;
	public string	stringTemp;

	Vector2 scrollposition = Vector2.zero;
	
	float screenDX;
	float screenDY;
	// Use this for initialization
	void Awake () 
	{
		screenDX = Screen.width/960.0f;
		// 2*width/1920 equals width/960, so both axes scale by width; a 1920-wide screen gives 2.0
		// for each.
		screenDY = 2*Screen.width/1920.0f;

		styleTemp.font = (Font)Resources.Load ("Fonts/malgun_dy");
		styleTemp.fontSize = (int)(Screen.height * 12.0f / 480.0f);
		
	}
	
	
	IEnumerator Start () 
	{
		yield return new WaitForSeconds(1.5f);
	}

	void OnGUI()
	{
		//% temp cnt
		GUI.Label(new Rect(100*screenDX, 100*screenDY,15*screenDX,15*screenDY), stringTemp, styleTemp);
	}
	// Update is called once per frame
	void Update () 
	{
	}
	
	IEnumerator delay()
	{
		yield return new WaitForSeconds(2.5f);
	}
}
