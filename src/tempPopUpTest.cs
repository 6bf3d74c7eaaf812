/*
 * A popup that OnPopupExp opens by raising the background flag and gameManager's popup flag and
 * enabling this component so OnGUI draws. The close button clears both flags and disables the
 * component again.
 */
using UnityEngine;

public class tempPopUpTest : MonoBehaviour 
{
	public GUISkin	skinCancel;		//0829 close btn //0903 add back btn bg usage
	public GUISkin  tempTest;		//0912 temp test popup

	Script_NothingBG nothingBG;
	
	bool			bPopupOn;

	float screenDX;
	float screenDY;

	void Awake () 
	{ 
		nothingBG = GetComponent<Script_NothingBG>();
		
		// Starting disabled keeps OnGUI from running until OnPopupExp enables it.
		this.enabled = false;
	}

	
	void Start () 
	{ 
		screenDX = Screen.width/960.0f;
		// Same value as screenDX, so vertical placement also scales with screen width.
		screenDY = (2*Screen.width/(960.0f*2));
	}


	void OnGUI()
	{
		if(bPopupOn == true)
		{
			GUI.depth = 2;
			GUI.skin = tempTest;										//0904 back btn bg
			GUI.Box(new Rect(17*screenDX,11*screenDY,924*screenDX,609*screenDY),string.Empty);		//0912 Temp Size
			GUI.skin = skinCancel;
			if(GUI.Button(new Rect(885*screenDX,567*screenDY,63*screenDX,64*screenDY),string.Empty)) //0926 폰트 업애면서 위치 변경
			{
				nothingBG.bBg = false;
				bPopupOn = false;
				gameManager.instance._nowOnPopup = false;
				// Disabling stops OnGUI calls until the next OnPopupExp.
				this.enabled = false;
			}
	
		}

	}

	public void OnPopupExp()
	{
		bPopupOn = true;
		
		nothingBG.bBg = true;
		gameManager.instance._nowOnPopup = true;
		this.enabled = true;
	}
}
