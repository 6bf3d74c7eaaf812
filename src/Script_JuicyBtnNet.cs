/*
 * Drives one coloured juice button with two cups in the net game. The game first calls
 * SetJuiceButton, which stores the level and colour. It then calls SetJuiceColor, which finds the
 * child images, picks the gameplay and UI camera objects, lays out the button, cups and fill
 * effect, and finally empties the cups. Update stays idle until ProcNowStart clears bStop. After
 * that, a touch on the button spends one unit of juice (nFillJuice) and hands its colour to the
 * gameplay and UI scripts, and a second touch takes it back. AniStartFill and AniStartDoubleFill
 * add juice from outside and play a six-frame effect when the cups are full.
 */
using UnityEngine;

public class Script_JuicyBtnNet : MonoBehaviour
{
	// Passed as the game level of SetJuiceButton: the three-pan net game.
	public enum JuicePos { Un_Pressed = 3 }
	// The button colour, as TypeJuicy: 1 red, 2 yellow, 3 blue; 0 none pressed.
	public enum PressColor { None = 0, Red = 1, Yellow = 2, Blue = 3 }

	/// <summary>
	/// Index 0 is the normal button texture and index 1 the pressed one; SetJuiceColor loads both
	/// for the chosen colour.
	/// </summary>
	Texture[]  txButton = new Texture[2];
	GUITexture BtnJuicy;
	/// <summary>
	/// The two cup images; FillJuice shows one per unit of juice, starting with index 0.
	/// </summary>
	GUITexture[]  JuiceGlass = new GUITexture[2];
	/// <summary>
	/// Pixels per unit of a 960-wide reference layout, applied to every pixelInset in
	/// SetJuiceColor.
	/// </summary>
	float screenDX, screenDY;
	
	/// <summary>
	/// The fill effect plays six frames through AnimateFullEff while bFull is set, with fFullEff as
	/// the running frame time and indexFull as its whole part.
	/// </summary>
	GUITexture AniFullEff;
	Texture[] txFullEff = new Texture[6];
	int	indexFull;
	float fFullEff;
	bool bFull;
	/// <summary>
	/// Cup capacity used by AniStartFill and RestorePositionOtherBtn; FillJuice and
	/// AniStartDoubleFill use the number 2 directly.
	/// </summary>
	int	nFullJuiceGlass = 2;
	/// <summary>
	/// True while this button holds a spent unit of juice; the next touch gives that unit back.
	/// </summary>
	bool bPressed;
	public int TypeJuicy;																// 1(red), 2(Yellow), 3(Blue), 4(green)
	int	nFillJuice;																		// Amount of Juice

	/// <summary>
	/// Set by AniStartFill when a unit is added; nothing in this class clears it.
	/// </summary>
	public bool bFill;
	
	/// <summary>
	/// Update does nothing while this is true; it starts true and is switched by ProcNowStart and
	/// ProcTimeOver.
	/// </summary>
	bool bStop = true;
	
	GameObject	goMain;																	// It's gameObject that has Script of Gameplay.
	GameObject	goUI;
	/// <summary>
	/// Levels 4 and 5 route Update to the Lv24 and UI24 scripts; other levels route it to the Lv13
	/// and UI scripts.
	/// </summary>
	int	nLevelGame;																		// The level of playing game
	
	void Awake()
	{
		// Both factors come from the width, since 2*width/1920 equals width/960. On a 1920-wide
		// screen each is 2.0, so the layout keeps its proportions based on width alone.
		screenDX = Screen.width/960f;
		screenDY = 2*Screen.width/1920f;

		bPressed = false;
		bFill	 = false;
		
		bStop = true;
		
		// Nothing in this class activates the object again; SetJuiceColor can only deactivate it.
		this.gameObject.SetActive(false);
	}
	

