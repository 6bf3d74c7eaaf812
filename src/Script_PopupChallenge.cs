/*
 * Shows the result popup after a networked match and offers a new challenge, then a reward summary
 * window. PopResultChallenge or OnPopupChallenge fill three reward slots from gameManager and
 * enable the component. Update then steps aniStatus through a sequence: the left panel pops in,
 * then the right panel, then a third panel only after a win, then a countdown. OnGUI draws
 * whatever the current state allows. Challenge presses go through Connect_NetChallenge. The
 * apple-consume animation or the reward window's button leaves the popup, while bLackApple and
 * bChallengeStart lock the buttons and the countdown.
 */
using UnityEngine;
using System;
using System.Xml;

public class Script_PopupChallenge : MonoBehaviour {

	/// <summary>
	/// Both scales equal Screen.width / 960, so vertical layout also follows the screen width; all
	/// coordinates are authored for a 960-wide layout.
	/// </summary>
	private float screenDX, screenDY;
	/// <summary>
	/// Sibling component whose bBg flag is set while any part of this popup is showing and cleared
	/// when it closes.
	/// </summary>
	private Script_NothingBG nothingBG;

	/// <summary>
	/// True while the animated challenge panels are shown; the countdown reaching zero, the left
	/// button or the device back key turn it off and open the reward window.
	/// </summary>
	private bool bPopupOn;
	/// <summary>
	/// Chosen by PopResultChallenge: true selects the win layout with three panels and streak
	/// labels, false selects the loss layout that also charges apples.
	/// </summary>
	private bool isWinContinue;
	/// <summary>
	/// True while the GUI.Window reward summary is shown; it can be on without bPopupOn when the
	/// match ended by pause-quit.
	/// </summary>
	private bool bPopReward;
	/// <summary>
	/// Set while the lack-apple message or a pause is up; together with bChallengeStart it freezes
	/// the countdown and makes every button in this popup ignore presses.
	/// </summary>
	private bool bLackApple;
	/// <summary>
	/// Set once a challenge connection has been requested, so further presses and the countdown
	/// stop; TryReconnect clears it.
	/// </summary>
	private bool bChallengeStart;

	private Texture txRewardItemSet;
	private Texture txRewardSet;
	private Texture txNumberScore;
	private Texture txEarnGoodsBg;

	private Texture[] txCharWin;
	private Texture txCharStop;
	private Texture txCharFail;

	/// <summary>
	/// Animation state: -1 idle, 0 left panel pops, 1 right panel pops, 2 third panel pops (win
	/// only), 3 countdown. The values 6 and 7 have no behaviour.
	/// </summary>
	private int aniStatus = -1;
	/// <summary>
	/// Apple icon state: -1 static, 0 nudged down, 1 rising and fading, 2 final fade, 3 done after
	/// the scene load was requested.
	/// </summary>
	private int statusAniForApple = -1;
	private float fMoveLeftFac;
	private float fMoveRightFac;
	/// <summary>
	/// Bounce sequence indexed by the integer part of a 0..9 progress value, so each panel
	/// overshoots to 1.4x and settles back to 1x; index 0 is the resting size.
	/// </summary>
	private float [] fScaleFac = {1f,1.4f,0.96f,1.3f,0.97f,1.2f,0.98f,1.1f,0.99f,1f};
	private float fScaleThird;
	/// <summary>
	/// Grows at 1.5 per second during state 1 and stops once it reaches 2; its integer part picks
	/// the txCharWin frame.
	/// </summary>
	private float fIndexMove;
	private Texture txNumberCount;
	private float alphaFac = 1f;
	/// <summary>
	/// Countdown value; the shown digit is its integer part, and at deltaTime/2 per frame the full
	/// 10 units take about 20 seconds.
	/// </summary>
	private float fCounterFac = 10f;

	private Texture txConApple;
	/// <summary>
	/// Vertical offset of the apple icon in layout units; it goes positive briefly, then falls
	/// below -40 as the icon rises.
	/// </summary>
	private float movFac = 0;
	
	/// <summary>
	/// UV offset of the money icon within txRewardSet; SetRewardMoneyItemUV rewrites it each time
	/// it is called.
	/// </summary>
	private Vector2 vMoneyUV = Vector2.zero;
	/// <summary>
	/// Per-slot UV offsets into the item sheet: slot 0 is the current reward, slot 1 the next
	/// challenge, slot 2 the extra win.
	/// </summary>
	private Vector2 [] vRewardUV = new Vector2[3];
	// 2013.09.24 : 2nd
	private Texture txPopRewardBg;
	public GUIStyle styleReward;

	// Button Skin
	public GUISkin btnChallenge, btnNormal;
	// Message
	private string [] strUI = new string[10];
	/// <summary>
	/// Localized button texts indexed by the XML id attribute; indices 0 to 4 are read by the
	/// drawing code, and index 0 is a format string taking the next win count.
	/// </summary>
	private string [] strBtn = new string[10];

