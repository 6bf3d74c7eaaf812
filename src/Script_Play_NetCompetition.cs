/*
 * Draws and animates a two-lane score race for a networked match, with the local player's marker
 * and a rival's marker placed along a bar by score. Setup and per-match calls come in from
 * outside: StartMsg or StartCompetition begin the race, SetGamerLocationFor1VS1 pushes fresh
 * scores and ranks, SetPineAttackCheck and SetPineAppleForCombo grant pineapple attacks, and
 * EndMsg starts the closing sequence. Update advances every timer and state flag, and OnGUI only
 * reads that state to draw. One shared timer, fTime, drives the message slide, the final bonus,
 * the final move and the button effect. Each of those phases resets it when it starts or ends.
 */
using UnityEngine;
using System;
using System.Xml;

public class Script_Play_NetCompetition : MonoBehaviour {

	/// <summary>
	/// Scale from a 960-wide layout to the current screen; every draw rect multiplies its layout
	/// coordinates by this.
	/// </summary>
	private float	screenDX;
	private float	screenDY;
	
	private Texture	txCompBg;
	private Texture	txMemBgSet;
	private Texture	txScorBg;
	private Texture	txTempScore;
	private Texture	txNumberMemCount;
	private Texture	txNumberMemCountBig;
	private Texture	txPlayerRank;
	private Texture	txPineButton;
	private Texture	txPinaBtnEff;
	private Texture	txPineAttackIcon;
	
	private Rect		rectCompetition;
	private Rect		rectMe;
	private Rect[]		rectGamer;
	private Rect		rectPineButtonOne;
	private Rect		rectPineButtonAll;
	private Rect		rectPineButtonEff;
	
	/// <summary>
	/// Player count shown in the member counter: 2 for a one-rival match, 4 otherwise. It picks the
	/// frame of the second counter digit.
	/// </summary>
	private int		cntFullMember;
	private int[]		nGamerRank;
	
	private float[]	fRectFac;
	
	
	/// <summary>
	/// 1 when my score is strictly ahead of the rival's, 2 otherwise, ties included. It decides
	/// which marker moves first in the final move and which rank sprite is drawn.
	/// </summary>
	private int		nMyRank = 1;
	/// <summary>
	/// Unit of the scale under the bar: DrawScale prints this value and twice this value.
	/// </summary>
	private int		nDist;
	
	public GUIStyle	styleMsg;
	private string[]	strMsg = new string[2];
	
	private int		cntPineAttack		= 0;
	private bool		bHavePineApple		= false;
	private bool		bShowMsg		= false;
	private bool		bCompetition		= false;
	private bool		bSendAttack		= false;
	private bool		bRecieveAttack		= false;
	private bool		bPineBtnEff		= false;
	private bool		bCheckPineAttack	= false;
	private bool		bWinnigFor20Sec	= false;
	
	/// <summary>
	/// Phase of the closing animation: 0 moves the leader, 1 moves the other marker, 2 pauses, 3
	/// hands off to the result scene.
	/// </summary>
	private int		statusFinalMove	= 0;
	private float		fTimePineView	= 0f;
  private float		fTime = 0f;
	private float		fSlideMsgMove = 0f;
	
	private Texture	txFinalBonus;
	private bool		bFinalBonus		= false;
	private int		indBonus			= 0;
	private Rect[]		rectBonus		= new Rect[5];
	
	public GUISkin		skinNothingBg;
	
	private int		scoreMe			= 0;
	private int		scoreRival		= 0;
	/// <summary>
	/// The ForMove scores hold what was on screen when EndMsg ran, and the ForFinal scores hold the
	/// reported totals. The displayed score is interpolated between the two.
	/// </summary>
	private int		scoreMeForFinal		= 0;
	private int		scoreRivalForFinal	= 0;
	private int		scoreMeForMove		= 0;
	private int		scoreRivalForMove		= 0;
	
	private Texture[]	txBornEffect = new Texture[7];
	private float		fIndexEffect	= 0f;
	private bool		typeGame1vs1	= true;
	private bool		bBornEffect		= false;
	private int		gameLevel;
	
	private float		distMyFinal;
	private float		distRivalFinal;
	
	private bool		bFinalMove		= false;
	
	private float		fMyFinalPosition, fRivalFinalPosition;
	
	private Texture		txCharIcon;
	private Vector2		uvCharIcon = Vector2.zero;
	private bool		isChar = false;
	
