/*
 * Shows a timed "seconds added" banner on a GUITexture: EffectItemAddTime picks a texture for the
 * locale, sizes it to the screen and starts a shake, then Update fades it in and, after 1.7
 * seconds, hides it and switches the script off.
 */
using UnityEngine;

public class Script_ItemAddSec : MonoBehaviour {

	private float screenDX = 0.0f;
	private float screenDY = 0.0f;
	private bool bOn = false;
	private float fTimeFlow = 0.0f;
	// Use this for initialization
	void Awake () {
		guiTexture.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// alpha on
		if(bOn)
		{
			fTimeFlow += Time.deltaTime;
			if(fTimeFlow<0.5f)
			{
				// Brightness falls as alpha rises, so at 0.25 s the color is (0.75, 0.75, 0.75,
				// 0.25); after 0.5 s it keeps its last value.
				guiTexture.color = new Color(1.0f - fTimeFlow, 1.0f - fTimeFlow, 1.0f - fTimeFlow, fTimeFlow);
			}
			if(fTimeFlow > 1.7f)
			{
				bOn = false;
				guiTexture.enabled = false;
				this.enabled = false;
			}
		}
	}

	public void EffectItemAddTime(int nTime)
	{
		screenDX = Screen.width / 960.0f;
		// Both scales equal Screen.width / 960, so at 1920 pixels wide the inset below becomes
		// 840, 976, 226, 90.
		screenDY = 2*Screen.width/1920.0f;

		string addString = string.Empty;
		string str = string.Empty;
		addString = gameManager.instance.GetLocale() == ("ko") ? string.Empty : "_en";
	
		switch(nTime)
		{
		case 2:
			str = "Items/itemEff_2sec" + addString;
			guiTexture.texture = (Texture2D)Resources.Load(str);
			break;
		case 3:
			str = "Items/itemEff_3sec" + addString;
			guiTexture.texture = (Texture2D)Resources.Load(str);
			break;
		case 4:
			str = "Items/itemEff_4sec" + addString;
			guiTexture.texture = (Texture2D)Resources.Load(str);
			break;
		// Any count other than 2, 3 or 4 shows the 3-second image.
		default:
			str = "Items/itemEff_3sec" + addString;
			guiTexture.texture = (Texture2D)Resources.Load(str);
			break;
		}

		guiTexture.pixelInset = new Rect(420*screenDX, 488*screenDY, 113*screenDX, 45*screenDY);
		fTimeFlow = 0.0f;
		bOn = true; 
		// alpha on
		guiTexture.enabled = true;
		// Update turns the script off when a run ends, so each new run must turn it back on.
		this.enabled = true;
		iTween.ShakePosition(gameObject, new Vector3(0.01f,0.01f,0.05f), 1.2f);
	}
}