	void Update()
	{
		// Touch handling and the fill effect both wait for ProcNowStart, so an effect started
		// while stopped stays paused.
		if( bStop ) return;
		int		nCntTouch = Input.touchCount;										//	Controll every touching
		for (int i = 0; i < nCntTouch; i++) 
		{
			Touch aTouch = Input.GetTouch(i);
			Vector3 aTouchPos = new Vector3(aTouch.position.x, aTouch.position.y, 0f);
			// If touched "Hit test of button - 1"
			if( aTouch.phase == TouchPhase.Began )
			{
				// Only the first frame of a touch counts, so holding a finger on the button does
				// not repeat the action.
				if( BtnJuicy.HitTest(aTouchPos) )
				{
					Script_SoundManager.Instance.Effect_SelectJuiceBtn();
					// If we have the juice, we put the juice
					if( nFillJuice > 0 && bPressed == false )										// amount of juice
					{
						// Spend one unit: the gameplay script releases its selection and the UI
						// takes this colour as the juice to pour. The calls go to the Lv24 pair
						// for levels 4 and 5 and to the Lv13 pair otherwise.
						nFillJuice--;
						// Put Juice and the end of ice					
						if( nLevelGame == 4 || nLevelGame == 5 )
						{
							// Enable false - select button on juice machine panel
							goMain.GetComponent<Script_Play_NetLv24>().ReleaseSelectForJuice();
							goUI.GetComponent<Script_Play_Net_UI24>().FillJuiceColor(TypeJuicy);
							goUI.GetComponent<Script_Play_Net_UI24>().RestoreJuiceBtn(TypeJuicy);				
						}else
						{
							// Enable false - select button on juice machine panel
							goMain.GetComponent<Script_Play_NetLv13>().ReleaseSelectForJuice();
							goUI.GetComponent<Script_Play_Net_UI>().FillJuiceColor(TypeJuicy);
							goUI.GetComponent<Script_Play_Net_UI>().RestoreJuiceBtn(TypeJuicy);
						}
						BtnJuicy.texture = txButton[1];		// To press texture
						// This branch is only reached with bPressed false, so the toggle sets it
						// to true.
						bPressed = !bPressed;
					}
					else if(bPressed == true )
					{
						// A second touch undoes the first: the unit comes back, the button returns
						// to normal and the UI colour is cleared to 0.
						nFillJuice++;
						BtnJuicy.texture = txButton[0];
								
						if( nLevelGame == 4 || nLevelGame == 5 )
						{
							goUI.GetComponent<Script_Play_Net_UI24>().FillJuiceColor(0);
						}else
						{
							goUI.GetComponent<Script_Play_Net_UI>().FillJuiceColor(0);
						}
						
						bPressed = !bPressed;
					}					
					// Runs after every touch on the button, even when neither branch applied, so
					// the cups always match nFillJuice. Example: with two units, one touch leaves
					// a count of 1 and shows only cup 0; a second touch restores 2 and shows both.
					FillJuice(nFillJuice);
					
				}
			}
		}
		// Advances one step per frame until AnimateFullEff clears bFull.
		if( bFull == true )
		{
			AnimateFullEff();
		}
		
	}
	
	/// <summary>
	/// Resets the look and the pressed flag without returning the spent unit, unlike
	/// RestorePositionOtherBtn.
	/// </summary>
	public void RestorePosition()
	{
		BtnJuicy.texture = txButton[0];
		bPressed = false;
	}

	/// <summary>
	/// If this button is pressed, its unit goes back unless the cups are already at capacity, and
	/// the button is released either way.
	/// </summary>
	public void RestorePositionOtherBtn()
	{
		// Check condition - Being pressing At this button
		if( bPressed == false ) return;
		
		// Return count of juice
		if( bPressed == true && nFillJuice < nFullJuiceGlass )
		{
			nFillJuice++;
			FillJuice(nFillJuice);
		}
		
		BtnJuicy.texture = txButton[0];
		bPressed = false;
	}

	// Filled Juice
	public void AniStartFill()
	{
		// Below capacity, one unit is added and shown; at capacity, no juice is added and the full
		// effect starts instead. Example: a count of 1 becomes 2 with both cups shown, and a
		// further call at 2 plays the effect.
		if( nFillJuice < nFullJuiceGlass )
		{
			nFillJuice++;
			FillJuice(nFillJuice);
			bFill = true;
		}else
		{
			bFull = true;
			indexFull = 0;
			fFullEff = 0f;
			AniFullEff.enabled = true;
		}
	}