	//***************************************
	
	
	void Awake()	{
		gameLevel	= gameManager.instance._GameLevel;
		
		screenDX = Screen.width/960f;
		// This works out to Screen.width/960, the same as screenDX, so vertical positions also
		// scale with screen width.
		screenDY = (Screen.width*2)/1920f;
		
		// SetInit builds rects from screenDX and screenDY, so it must run after they are set.
		SetInit();
		
		// A true flag means one rival slot. Otherwise SetGamer allocates four.
		if(gameManager.instance._TypeMulGame == true)	{
			typeGame1vs1 = true;
			SetGamer(1);
		}
		else	{
			typeGame1vs1 = false;
			
			SetGamer(2);
		}
	}
	
	void Destroy()	{
		Resources.UnloadUnusedAssets();
	}
	
	void Update()	{
		if(bShowMsg)	{
			fTime += Time.deltaTime;
			
			// The step is 1200*fTime and fTime keeps growing, so the slide speeds up each frame
			// until it clamps at 110. For example, at fTime 0.1 one frame moves it 120 units.
			if(fSlideMsgMove > 110)
				fSlideMsgMove -= 400*fTime*3;
			else	{
				fSlideMsgMove = 110;
				
				// The message holds until 3 seconds after StartMsg. Then the font shrinks to its
				// small race size and the race view takes over.
				if(fTime>3f)	{
					styleMsg.fontSize = (int)(Screen.height*8f/480f);
					
					bShowMsg		= false;
					bCompetition	= true;
					
					fTime			= 0f;
				}
			}
		}
		
		if(bFinalBonus && !bFinalMove)	{
			// Runs at 3 units per second, so indBonus steps through frames 0 to 4 of rectBonus in
			// about 1.7 seconds. Then the final move starts with fTime reset.
			fTime += 3f*Time.deltaTime;
			
			if(fTime < 5f)
				indBonus = (int)fTime;
			else	{
				fTime		= 0f;
				bFinalMove	= true;
			}
		}
		
		if(bCompetition)	{
			
			rectMe = new Rect(rectMe.x, rectMe.y, rectMe.width, rectMe.height);
			rectGamer[0] = new Rect(rectGamer[0].x, rectGamer[0].y, rectGamer[0].width, rectGamer[0].height);
		}
		
		if(bFinalMove)	{
			// At 0.8 per second, each phase lasts about 1.25 seconds.
			fTime += Time.deltaTime*0.8f;
			
			switch(statusFinalMove)	{
				case 0:	{
					if(nMyRank == 1)	{
						// The marker slides from its rebased start by the full distance computed
						// in EndMsg over one phase. The score counts up linearly, e.g. from 30000
						// toward 40000 shows 35000 at fTime 0.5.
						rectMe = new Rect(fMyFinalPosition + distMyFinal*fTime, rectMe.y, rectMe.width, rectMe.height);
						scoreMe = scoreMeForMove + (int)(fTime*(scoreMeForFinal-scoreMeForMove));
					}
					else	{
						rectGamer[0] = new Rect(fRivalFinalPosition + distRivalFinal*fTime, rectGamer[0].y, rectGamer[0].width, rectGamer[0].height);
						scoreRival 	= scoreRivalForMove + (int)(fTime*(scoreRivalForFinal-scoreRivalForMove));
					}
					
					// The score snaps to its exact final value because the int cast of the
					// interpolation can land short of it.
					if(fTime > 1f)	{
						if(nMyRank == 1)
							scoreMe = scoreMeForFinal;
						else
							scoreRival 	= scoreRivalForFinal;
						
						statusFinalMove++;
						fTime		= 0f;
					}
				}
				break;
				case 1:	{
					if(nMyRank == 1)	{
						rectGamer[0] = new Rect(fRivalFinalPosition + distRivalFinal*fTime, rectGamer[0].y, rectGamer[0].width, rectGamer[0].height);
						scoreRival 	= scoreRivalForMove + (int)(fTime*(scoreRivalForFinal-scoreRivalForMove));
					}
					else	{
						rectMe = new Rect(fMyFinalPosition + distMyFinal*fTime, rectMe.y, rectMe.width, rectMe.height);
						scoreMe = scoreMeForMove + (int)(fTime*(scoreMeForFinal-scoreMeForMove));
					}
					
					if(fTime > 1f)	{
						if(nMyRank == 1)
							scoreRival 	= scoreRivalForFinal;
						else
							scoreMe 		= scoreMeForFinal;
						
						fTime		= 0f;
						statusFinalMove++;
					}
				}
				break;
				case 2:	{
					if(fTime > 1f)	{
						fTime	= 0f;
						statusFinalMove++;
					}
				}
				break;
				
				case 3:	{
					bFinalBonus		= false;
					bFinalMove		= false;
					
					PopResult();
					
					// Disabling the component stops Update and OnGUI, so the finished sequence
					// cannot run PopResult twice.
					this.enabled = false;
				}
				break;
			}
		}
		
		if(bPineBtnEff)	{
			// Five frames per second of effect time. Resetting to 4 leaves fTime inside the frame
			// range for the last draw.
			fTime += 5f*Time.deltaTime;
			
			if(fTime > 5f)	{
				fTime		= 4f;
				bPineBtnEff	= false;
			}
		}

		if(Input.GetMouseButtonDown(0))	{
			// Input.mousePosition counts y from the bottom, while GUI rects count from the top.
			// Subtracting from Screen.height flips it into rect space.
			if(rectPineButtonOne.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y)) && bHavePineApple && !bFinalBonus)	{
				Script_SoundManager.Instance.Effect_MenuBtn();
				
				bHavePineApple = false;
				GameObject.Find("ConnectNetGame").GetComponent<ConnectNetplay>().SendPineApple(1);
				
				bSendAttack		= true;
				fTime			= 0f;
				bPineBtnEff = true;
			}
		}
		
		if(bBornEffect)	{
			// Plays the seven txBornEffect frames in about 0.6 seconds. The pineapple only becomes
			// usable once the animation ends.
			fIndexEffect += 10f*Time.deltaTime;
			
			if(fIndexEffect > 6f)	{
				fIndexEffect	= 6f;
				bHavePineApple	= true;
				bBornEffect		= false;
			}
		}
		
		if(bSendAttack!=false)	{
			// The sent-attack icon stays on the rival's marker for 8 seconds.
			fTimePineView += Time.deltaTime;
			
			if(fTimePineView>8f)	{
				fTimePineView = 0f;
				bSendAttack = false;
			}
		}
	}
	
	void OnGUI()	{
	  GUI.depth = 4;
		
		if(bFinalBonus)	{
			GUI.skin = skinNothingBg;
			
			// An empty box with skinNothingBg spans the whole screen behind the bonus banner.
			GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty);
					
			// Each rectBonus entry fits its own frame of txFinalBonus. indBonus stays within 0 to
			// 4 because Update only sets it while fTime < 5.
			Graphics.DrawTexture(rectBonus[(int)(indBonus)], txFinalBonus);
		}
		
		Graphics.DrawTexture(new Rect(7f*screenDX, 427f*screenDY, 823f*screenDX, 214f*screenDY), txCompBg);
		
		// Everything drawn inside the group uses coordinates relative to rectCompetition, which is
		// why marker x positions start from 0.
		GUI.BeginGroup(rectCompetition);
			if(bCompetition)	{
				DrawScale();
				
				DrawRivalLocation(1);
				DrawMeLocation();
			}
			
			if(bShowMsg)
				GUI.Label (new Rect(fSlideMsgMove*screenDX, 64f*screenDY, 370f*screenDX, 45f*screenDY), strMsg[0], styleMsg);
		
		GUI.EndGroup();
		
			// txNumberMemCount is a strip of seven digit frames, each 1/7 wide. The first digit
			// always shows frame 0, and the second shows frame cntFullMember-1, e.g. frame 1 for a
			// count of 2.
			Graphics.DrawTexture(new Rect(766f*screenDX, 462f*screenDY, 25f*screenDX, 34f*screenDY ), txNumberMemCount, new Rect( 0f, 0f, 0.14285715f, 1f), 0, 0, 0, 0);
			Graphics.DrawTexture(new Rect(788f*screenDX, 462f*screenDY, 25f*screenDX, 34f*screenDY ), txNumberMemCount, new Rect( (cntFullMember-1)/7f, 0f, 0.14285715f, 1f), 0, 0, 0, 0);
			
			Graphics.DrawTexture(new Rect(736f*screenDX, 448f*screenDY, 34f*screenDX, 47f*screenDY ), txNumberMemCountBig, new Rect( (nMyRank-1)/7f, 0f, 0.14285715f, 1f), 0, 0, 0, 0);

			if(bHavePineApple)
				Graphics.DrawTexture(rectPineButtonOne, txPineButton, new Rect(0f, 0f, 0.5f, 1f), 0, 0, 0, 0);
			
			if(bPineBtnEff)	{
				int	item = (int)fTime;
				
				// The effect strip has five frames, each 0.2 wide, selected by the integer part of
				// fTime.
				Graphics.DrawTexture(rectPineButtonEff, txPinaBtnEff, new Rect(item/5f, 0f, 0.2f, 1f), 0, 0, 0, 0);
			}
			
			if(this.bBornEffect)	{
				int ind = (int)fIndexEffect;
					
				// ind stays within 0 to 6 because Update clamps fIndexEffect at 6.
				Graphics.DrawTexture(new Rect(32f*screenDX, 312f*screenDY, 440f*screenDX, 294f*screenDY), txBornEffect[ind]);
			}
	}
		
	/// <summary>
	/// Sizes the rival arrays and member count. Type 2 gives four slots and a count of 4; type 1
	/// and any other value give one slot and a count of 2.
	/// </summary>
	public void SetGamer(int nType)	{
		switch(nType)	{
			case	1:	{
					rectGamer		= new Rect[1];
					nGamerRank	= new int[1];
					fRectFac		= new float[1];
					
					fRectFac[0] = 1f;
					cntFullMember = 2;
				}break;
				
			case	2:	{
					rectGamer		= new Rect[4];
					nGamerRank		= new int[4];
					fRectFac		= new float[4];
					
					cntFullMember = 4;
				}break;
			default:
				{
					rectGamer		= new Rect[1];
					nGamerRank	= new int[1];
					fRectFac		= new float[1];
					
					fRectFac[0] = 1f;
					cntFullMember = 2;
				}break;
		}
	}
	
	
	/// <summary>
	/// Starts the message off to the right at x 550. Update slides it in and later enables the race
	/// view.
	/// </summary>
	public void StartMsg()	{
		bShowMsg = true;
		
		fTime			= 0f;
		fSlideMsgMove	= 550f;
	}
	
	public void EndMsg(string strRiv,int nrank, int nrankud, int nMyscore, int nRivalScore)	{
		// Closes the in-game tip before the closing sequence covers the screen.
		GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupOffGameTip();

		float	fDis;
		
		// Rebases both markers so the trailing one sits at x 0 and the gap between them is kept.
		// For example, me at 300 and rival at 200 become rival 0 and me 100.
		if(nMyRank == 1)	{
			fDis = rectMe.x - rectGamer[0].x;
			
			rectGamer[0] = new Rect(0f , rectGamer[0].y, rectGamer[0].width, rectGamer[0].height);
			rectMe = new Rect(fDis, rectMe.y, rectMe.width, rectMe.height);
			
		}
		else	{
			fDis = rectGamer[0].x - rectMe.x;
			
			rectMe = new Rect(0f, rectMe.y, rectMe.width, rectMe.height);
			rectGamer[0] = new Rect(fDis, rectGamer[0].y, rectGamer[0].width, rectGamer[0].height);
		}
		
		fMyFinalPosition	= rectMe.x;
		fRivalFinalPosition	= rectGamer[0].x;
		
		int	nConDen = 10;
		
		// Picks the scale tier from the higher of the two final scores. Each tier pairs a
		// SetRectangleForScore divisor with the scale label value.
		if(nMyscore>160000 || nRivalScore>160000)	{
			nConDen		= 40;
			nDist		= 50000;
		}
		else if(nMyscore>72000 || nRivalScore>72000)	{
			nConDen		= 30;
			nDist		= 30000;
		}
		else if(nMyscore>45000 || nRivalScore>45000)	{
			nConDen		= 20;
			nDist		= 20000;
		}
		else
			nDist	= 10000;
		
		
		// Both branches compute the same two distances, from each rebased start to each score's
		// target x. Only the order of the calls differs. For example, 50000 in tier 20 targets
		// 50000/150 = about 333 times screenDX.
		if(nMyscore>nRivalScore)	{
			Rect	tempRect = SetRectangleForScore(nConDen, nMyscore, true);
			
			distMyFinal = tempRect.x - fMyFinalPosition;
			
			tempRect = SetRectangleForScore(nConDen, nRivalScore, false);
			distRivalFinal = tempRect.x - fRivalFinalPosition;
			
		}
		else	{
			Rect	tempRect = SetRectangleForScore(nConDen, nRivalScore, false);
			
			distRivalFinal = tempRect.x - fRivalFinalPosition;
			
			tempRect = SetRectangleForScore(nConDen, nMyscore, true);
			distMyFinal = tempRect.x - fMyFinalPosition;
		}
		
		scoreMeForMove			= scoreMe;
		scoreRivalForMove		= scoreRival;
		scoreMeForFinal			= nMyscore;
		scoreRivalForFinal		= nRivalScore;

		// Starts the bonus banner. When it finishes, Update switches to the final move.
		bFinalBonus	= true;
		
		fTime 		= 0f;
		indBonus	= 0;
		
		fSlideMsgMove = 550f;
		
		// Enlarges the message font for the closing sequence, after the small size set when the
		// race began.
		styleMsg.fontSize = (int)(Screen.height*17f/480f);
	}
	
	/// <summary>
	/// Shows a tip popup and records the old and new scene states with gameManager. It restores
	/// normal time scale before loading the challenge scene asynchronously.
	/// </summary>
	void PopResult()	{
    GameObject.Find("TipGame").GetComponent<Script_PopupTip>().PopupGameTip(2, 20);
    
    gameManager.instance.SetStatusOldScene(14);
		gameManager.instance.SetStatusScene(17);
			
		Time.timeScale = 1f;
		
		Application.LoadLevelAsync("SC_Challenge");
	}
	
	/// <summary>
	/// Enters the race view directly, without the sliding start message.
	/// </summary>
	public void StartCompetition()	{
		bCompetition	= true;
		fTime			= 0f;
	}
	
	
	/// <summary>
	/// Turns the two players' counts into scores using per-level weights, places both markers on a
	/// scale tier, updates ranks, and may grant a pineapple. For example, level 3 with meF 10 and
	/// meG 2 gives 300*10 + 700*2 = 4400.
	/// </summary>
	public void SetGamerLocationFor1VS1(int meF, int meG, int rivalF, int rivalG, int rcvPine)	{
		int	value1 = 0;
		int	valueFs = 0;
		
		switch(gameLevel)	{
			case 1:
				value1	= 500;	valueFs	= 0;	break;
			case 2:
				value1	= 600;	valueFs	= 0;	break;
			case 3:
				value1	= 300;	valueFs	= 700;	break;
			case 4:
				value1	= 450;	valueFs	= 800;	break;
			case 5:
				value1	= 200;	valueFs	= 550;	break;
			case 6:
				value1	= 450;	valueFs	= 0;	break;
      case 7:
        value1  = 2500; valueFs = 2500; break;
      case 8:
        value1  = 1500; valueFs = 1500; break;
			default:
				value1	= 450;	valueFs	= 0; break;
		}
		
		scoreMe				= value1*meF+valueFs*meG;
		scoreRival			= value1*rivalF+valueFs*rivalG;
		
		// The tier comes from the higher score: above 70000 uses divisor 240, above 35000 uses
		// 200, and anything else uses 80. At 4400, my marker sits at 55 times screenDX.
		if(scoreMe>70000 || scoreRival>70000)	{
			rectMe					= SetRectangleForScore(3, scoreMe, true);
			rectGamer[0]			= SetRectangleForScore(3, scoreRival, false);
			
			nDist	= 30000;
		}
		else if(scoreMe>35000 || scoreRival>35000)	{
			rectMe					= SetRectangleForScore(2, scoreMe, true);
			rectGamer[0]			= SetRectangleForScore(2, scoreRival, false);
			nDist	= 20000;
		}
		else	{
			rectMe					= SetRectangleForScore(1, scoreMe, true);
			rectGamer[0]			= SetRectangleForScore(1, scoreRival, false);
			
			nDist	= 10000;
		}
		
		//netgame
		if(scoreMe > scoreRival)	{
			int	temp = scoreMe - scoreRival;
			
			nMyRank			= 1;
			nGamerRank[0] 	= 2;
		}
		else	{
			int	temp = scoreRival - scoreMe;
			
			nMyRank			= 2;
			nGamerRank[0] 	= 1;
			
			// A pineapple is granted only when trailing by more than 3000 while either check flag
			// is set. The holder must have none and fewer than two must have been granted in
			// total.
			if(temp > 3000)	{
				// bWinnigFor20Sec outlives the check window, since only a grant clears it. A
				// player who led when the window opened can still earn a pineapple after falling
				// behind.
				if(bWinnigFor20Sec || this.bCheckPineAttack != false)	{
                    if(bHavePineApple==false && cntPineAttack < 2) 
                    {
                        Script_SoundManager.Instance.Effect_RenewRecord();
                        // This counter is shared with SetPineAppleForCombo, so the cap of two
                        // covers both ways of earning a pineapple.
                        cntPineAttack++;
                        
                        fIndexEffect	= 0f;
                        bBornEffect 	= true;
                        
                        bWinnigFor20Sec 	= false;
                        this.bCheckPineAttack		= false;
                    }
				}
			}
		}
		
		if(rcvPine == 1)	{
			// The received-attack icon stays on my marker until ReleasePineView clears it.
			bRecieveAttack = true;	
		}
	}
	
	public void SetGamerLocationFor1VS3(int meF, int meG, int rivalF, int rivalG, int rcvPine)	{
		
	}
	
	private void LoadCharacterIcon(string name, int lv)	{
		// Ids "1" to "4" and "101" to "104" map to the same four icon sheets. Any other id drops
		// the icon, and DrawMeLocation then skips it.
		switch(name)	{
			case "1": txCharIcon = (Texture)Resources.Load("Character/char_icon_orange5x5");	break;
			case "2": txCharIcon = (Texture)Resources.Load("Character/char_icon_berry5x5");		break;
			case "3": txCharIcon = (Texture)Resources.Load("Character/char_icon_bb5x5");		break;
			case "4": txCharIcon = (Texture)Resources.Load("Character/char_icon_kiwi5x5");		break;
			
			case "101": txCharIcon = (Texture)Resources.Load("Character/char_icon_orange5x5");	break;
			case "102": txCharIcon = (Texture)Resources.Load("Character/char_icon_berry5x5");	break;
			case "103": txCharIcon = (Texture)Resources.Load("Character/char_icon_bb5x5");		break;
			case "104": txCharIcon = (Texture)Resources.Load("Character/char_icon_kiwi5x5");	break;
				
			default:
				isChar = false;	
				txCharIcon = null;
			break;
		}
		
		// Each sheet is a 5x5 grid with one cell per level. For example, level 7 gives index 6,
		// column 1, row 1, so the UV is (0.2, 0.2).
		float	fPosX = ((lv-1)%5)/5f;
		float fPosY = ((lv-1)/5)/5f;
		
		uvCharIcon = new Vector2(fPosX, fPosY);
	}
	