	/// <summary>
	/// The four arrays below share the slot layout of vRewardUV: index 0 is now, 1 is next, 2 is
	/// extra.
	/// </summary>
	private int [] cntEarnedMoney = new int [3];
	private int [] cntEarnedItem = new int [3];
	private int [] nRankPoint = new int [3];
	/// <summary>
	/// Win counts: [0] is the current streak, [1] is one more, [2] is the next extra-win target.
	/// OnPopupChallenge does nothing while [0] is zero.
	/// </summary>
	private int [] nSucWin = new int [3];

	private bool bReconnForFailedConn;			// connection Challenge lock for failed connection

	/// <summary>
	/// Starts disabled so Update and OnGUI do no work until a popup method sets enabled.
	/// </summary>
	private void Awake () 
	{
		nothingBG = GetComponent<Script_NothingBG> ();
		enabled = false;
	}

	private void Start () 
	{
		// With a 1920-wide screen both factors are 2, so a 243-unit panel is drawn 486 pixels
		// wide.
		screenDX = (float)Screen.width / 960;
		screenDY = ((float)2 * Screen.width) / 1920;

		txRewardItemSet = Resources.Load("Items/Items") as Texture;
		txRewardSet = Resources.Load("NetGame/item_victoriesgoods") as Texture;

		txCharStop = Resources.Load("TutorChar/Win_pineStop") as Texture;

		txNumberScore = Resources.Load("NetGame/number_goods") as Texture;
		txNumberCount = Resources.Load("NetGame/ConWin_reChallenge_Count") as Texture;
		txEarnGoodsBg = Resources.Load("NetGame/backboard_goods") as Texture;		

		// 2013.09.24 : 2nd
		txPopRewardBg = Resources.Load("Optmenu/OptMenu_popup") as Texture;

		txConApple = Resources.Load("Common/Icon_Net2Coin") as Texture;

		// The string tables must be loaded before the first OnGUI call reads strBtn and strUI.
		LoadXmlShopButton();
		LoadXmlChallengeMsg();

		btnChallenge.label.font = gameManager.instance.m_localFont;
		btnChallenge.button.font = gameManager.instance.m_localFont;
		styleReward.font = gameManager.instance.m_localFont;

		btnNormal.button.font = gameManager.instance.m_localFont;

		// Font sizes scale with screen height against a 480-pixel reference, so at 960 pixels high
		// the title label uses 80 points.
		btnChallenge.label.fontSize = (int)((float)Screen.height * 40 / 480);
		btnChallenge.button.fontSize = (int)((float)Screen.height * 15 / 480);
		styleReward.fontSize = (int)((float)Screen.height * 20 / 480);

		btnNormal.label.fontSize = (int)((float)Screen.height * 15 / 480);
	}

	/// <summary>
	/// Draws the animated panels, then the countdown digit on top; the reward window is drawn
	/// independently and can coexist only briefly, on the frame the flags switch.
	/// </summary>
	private void OnGUI()
	{
		if (bPopupOn)
		{
			// GUI.depth 2 places this popup beneath GUI drawn by scripts with a lower depth.
			GUI.depth = 2;

			//popup draw Text
			if (isWinContinue)
			{
				GUI.Label(new Rect(82 * screenDX, 535 * screenDY, 720 * screenDX, 45 * screenDY), strUI[0], styleReward);
				GUI.Label(new Rect(82 * screenDX, 580 * screenDY, 720 * screenDX, 45 * screenDY), strUI[2], styleReward);
			}

			DrawCharacterStop();
			// The draw helpers each check aniStatus themselves, so calling all of them every frame
			// only draws the stages already reached.
			DrawCharacterChallenge(isWinContinue);
			DrawLeftSlide(isWinContinue);
			DrawRightSlide(isWinContinue);
			DrawAsExtraWin(isWinContinue);

			DrawCounter();
		}

		if (bPopReward)
		{
			Rect rectReward = new Rect(278 * screenDX, 124 * screenDY, 426 * screenDX, 438 * screenDY);
			// Window id 1 must not collide with other GUI.Window ids in the scene; the returned
			// rectangle is discarded, so the window stays fixed.
			rectReward = GUI.Window(1, rectReward, DoWindowPopReward, "", styleReward);
		}
	}

	/// <summary>
	/// Advances the popup animation; it runs only while the component is enabled and bPopupOn is
	/// true.
	/// </summary>
	private void Update()
	{
		if (bPopupOn)
		{
			switch (aniStatus)
			{
			case 0:
				// Progress moves at 10 units per second, so each pop-in over the 0..9 scale table
				// lasts about 0.9 seconds.
				fMoveLeftFac += Time.deltaTime * 10;
				if (fMoveLeftFac > 9f)
				{
					fMoveLeftFac = 9f;
					aniStatus = 1;
				}
				break;
			case 1:
				fMoveRightFac += Time.deltaTime * 10;

				if (fIndexMove < 2f)
				{
					fIndexMove += 1.5f * Time.deltaTime;
				}
				
				if (fMoveRightFac > 9f)
				{
					fMoveRightFac = 9f;
					// A loss has no third panel, so it jumps straight to the countdown.
					if (isWinContinue)
						aniStatus = 2;
					else
						aniStatus = 3;
				}
				break;
			case 2:
				fScaleThird += Time.deltaTime * 10;
				if (fScaleThird > 9f)
				{
					fScaleThird = 9f;
					aniStatus = 3;
				}
				break;
			case 3:
				// The countdown pauses while an apple prompt is up or a challenge is connecting;
				// when it expires, the reward window replaces the panels.
				if (!bLackApple && !bChallengeStart)
				{
					if (fCounterFac > 0)
					{
						fCounterFac -= Time.deltaTime / 2;
					}
					else
					{
						bPopupOn = false;
						bPopReward = true;
					}
				}
				break;
			case 6:
				break;
			case 7:
				break;
			default: break;
			}
		}
	}

