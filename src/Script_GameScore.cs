/*
 * Draws two numbers as rows of digit glyphs cut from one sprite strip during OnGUI. CalculateScore
 * only stores the values, and the next OnGUI draws them. On game levels 7 and 8 the object
 * destroys itself at wake and draws nothing.
 */
using UnityEngine;

public class Script_GameScore : MonoBehaviour
{		
	private float screenDX;
	private float screenDY;

	private Texture tPoint;
	
	private int iPoint = 0;
	private int iPointServ = 0;

	void Awake ()
	{
		if (gameManager.instance._GameLevel == 7 || gameManager.instance._GameLevel == 8)
		{
			DestroyObject(gameObject);
			return;
		}
	
		// Both factors come from the width, against a 960-wide layout, so they are equal. For
		// example, a 1920-wide screen gives 2.0 for each.
		screenDX = Screen.width / 960.0f;
		screenDY = 2 * Screen.width / 1920.0f;
	
		tPoint = Resources.Load("Common/number_netpoint") as Texture;
	}
	
	void  Destroy()
	{
		Resources.UnloadUnusedAssets();
	}

	void  OnGUI()
	{
		//HERE I SET MY GUI DEPTH TO 5 
		//JUST BECAUSE I WANT THIS BACKGROUND OBJECT 
		//TO BE BEHIND THE GAME OBJECTS 
		GUI.depth = 5;

		DrawBonusPoint();
		DrawBonusPointForServ();
	}

	public void CalculateScore(int score, int scoreServ)
	{	
		iPoint = score;
		iPointServ = scoreServ;
	}
	
	void DrawBonusPoint()
	{	
		int score = iPoint;
	
		int unit = score % 10;
		int units = 0;
	
		// Digits are drawn right to left, 28 layout units apart, starting at x 199, and a score of
		// 0 draws nothing. For example, 305 puts 5 at 199, 0 at 171 and 3 at 143. Digit d samples
		// the strip's d-th of 11 equal cells.
		while (score != 0)	//---digits in a straight line
		{
			Graphics.DrawTexture(new Rect((199 -(28 * (units))) * screenDX, 13 * screenDY, 30 * screenDX, 35 * screenDY), tPoint, new Rect((float)unit / 11, 0, 1 / 11.0f, 1), 0, 0, 0, 0);
			score /= 10;
			unit = score % 10;
			units = units + 1;
		}
	}
	
	void DrawBonusPointForServ()
	{	
		int score = iPointServ;
	
		int unit = score % 10;
		int units = 0;
	
		while (score != 0)	//---digits in a straight line
		{
			// The same digit layout as DrawBonusPoint, with the rightmost digit at x 329.
			Graphics.DrawTexture(new Rect((329 -(28 * (units))) * screenDX, 13 * screenDY, 30 * screenDX, 35 * screenDY), tPoint, new Rect((float)unit / 11, 0, 1 / 11.0f, 1), 0, 0, 0, 0);
			score /= 10;
			unit = score % 10;
			units = units + 1;
		}
	}
}