private void SetInit()	{
	// Without an active character in use, isChar stays false, so the blank texture loaded here is
	// never drawn by DrawMeLocation.
	if(gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active)	{
		isChar = true;
		
		LoadCharacterIcon(gameManager.instance._MyCurrentChar._type, gameManager.instance._MyCurrentChar._level);
	}
	else	{
		isChar = false;
		txCharIcon = (Texture)Resources.Load("NetComp/blankuser");
	}
	
	txPlayerRank			= (Texture)Resources.Load("NetComp/rank_player");
	
	txCompBg				= (Texture)Resources.Load("NetComp/Comp_Bg");
	txMemBgSet				= (Texture)Resources.Load("NetComp/blankuserset");
	txScorBg				= (Texture)Resources.Load("NetComp/bg_bonustime");
	txTempScore				= (Texture)Resources.Load("NetComp/num_pvpscore");
	txNumberMemCount		= (Texture)Resources.Load("NetComp/Comp_number_gamercount");
	txNumberMemCountBig		= (Texture)Resources.Load("NetComp/Comp_number_gamercountbig");
	
	txFinalBonus	= (Texture)Resources.Load("NetComp/Comp_FinalBonus");
	
	txPineAttackIcon 		= (Texture)Resources.Load("NetComp/Comp_Pine_showIcon");
	
	txPineButton			= (Texture)Resources.Load("NetComp/Comp_Pine_BtnOn");
	txPinaBtnEff			= (Texture)Resources.Load("NetComp/Comp_Pine_BtnEffSet");
	rectCompetition			= new Rect(161*screenDX, 371f*screenDY, 540f*screenDX, 128f*screenDY);
	rectBonus[0]				= new Rect(344f*screenDX, 153f*screenDY, 291f*screenDX, 42f*screenDY);
	rectBonus[1]				= new Rect(189f*screenDX, 134f*screenDY, 603f*screenDX, 82f*screenDY);
	rectBonus[2]				= new Rect(209f*screenDX, 136f*screenDY, 562f*screenDX, 77f*screenDY);
	rectBonus[3]				= new Rect(200f*screenDX, 135f*screenDY, 580f*screenDX, 78f*screenDY);
	rectBonus[4]				= new Rect(203f*screenDX, 136f*screenDY, 574f*screenDX, 78f*screenDY);
		
	rectPineButtonOne		= new Rect(19f*screenDX, 557f*screenDY, 68f*screenDX, 68f*screenDY);
	rectPineButtonEff		= new Rect(12f*screenDX, 550f*screenDY, 82f*screenDX, 83f*screenDY);
	
	styleMsg.font = gameManager.instance.m_localFont;
	// The starting message font is 20/480 of screen height. Update later shrinks it to 8/480, and
	// EndMsg sets it to 17/480.
	styleMsg.fontSize = (int)(Screen.height*20f/480f);
	
	LoadXmlCompMsg();
	LoadEffectResource();
}

