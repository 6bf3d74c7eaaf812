/*
 * Lays out the tutorial's top bar, bottom bar, time gauge and three item slots once at start,
 * setting each named child's GUITexture pixel inset in the 960-unit layout.
 */
using UnityEngine;

public class Script_UICamera_TutorA : MonoBehaviour 
{
	private float screenDX;					// x-coordinate conversion variables		
	private float screenDY;					// y-coordinate conversion variables
	
	public GUISkin btnServ;
	
	// being
	void Start()
	{
		// Both factors equal Screen.width / 960; for example, 1440 pixels gives 1.5.
		screenDX   = (float)Screen.width / 960f;
		screenDY   = 2f * (float)Screen.width / 1920f;
		
		// top upper ui
		transform.FindChild( "UITop" ).guiTexture.pixelInset = new Rect( -388f*screenDX, 254f*screenDY, 288f*screenDX, 66f*screenDY );
		transform.FindChild( "UI_UPsideTime" ).guiTexture.pixelInset = new Rect( 99f*screenDX, 254f*screenDY, 228f*screenDX, 66f*screenDY );
		
		// bottom ui
		transform.FindChild( "UIBottom" ).guiTexture.pixelInset = new Rect( -376f*screenDX, -320f*screenDY, 857f*screenDX, 149f*screenDY );
		transform.FindChild( "TimeGauge" ).guiTexture.pixelInset = new Rect( 117f*screenDX, 268f*screenDY, 175f*screenDX, 38f*screenDY );
		
		transform.FindChild( "UIItem02" ).guiTexture.pixelInset = new Rect( -470f*screenDX, -323f*screenDY, 100f*screenDX, 100f*screenDY );
		transform.FindChild( "UIItem01" ).guiTexture.pixelInset = new Rect( -470f*screenDX, -221f*screenDY, 100f*screenDX, 100f*screenDY );
		transform.FindChild( "UIItem00" ).guiTexture.pixelInset = new Rect( -470f*screenDX, -119f*screenDY, 100f*screenDX, 100f*screenDY );
	}
	
	private void OnGUI()
	{

	}
}