	// Touch double time at level 4,5	: Glass have to be filled just
	public void AniStartDoubleFill()
	{
		// Fills straight to two and plays the full effect, whatever the count was before.
		nFillJuice = 2;
		FillJuice(nFillJuice);
		
		bFull = true;
		indexFull = 0;
		fFullEff = 0f;
		AniFullEff.enabled = true;
	}
	
	void AnimateFullEff()
	{
		// The effect runs at ten frames per second: fFullEff grows by 10 each second and its whole
		// part is the frame. Frames are 0 to 5, so the effect hides itself when the index reaches
		// 6, about 0.6 s after it starts.
		fFullEff += 10*Time.deltaTime;
		indexFull = (int)fFullEff;
		if( indexFull > 5 )
		{
			AniFullEff.enabled = false;
			bFull = false;
			return;
		}
		
		AniFullEff.texture = txFullEff[indexFull];
	}
	
	// Set texture of each component of Juice - changing color
	public void SetJuiceColor(int gamelevel, int type)
	{
		// The child lookups come first, so FillJuice still works from SetJuiceButton for levels
		// that return early below.
		BtnJuicy = transform.FindChild("JuiceBtnBase").guiTexture;
		AniFullEff = transform.FindChild("JuiceFullAni").guiTexture;
		for( int i = 1; i < 3; ++i )
		{
			string strName;
			strName = string.Format("JuiceCup{0}", i);
			// Children JuiceCup1 and JuiceCup2 go to indices 0 and 1.
			JuiceGlass[i-1] = transform.FindChild(strName).guiTexture;
		}

		// Set some Value
		if( gamelevel == 1 || gamelevel == 2 || gamelevel == 6)
		{
			// Levels 1, 2 and 6 have no juice button, so the script and object are switched off
			// and nothing is laid out.
			goMain = null;
			goUI = null;
					
			this.enabled = false;
			this.gameObject.SetActive(false);
			return;
		}
		else if( gamelevel == 3 )
		{
			goMain = GameObject.Find("Camera_Play_Net").gameObject;
			goUI = GameObject.Find("Camera_UI_Net").gameObject;
		}
		else if( gamelevel == 4 )
		{
			// Levels 4 and 5 share the same camera objects; any level not handled here keeps
			// goMain and goUI as they were.
			goMain = GameObject.Find("Camera_Play24").gameObject;
			goUI = GameObject.Find("Camera_UI24").gameObject;
		}
		else if( gamelevel == 5 )
		{
			goMain = GameObject.Find("Camera_Play24").gameObject;
			goUI = GameObject.Find("Camera_UI24").gameObject;
		}

		// Only level 4 uses the smaller four-colour layout; level 3, level 5 and any other level
		// reaching this point use the larger layout below.
		if( gamelevel == 4 )
		{
			switch( type )
			{
			case 1:
				{
					LoadTextureFullEff(1);
					
					// In this layout each colour's column moves right by about 150 reference
					// pixels (145, 295, 444, 593 for the effect), with the button, empty bases and
					// cups placed inside that column.
					AniFullEff.pixelInset = new Rect(145*screenDX, 20*screenDY, 160*screenDX, 110*screenDY);
					txButton[0] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonR");
					txButton[1] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonR_selected");
					BtnJuicy.texture = txButton[0];
					
					JuiceGlass[0].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_red");
					JuiceGlass[1].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_red");
					
					
					BtnJuicy.pixelInset = new Rect(163*screenDX, 26*screenDY, 135*screenDX, 94*screenDY);
					transform.FindChild("JuiceBase_Empty1").guiTexture.pixelInset = new Rect(199*screenDX, 88*screenDY, 23*screenDX, 12*screenDY);
					transform.FindChild("JuiceBase_Empty2").guiTexture.pixelInset = new Rect(234*screenDX, 88*screenDY, 23*screenDX, 12*screenDY);
					
					JuiceGlass[0].pixelInset = new Rect(196*screenDX, 91*screenDY, 30*screenDX, 35*screenDY);
					JuiceGlass[1].pixelInset = new Rect(231*screenDX, 91*screenDY, 30*screenDX, 35*screenDY);
					
					break;
				}
				
			case 2:
				{					
					LoadTextureFullEff(2);

					AniFullEff.pixelInset = new Rect(295*screenDX, 20*screenDY, 160*screenDX, 110*screenDY);
					txButton[0] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonY");
					txButton[1] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonY_selected");
					BtnJuicy.texture = txButton[0];
					
					JuiceGlass[0].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_yellow");
					JuiceGlass[1].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_yellow");
					
					
					BtnJuicy.pixelInset = new Rect(313*screenDX, 26*screenDY, 135*screenDX, 94*screenDY);
					transform.FindChild("JuiceBase_Empty1").guiTexture.pixelInset = new Rect(349*screenDX, 88*screenDY, 23*screenDX, 12*screenDY);
					transform.FindChild("JuiceBase_Empty2").guiTexture.pixelInset = new Rect(384*screenDX, 88*screenDY, 23*screenDX, 12*screenDY);
					
					JuiceGlass[0].pixelInset = new Rect(346*screenDX, 91*screenDY, 30*screenDX, 35*screenDY);
					JuiceGlass[1].pixelInset = new Rect(381*screenDX, 91*screenDY, 30*screenDX, 35*screenDY);
					
					break;
				}

			case 3:
				{
					LoadTextureFullEff(3);
					
					AniFullEff.pixelInset = new Rect(444*screenDX, 20*screenDY, 160*screenDX, 110*screenDY);
					txButton[0] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonB");
					txButton[1] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonB_selected");
					BtnJuicy.texture = txButton[0];
					
					JuiceGlass[0].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_blue");
					JuiceGlass[1].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_blue");
					
					BtnJuicy.pixelInset = new Rect(462*screenDX, 26*screenDY, 135*screenDX, 94*screenDY);
					transform.FindChild("JuiceBase_Empty1").guiTexture.pixelInset = new Rect(497*screenDX, 88*screenDY, 23*screenDX, 12*screenDY);
					transform.FindChild("JuiceBase_Empty2").guiTexture.pixelInset = new Rect(532*screenDX, 88*screenDY, 23*screenDX, 12*screenDY);
					
					JuiceGlass[0].pixelInset = new Rect(494*screenDX, 91*screenDY, 30*screenDX, 35*screenDY);
					JuiceGlass[1].pixelInset = new Rect(529*screenDX, 91*screenDY, 30*screenDX, 35*screenDY);
					
					break;
				}
			case 4:
				{
					LoadTextureFullEff(4);

					AniFullEff.pixelInset = new Rect(593*screenDX, 20*screenDY, 160*screenDX, 110*screenDY);
					txButton[0] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonG");
					txButton[1] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonG_selected");
					BtnJuicy.texture = txButton[0];
					
					JuiceGlass[0].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_green");
					JuiceGlass[1].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_green");
					
					BtnJuicy.pixelInset = new Rect(611*screenDX, 26*screenDY, 135*screenDX, 94*screenDY);
					transform.FindChild("JuiceBase_Empty1").guiTexture.pixelInset = new Rect(646*screenDX, 88*screenDY, 23*screenDX, 12*screenDY);
					transform.FindChild("JuiceBase_Empty2").guiTexture.pixelInset = new Rect(681*screenDX, 88*screenDY, 23*screenDX, 12*screenDY);
					
					JuiceGlass[0].pixelInset = new Rect(643*screenDX, 91*screenDY, 30*screenDX, 35*screenDY);
					JuiceGlass[1].pixelInset = new Rect(678*screenDX, 91*screenDY, 30*screenDX, 35*screenDY);
					
					break;
				}

			// An unknown type leaves textures and positions untouched.
			default:
				{
					break;
				}

			}
		}else
		{
			switch( type )
			{
			case 1:
				{
					LoadTextureFullEff(1);
					
					// In the larger layout the columns step by 182 reference pixels (170, 352,
					// 534).
					AniFullEff.pixelInset = new Rect(170*screenDX, 8*screenDY, 207*screenDX, 142*screenDY);
					txButton[0] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonR");
					txButton[1] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonR_selected");
					BtnJuicy.texture = txButton[0];
					
					JuiceGlass[0].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_red");
					JuiceGlass[1].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_red");

					BtnJuicy.pixelInset = new Rect(188*screenDX, 18*screenDY, 170*screenDX, 118*screenDY);
					transform.FindChild("JuiceBase_Empty1").guiTexture.pixelInset = new Rect(230*screenDX, 92*screenDY, 28*screenDX, 14*screenDY);
					transform.FindChild("JuiceBase_Empty2").guiTexture.pixelInset = new Rect(270*screenDX, 92*screenDY, 28*screenDX, 14*screenDY);
					
					JuiceGlass[0].pixelInset = new Rect(227*screenDX, 96*screenDY, 36*screenDX, 43*screenDY);
					JuiceGlass[1].pixelInset = new Rect(267*screenDX, 96*screenDY, 36*screenDX, 43*screenDY);
					
					break;
				}
				
			case 2:
				{					
					LoadTextureFullEff(2);
					
					AniFullEff.pixelInset = new Rect(352*screenDX, 8*screenDY, 207*screenDX, 142*screenDY);
					txButton[0] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonY");
					txButton[1] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonY_selected");
					BtnJuicy.texture = txButton[0];
					
					JuiceGlass[0].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_yellow");
					JuiceGlass[1].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_yellow");
					
					BtnJuicy.pixelInset = new Rect(370*screenDX, 18*screenDY, 170*screenDX, 118*screenDY);
					transform.FindChild("JuiceBase_Empty1").guiTexture.pixelInset = new Rect(414*screenDX, 92*screenDY, 28*screenDX, 14*screenDY);
					transform.FindChild("JuiceBase_Empty2").guiTexture.pixelInset = new Rect(454*screenDX, 92*screenDY, 28*screenDX, 14*screenDY);
					
					JuiceGlass[0].pixelInset = new Rect(411*screenDX, 96*screenDY, 36*screenDX, 43*screenDY);
					JuiceGlass[1].pixelInset = new Rect(451*screenDX, 96*screenDY, 36*screenDX, 43*screenDY);
					
					break;
				}
				
			case 3:
				{					
					LoadTextureFullEff(3);
					
					AniFullEff.pixelInset = new Rect(534*screenDX, 8*screenDY, 207*screenDX, 142*screenDY);
					txButton[0] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonB");
					txButton[1] = (Texture)Resources.Load("PlayGame/JuiceBtn_ButtonB_selected");
					BtnJuicy.texture = txButton[0];
					
					JuiceGlass[0].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_blue");
					JuiceGlass[1].texture = (Texture)Resources.Load("PlayGame/JuiceBtn_Glass_blue");
					
					BtnJuicy.pixelInset = new Rect(556*screenDX, 18*screenDY, 170*screenDX, 118*screenDY);
					transform.FindChild("JuiceBase_Empty1").guiTexture.pixelInset = new Rect(599*screenDX, 92*screenDY, 28*screenDX, 14*screenDY);
					transform.FindChild("JuiceBase_Empty2").guiTexture.pixelInset = new Rect(639*screenDX, 92*screenDY, 28*screenDX, 14*screenDY);
						
					JuiceGlass[0].pixelInset = new Rect(596*screenDX, 96*screenDY, 32*screenDX, 49*screenDY);
					JuiceGlass[1].pixelInset = new Rect(636*screenDX, 96*screenDY, 32*screenDX, 49*screenDY);
						
					break;
				}
			case 4:
				{
					// Green juice isn't needed here
					AniFullEff.enabled = false;
					// Green has no place in the larger layout, so every image is hidden and Update
					// is switched off, while the object itself stays active.
					BtnJuicy.enabled = false;
					JuiceGlass[0].enabled = false;
					JuiceGlass[1].enabled = false;
						
					transform.FindChild("JuiceBase_Empty1").guiTexture.enabled = false;
					transform.FindChild("JuiceBase_Empty2").guiTexture.enabled = false;
						
					this.enabled = false;
						
					break;
				}
			default:
				{
					// Any other type is handled the same way as green.
					AniFullEff.enabled = false;
					BtnJuicy.enabled = false;
					JuiceGlass[0].enabled = false;
					JuiceGlass[1].enabled = false;
						
					transform.FindChild("JuiceBase_Empty1").guiTexture.enabled = false;
					transform.FindChild("JuiceBase_Empty2").guiTexture.enabled = false;
						
					this.enabled = false;
						
					break;
				}
				
			}
		}
		
		
		
		// The effect image stays hidden until AniStartFill or AniStartDoubleFill enables it.
		AniFullEff.enabled = false;
	}
	
	
	