/// <summary>
/// Converts a score to a marker rect by dividing by the tier's divisor; unknown tiers fall back to
/// 80. The rival's rect sits 9 units lower than mine, so overlapping markers stay readable.
/// </summary>
private Rect SetRectangleForScore(int denom,int score, bool bMe)	{
	Rect	rect;
	float	fPos = 0;
	
	switch(denom)	{
		case	1:	fPos	= score/80f*screenDX; break;
		case	2:	fPos	= score/200f*screenDX; break;
		case	3:	fPos	= score/240f*screenDX; break;
		case	10:	fPos	= score/100f*screenDX; break;
		case	20:	fPos	= score/150f*screenDX; break;
		case	30:	fPos	= score/250f*screenDX; break;
		case	40:	fPos	= score/450f*screenDX; break;
		default:	fPos	= score/80f*screenDX; break;
	}
	
	if(bMe)
		rect	= new Rect(fPos, 0f*screenDY, 152f*screenDX, 119f*screenDY);
	else
		rect	= new Rect(fPos, 9f*screenDY, 152f*screenDX, 119f*screenDY);
		
	return rect;
}

public void SetPineAttackCheck(bool bCheckTime)	{
	// The 20-second flag is only raised while leading. bCheckPineAttack follows every call, both
	// true and false.
	if(bCheckTime == true && nMyRank == 1)	{
		bWinnigFor20Sec = true;
	}
	
	this.bCheckPineAttack = bCheckTime;
}

