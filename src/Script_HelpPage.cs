/*
 * Runs a paged help screen. Start scales a 960-wide reference layout to the screen, styles the
 * shared GUI skins, loads localized help entries from an XML resource, and picks the first page
 * from gameManager's _openPageHelp. OnGUI draws the panel background and sends indexPage to one
 * fixed-layout page drawer. It also handles the left, right and close buttons. Both the close
 * button and the Escape key in Update leave the scene, choosing the destination from the same
 * _openPageHelp value that chose the first page. The page drawers index helpContents directly, so
 * the XML must be loaded before the first OnGUI call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Script_HelpPage : MonoBehaviour {
	/// <summary>
	/// Scale factors from the 960-unit reference layout to real pixels. They are set once in Start
	/// and multiplied into every Rect drawn here.
	/// </summary>
	float	screenDX;
	float	screenDY;

	/// <summary>
	/// Skins assigned in the Inspector. Start and the page drawers change their label font and size
	/// in place, so a change stays on the skin object across frames and pages.
	/// </summary>
	public GUISkin	btnCancel;
	public GUISkin	btnLeft;
	public GUISkin	btnRight;
	public GUISkin	textDescp;

	/// <summary>
	/// Current page. The drawers in OnGUI cover 0..10, but the arrows move it only within 0..9, so
	/// page 10 is shown only when Start takes it from _openPageHelp.
	/// </summary>
	int 	indexPage;
	/// <summary>
	/// Filled once by LoadXmlHelpDescription in document order, so element i is the i-th help node
	/// of the XML.
	/// </summary>
	List<helpPage>	helpContents = new List<helpPage>();
	Texture			txHelpBg;
	
	// Use this for initialization
	void Start () {
		gameManager.instance.SetStatusScene (50);
		// Both factors reduce to Screen.width/960. For example, a 1280-pixel-wide screen gives
		// 1.333 for each, so the 960x640 background becomes 1280x853 and vertical positions scale
		// with width.
		screenDX = Screen.width/960.0f;
		screenDY = 2*Screen.width/1920.0f;		// We don't use height

		// Background size
		transform.Find ("BackGround_All").Find("Background_Allgrey").guiTexture.pixelInset = new Rect(-480*screenDX, -320*screenDY, 960*screenDX, 640*screenDY);
		// Flow cup
		transform.FindChild ("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();

		// Loaded once here and drawn behind every page at the start of each OnGUI call.
		txHelpBg = (Texture) Resources.Load("Help/Help_Bg");
		// btnLeft and btnRight also draw the page title and subtitles, so they need the localized
		// font as well as textDescp.
		textDescp.label.font = gameManager.instance.m_localFont;
		btnLeft.label.font = gameManager.instance.m_localFont;
		btnRight.label.font = gameManager.instance.m_localFont;

		// Sizes follow screen height with 480 as the reference, and the int cast truncates. For
		// example, a height of 1080 gives 14*1080/480 = 31.5, which becomes 31.
		textDescp.label.fontSize = (int) (Screen.height * 14.0f/480.0f);
		textDescp.label.normal.textColor = new Color(1,1,1);
		textDescp.label.alignment = TextAnchor.MiddleLeft;

		// Title size for btnLeft and subtitle size for btnRight. The page drawers reassign the
		// btnRight size, but not the btnLeft size.
		btnLeft.label.fontSize = (int) (Screen.height * 26/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		// Must run before the first OnGUI, because every page drawer indexes helpContents.
		LoadXmlHelpDescription();
		// 17 opens page 7. Any other value is used directly as the page index, so 4 opens page 4.
		// A value outside 0..10 makes OnGUI draw only the background and buttons.
		if(gameManager.instance._openPageHelp==17)
		{
			indexPage=7;
		}
		else
		{
			indexPage=gameManager.instance._openPageHelp;
		}
	}	
	
	// Update is called once per frame
	void Update () {
		// Routes the same way as the close button in OnGUI, but without the spinner. The shop case
		// here also sets m_localeRefresh.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Script_SoundManager.Instance.Effect_PopupWindow();
			switch(gameManager.instance._openPageHelp)
			{
			case 0:	// From optionpage
				Application.LoadLevel("SC_Option");
				break;
			case 1:	// From GamePlay
					// Not used
				break;
			case 2:	// From GamePlay
					// Not used
				break;
			case 3:	// From past page
					// Not used
				break;
			case 4:	// From pastpage
				gameManager.instance._bMoveShopForCharacter = true;
				gameManager.instance.m_localeRefresh = true;
				Application.LoadLevel("SC_Shop");
				break;
			case 5:	// From past page
				Application.LoadLevel("SC_GameSelect");
				break;
			case 7:	// From game screen
				Application.LoadLevel("SC_GameSelect");
				break;
			case 17:	// From game screen
				Application.LoadLevel("SC_MainMenu");
				break;
			default:
				Application.LoadLevel("SC_Option");
				break;
			}
		}
	}
	
	void 	OnGUI () {
		// Panel background at 21,17 in reference units, 924x609, scaled by the same factors as
		// everything else.
		Graphics.DrawTexture (new Rect(21*screenDX, 17*screenDY, 924*screenDX, 609*screenDY), txHelpBg);
		// Each case calls one drawer with its own hard-coded layout. Any value outside 0..10 draws
		// no page text.
		switch (indexPage) {
		case 0:
			ViewContents_0();
			break;
		case 1:
			ViewContents_1();
			break;
		case 2:
			ViewContents_2();
			break;
		case 3:
			ViewContents_3();
			break;
		case 4:
			ViewContents_4();
			break;
		case 5:
			ViewContents_5();
			break;
		case 6:
			ViewContents_6();
			break;
		case 7:
			ViewContents_7();
			break;
		case 8:
			ViewContents_8();
			break;
		case 9:
			ViewContents_9();
			break;
		case 10:
			ViewContents_10();
			break;
		default:
			break;
		}
		// btnLeft is shared between the page title and this arrow. The button is drawn with empty
		// text, so only the skin's images show.
		GUI.skin = btnLeft;
		// On page 0 the && short-circuits, so the button is not created at all. The inner check
		// keeps indexPage from going below 0.
		if (indexPage!=0 && GUI.Button(new Rect(27*screenDX,247 * screenDY, 64*screenDX, 161 * screenDY), "")) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			if (indexPage>0)
				indexPage--;
		}
		GUI.skin = btnRight;
		// Hidden on page 9. On page 10 both arrows show; right does nothing because 10 < 9 is
		// false, and left moves to page 9.
		if (indexPage!=9 && GUI.Button(new Rect(868*screenDX,247 * screenDY, 64*screenDX, 161 * screenDY), "")) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			if (indexPage<9)
				indexPage++;
		}
		// Close button in the lower-right corner. It plays a sound, shows the loading spinner,
		// then loads a scene chosen by _openPageHelp.
		GUI.skin = btnCancel;
		if (GUI.Button(new Rect(877*screenDX,556 * screenDY, 84 * screenDX,84 * screenDY), "")) {
			Script_SoundManager.Instance.Effect_MenuBtn();
			// Requires a GameObject named Spinner with a Script_Spinner component in the scene;
			// otherwise GetComponent is called on null and throws.
			GameObject.Find("Spinner").GetComponent<Script_Spinner>().LoadingSpinner(true, 0);
			// Cases 1 to 3 load nothing, so pressing close there only plays the sound and shows
			// the spinner. Unlisted values fall back to the option scene.
			switch(gameManager.instance._openPageHelp)
			{
			case 0:	// From optionpage
				Application.LoadLevel("SC_Option");
				break;
			case 1:	// From GamePlay
					// Not used
				break;
			case 2:	// From GamePlay
					// Not used
				break;
			case 3:	// From past page
					// Not used
				break;
			case 4:	// From pastpage
				gameManager.instance._bMoveShopForCharacter = true;
				Application.LoadLevel("SC_Shop");
				break;
			case 5:	// From past page
				Application.LoadLevel("SC_GameSelect");
				break;
			case 7:	// From game screen
				Application.LoadLevel("SC_GameSelect");
				break;
			case 17:	// From game screen
				Application.LoadLevel("SC_MainMenu");
				break;
			default:
				Application.LoadLevel("SC_Option");
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Draws entry 0 as a title and three subtitle/description pairs spaced 130 units apart. The
	/// entry needs at least three subtitles and three descriptions, or the list index throws.
	/// </summary>
	void ViewContents_0() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(285 * screenDX, 100 * screenDY, 620 * screenDX, 48  * screenDY), helpContents[0]._Title);
		// Pages 6, 7 and 10 shrink these shared skin sizes, and the change would otherwise carry
		// over to this page. Each drawer therefore resets them before drawing.
		textDescp.label.fontSize = (int)(Screen.height * 14.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 143 * screenDY, 340 * screenDX, 40  * screenDY), helpContents[0]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 180 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[0]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 270 * screenDY, 340 * screenDX, 40  * screenDY), helpContents[0]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 310 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[0]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 400 * screenDY, 340 * screenDX, 40  * screenDY), helpContents[0]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 440 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[0]._Descript[2]);
	}	
	/// <summary>
	/// Draws entry 1 as a title and two subtitle/description pairs. The second description box is
	/// 110 units tall to leave room for longer text.
	/// </summary>
	void ViewContents_1() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[1]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 14.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 153 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[1]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 190 * screenDY, 780 * screenDX, 100  * screenDY), helpContents[1]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 330 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[1]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 370 * screenDY, 780 * screenDX, 110  * screenDY), helpContents[1]._Descript[1]);
	}	
	/// <summary>
	/// Draws entry 2 with four pairs spaced 100 units apart, so it needs at least four subtitles
	/// and four descriptions.
	/// </summary>
	void ViewContents_2() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[2]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 14.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 143 * screenDY, 340 * screenDX, 40  * screenDY), helpContents[2]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 175 * screenDY, 780 * screenDX, 60  * screenDY), helpContents[2]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 243 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[2]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 275 * screenDY, 780 * screenDX, 60  * screenDY), helpContents[2]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 343 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[2]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 375 * screenDY, 780 * screenDX, 60  * screenDY), helpContents[2]._Descript[2]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 443 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[2]._subTitle[3]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 475 * screenDY, 780 * screenDX, 60  * screenDY), helpContents[2]._Descript[3]);
	}	
	/// <summary>
	/// Draws entry 3 with three pairs starting at 155 and spaced 135 units apart.
	/// </summary>
	void ViewContents_3() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[3]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 14.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 155 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[3]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 195 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[3]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 290 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[3]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 330 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[3]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 425 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[3]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 465 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[3]._Descript[2]);
	}	
	/// <summary>
	/// Draws entry 4 with three pairs. The middle description box is 170 units tall, so the third
	/// pair starts lower, at 440.
	/// </summary>
	void ViewContents_4() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[4]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 14.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 143 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[4]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 143 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[4]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 220 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[4]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 260 * screenDY, 780 * screenDX, 170  * screenDY), helpContents[4]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 440 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[4]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 475 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[4]._Descript[2]);
	}	
	/// <summary>
	/// Draws entry 5 with three pairs. The second and third description boxes are 100 units tall.
	/// </summary>
	void ViewContents_5() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[5]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 14.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 145 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[5]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 185 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[5]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 275 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[5]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 315 * screenDY, 780 * screenDX, 100  * screenDY), helpContents[5]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 425 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[5]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 465 * screenDY, 780 * screenDX, 100  * screenDY), helpContents[5]._Descript[2]);
	}	
	/// <summary>
	/// Draws entry 6 with four pairs and a smaller description font (13 instead of 14) so the four
	/// pairs fit between 120 and 618.
	/// </summary>
	void ViewContents_6() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[6]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 13.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 120 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[6]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 120 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[6]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 180 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[6]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 210 * screenDY, 780 * screenDX, 118  * screenDY), helpContents[6]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 325 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[6]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 355 * screenDY, 780 * screenDX, 118  * screenDY), helpContents[6]._Descript[2]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 470 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[6]._subTitle[3]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 500 * screenDY, 780 * screenDX, 118  * screenDY), helpContents[6]._Descript[3]);
	}	
	/// <summary>
	/// Same layout and font sizes as ViewContents_6, applied to entry 7. This is the page opened
	/// when _openPageHelp is 17.
	/// </summary>
	void ViewContents_7() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[7]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 13.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 120 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[7]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 120 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[7]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 180 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[7]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 210 * screenDY, 780 * screenDX, 118  * screenDY), helpContents[7]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 325 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[7]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 355 * screenDY, 780 * screenDX, 118  * screenDY), helpContents[7]._Descript[2]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 470 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[7]._subTitle[3]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 500 * screenDY, 780 * screenDX, 118  * screenDY), helpContents[7]._Descript[3]);
	}	
	/// <summary>
	/// Same layout as ViewContents_0, applied to entry 8.
	/// </summary>
	void ViewContents_8() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[8]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 14.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 143 * screenDY, 340 * screenDX, 40  * screenDY), helpContents[8]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 180 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[8]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 270 * screenDY, 340 * screenDX, 40  * screenDY), helpContents[8]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 310 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[8]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 400 * screenDY, 340 * screenDX, 40  * screenDY), helpContents[8]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 440 * screenDY, 780 * screenDX, 80  * screenDY), helpContents[8]._Descript[2]);
	}	
	/// <summary>
	/// Same layout as ViewContents_1, applied to entry 9.
	/// </summary>
	void ViewContents_9() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(255 * screenDX, 100 * screenDY, 650 * screenDX, 48  * screenDY), helpContents[9]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 14.0f/480.0f);
		btnRight.label.fontSize = (int) (Screen.height * 20/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 153 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[9]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 190 * screenDY, 780 * screenDX, 100  * screenDY), helpContents[9]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 330 * screenDY, 540 * screenDX, 40  * screenDY), helpContents[9]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 370 * screenDY, 780 * screenDX, 110  * screenDY), helpContents[9]._Descript[1]);
	}	
	/// <summary>
	/// Draws entry 8 with five pairs packed from 115 to 585 with smaller fonts, so that entry needs
	/// at least five subtitles and five descriptions.
	/// </summary>
	void ViewContents_10() {
		// Title
		GUI.skin = btnLeft;
		GUI.Label(new Rect(285 * screenDX, 100 * screenDY, 620 * screenDX, 48  * screenDY), helpContents[8]._Title);
		textDescp.label.fontSize = (int)(Screen.height * 13.0f/480.0f);
		// btnRight stays at 18 until another page drawer resets it to 20.
		btnRight.label.fontSize = (int) (Screen.height * 18/480.0f);

		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 115 * screenDY, 340 * screenDX, 35  * screenDY), helpContents[8]._subTitle[0]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 145 * screenDY, 780 * screenDX, 55  * screenDY), helpContents[8]._Descript[0]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 200 * screenDY, 340 * screenDX, 35  * screenDY), helpContents[8]._subTitle[1]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 230 * screenDY, 780 * screenDX, 60  * screenDY), helpContents[8]._Descript[1]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 290 * screenDY, 340 * screenDX, 35  * screenDY), helpContents[8]._subTitle[2]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 320 * screenDY, 780 * screenDX, 60  * screenDY), helpContents[8]._Descript[2]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 380 * screenDY, 340 * screenDX, 35  * screenDY), helpContents[8]._subTitle[3]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 410 * screenDY, 780 * screenDX, 60  * screenDY), helpContents[8]._Descript[3]);
		GUI.skin = btnRight;
		GUI.Label(new Rect(100 * screenDX, 470 * screenDY, 340 * screenDX, 35  * screenDY), helpContents[8]._subTitle[4]);		// subTitle
		GUI.skin = textDescp;
		GUI.Label(new Rect(94 * screenDX, 500 * screenDY, 780 * screenDX, 85  * screenDY), helpContents[8]._Descript[4]);
	}	
	/// <summary>
	/// Builds helpContents from the XML resource for the current locale. It appends to the list, so
	/// it is meant to run once per scene load, from Start.
	/// </summary>
	void LoadXmlHelpDescription() {
		// Resources.Load takes a path under a Resources folder without its extension. The result
		// depends on the locale string from gameManager, one file per locale.
		string	localLang = string.Format("StreamingAssets/HelpXML_{0}", gameManager.instance.GetLocale());
		TextAsset textAsset = (TextAsset)Resources.Load (localLang);
		XmlDocument doc = new System.Xml.XmlDocument();
		
		// If no resource matches the locale, textAsset is null and this line throws. Trim removes
		// surrounding whitespace so a leading XML declaration sits at the very start, as
		// XmlDocument requires.
		doc.LoadXml (textAsset.text.Trim());
		// The XPath is relative to the document, so the root element must be Helps, and each
		// direct help child becomes one page entry.
		foreach(XmlNode node in doc.SelectNodes("Helps/help"))
		{
			helpPage	row = new helpPage();
			row._subTitle = new List<string>();
			row._Descript = new List<string>();
			// Each help node must have a title child; otherwise SelectSingleNode returns null and
			// reading InnerText throws.
			row._Title = node.SelectSingleNode("title").InnerText;
			// Subtitles and descriptions are collected in separate lists in document order. The
			// drawers pair them by position, so the k-th subtitle goes with the k-th description.
			foreach(XmlNode sNode in node.SelectNodes("subtitle"))
			{
				row._subTitle.Add (sNode.InnerText);
			}
			foreach(XmlNode dNode in node.SelectNodes("description"))
			{
				row._Descript.Add(dNode.InnerText);
			}
			helpContents.Add(row);
		}
	}

}
