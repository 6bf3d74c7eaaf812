/*
 * Drives one colored juice button with two glass indicators. It tracks how many glasses are stored
 * (nFillJuice, capped by nFullJuiceGlass), shows them through FillJuice, and plays a six-frame
 * full effect when a fill arrives with the glasses already full. Awake reads the game level and
 * screen scale, then hides the object. SetJuiceButton calls SetJuiceColor, which finds the child
 * GUITextures and the play and UI camera objects, and loads textures and scaled rects for the
 * level and color. Touch handling in Update runs only after ProcNowStart clears bStop, and it
 * stops again on ProcTimeOver.
 */
using UnityEngine;

// 쥬스병 부어주는 컨트롤의 버튼을 처리함..
public class Script_JuicyBtn : MonoBehaviour
{
	/// <summary>
	/// Scale factors from a 960-pixel-wide reference layout. Both come out equal to Screen.width /
	/// 960, e.g. 1.5 on a 1440-wide screen, so every rect below scales uniformly by width.
	/// </summary>
	private float			screenDX, screenDY;
	
	private GUITexture		BtnJuicy;
	private GUITexture		AniFullEff;
	/// <summary>
	/// The two glass indicators: index 0 is shown from one stored glass, index 1 from two.
	/// </summary>
	private GUITexture[]	JuiceGlass = new GUITexture[2];
	
	/// <summary>
	/// Index 0 is the normal button image, index 1 the selected image shown while bPressed is true.
	/// </summary>
	private Texture[]		txButton = new Texture[2];
	/// <summary>
	/// Six frames of the full effect, filled by LoadTextureFullEff and indexed by indexFull.
	/// </summary>
	private Texture[]		txFullEff = new Texture[6];
	
	/// <summary>
	/// While bFull is true, Update runs AnimateFullEff; fFullEff accumulates time and indexFull is
	/// its integer part.
	/// </summary>
	private bool			bFull;
	private int				indexFull;
	private float			fFullEff;
	
	private bool			bPressed = false;		// 버튼이 눌린 상태...
	/// <summary>
	/// Color code 1 to 4, matched by SetJuiceColor and passed to the UI's FillJuiceColor and
	/// RestoreJuiceBtn.
	/// </summary>
	public int				TypeJuicy;				// Red, Yellow, Blue, Green..
	/// <summary>
	/// Only AniStartFill sets this to true here; Awake and SetForTutorial reset it to false.
	/// </summary>
	public bool				bFill;					// 버튼이 진행상태임을 나타내는 변수..
	
	/// <summary>
	/// Stored glass count: AniStartFill and a refund raise it, and a press spends one. Those checks
	/// keep it between 0 and nFullJuiceGlass, except AniStartDoubleFill, which writes 2 directly.
	/// </summary>
	private int				nFillJuice;				// 병에 몇개나 차있는가를 나타냄(최대 2개)..
	/// <summary>
	/// Cap for nFillJuice; SetJuiceColor sets it to 0 for colors that hide the button.
	/// </summary>
	private int				nFullJuiceGlass = 2;	// 최대치를 나타냄..
	
	/// <summary>
	/// Camera objects found in SetJuiceColor; Update fetches the level's play and UI scripts from
	/// them on each press.
	/// </summary>
	private GameObject		goMain;					// 게임의 메인 오브젝트..
	private GameObject		goUI;					// UI 오브젝트..
	
	private int				nLevelGame;				// 레벨정보..
	/// <summary>
	/// Starts true, so no touch is handled until ProcNowStart.
	/// </summary>
	private bool			bStop = true;			// 시간이 모두 되었을 경우 Stop..
	