/// <summary>
/// Grants a pineapple for a combo whatever the rank, under the same cap of two and only when none
/// is held.
/// </summary>
public void SetPineAppleForCombo()	{
	if(bHavePineApple==false&& cntPineAttack<2) {
		cntPineAttack++;
		
		fIndexEffect	= 0f;
		
		bBornEffect = true;
	}
}

private void DrawRivalLocation(int numMem)	{
	// numMem is 1-based, so index 0 is the first rival.
	int		ind = numMem-1;

	
	GUI.BeginGroup(rectGamer[ind]);
		// Rival markers use the right half of the member background, and my marker uses the left
		// half. Rects mixing screenDX and screenDY give the same result because the two factors
		// are equal.
		Graphics.DrawTexture(new Rect(58f*screenDX, 53f*screenDX, 64f*screenDX, 66f*screenDY ), txMemBgSet, new Rect( 0.5f, 0f, 0.5f, 1f), 0, 0, 0, 0);
			
			Graphics.DrawTexture(new Rect(30f*screenDX, 0f*screenDX, 122f*screenDX, 65f*screenDY), txScorBg);
		
			// The rank sprite strip has four frames, each 0.25 wide, selected by rank minus one.
			Graphics.DrawTexture(new Rect(0f*screenDX, 0f*screenDY, 40f*screenDX, 40f*screenDY), txPlayerRank, new Rect((nGamerRank[numMem-1]-1)/4f,0f, 0.25f,1f), 0, 0, 0, 0);
			
			int			nScore = scoreRival;
			
			int			tscore;
			int			ind0;
			
			tscore = nScore%10;
			ind0 = 0;
			
			// The digit loop draws nothing for 0, so zero gets a single explicit digit.
			if(nScore==0)	{
				Graphics.DrawTexture(new Rect((114-16*ind0)*screenDX, 10f*screenDY, 16f*screenDX, 23f*screenDY ), txTempScore, new Rect(0f,0f, 0.1f,1f), 0, 0, 0, 0);
			}
			
			// Draws digits right to left from x 114 in 16-unit steps, using tenths of the digit
			// strip. For example, 4400 draws 0 at 114, 0 at 98, 4 at 82 and 4 at 66.
			while(nScore!=0)	{
				Graphics.DrawTexture(new Rect((114-16*ind0)*screenDX, 10f*screenDY, 16f*screenDX, 23f*screenDY ), txTempScore, new Rect(tscore/10f,0f, 0.1f,1f), 0, 0, 0, 0);
				
				nScore = nScore/10;
				tscore = nScore%10;
				ind0 ++;
			}
			
			
			if(bSendAttack)	{
				Graphics.DrawTexture(new Rect(62f*screenDX, 65f*screenDY, 18f*screenDX, 23f*screenDY ), txPineAttackIcon);
			}
		GUI.EndGroup();
}