	/// <summary>
	/// Draws the left panel with the current-slot rewards and its button, which skips straight to
	/// the reward window.
	/// </summary>
	private void DrawLeftSlide(bool bWin)
	{
		if (aniStatus < 0)	return;

		int nIndex = 0;
		// Only state 0 animates this panel; later states draw it at rest with index 0, scale 1.
		if (aniStatus == 0)
			nIndex = (int)fMoveLeftFac;
		else
			nIndex = 0;

		float x, y;
		float sx = 243 * fScaleFac[nIndex];
		float sy = 306 * fScaleFac[nIndex];

		// Recenters the scaled panel: at index 1, sx is 340.2, so x becomes 100 - 48.6 = 51.4 and
		// the box grows evenly on both sides.
		x = 100 - ((sx - 243) / 2);
		y = 225 - ((sy - 306) / 2);

		int cnt, div, idx;

		string str = string.Empty;
		if (bWin)	str = strBtn[3];
		else str = strBtn[2];

		GUI.skin = btnChallenge;
		// The button is drawn regardless of bWin, but its label text changes; presses are ignored
		// while locked.
		if (GUI.Button(new Rect(142 * screenDX, 99 * screenDY, 148 * screenDX, 110 * screenDY), str))
		{
			if (!bLackApple && !bChallengeStart)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				
				bPopupOn = false;
				bPopReward = true;
			}
		}