	public void FillJuice(int cnt)
	{
		// The count is the number of cups shown, filled from cup 0; any value outside 0 to 2,
		// including negatives, hides both cups.
		switch(cnt)
		{
		case 0:
			JuiceGlass[0].enabled = false;
			JuiceGlass[1].enabled = false;
			break;
		case 1:
			JuiceGlass[0].enabled = true;
			JuiceGlass[1].enabled = false;
			break;
		case 2:
			JuiceGlass[0].enabled = true;
			JuiceGlass[1].enabled = true;
			break;
			
		default:
			JuiceGlass[0].enabled = false;
			JuiceGlass[1].enabled = false;
			break;
			
		}
		
	}
	
	public void ProcTimeOver()
	{
		// Stops touch input and pauses any running fill effect; the count and pressed state are
		// kept.
		bStop = true;
	}
	
	public void ProcNowStart()
	{
		bStop = false;
	}
	
	/// <summary>
	/// The tutorial helpers change only the images; nFillJuice and bPressed stay as they are.
	/// </summary>
	public void FillJuiceForTutorial()
	{
		FillJuice(1);
	}
	
	public void PressBtnForTutorial()
	{
		FillJuice(0);
		BtnJuicy.texture = txButton[1];
	}
	
	public void RestoreBtnForTutorial(bool bJuice)
	{
		if (bJuice)
			FillJuice(1);
		
		BtnJuicy.texture = txButton[0];
	}