private void DrawMeLocation()	{
	GUI.BeginGroup(rectMe);
		Graphics.DrawTexture(new Rect(58f*screenDX, 53f*screenDX, 64f*screenDX, 66f*screenDY ), txMemBgSet, new Rect( 0f, 0f, 0.5f, 1f), 0, 0, 0, 0);
		// The icon samples one 0.2 by 0.2 cell chosen by uvCharIcon.
		if(isChar)
			Graphics.DrawTexture(new Rect(66f*screenDX, 64f*screenDX, 52f*screenDX, 52f*screenDY ), txCharIcon, new Rect(uvCharIcon.x, uvCharIcon.y, 0.2f, 0.2f), 0, 0, 0, 0);
			
			Graphics.DrawTexture(new Rect(30f*screenDX, 0f*screenDX, 122f*screenDX, 65f*screenDY), txScorBg);
			
			Graphics.DrawTexture(new Rect(0f*screenDX, 0f*screenDY, 40f*screenDX, 40f*screenDY), txPlayerRank, new Rect((nMyRank-1)/4f,0f, 0.25f,1f), 0, 0, 0, 0);
		
		int			nScore = scoreMe;
		
		int			tscore;
		int			ind;
		
		tscore = nScore%10;
		ind = 0;
		
		if(nScore==0)	{
			Graphics.DrawTexture(new Rect((114-16*ind)*screenDX, 10f*screenDY, 16f*screenDX, 23f*screenDY ), txTempScore, new Rect(0f,0f, 0.1f,1f), 0, 0, 0, 0);
		}
		
		while(nScore!=0)	{
			Graphics.DrawTexture(new Rect((114-16*ind)*screenDX, 10f*screenDY, 16f*screenDX, 23f*screenDY ), txTempScore, new Rect(tscore/10f,0f, 0.1f,1f), 0, 0, 0, 0);
			
			nScore = nScore/10;
			tscore = nScore%10;
			ind ++;
		}
		if(bRecieveAttack)	{
			Graphics.DrawTexture(new Rect( 105f*screenDX, 65f*screenDY, 18f*screenDX, 23f*screenDY ), txPineAttackIcon);
		}
	GUI.EndGroup();
}