		// Everything inside the group uses coordinates relative to the panel's top-left corner,
		// which is why the inner positions are small constants.
		GUI.BeginGroup(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY));
		GUI.DrawTexture(new Rect(0f, 0f, sx * screenDX, sy * screenDY), txEarnGoodsBg);

		sx = 69 * fScaleFac[nIndex];
		sy = 63 * fScaleFac[nIndex];
		x = 29 - ((sx - 69) / 2);
		y = 35 - ((sy - 63) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardSet, new Rect(0.0f, 0.0f, 1.0f/3, 1f));
		// 2013.09.24 : 2nd
		y = 126 - ((sy - 63) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardSet, new Rect(vMoneyUV.x, vMoneyUV.y, 1f/3, 1f));
		y = 215 - ((sy - 63) / 2);
		// The item sheet is a 3-by-4 grid, so each cell is one third wide and one quarter tall,
		// offset by the slot's UV.
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardItemSet, new Rect(vRewardUV[0].x, vRewardUV[0].y, 0.33333334f, 0.25f));

		sx = 26 * fScaleFac[nIndex];
		sy = 32 * fScaleFac[nIndex];
		x = 100 - ((sx - 26) / 2);
		y = 56 - ((sy - 32) / 2);
		cnt = 0;
		div = 0;
		idx = 0;
		// The number strip has 13 cells: cell 1 is the sign for positive points, cell 0 the sign
		// for zero or negative, cell 2 the marker before counts, and cells 3 to 12 the digits 0 to
		// 9.
		if (nRankPoint[0] > 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 1f/13, 0.0f, 1f/13, 1f));
			cnt = nRankPoint[0];
		}
		else
		{
			GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 0f, 0.0f, 1f/13, 1f));
			cnt = -1 * nRankPoint[0];
		}
		div = cnt % 10;
		x = 200 - ((sx - 26) / 2);
		// A zero value never enters the loop below, so a single 0 digit is drawn explicitly.
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		// Digits are drawn right to left from x = 200: for 125, the 5 goes at 200, the 2 at 200 -
		// sx and the 1 at 200 - 2sx.
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		x = 100 - ((sx - 26) / 2);
		y = 146 - ((sy - 32) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 2f/13, 0.0f, 1f/13, 1f));
		// Money and item counts have no sign branch; the loop assumes a non-negative value.
		cnt = cntEarnedMoney[0];
		div = cnt % 10;
		idx = 0;
		x = 200 - ((sx - 26) / 2);
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		x = 100 - ((sx - 26) / 2);
		y = 236 - ((sy - 32) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 2f/13, 0.0f, 1f/13, 1f));
		cnt = cntEarnedItem[0];
		div = cnt % 10;
		idx = 0;
		x = 200 - ((sx - 26) / 2);
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws the right panel for the next challenge; its button starts the network challenge, and
	/// on a loss it first checks the apple balance.
	/// </summary>
	private void DrawRightSlide(bool bWin)
	{
		// Appears only from state 1 onward, after the left panel has finished.
		if (aniStatus < 1)	return;

		int nIndex = 0;
		if (aniStatus == 1)
			nIndex = (int)fMoveRightFac;
		else
			nIndex = 0;
		
		float x, y;
		float sx = 243 * fScaleFac[nIndex];
		float sy = 306 * fScaleFac[nIndex];
		x = 389 - ((sx - 243) / 2);
		y = 225 - ((sy - 306) / 2);

		int cnt, div, idx;
		
		if (bWin)
		{
			GUI.skin = btnChallenge;
			// The label formats strBtn[0] with the win count the next challenge would reach.
			if (GUI.Button(new Rect(432 * screenDX, 99 * screenDY, 148 * screenDX, 110 * screenDY), string.Format(strBtn[0], nSucWin[1].ToString())))
			{
				if (!bLackApple && !bChallengeStart)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					bChallengeStart = true;
					gameManager.instance._nowOnPopup = false;
					// After a failed connection, TryReconnect sets the flag so the next press
					// reconnects instead of opening a fresh connection; the flag is cleared after
					// one use.
					if (bReconnForFailedConn)
					{
						GameObject.Find("ConnNetChallenge").GetComponent<Connect_NetChallenge>().ReConnNetChallenge();
						bReconnForFailedConn = false;
					}
					else
						GameObject.Find("ConnNetChallenge").GetComponent<Connect_NetChallenge>().ConnNetChallenge();
				}
			}
		}
		else
		{
			GUI.skin = btnChallenge;
			if (GUI.Button(new Rect(432 * screenDX, 99 * screenDY, 148 * screenDX, 110 * screenDY), strBtn[1]))
			{
				if (!bLackApple && !bChallengeStart)
				{
					Script_SoundManager.Instance.Effect_MenuBtn();
					
					// Retrying after a loss requires more than one apple, that is, at least two;
					// otherwise the lack-apple message opens and locks the popup.
					if (gameManager.instance._MyAppleCnt > 1)
					{
						bChallengeStart = true;
						gameManager.instance._nowOnPopup = false;
						if (bReconnForFailedConn)
						{
							GameObject.Find("ConnNetChallenge").GetComponent<Connect_NetChallenge>().ReConnNetChallenge();
							bReconnForFailedConn = false;
						}
						else
							GameObject.Find("ConnNetChallenge").GetComponent<Connect_NetChallenge>().ConnNetChallenge();
					}
					else
					{
						bLackApple = true;
						GameObject.Find("Msg_lackApple").GetComponent<Script_MsgLackApple>().PopUpLackApple();
					}
				}
			}
			// Drawn only in the loss layout, the apple icon shows the cost and plays the consume
			// animation once started.
			DrawConsumeAppleForChallenge();
		}

		// The group size is recomputed from fScaleFac because sx and sy are reused for the inner
		// icons below.
		GUI.BeginGroup(new Rect(x * screenDX, y * screenDY, 243 * fScaleFac[nIndex] * screenDX, 306 * fScaleFac[nIndex] * screenDY));
		GUI.DrawTexture(new Rect(0f, 0f, 243 * fScaleFac[nIndex] * screenDX, 306 * fScaleFac[nIndex] * screenDY), txEarnGoodsBg);

		sx = 69 * fScaleFac[nIndex];
		sy = 63 * fScaleFac[nIndex];
		x = 29 - ((sx - 69) / 2);
		y = 35 - ((sy - 63) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardSet, new Rect(0.0f, 0.0f, 1.0f/3, 1f));
		// 2013.09.24 : 2nd
		y = 126 - ((sy - 63) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardSet, new Rect(vMoneyUV.x, vMoneyUV.y, 1f/3, 1f));
		y = 215 - ((sy - 63) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardItemSet, new Rect(vRewardUV[1].x, vRewardUV[1].y, 0.33333334f, 0.25f));

		sx = 26 * fScaleFac[nIndex];
		sy = 32 * fScaleFac[nIndex];
		x = 100 - ((sx - 26) / 2);
		y = 56 - ((sy - 32) / 2);
		cnt = 0;
		div = 0;
		idx = 0;
		if (nRankPoint[1] > 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 1f/13, 0.0f, 1f/13, 1f));
			cnt = nRankPoint[1];
		}
		else
		{
			GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 0f, 0.0f, 1f/13, 1f));
			cnt = -1 * nRankPoint[1];
		}
		div = cnt % 10;
		x = 200 - ((sx - 26) / 2);
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		x = 100 - ((sx - 26) / 2);
		y = 146 - ((sy - 32) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 2f/13, 0.0f, 1f/13, 1f));
		cnt = cntEarnedMoney[1];
		div = cnt % 10;
		idx = 0;
		x = 200 - ((sx - 26) / 2);
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		x = 100 - ((sx - 26) / 2);
		y = 236 - ((sy - 32) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 2f/13, 0.0f, 1f/13, 1f));
		cnt = cntEarnedItem[1];
		div = cnt % 10;
		idx = 0;
		x = 200 - ((sx - 26) / 2);
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws the third panel, for the extra-win target, and its label; it appears only after a win
	/// and once state 2 has been reached.
	/// </summary>
	private void DrawAsExtraWin(bool bWin)
	{
		if (!bWin)	return;
		if (aniStatus < 2)	return;

		int nIndex = 0;
		if (aniStatus == 2)
			nIndex = (int)fScaleThird;
		else
			nIndex = 0;
		
		float x, y;
		float sx = 243 * fScaleFac[nIndex];
		float sy = 306 * fScaleFac[nIndex];
		x = 707 - ((sx - 243) / 2);
		y = 205 - ((sy - 306) / 2);

		int cnt, div, idx;

		// strUI[1] is a format string filled with the extra-win target count.
		GUI.Label(new Rect(733 * screenDX, 66 * screenDY, 132 * screenDX, 130 * screenDY), string.Format(strUI[1], nSucWin[2].ToString()), styleReward);

		GUI.BeginGroup(new Rect(x * screenDX, y * screenDY, 243 * fScaleFac[nIndex] * screenDX, 306 * fScaleFac[nIndex] * screenDY));
		GUI.DrawTexture(new Rect(0f, 0f, 243 * fScaleFac[nIndex] * screenDX, 306 * fScaleFac[nIndex] * screenDY), txEarnGoodsBg);

		sx = 69 * fScaleFac[nIndex];
		sy = 63 * fScaleFac[nIndex];
		x = 29 - ((sx - 69) / 2);
		y = 35 - ((sy - 63) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardSet, new Rect(0.0f, 0.0f, 1.0f/3, 1f));
		// 2013.09.24 : 2nd
		y = 126 - ((sy - 63) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardSet, new Rect(vMoneyUV.x, vMoneyUV.y, 1f/3, 1f));
		y = 215 - ((sy - 63) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txRewardItemSet, new Rect(vRewardUV[2].x, vRewardUV[2].y, 0.33333334f, 0.25f));

		sx = 26 * fScaleFac[nIndex];
		sy = 32 * fScaleFac[nIndex];
		x = 100 - ((sx - 26) / 2);
		y = 56 - ((sy - 32) / 2);
		cnt = 0;
		div = 0;
		idx = 0;
		if (nRankPoint[2] > 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 1f/13, 0.0f, 1f/13, 1f));
			cnt = nRankPoint[2];
		}
		else
		{
			GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 0f, 0.0f, 1f/13, 1f));
			cnt = -1 * nRankPoint[2];
		}
		div = cnt % 10;
		x = 200 - ((sx - 26) / 2);
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		x = 100 - ((sx - 26) / 2);
		y = 146 - ((sy - 32) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 2f/13, 0.0f, 1f/13, 1f));
		cnt = cntEarnedMoney[2];
		div = cnt % 10;
		idx = 0;
		x = 200 - ((sx - 26) / 2);
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		x = 100 - ((sx - 26) / 2);
		y = 236 - ((sy - 32) / 2);
		GUI.DrawTextureWithTexCoords(new Rect(x * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 2f/13, 0.0f, 1f/13, 1f));
		cnt = cntEarnedItem[2];
		div = cnt % 10;
		idx = 0;
		x = 200 - ((sx - 26) / 2);
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((x - (sx * idx)) * screenDX, y * screenDY, sx * screenDX, sy * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Plays the apple-cost animation; its steps are applied per OnGUI call rather than per second,
	/// so the speed of states 0 and 2 depends on how often GUI events arrive.
	/// </summary>
	private void DrawConsumeAppleForChallenge()
	{
		switch(statusAniForApple)
		{
		case -1:
			Graphics.DrawTexture(new Rect(554 * screenDX, 114 * screenDY, 52 * screenDX, 60 * screenDY), txConApple);
			break;
		case 0:
			movFac += 2f;
			
			Graphics.DrawTexture(new Rect(554 * screenDX, (114 + movFac) * screenDY, 52 * screenDX, 60 * screenDY), txConApple);
			
			// After a downward nudge of just over 10 units, the icon starts rising.
			if (movFac > 10f)
			{
				statusAniForApple = 1;
			}
			break;
		case 1:
			movFac -= 60f * Time.deltaTime;	
			Graphics.DrawTexture (new Rect (554 * screenDX, (114 + movFac) * screenDY, 52 * screenDX, 60 * screenDY), txConApple, new Rect (0f, 0f, 1f, 1f), 0, 0, 0, 0, new Color (0.5f, 0.5f, 0.5f, alphaFac));
	
			// Fading begins once the icon has risen 20 units above its start, and the final fade
			// takes over past 40.
			if (movFac < -20)
			{
				alphaFac -= 0.01f;
			}
			if (movFac < -40)
			{
				statusAniForApple = 2;
			}
			break;
		case 2:
			alphaFac -= 0.05f;
			Graphics.DrawTexture (new Rect (554 * screenDX, (114 + movFac) * screenDY, 52 * screenDX, 60 * screenDY), txConApple, new Rect (0f, 0f, 1f, 1f), 0, 0, 0, 0, new Color (0.5f, 0.5f, 0.5f, alphaFac));
			// When alpha drops below 0.02, the popup flag is cleared and the waiting-room scene
			// loads; state 3 stops any further drawing or reloading.
			if (alphaFac < 0.02f)
			{
				statusAniForApple = 3;
				
				gameManager.instance._nowOnPopup = false;
				Application.LoadLevel("SC_Game_Net_WaitingRoom");
			}
			break;
		default: break;
		}
	}

	/// <summary>
	/// Shows the countdown digit during state 3; the counter texture is a strip of 10 cells
	/// selected by the integer part of fCounterFac.
	/// </summary>
	private void DrawCounter()
	{
		if (aniStatus > 2)
		{
			int num = (int)fCounterFac;
			Graphics.DrawTexture(new Rect(329 * screenDX, 90 * screenDY, 67 * screenDX, 87 * screenDY), txNumberCount, new Rect(num/10f, 0, 1f/10, 1), 0, 0, 0, 0);
		}
	}
	
	/// <summary>
	/// The right-side character appears from state 1; on a win its frame follows fIndexMove,
	/// otherwise the fail pose is drawn.
	/// </summary>
	private void DrawCharacterChallenge(bool bWin)
	{
		if (aniStatus > 0)
		{
			if (bWin)
			{
				int nIndex = (int)fIndexMove;
				Graphics.DrawTexture(new Rect(583 * screenDX, 92 * screenDY, 127 * screenDX, 121 * screenDY), txCharWin[nIndex]);
			}
			else
				Graphics.DrawTexture(new Rect(583 * screenDX, 92 * screenDY, 127 * screenDX, 121 * screenDY), txCharFail);			
		}
	}

	/// <summary>
	/// The left character is drawn from state 0 onward, so it is visible for the whole animation.
	/// </summary>
	private void DrawCharacterStop()
	{
		if (aniStatus > -1)
		{
			Graphics.DrawTexture(new Rect(17 * screenDX, 72 * screenDY, 122 * screenDX, 140 * screenDY), txCharStop);			
		}
	}

	// 2013.09.24 : 2nd
	private void DoWindowPopReward(int windowID)
	{
		//--------------popup background
		Graphics.DrawTexture(new Rect(0f * screenDX, 0f * screenDY, 426 * screenDX, 438 * screenDY), txPopRewardBg);

		// Inside the window, coordinates are relative to the window origin and show only the
		// slot-0 rewards, at fixed size.
		GUI.DrawTextureWithTexCoords(new Rect(76 * screenDX, 70 * screenDY, 69 * screenDX, 63 * screenDY), txRewardSet, new Rect(0.0f, 0.0f, 1.0f/3, 1f));
		GUI.DrawTextureWithTexCoords(new Rect(76 * screenDX, 160 * screenDY, 69 * screenDX, 63 * screenDY), txRewardSet, new Rect(vMoneyUV.x, vMoneyUV.y, 1f/3, 1f));
		GUI.DrawTextureWithTexCoords(new Rect(76 * screenDX, 239 * screenDY, 69 * screenDX, 63 * screenDY), txRewardItemSet, new Rect(vRewardUV[0].x, vRewardUV[0].y, 0.33333334f, 0.25f));

		int cnt = 0;
		int div = 0;
		int idx = 0;
		if (nRankPoint[0] > 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect(174 * screenDX, 89 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( 1f/13, 0.0f, 1f/13, 1f));
			cnt = nRankPoint[0];
		}
		else
		{
			GUI.DrawTextureWithTexCoords(new Rect(174 * screenDX, 89 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( 0f, 0.0f, 1f/13, 1f));
			cnt = -1 * nRankPoint[0];
		}
		div = cnt % 10;
		if (cnt == 0)
		{
			// The same digit scheme as the panels, right-aligned at x = 300 with a fixed 26-unit
			// step.
			GUI.DrawTextureWithTexCoords(new Rect((300 - (26 * idx)) * screenDX, 89 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((300 - (26 * idx)) * screenDX, 89 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		GUI.DrawTextureWithTexCoords(new Rect(174 * screenDX, 178 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( 2f/13, 0.0f, 1f/13, 1f));
		cnt = cntEarnedMoney[0];
		div = cnt % 10;
		idx = 0;
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((300 - (26 * idx)) * screenDX, 178 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((300 - (26 * idx)) * screenDX, 178 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( (div+3)/13f, 0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		GUI.DrawTextureWithTexCoords(new Rect(174 * screenDX, 267 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( 2f/13, 0.0f, 1f/13, 1f));
		cnt = cntEarnedItem[0];
		div = cnt % 10;
		idx = 0;
		if (cnt == 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((300 - (26 * idx)) * screenDX, 267 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( 3f/13, 0.0f, 1f/13, 1f));
		}
		while (cnt != 0)
		{
			GUI.DrawTextureWithTexCoords(new Rect((300 - (26 * idx)) * screenDX, 267 * screenDY, 26 * screenDX, 32 * screenDY), txNumberScore, new Rect( (div+3)/13f, 0.0f, 1f/13, 1f));
			cnt /= 10;
			div = cnt % 10;
			idx += 1;
		}

		// The close button hides the reward window, restores the old scene status, opens the
		// multiplayer result page and disables this component.
		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(141 * screenDX, 335 * screenDY, 147 * screenDX, 60 * screenDY), strBtn[4]))
		{
			if (!bLackApple && !bChallengeStart)
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				
				nothingBG.bBg = false;
				bPopReward = false;
				gameManager.instance.SetStatusOldScene(17);
				GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopResultOn();
				enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Called once the challenge has been accepted: after a win it goes straight to the waiting
	/// room, and after a loss it first plays the apple animation, which then loads that scene.
	/// </summary>
	public void ConsumeAppleForStartChallenge()
	{
		if (isWinContinue)
		{
			gameManager.instance._nowOnPopup = false;
			Application.LoadLevel("SC_Game_Net_WaitingRoom");
		}
		else
			statusAniForApple = 0;
	}

	/// <summary>
	/// Reopens the panels from the start of the animation using data already stored by
	/// PopResultChallenge; with no current streak it does nothing.
	/// </summary>
	public void OnPopupChallenge()
	{
		if (nSucWin[0] == 0)	return;

		bPopupOn = true;
		nothingBG.bBg = true;
		gameManager.instance._nowOnPopup = true;

		aniStatus = 0;

		gameManager.instance.SetStatusScene(17);
		enabled = true;
	}

	/// <summary>
	/// Closes every part of the popup, releases the popup flag and sets scene status 7 without
	/// showing the result page.
	/// </summary>
	public void EndPopupChallenge()
	{
		nothingBG.bBg = false;
		bPopupOn = false;
		bPopReward = false;
		gameManager.instance._nowOnPopup = false;

		gameManager.instance.SetStatusScene(7);
		enabled = false;
	}

	/// <summary>
	/// Entry point after a match: copies the reward data from gameManager into the three slots,
	/// resets the countdown and starts the animation at state 0.
	/// </summary>
	public void PopResultChallenge(bool bWin)
	{
		isWinContinue = bWin;

		if (bWin)
		{
			txCharWin = new Texture[3];
			txCharWin[0] = Resources.Load("TutorChar/Win_pineChallenge00") as Texture;
			txCharWin[1] = Resources.Load("TutorChar/Win_pineChallenge01") as Texture;
			txCharWin[2] = Resources.Load("TutorChar/Win_pineChallenge02") as Texture;

			// 2013.09.24 : 2nd
			vRewardUV[0] = SetRewardMoneyItemUV(gameManager.instance._RewardNetGameItemType[0]);
			vRewardUV[1] = SetRewardMoneyItemUV(gameManager.instance._RewardNetGameItemType[1]);
			vRewardUV[2] = SetRewardMoneyItemUV(gameManager.instance._RewardNetGameItemType[2]);
			
			// Pine´ Dancing
			fIndexMove = 0;
		}
		else
		{
			txCharFail = Resources.Load("TutorChar/Win_pineFail") as Texture;
			
			// 2013.09.24 : 2nd
			vRewardUV[0] = SetRewardMoneyItemUV(gameManager.instance._RewardNetGameItemType[0]);
			
			// The loss layout draws slot 1, so an empty item type there is replaced with slot 0's
			// type before the UV is looked up.
			if (gameManager.instance._RewardNetGameItemType[1] == string.Empty)
				gameManager.instance._RewardNetGameItemType[1] = gameManager.instance._RewardNetGameItemType[0];
			
			vRewardUV[1] = SetRewardMoneyItemUV(gameManager.instance._RewardNetGameItemType[1]);
		}

		// counter
		fCounterFac = 10;

		nSucWin[0] = gameManager.instance._MyContinueWin;
		// The next challenge is shown as one more than the current streak, for example 3 becomes
		// 4.
		nSucWin[1] = nSucWin[0] + 1;
		nSucWin[2] = gameManager.instance._nChallengeNextWin;

		cntEarnedMoney[0] = gameManager.instance._RewardNetGameMoneyCount[0];
		cntEarnedMoney[1] = gameManager.instance._RewardNetGameMoneyCount[1];
		cntEarnedMoney[2] = gameManager.instance._RewardNetGameMoneyCount[2];

		cntEarnedItem[0] = gameManager.instance._RewardNetGameItemCount[0];
		cntEarnedItem[1] = gameManager.instance._RewardNetGameItemCount[1];
		cntEarnedItem[2] = gameManager.instance._RewardNetGameItemCount[2];

		nRankPoint[0] = gameManager.instance._RewardRankPointForNextWin[0];
		nRankPoint[1] = gameManager.instance._RewardRankPointForNextWin[1];
		nRankPoint[2] = gameManager.instance._RewardRankPointForNextWin[2];

		gameManager.instance.SetStatusScene(17);
		aniStatus = 0;

		// 2013.09.24 : 2nd
		if (gameManager.instance._bNetGamePauseQuit)
		{
			bPopReward = true;
			
			gameManager.instance._bNetGamePauseQuit = false;
		}
		else
			bPopupOn = true;

		nothingBG.bBg = true;
		gameManager.instance._nowOnPopup = true;
		enabled = true;
	}

	// 2013.09.24 : 2nd
	private Vector2 SetRewardMoneyItemUV(string itemType)
	{
		Vector2 vRewardUV;

		switch (gameManager.instance._TypeAwardNetGame)
		{
		case 1:		vMoneyUV = new Vector2(0.0f, 0.0f);			break;
		case 2 :	vMoneyUV = new Vector2(2.0f / 3, 0.0f);		break;
		case 3 :	vMoneyUV = new Vector2(1.0f / 3, 0.0f);		break;
		default :	vMoneyUV = new Vector2(0.0f, 0.0f);			break;
		}

		vRewardUV = Vector2.zero;
		switch (itemType)
		{
		case "Item_2" :		vRewardUV = new Vector2(0.0f, 0.0f);			break;
		case "Item_1" :		vRewardUV = new Vector2(1.0f / 3, 0.0f);		break;
		case "Item_3" :		vRewardUV = new Vector2(2.0f / 3, 0.0f);		break;
		case "Item_5" :		vRewardUV = new Vector2(0.0f, 1.0f / 4);		break;
		case "Item_6" :		vRewardUV = new Vector2(2.0f / 3, 1.0f / 4);	break;
		case "Item_9" :		vRewardUV = new Vector2(1.0f / 3, 3.0f / 4);	break;
		case "Item_10" :	vRewardUV = new Vector2(2.0f / 3, 3.0f / 4);	break;
		case "Dew" :		vRewardUV = new Vector2(0f, 3.0f / 4);			break;
		default :			vRewardUV = new Vector2(2.0f / 3, 1.0f / 4);	break;
		}

		return vRewardUV;
	}
	
	/// <summary>
	/// Fills strUI from the locale's message XML; each id must be 0 to 9 and a repeated id
	/// overwrites the earlier text.
	/// </summary>
	private void LoadXmlChallengeMsg()
	{
		string xml_path = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
		// A missing resource casts to null and then fails at the text access, so each locale needs
		// this asset.
		TextAsset textAsset = (TextAsset)Resources.Load(xml_path);
		XmlDocument cardmenuDoc = new XmlDocument();
		cardmenuDoc.LoadXml( textAsset.text.Trim() );
		foreach (XmlNode node in cardmenuDoc.SelectNodes("Messages/Challenges/msg"))
		{
			int id_num = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strUI[id_num] = node.InnerText;
		}
	}
	
	/// <summary>
	/// Fills strBtn the same way from the locale's button XML, using the Buttons/Challenges/button
	/// nodes.
	/// </summary>
	private void LoadXmlShopButton()
	{
		string xml_path = string.Format("StreamingAssets/Button_{0}", gameManager.instance.GetLocale());
		TextAsset textAsset = (TextAsset)Resources.Load(xml_path);
		XmlDocument cardmenuDoc = new XmlDocument();
		cardmenuDoc.LoadXml( textAsset.text.Trim() );
		foreach (XmlNode node in cardmenuDoc.SelectNodes("Buttons/Challenges/button"))
		{
			int id_num = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strBtn[id_num] = node.InnerText;
		}
	}
	
	/// <summary>
	/// Called when the apple prompt closes: it unlocks the countdown, and if the countdown had
	/// already run out it closes the panels and shows the result page. Time.timeScale is reset to 1
	/// in every case.
	/// </summary>
	public void ReCountBuyAppleORCancel()
	{
		bLackApple = false;
		if (0f >= fCounterFac)
		{
			nothingBG.bBg = false;
			bPopupOn = false;

			gameManager.instance.SetStatusOldScene(17);
			GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopResultOn();
		}
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// Locks the popup and shows the lack-apple message; ReCountBuyAppleORCancel undoes the lock.
	/// </summary>
	public void LackAppleForChallenge()
	{
		bLackApple = true;
		GameObject.Find("Msg_lackApple").GetComponent<Script_MsgLackApple>().PopUpLackApple();
	}

	/// <summary>
	/// The device back key steps one level: from the panels to the reward window, then from the
	/// reward window to the result page.
	/// </summary>
	public void DeviceBackPopResult()
	{
		if (bPopupOn)
		{
			bPopReward = true;
			bPopupOn = false;
		}
		else if (bPopReward)
		{
			nothingBG.bBg = false;
			bPopupOn = false;
			bPopReward = false;

			gameManager.instance.SetStatusOldScene(17);
			GameObject.Find("ResultPage_Mul").GetComponent<Script_Net_ResultPage>().PopResultOn();
		}
	}

	/// <summary>
	/// Freezes the countdown and buttons by reusing the apple lock; ReCountBuyAppleORCancel
	/// releases it.
	/// </summary>
	public void PauseCountORButton()
	{
		bLackApple = true;
	}

	/// <summary>
	/// Unlocks the popup after a failed connection, gives a fresh 10-unit countdown and marks the
	/// next challenge press to reconnect.
	/// </summary>
	public void TryReconnect()
	{
		bLackApple = false;
		bChallengeStart = false;
		fCounterFac = 10;
		bReconnForFailedConn = true;
	}
}
