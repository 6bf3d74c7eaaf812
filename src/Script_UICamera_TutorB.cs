/*
 * Sets up a tutorial screen: lays out the named child GUITextures, then after 0.3 s puts three
 * juice buttons into tutorial mode. Outside code drives the buttons by number through the public
 * methods, and OnGUI draws a box whose skin follows the last button touched.
 */
using UnityEngine;
using System.Collections;

public class Script_UICamera_TutorB : MonoBehaviour 
{
	private float screenDX;					// x-coordinate conversion variables		
	private float screenDY;					// y-coordinate conversion variables
	
	public GUISkin[] btnServ;
	private int typeColor = 0;
	
	private Script_JuicyBtn BtnJuice01;
	private Script_JuicyBtn BtnJuice02;
	private Script_JuicyBtn BtnJuice03;
	
	// being
	IEnumerator Start()
	{
		screenDX   = (float)Screen.width / 960f;
		screenDY   = 2f * (float)Screen.width / 1920f;
		
		// top upper ui
		transform.FindChild( "UITop" ).guiTexture.pixelInset = new Rect( -388f*screenDX, 254f*screenDY, 288f*screenDX, 66f*screenDY );
		transform.FindChild( "UITop_Right" ).guiTexture.pixelInset = new Rect( 99f*screenDX, 254f*screenDY, 228f*screenDX, 66f*screenDY );
		
		// bottom ui
		transform.FindChild( "UIBottom" ).guiTexture.pixelInset = new Rect( -376f*screenDX, -320f*screenDY, 857f*screenDX, 149f*screenDY );
		transform.FindChild( "TimeGauge" ).guiTexture.pixelInset = new Rect( 117f*screenDX, 268f*screenDY, 175f*screenDX, 38f*screenDY );
		transform.FindChild( "TimeIcon" ).guiTexture.pixelInset = new Rect( 281f*screenDX, 250f*screenDY, 63f*screenDX, 68f*screenDY );
		
		transform.FindChild( "UISlot03" ).guiTexture.pixelInset = new Rect( -470f*screenDX, -323f*screenDY, 100f*screenDX, 100f*screenDY );
		transform.FindChild( "UISlot02" ).guiTexture.pixelInset = new Rect( -470f*screenDX, -221f*screenDY, 100f*screenDX, 100f*screenDY );
		transform.FindChild( "UISlot01" ).guiTexture.pixelInset = new Rect( -470f*screenDX, -119f*screenDY, 100f*screenDX, 100f*screenDY );
		
		BtnJuice01 = transform.FindChild("JuiceBtn1").GetComponent<Script_JuicyBtn>();
		BtnJuice02 = transform.FindChild("JuiceBtn2").GetComponent<Script_JuicyBtn>();
		BtnJuice03 = transform.FindChild("JuiceBtn3").GetComponent<Script_JuicyBtn>();
		
		// The buttons are configured only after this delay. The public methods need Start to have
		// found the buttons first, or the fields are still null.
		yield return new WaitForSeconds(0.3f);
		
		BtnJuice01.ProcTimeOver();
		BtnJuice02.ProcTimeOver();
		BtnJuice03.ProcTimeOver();
		
		BtnJuice01.SetForTutorial(1, 0);
		BtnJuice02.SetForTutorial(2, 1);
		BtnJuice03.SetForTutorial(3, 1);
	}
	
	private void OnGUI()
	{
		GUI.depth = 6;
		// typeColor runs from 0 to 3, so btnServ needs at least four skins.
		GUI.skin = btnServ[typeColor];
		GUI.Box(new Rect( 758f*screenDX, 499f*screenDY, 190f*screenDX, 122f*screenDY),  string.Empty );
	}
	
	public void FillJuiceForTutorial(int type)
	{
		// Only button 1 can be filled; other numbers do nothing.
		switch(type)
		{
		case 1 :
			BtnJuice01.FillJuiceForTutorial();
			break;
		default:
			break;
		}
	}
	
	public void TouchJuiceBtnForTutorial(int type)
	{
		switch(type)
		{
		case 1:
			// The box skin is switched to the touched button's number, and numbers other than 1 to
			// 3 are ignored.
			typeColor = 1;
			
			BtnJuice01.PressBtnForTutorial();
			break;
			
		case 2:
			typeColor = 2;
			
			BtnJuice02.PressBtnForTutorial();
			break;
			
		case 3:
			typeColor = 3;
			
			BtnJuice03.PressBtnForTutorial();
			break;
			
		default:
			break;
		}
	}
	
	public void RestoreJuiceBtnForTutorial(int type)
	{
		switch(type)
		{
		case 1:
			// Every restore sets the box back to skin 0. Only button 3 passes true to
			// RestoreBtnForTutorial.
			typeColor = 0;
			BtnJuice01.RestoreBtnForTutorial(false);
			break;
			
		case 2:
			typeColor = 0;
			BtnJuice02.RestoreBtnForTutorial(false);
			break;
			
		case 3:
			typeColor = 0;
			BtnJuice03.RestoreBtnForTutorial(true);
			break;
			
		default:
			break;
		}
	}
}