	/// <summary>
	/// Runs once when Unity creates the component. It resets press state, mirrors the game level
	/// and turns the component on only for levels 3, 4 and 5, so Update never runs on other levels.
	/// </summary>
	private void Awake()
	{
		bPressed	= false;
		bFill		= false;
		
		bStop		= true;
		nLevelGame	= gameManager.instance._GameLevel;
		switch ( nLevelGame )
		{
		case 1:	enabled = false;	break;
		case 2:	enabled = false;	break;
		case 3:	enabled = true;		break;
		case 4:	enabled = true;		break;
		case 5:	enabled = true;		break;
		case 6:	enabled = false;	break;
		default:enabled = false;	break;
		}
		
		screenDX = Screen.width / 960f;
		screenDY = 2 * Screen.width / 1920.0f;
    	// Hides the button right away; of the methods here, only SetForTutorial activates it
    	// again. SetJuiceColor relies on the screen factors computed just above.
    	gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Asks Unity to unload assets nothing references any more, such as textures from
	/// Resources.Load.
	/// </summary>
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Polls every touch each frame. Only touches that begin inside the button's GUITexture count,
	/// so a drag onto the button does nothing.
	/// </summary>
	void Update ()
    {
		// 타이머가 모두 되었으면 처리하지 않음..
		if ( bStop ) return;
		
		int count = Input.touchCount;
        for( int i = 0; i < count; ++i )
        {
			Touch touch = Input.GetTouch(i);
			
			Vector3 pos = new Vector3(touch.position.x, touch.position.y, 0);
			
			// 버튼을 누른 경우...
			if( touch.phase == TouchPhase.Began && BtnJuicy.HitTest( pos ) )
			{
				Script_SoundManager.Instance.Effect_SelectJuiceBtn();
				
				// A press spends one stored glass when the button is not already pressed. With
				// nothing stored and not pressed, only the sound plays and the glasses are redrawn
				// unchanged.
				if ( nFillJuice > 0 && !bPressed )
				{
					nFillJuice--;
					// 타임 스톱..
					if ( nLevelGame == 4 ||  nLevelGame == 5 )
					{
						// Levels 4 and 5 use the scripts on the Camera_PlaySgl24 and Camera_UI24
						// objects, and level 3 the others, matching the objects SetJuiceColor
						// looked up.
						goMain.GetComponent<Script_Play_SglLv24>().ReleaseSelectForJuice();
						goUI.GetComponent<Script_Play_Sgl_UI24>().FillJuiceColor( TypeJuicy );
						goUI.GetComponent<Script_Play_Sgl_UI24>().RestoreJuiceBtn( TypeJuicy );
					}
					else
					{
						goMain.GetComponent<Script_Play_SglLv1>().ReleaseSelectForJuice();
						goUI.GetComponent<Script_Play_Sgl_UI>().FillJuiceColor( TypeJuicy );
						goUI.GetComponent<Script_Play_Sgl_UI>().RestoreJuiceBtn( TypeJuicy );
					}
					BtnJuicy.texture = txButton[1];
					// Toggling here makes a second press take the refund branch below.
					bPressed = !bPressed;
				}
				else if ( bPressed )
				{
					// A second press gives back the glass spent by the first and resets the UI
					// juice color to 0.
					nFillJuice++;
					BtnJuicy.texture = txButton[0];
					// 타임 시작..
					if ( nLevelGame == 4 ||  nLevelGame == 5 )
						goUI.GetComponent<Script_Play_Sgl_UI24>().FillJuiceColor( 0 );
					else
						goUI.GetComponent<Script_Play_Sgl_UI>().FillJuiceColor( 0 );
					bPressed = !bPressed;
				}
				
				// 쥬스병의 채워진 상태를 알리는 부분..
				//************************************************************
				FillJuice( nFillJuice );
			}
		}
		
		// The full effect advances only while bStop is false, since the early return above skips
		// it.
		if ( bFull )
			AnimateFullEff();
	}
	
	// 쥬스 상자의 채움을 보여주는 부분..
	//****************************************************************
	public int GetFillJuice(){	return nFillJuice;	}
	
	/// <summary>
	/// Returns the button to its normal image and unpressed state without giving back the glass
	/// spent by the press.
	/// </summary>
	public void RestorePosition()
	{
		BtnJuicy.texture = txButton[0];
		bPressed = false;
	}
	
	/// <summary>
	/// Cancels a pending press from outside: it gives the spent glass back only if the count is
	/// below the cap, redraws the glasses, then unpresses the button. It does nothing if the button
	/// is not pressed.
	/// </summary>
	public void RestorePositionOtherBtn()
	{
		if ( !bPressed ) return;
		
		// 차있지 않았다면 FillJuice를 수행함...
		if ( bPressed && nFillJuice < nFullJuiceGlass )
		{
			nFillJuice++;
			FillJuice( nFillJuice );
		}
		
		BtnJuicy.texture	= txButton[0];
		bPressed			= false;
	}
	
	// 쥬스를 채우기 시작... (병 채우기 시작)....
	//**********************************************************
	public void AniStartFill()
	{
		// Adds a glass while below the cap, e.g. 1 becomes 2 and both glasses show. At the cap the
		// count stays and the full effect starts from frame 0 instead. Nothing happens while the
		// button is pressed.
		if ( bPressed ) return;
		
		// 쥬스 병이 두개 찬 상태라면 Full Animation실행...
		if ( nFillJuice < nFullJuiceGlass )
		{
			nFillJuice++;
			FillJuice( nFillJuice );
			bFill = true;
		}
		else
		{
			bFull			= true;
			indexFull		= 0;
			fFullEff		= 0f;
			AniFullEff.enabled	= true;
		}
	}
	// 레벨 3에서 보너스 모드일 때 Double Fill을 수행함...
	public void AniStartDoubleFill()
	{
		// Forces two glasses and starts the full effect whatever the cap and previous count;
		// ignored while pressed.
		if ( bPressed ) return;
		
		// 항상 완성된 형태를 보여줌..
		nFillJuice = 2;
		FillJuice( nFillJuice );
		
		bFull			= true;
		indexFull		= 0;
		fFullEff		= 0f;
		AniFullEff.enabled	= true;
	}
	
	// Jucey Glass에 Full Animation을 보여줌...
	//***************************************************
	void	AnimateFullEff()
	{
		// fFullEff grows by 10 per second, so each frame shows for about 0.1 s. At 60 fps it
		// passes 6 after about 36 updates, and the effect hides after roughly 0.6 s.
		fFullEff += 10f * Time.deltaTime;
		indexFull = (int)fFullEff;
		
		// An indexFull above 5 would run past the six frames in txFullEff, so the effect ends
		// here.
		if ( indexFull > 5 )
		{
			AniFullEff.enabled	= false;
			bFull				= false;
			return;
		}
		
		AniFullEff.texture = txFullEff[indexFull];
	}
	
	// 쥬스병, 쥬스의 색을 텍스처를 이용하여 표시..
	//*************************************************
	public void SetJuiceColor( int gamelevel, int type )
	{
		// Levels 1, 2 and 6 have no juice button: references are cleared and the object hidden
		// before any child lookup, so JuiceGlass stays unset on those levels.
		if ( gamelevel == 1 || gamelevel == 2 || gamelevel == 6)
		{
			goMain	= null;
			goUI	= null;
			this.enabled	= false;
			this.gameObject.SetActive( false );
			return;
		}
		
		// The children JuiceBtnBase, JuiceFullAni, JuiceCup1 and JuiceCup2 must exist under this
		// transform.
		BtnJuicy		= transform.FindChild( "JuiceBtnBase" ).guiTexture;
		AniFullEff		= transform.FindChild( "JuiceFullAni" ).guiTexture;
		for ( int i = 1; i < 3; i++ )
			JuiceGlass[i-1]	= transform.FindChild( "JuiceCup" + i.ToString() ).guiTexture;
		
		if ( gamelevel == 3 )
		{
			// Level 3 uses Camera_PlaySgl and Camera_UI; every other level reaching here uses the
			// 24 objects, which Update pairs with the SglLv24 and Sgl_UI24 scripts for levels 4
			// and 5.
			goMain	= GameObject.Find( "Camera_PlaySgl" ).gameObject;
			goUI	= GameObject.Find( "Camera_UI" ).gameObject;
		}
		else
		{
			goMain	= GameObject.Find( "Camera_PlaySgl24" ).gameObject;
			goUI	= GameObject.Find( "Camera_UI24" ).gameObject;
		}
		
		// Level 4 uses a smaller layout: 135 by 94 reference-pixel buttons placed about 150 apart
		// per color (153, 303, 452, 601). Levels 3 and 5 use 170 by 118 buttons at 188, 370 and
		// 556.
		if ( gamelevel == 4 )
		{
			switch( type )
			{
			case 1:
				LoadTextureFullEff( 1 );
				// Each case places the effect, button, empty bases and glasses relative to the
				// button's x. Here the glasses sit 33 and 68 reference pixels right of it (e.g.
				// 186 and 221 for red), each multiplied by screenDX.
				AniFullEff.pixelInset = new Rect( 135f*screenDX, 20f*screenDY, 160f* screenDX, 110f* screenDY);
				txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonR" );
				txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonR_selected" );
				BtnJuicy.texture = txButton[0];
				JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_red" );
				JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_red" );
				BtnJuicy.guiTexture.pixelInset = new Rect( 153f*screenDX, 26f*screenDY,
													 135f*screenDX, 94f*screenDY );
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 189f*screenDX, 88f*screenDY,
																		23f*screenDX, 12f*screenDY );
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 224f*screenDX, 88f*screenDY,
																		23f*screenDX, 12f*screenDY );
				
				JuiceGlass[0].pixelInset = new Rect( 186f*screenDX, 91f*screenDY,
													 30f*screenDX, 35f*screenDY);
				JuiceGlass[1].pixelInset = new Rect( 221f*screenDX, 91f*screenDY,
													 30f*screenDX, 35f*screenDY);
				break;
			case 2:
				LoadTextureFullEff( 2 );
				AniFullEff.pixelInset = new Rect( 285f*screenDX, 20f*screenDY, 160f* screenDX, 110f* screenDY);
				txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonY" );
				txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonY_selected" );
				BtnJuicy.texture = txButton[0];
				JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_yellow" );
				JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_yellow" );
				BtnJuicy.guiTexture.pixelInset = new Rect( 303f*screenDX, 26f*screenDY,
													 135f*screenDX, 94f*screenDY );
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 339f*screenDX, 88f*screenDY,
																		23f*screenDX, 12f*screenDY );
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 374f*screenDX, 88f*screenDY,
																		23f*screenDX, 12f*screenDY );
				