	/// <summary>
	/// Order matters here: the level and type are stored first, and SetJuiceColor must run before
	/// FillJuice because it looks up the cup images. Emptying the cups only hides them; nFillJuice
	/// itself is not reset.
	/// </summary>
	public void SetJuiceButton(bool bOn, int nCType, int nLevel)
	{
		// Set JuiceButton or not
		if( bOn == false )
		{
			// Only Update is switched off; the object and its images are left as they are.
			this.enabled = false;
			return;
		}
	
		// Set Level of juiceMachine when playing game
		nLevelGame = nLevel;
	
		// Set Type of JuiceButton
		TypeJuicy = nCType;
	
		// Set texture and position of Juice Button
		SetJuiceColor( nLevel, TypeJuicy );
	
		// First, don't fill juice
		FillJuice(0);

	}

	// Load texture For juice full effect
	void LoadTextureFullEff( int nCol )
	{
		// Each colour maps to its own path prefix, and an unknown colour falls back to red.
		string	strTail = string.Empty;
		switch( nCol )
		{
		case 1:	
			strTail = "JuicyBtnEff/" +"juice_full_r_";
			break;
		case 2:	
			strTail = "JuicyBtnEff/" +"juice_full_y_";
			break;
		case 3:	
			strTail = "JuicyBtnEff/" +"juice_full_b_";
			break;
		case 4:	
			strTail = "JuicyBtnEff/" +"juice_full_g_";
			break;
		default:	
			strTail = "JuicyBtnEff/" +"juice_full_r_";
			break;
		}
		
		for( int i = 0; i < 6; ++i )
		{
			// Frames load as the prefix followed by 0 to 5.
			txFullEff[i] = (Texture)Resources.Load(strTail+i);
		}
		
		// This needs AniFullEff to be found already, so it only runs from SetJuiceColor after the
		// child lookups.
		AniFullEff.texture = txFullEff[0];
	}
	
	/// <summary>
	/// Lets other scripts read the current unit count.
	/// </summary>
	public int GetFillJuice()
	{
		return nFillJuice;
	}
}