private void DrawScale()	{
	// Labels the scale ticks with one and two units of nDist in the current tier.
	GUI.Label(new Rect(125*screenDX, 101*screenDY, 120f*screenDX, 12f*screenDY),nDist.ToString(), styleMsg);
	GUI.Label(new Rect(258*screenDX, 101*screenDY, 120f*screenDX, 12f*screenDY),(nDist*2).ToString(), styleMsg);
}

private void LoadEffectResource()	{
	// Loads seven frames, matching the 0 to 6 range that Update allows for fIndexEffect.
	for(int i=0 ; i<7 ; i++)
		txBornEffect[i] = (Texture)Resources.Load ("NetComp/Comet_0"+i.ToString());
}

void LoadXmlCompMsg()	{
  string xmlPath = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
	TextAsset	t = Resources.Load(xmlPath) as TextAsset;

	XmlDocument doc = new XmlDocument();
	// With no resolver, LoadXml does not fetch external entities or DTDs.
	doc.XmlResolver = null;
	
	doc.LoadXml(t.text.Trim ());
	
	XmlNodeList nodes = doc.SelectNodes("Messages/Netcomps/msg");
	foreach(XmlNode data in nodes) {
		// Each msg id indexes the two-slot strMsg array, so ids must be 0 or 1. A non-numeric id
		// makes Convert.ToInt16 throw. Slot 0 is the sliding start message.
		int			value	= Convert.ToInt16(data.Attributes.GetNamedItem("id").Value);
		
		strMsg[value]	= data.InnerText;
	}
}
	
public void ReleasePineView()	{
	// Hides the received-attack icon shown after SetGamerLocationFor1VS1 got rcvPine 1.
	bRecieveAttack = false;
}
	
}