				JuiceGlass[0].pixelInset = new Rect( 336f*screenDX, 91f*screenDY,
													 30f*screenDX, 35f*screenDY);
				JuiceGlass[1].pixelInset = new Rect( 371f*screenDX, 91f*screenDY,
													 30f*screenDX, 35f*screenDY);
				break;
			case 3:
				LoadTextureFullEff( 3 );
				AniFullEff.pixelInset = new Rect( 434f*screenDX, 20f*screenDY, 160f* screenDX, 110f* screenDY);
				txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonB" );
				txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonB_selected" );
				BtnJuicy.texture = txButton[0];
				JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_blue" );
				JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_blue" );
				BtnJuicy.guiTexture.pixelInset = new Rect( 452f*screenDX, 26f*screenDY,
													 135f*screenDX, 94f*screenDY );
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 487f*screenDX, 88f*screenDY,
																		23f*screenDX, 12f*screenDY );
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 522f*screenDX, 88f*screenDY,
																		23f*screenDX, 12f*screenDY );
				
				JuiceGlass[0].pixelInset = new Rect( 484f*screenDX, 91f*screenDY,
													 30f*screenDX, 35f*screenDY);
				JuiceGlass[1].pixelInset = new Rect( 519f*screenDX, 91f*screenDY,
													 30f*screenDX, 35f*screenDY);
				break;
			case 4:
				LoadTextureFullEff( 4 );
				AniFullEff.pixelInset = new Rect( 583f*screenDX, 20f*screenDY, 160f* screenDX, 110f* screenDY);
				txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonG" );
				txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonG_selected" );
				BtnJuicy.texture = txButton[0];
				JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_green" );
				JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_green" );
				BtnJuicy.guiTexture.pixelInset = new Rect( 601f*screenDX, 26f*screenDY,
													 135f*screenDX, 94f*screenDY );
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 636f*screenDX, 88f*screenDY,
																		23f*screenDX, 12f*screenDY );
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 671f*screenDX, 88f*screenDY,
																		23f*screenDX, 12f*screenDY );
				
				JuiceGlass[0].pixelInset = new Rect( 633f*screenDX, 91f*screenDY,
													 30f*screenDX, 35f*screenDY);
				JuiceGlass[1].pixelInset = new Rect( 668f*screenDX, 91f*screenDY,
													 30f*screenDX, 35f*screenDY);
				break;
			default:
				break;
			}
		}
		else
		{
			switch( type )
			{
			case 1:
				LoadTextureFullEff( 1 );
				// In this layout the glasses sit 39 and 79 reference pixels right of the button,
				// e.g. 227 and 267 for red. On a 1920-wide screen screenDX is 2, so red's button
				// starts at x 376.
				AniFullEff.pixelInset = new Rect( 170f*screenDX, 8f*screenDY, 207f* screenDX, 142f* screenDY);
				txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonR" );
				txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonR_selected" );
				BtnJuicy.texture = txButton[0];
				JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_red" );
				JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_red" );
				BtnJuicy.guiTexture.pixelInset = new Rect( 188f*screenDX, 18f*screenDY,
													 170f*screenDX, 118f*screenDY );
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 230f*screenDX, 92f*screenDY,
																		28f*screenDX, 14f*screenDY );
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 270f*screenDX, 92f*screenDY,
																		28f*screenDX, 14f*screenDY );
				
				JuiceGlass[0].pixelInset = new Rect( 227f*screenDX, 96f*screenDY,
													 36f*screenDX, 43f*screenDY);
				JuiceGlass[1].pixelInset = new Rect( 267f*screenDX, 96f*screenDY,
													 36f*screenDX, 43f*screenDY);
				break;
			case 2:
				LoadTextureFullEff( 2 );
				AniFullEff.pixelInset = new Rect( 352f*screenDX, 8f*screenDY, 207f* screenDX, 142f* screenDY);
				txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonY" );
				txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonY_selected" );
				BtnJuicy.texture = txButton[0];
				JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_yellow" );
				JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_yellow" );
				BtnJuicy.guiTexture.pixelInset = new Rect( 370f*screenDX, 18f*screenDY,
													 170f*screenDX, 118f*screenDY );
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 414f*screenDX, 92f*screenDY,
																		28f*screenDX, 14f*screenDY );
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 454f*screenDX, 92f*screenDY,
																		28f*screenDX, 14f*screenDY );
				
				JuiceGlass[0].pixelInset = new Rect( 411f*screenDX, 96f*screenDY,
													 36f*screenDX, 43f*screenDY);
				JuiceGlass[1].pixelInset = new Rect( 451f*screenDX, 96f*screenDY,
													 36f*screenDX, 43f*screenDY);
				break;
			case 3:
				LoadTextureFullEff( 3 );
				AniFullEff.pixelInset = new Rect( 534f*screenDX, 8f*screenDY, 207f* screenDX, 142f* screenDY);
				txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonB" );
				txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonB_selected" );
				BtnJuicy.texture = txButton[0];
				JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_blue" );
				JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_blue" );
				BtnJuicy.guiTexture.pixelInset = new Rect( 556f*screenDX, 18f*screenDY,
													 170f*screenDX, 118f*screenDY );
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 599f*screenDX, 92f*screenDY,
																		28f*screenDX, 14f*screenDY );
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 639f*screenDX, 92f*screenDY,
																		28f*screenDX, 14f*screenDY );
				
				JuiceGlass[0].pixelInset = new Rect( 596f*screenDX, 96f*screenDY,
													 32f*screenDX, 49f*screenDY);
				JuiceGlass[1].pixelInset = new Rect( 636f*screenDX, 96f*screenDY,
													 32f*screenDX, 49f*screenDY);
				break;
			case 4:
				// Color 4 has no button outside level 4: the cap drops to 0 and the effect moves
				// to x 960 reference pixels, the right edge of the layout. Every part, plus this
				// component and its object, is then switched off.
				nFullJuiceGlass = 0;
				AniFullEff.pixelInset = new Rect( 960f*screenDX, 8f*screenDY, 207f* screenDX, 142f* screenDY);
				AniFullEff.enabled	= false;
				txButton[0] = null;
				txButton[1] = null;
				BtnJuicy.enabled = false;
				JuiceGlass[0].enabled = false;
				JuiceGlass[1].enabled = false;
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.enabled = false;
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.enabled = false;
				enabled				= false;
				gameObject.SetActive( false );
				break;
			default:
				// Any other color is switched off the same way, without moving the effect.
				nFullJuiceGlass = 0;
				AniFullEff.enabled	= false;
				txButton[0] = null;
				txButton[1] = null;
				BtnJuicy.enabled = false;
				JuiceGlass[0].enabled = false;
				JuiceGlass[1].enabled = false;
				transform.FindChild( "JuiceBase_Empty1" ).guiTexture.enabled = false;
				transform.FindChild( "JuiceBase_Empty2" ).guiTexture.enabled = false;
				enabled				= false;
				gameObject.SetActive( false );
				break;
			}
		}
		// The effect stays hidden after setup until AniStartFill or AniStartDoubleFill enables it.
		AniFullEff.enabled = false;
	}
	
	// 쥬스를 채움...
	//****************************************************
	public void FillJuice( int cnt )
	{
		// Maps a count to visible glasses: 0 hides both, 1 shows the first, and 2 or any other
		// value, negatives included, shows both. It changes only the display, not nFillJuice.
		switch ( cnt )
		{
		case 0:	JuiceGlass[0].enabled = false;	JuiceGlass[1].enabled = false;	break;
		case 1:	JuiceGlass[0].enabled = true;	JuiceGlass[1].enabled = false;	break;
		case 2:	JuiceGlass[0].enabled = true;	JuiceGlass[1].enabled = true;	break;
		default:JuiceGlass[0].enabled = true;	JuiceGlass[1].enabled = true;	break;
		}
	}
	
	// 시간이 모두 되었을 경우 처리하는 부분..
	//******************************************************
	public void 	ProcTimeOver(){		bStop = true;	}
	/// <summary>
	/// Opens touch handling in Update; ProcTimeOver closes it and also freezes a running full
	/// effect.
	/// </summary>
	public void		ProcNowStart(){		bStop = false;	}
	
	// 튜토리얼용 초기화 부분..
	//********************************************************
	void	SetJuiceColorForTutorial( int lv, int type )
	{
		// Uses the button and base positions of SetJuiceColor's level 3 and 5 layout for colors 1
		// to 3. It loads no full-effect frames and does not read lv.
		switch( type )
		{
		case 1:
			txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonR" );
			txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonR_selected" );
			BtnJuicy.texture = txButton[0];
			JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_red" );
			JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_red" );
			BtnJuicy.guiTexture.pixelInset = new Rect( 188f*screenDX, 18f*screenDY,
												 170f*screenDX, 118f*screenDY );
			transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 230f*screenDX, 92f*screenDY,
																	28f*screenDX, 14f*screenDY );
			transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 270f*screenDX, 92f*screenDY,
																	28f*screenDX, 14f*screenDY );
			
			JuiceGlass[0].pixelInset = new Rect( 227f*screenDX, 96f*screenDY,
												 36f*screenDX, 43f*screenDY);
			JuiceGlass[1].pixelInset = new Rect( 267f*screenDX, 96f*screenDY,
												 36f*screenDX, 43f*screenDY);
			break;
		case 2:
			txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonY" );
			txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonY_selected" );
			BtnJuicy.texture = txButton[0];
			JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_yellow" );
			JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_yellow" );
			BtnJuicy.guiTexture.pixelInset = new Rect( 370f*screenDX, 18f*screenDY,
												 170f*screenDX, 118f*screenDY );
			transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 414f*screenDX, 92f*screenDY,
																	28f*screenDX, 14f*screenDY );
			transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 454f*screenDX, 92f*screenDY,
																	28f*screenDX, 14f*screenDY );
			
			JuiceGlass[0].pixelInset = new Rect( 411f*screenDX, 96f*screenDY,
												 36f*screenDX, 43f*screenDY);
			JuiceGlass[1].pixelInset = new Rect( 451f*screenDX, 96f*screenDY,
												 36f*screenDX, 43f*screenDY);
			break;
		case 3:
			txButton[0] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonB" );
			txButton[1] = (Texture)Resources.Load( "PlayGame/JuiceBtn_ButtonB_selected" );
			BtnJuicy.texture = txButton[0];
			JuiceGlass[0].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_blue" );
			JuiceGlass[1].texture = (Texture)Resources.Load( "PlayGame/JuiceBtn_Glass_blue" );
			BtnJuicy.guiTexture.pixelInset = new Rect( 556f*screenDX, 18f*screenDY,
												 170f*screenDX, 118f*screenDY );
			transform.FindChild( "JuiceBase_Empty1" ).guiTexture.pixelInset = new Rect( 599f*screenDX, 92f*screenDY,
																	28f*screenDX, 14f*screenDY );
			transform.FindChild( "JuiceBase_Empty2" ).guiTexture.pixelInset = new Rect( 639f*screenDX, 92f*screenDY,
																	28f*screenDX, 14f*screenDY );
			
			JuiceGlass[0].pixelInset = new Rect( 596f*screenDX, 96f*screenDY,
												 36f*screenDX, 43f*screenDY);
			JuiceGlass[1].pixelInset = new Rect( 636f*screenDX, 96f*screenDY,
												 36f*screenDX, 43f*screenDY);
			break;
		default:
			// Any other color turns the parts and the component off, but the object is not
			// deactivated here.
			nFullJuiceGlass = 0;
			AniFullEff.enabled	= false;
			txButton[0] = null;
			txButton[1] = null;
			BtnJuicy.enabled = false;
			JuiceGlass[0].enabled = false;
			JuiceGlass[1].enabled = false;
			transform.FindChild( "JuiceBase_Empty1" ).guiTexture.enabled = false;
			transform.FindChild( "JuiceBase_Empty2" ).guiTexture.enabled = false;
			enabled				= false;
			break;
		}
		AniFullEff.enabled = false;
	}
	
	// 튜토리얼용 초기화 부분..
	//********************************************************
	public void	SetForTutorial( int nColor, int nCount )
	{
		// bStop stays true, so Update ignores touches during the tutorial; the tutorial methods
		// below change the visuals directly.
		bPressed		= false;		// 버튼이 눌린 상태...
		bFill			= false;		// 버튼이 진행상태임을 나타내는 변수..
		bStop			= true;

		// 병, 버튼 초기화..
		//************************************
		BtnJuicy		= transform.FindChild( "JuiceBtnBase" ).guiTexture;
		AniFullEff		= transform.FindChild( "JuiceFullAni" ).guiTexture;
		for ( int i = 1; i < 3; i++ )
			JuiceGlass[i-1]	= transform.FindChild( "JuiceCup" + i.ToString() ).guiTexture;
		
		// 색, 병 채움 설정..
		//*************************************
		SetJuiceColorForTutorial( 3, nColor );
		// Shows nCount glasses without storing the count in nFillJuice.
		FillJuice( nCount );
		
		// Activation and enabling come last, so they override the enabled = false that an unknown
		// color sets in SetJuiceColorForTutorial.
		gameObject.SetActive( true );
		enabled			= true;
	}
	
	// 쥬스 채우기...(진행 중인 부분만)..
	//*********************************************
	public void		FillJuiceForTutorial()
	{
		// 채운다m(진행상태에서는 한개만 보인다..)...
		FillJuice( 1 );
	}
	
	// 버튼을 눌렀을 때 처리..
	//******************************************************
	public void		PressBtnForTutorial()
	{
		// Mimics a press by emptying the glasses and showing the selected image; bPressed is left
		// unchanged.
		FillJuice( 0 );
		BtnJuicy.texture = txButton[1];
	}
	
	// 버튼 위치 복귀를 처리함...
	//******************************************************
	public void	RestoreBtnForTutorial( bool bJuice )
	{
		// A true bJuice shows one glass again, as a refund would.
		if ( bJuice )
			FillJuice( 1 );
		BtnJuicy.texture = txButton[0];
	}
	
	// Full Animation에 사용되는 텍스처 로드...
	//*********************************************************
	void LoadTextureFullEff( int nCol )
	{
		// The prefix plus 0 to 5 forms the six frame paths, e.g. color 2 loads
		// JuicyBtnEff/juice_full_y_0 through juice_full_y_5. Unknown colors fall back to the red
		// prefix.
		string sFileName = string.Empty;
		
		switch( nCol )
		{
		case 1:	sFileName = "JuicyBtnEff/juice_full_r_";	break;
		case 2:	sFileName = "JuicyBtnEff/juice_full_y_";	break;
		case 3:	sFileName = "JuicyBtnEff/juice_full_b_";	break;
		case 4:	sFileName = "JuicyBtnEff/juice_full_g_";	break;
		default:sFileName = "JuicyBtnEff/juice_full_r_";	break;
		}
		for ( int i = 0; i < 6; i++ )
			txFullEff[i] = (Texture)Resources.Load( sFileName + i.ToString() );
		
		// Frame 0 is set now, so the effect shows its first frame as soon as it is enabled.
		AniFullEff.texture = txFullEff[0];
	}
	
	// 쥬스병 버튼 활성화, 비활성화 처리..
	//***********************************************
	public void SetJuiceButton( bool bOn, int nCType, int nLevel )
	{
		// Turning off only disables the component, which stops Update; the object's active state
		// and the visuals are left as they are.
		if ( !bOn )
		{
			this.enabled = false;
			return;
		}
		
		nLevelGame	= nLevel;
		
		// 레벨에 따른 색상 설정...
		//*************************************************
		TypeJuicy = nCType;
		SetJuiceColor( nLevel, TypeJuicy );
		// These levels return before FillJuice because SetJuiceColor skipped the JuiceGlass lookup
		// for them.
		if ( nLevel == 1 || nLevel == 2 || nLevel == 6 )
			return;
		// Starts with both glasses hidden; nFillJuice itself is not reset here.
		FillJuice( 0 );
	}
	
}
