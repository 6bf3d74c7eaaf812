/*
 * Shows the friend-help popup with IMGUI: a friend's profile and magic-ball slots, the player's
 * own magic balls, a send confirmation and a short send animation. PopUserHelpStatus loads the
 * data and enables the component, and OnGUI draws whichever window the bPopMain, bPopConfirm or
 * bPopAlready flag selects. Pressing send opens the confirm window, and its OK button calls
 * ConnectServer.ConnPassSendMagicball. The public PopupAfterConfirm or PopupAlreadyMsg then
 * switches to the animation or to the already-full window. Update steps through statusEff, which
 * removes one of the player's balls and fills one friend slot. Friend data and popup flags are
 * shared through gameManager.instance, and the component stays disabled while closed so that OnGUI
 * and Update do not run.
 */
using UnityEngine;
public class Script_PopMagicHelp : MonoBehaviour
{
	/// <summary>
	/// Layout is written for a 960-wide screen; on a 1920-wide screen this is 2.0.
	/// </summary>
	private float screenDX;
	/// <summary>
	/// Also derived from Screen.width: 2·w/1920 equals w/960, so vertical positions scale by width
	/// just as horizontal ones do.
	/// </summary>
	private float screenDY;
	public GUISkin btnMoveHelp;
	public GUISkin btnSendMagic;
	public GUISkin btnClose;
	public GUIStyle styleText;
	private Texture txInfoBg;
	private Texture txUserThomb;
	private Texture txMagicSetForFriend;
	private Texture txMagicSetForMe;
	public GUISkin btnPopOK;
	public GUISkin btnPopCancel;
	private Texture txPopConfirmBg;
	private string infoName = string.Empty;
	private Texture txPopConfirmInside;
	private bool bPopMain;
	private bool bPopConfirm;
	private bool bPopAlready;
	private int nFriendLevel;
	/// <summary>
	/// nFullHole is the friend's slot count and nFillHole how many are filled; DrawFriendMagic
	/// draws filled slots over the first nFillHole empty ones.
	/// </summary>
	private int nFullHole;
	private int nFillHole;
	private int nHaveMagicBall;
	private bool bBlockMsg;
	private bool bEffSend;
	/// <summary>
	/// -1 means idle; 0 to 6 are the steps of the send animation run by Update.
	/// </summary>
	private int statusEff = -1;
	private float fEffTime;
	private Texture txSendEff;
	/// <summary>
	/// Once set, the send button is drawn as an inert box until ResetVar clears it.
	/// </summary>
	private bool bBlankButton;
	private Script_NothingBG nothingBG;
	/// <summary>
	/// Indices 0 to 8 are read, so the array needs at least nine entries.
	/// </summary>
	public string[] strMsg;
	private void Awake()
	{
		this.nothingBG = base.GetComponent<Script_NothingBG>();
		this.screenDX = (float)Screen.width / 960f;
		this.screenDY = 2f * (float)Screen.width / 1920f;
		// Font size scales with screen height; for example, a 960-tall screen gives 13·960/480 =
		// 26.
		this.styleText.fontSize = (int)((float)Screen.height * 13f / 480f);
		this.bPopMain = false;
		this.bPopConfirm = false;
		// Starts disabled; PopUserHelpStatus enables it.
		base.enabled = false;
	}
	private void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	private void Start()
	{
	}
	private void OnGUI()
	{
		if (this.bPopMain)
		{
			GUI.depth = 1;
			Rect screenRect = new Rect(25f * this.screenDX, 51f * this.screenDY, 472f * this.screenDX, 571f * this.screenDY);
			// All three windows use ID 1; the flags normally leave only one of them set.
			screenRect = GUI.Window(1, screenRect, new GUI.WindowFunction(this.DoWindowUserInfo), string.Empty, this.styleText);
			GUI.depth = 6;
		}
		if (this.bPopConfirm)
		{
			Rect screenRect2 = new Rect(208f * this.screenDX, 129f * this.screenDY, 562f * this.screenDX, 414f * this.screenDY);
			GUI.Window(1, screenRect2, new GUI.WindowFunction(this.DoWindowSendConfirm), string.Empty, this.styleText);
		}
		if (this.bPopAlready)
		{
			Rect screenRect3 = new Rect(208f * this.screenDX, 129f * this.screenDY, 562f * this.screenDX, 414f * this.screenDY);
			GUI.Window(1, screenRect3, new GUI.WindowFunction(this.DoWindowAlreadyFullMagicball), string.Empty, this.styleText);
		}
	}
	private void Update()
	{
		if (!this.bEffSend)
		{
			return;
		}
		this.fEffTime += Time.deltaTime;
		// Animation timeline: steps 0 and 1 each last 0.5 s and show the leaving frames in
		// DrawMyMagic. Step 2 removes one ball at once. Steps 3 and 4 last 0.5 s each and show the
		// arriving frames in DrawFriendMagic. Step 5 fills a slot after 0.2 s, and step 6 ends the
		// run, for about 2.2 s in total.
		switch (this.statusEff)
		{
		case 0:
			if (this.fEffTime > 0.5f)
			{
				this.fEffTime = 0f;
				this.statusEff++;
				return;
			}
			break;
		case 1:
			if (this.fEffTime > 0.5f)
			{
				this.fEffTime = 0f;
				this.statusEff++;
				return;
			}
			break;
		case 2:
			// The ball leaves the player's row here, between the two effect phases, so the
			// arriving effect is drawn at the next empty friend slot.
			this.nHaveMagicBall--;
			this.fEffTime = 0f;
			this.statusEff++;
			break;
		case 3:
			if (this.fEffTime > 0.5f)
			{
				this.fEffTime = 0f;
				this.statusEff++;
				return;
			}
			break;
		case 4:
			if (this.fEffTime > 0.5f)
			{
				this.fEffTime = 0f;
				this.statusEff++;
				return;
			}
			break;
		case 5:
			if (this.fEffTime > 0.2f)
			{
				this.nFillHole++;
				this.statusEff++;
			}
			break;
		case 6:
			this.bEffSend = false;
			break;
		default:
			return;
		}
	}
	private void DoWindowUserInfo(int windowID)
	{
		Graphics.DrawTexture(new Rect(0f * this.screenDX, 22f * this.screenDY, 454f * this.screenDX, 549f * this.screenDY), this.txInfoBg);
		// The group offsets all following draws, so the three Draw methods use coordinates
		// relative to the background panel.
		GUI.BeginGroup(new Rect(0f * this.screenDX, 22f * this.screenDY, 454f * this.screenDX, 549f * this.screenDY));
		this.DrawNickProfile();
		this.DrawFriendMagic();
		this.DrawMyMagic();
		GUI.EndGroup();
		GUI.skin = this.btnClose;
		if (GUI.Button(new Rect(407f * this.screenDX, 0f * this.screenDY, 64f * this.screenDX, 64f * this.screenDY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// Closing clears the cached textures and the pending recipient and releases
			// _nowOnPopup, so the next open reloads everything.
			this.ResetVar();
			gameManager.instance._sendAppleToWho = string.Empty;
			this.bPopMain = false;
			this.bPopConfirm = false;
			this.nothingBG.bBg = false;
			gameManager.instance._nowOnPopup = false;
			base.enabled = false;
		}
	}
	private void DoWindowSendConfirm(int windowID)
	{
		Graphics.DrawTexture(new Rect(0f, 0f, 562f * this.screenDX, 414f * this.screenDY), this.txPopConfirmBg);
		Graphics.DrawTexture(new Rect(17f * this.screenDX, 113f * this.screenDY, 526f * this.screenDX, 219f * this.screenDY), this.txPopConfirmInside);
		// The source rect picks the middle third of the three-frame magic-ball strip.
		Graphics.DrawTexture(new Rect(30f * this.screenDX, 28f * this.screenDY, 70f * this.screenDX, 70f * this.screenDY), this.txMagicSetForMe, new Rect(0.33333334f, 0f, 0.33333334f, 1f), 0, 0, 0, 0);
		// styleText is shared, so each label sets its own font size just before drawing.
		this.styleText.fontSize = (int)((float)Screen.height * 30f / 480f);
		GUI.Label(new Rect(164f * this.screenDX, 26f * this.screenDY, 370f * this.screenDX, 60f * this.screenDY), this.strMsg[3], this.styleText);
		this.styleText.fontSize = (int)((float)Screen.height * 15f / 480f);
		GUI.Label(new Rect(130f * this.screenDX, 160f * this.screenDY, 320f * this.screenDX, 45f * this.screenDY), "'" + this.infoName + "' " + this.strMsg[4], this.styleText);
		// bBlockMsg comes from the friend's _statusHelp being 3 in PopUserHelpStatus.
		if (this.bBlockMsg)
		{
			GUI.Label(new Rect(130f * this.screenDX, 210f * this.screenDY, 350f * this.screenDX, 90f * this.screenDY), this.strMsg[6], this.styleText);
		}
		else
		{
			GUI.Label(new Rect(130f * this.screenDX, 210f * this.screenDY, 350f * this.screenDX, 90f * this.screenDY), this.strMsg[5], this.styleText);
		}
		GUI.skin = this.btnPopCancel;
		if (GUI.Button(new Rect(77f * this.screenDX, 335f * this.screenDY, 148f * this.screenDX, 60f * this.screenDY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			this.bPopConfirm = false;
			this.bPopMain = true;
		}
		GUI.skin = this.btnPopOK;
		if (GUI.Button(new Rect(327f * this.screenDX, 335f * this.screenDY, 148f * this.screenDX, 60f * this.screenDY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// This only sends the request; the window stays open until PopupAfterConfirm or
			// PopupAlreadyMsg changes the flags.
			ConnectServer.Instance.ConnPassSendMagicball();
		}
	}
	private void DoWindowAlreadyFullMagicball(int windowID)
	{
		Graphics.DrawTexture(new Rect(0f, 0f, 562f * this.screenDX, 414f * this.screenDY), this.txPopConfirmBg);
		Graphics.DrawTexture(new Rect(17f * this.screenDX, 113f * this.screenDY, 526f * this.screenDX, 219f * this.screenDY), this.txPopConfirmInside);
		Graphics.DrawTexture(new Rect(30f * this.screenDX, 28f * this.screenDY, 70f * this.screenDX, 70f * this.screenDY), this.txMagicSetForMe, new Rect(0.33333334f, 0f, 0.33333334f, 1f), 0, 0, 0, 0);
		this.styleText.fontSize = (int)((float)Screen.height * 30f / 480f);
		GUI.Label(new Rect(164f * this.screenDX, 26f * this.screenDY, 370f * this.screenDX, 60f * this.screenDY), this.strMsg[3], this.styleText);
		this.styleText.fontSize = (int)((float)Screen.height * 15f / 480f);
		GUI.Label(new Rect(130f * this.screenDX, 160f * this.screenDY, 320f * this.screenDX, 45f * this.screenDY), "'" + this.infoName + "' " + this.strMsg[7], this.styleText);
		GUI.Label(new Rect(130f * this.screenDX, 210f * this.screenDY, 350f * this.screenDX, 90f * this.screenDY), this.strMsg[8], this.styleText);
		GUI.skin = this.btnPopOK;
		if (GUI.Button(new Rect(202f * this.screenDX, 335f * this.screenDY, 148f * this.screenDX, 60f * this.screenDY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// Shows every slot as filled, matching the message that the friend's slots are full.
			this.nFillHole = this.nFullHole;
			this.bPopAlready = false;
			this.bPopConfirm = false;
			this.bPopMain = true;
		}
	}
	
	private void DrawNickProfile()
	{
		this.styleText.fontSize = (int)((float)Screen.height * 20f / 480f);
		GUI.Label(new Rect(204f * this.screenDX, 23f * this.screenDY, 200f * this.screenDX, 60f * this.screenDY), this.infoName, this.styleText);
		Graphics.DrawTexture(new Rect(130f * this.screenDX, 23f * this.screenDY, 65f * this.screenDX, 65f * this.screenDY), this.txUserThomb);
	}
	
	private void DrawFriendMagic()
	{
		this.styleText.fontSize = (int)((float)Screen.height * 13f / 480f);
		this.styleText.normal.textColor = new Color(0.7490196f, 0.14117648f, 0.2627451f);
		GUI.Label(new Rect(33f * this.screenDX, 130f * this.screenDY, 200f * this.screenDX, 35f * this.screenDY), this.strMsg[0] + this.nFriendLevel.ToString(), this.styleText);
		GUI.Label(new Rect(33f * this.screenDX, 165f * this.screenDY, 350f * this.screenDX, 35f * this.screenDY), this.strMsg[1], this.styleText);
		// Slots are 74 units apart from x = 39; for example, slot 2 is drawn at 39 + 148 = 187.
		// Empty slots use the left half of the strip, and filled slots are drawn over them from
		// the right half.
		for (int i = 0; i < this.nFullHole; i++)
		{
			Graphics.DrawTexture(new Rect((float)(39 + 74 * i) * this.screenDX, 208f * this.screenDY, 70f * this.screenDX, 70f * this.screenDY), this.txMagicSetForFriend, new Rect(0f, 0f, 0.5f, 1f), 0, 0, 0, 0);
		}
		for (int i = 0; i < this.nFillHole; i++)
		{
			Graphics.DrawTexture(new Rect((float)(39 + 74 * i) * this.screenDX, 208f * this.screenDY, 70f * this.screenDX, 70f * this.screenDY), this.txMagicSetForFriend, new Rect(0.5f, 0f, 0.5f, 1f), 0, 0, 0, 0);
		}
		if (this.bEffSend)
		{
			switch (this.statusEff)
			{
			case 3:
				// The 100-unit effect starts 14 units left of and 12 above the 70-unit slot at
				// index nFillHole, so it covers the slot about to be filled.
				Graphics.DrawTexture(new Rect((float)(25 + 74 * this.nFillHole) * this.screenDX, 196f * this.screenDY, 100f * this.screenDX, 100f * this.screenDY), this.txSendEff, new Rect(0.5f, 0f, 0.5f, 1f), 0, 0, 0, 0);
				break;
			case 4:
				Graphics.DrawTexture(new Rect((float)(25 + 74 * this.nFillHole) * this.screenDX, 196f * this.screenDY, 100f * this.screenDX, 100f * this.screenDY), this.txSendEff, new Rect(0f, 0f, 0.5f, 1f), 0, 0, 0, 0);
				break;
			}
		}
	}
	
	private void DrawMyMagic()
	{
		// The row always shows five icons: empty ones first, then owned balls. For example, 2
		// balls give 3 empty icons at x 78, 138 and 198, then balls at 258 and 318.
		int num = 5 - this.nHaveMagicBall;
		int num2 = 0;
		for (num2 = 0; num2 < num; num2++)
		{
			Graphics.DrawTexture(new Rect((float)(78 + 60 * num2) * this.screenDX, 407f * this.screenDY, 52f * this.screenDX, 52f * this.screenDY), this.txMagicSetForMe, new Rect(0.6666667f, 0f, 0.33333334f, 1f), 0, 0, 0, 0);
		}
		for (int i = 0; i < this.nHaveMagicBall; i++)
		{
			Graphics.DrawTexture(new Rect((float)(78 + 60 * num2 + 60 * i) * this.screenDX, 407f * this.screenDY, 52f * this.screenDX, 52f * this.screenDY), this.txMagicSetForMe, new Rect(0.33333334f, 0f, 0.33333334f, 1f), 0, 0, 0, 0);
		}
		this.styleText.fontSize = (int)((float)Screen.height * 13f / 480f);
		this.styleText.normal.textColor = new Color(1f, 1f, 1f);
		int lv;
		// Rounds up to the next multiple of 5 and adds 1; for example, 10 gives 11 and 12 gives (1
		// + 2)·5 + 1 = 16.
		if (gameManager.instance._MyLv % 5 == 0)
		{
			lv = gameManager.instance._MyLv / 5 * 5 + 1;
		}
		else
		{
			lv = (1 + gameManager.instance._MyLv / 5) * 5 + 1;
		}
		GUI.Label(new Rect(90f * this.screenDX, 475f * this.screenDY, 250f * this.screenDX, 40f * this.screenDY), this.strMsg[2] + lv.ToString(), this.styleText);
		if (this.bEffSend)
		{
			switch (this.statusEff)
			{
			case 0:
				// 53 + 60·num is 25 units left of the first owned ball (78 + 60·num), the ball
				// that step 2 then removes.
				Graphics.DrawTexture(new Rect((float)(53 + 60 * num) * this.screenDX, 380f * this.screenDY, 100f * this.screenDX, 100f * this.screenDY), this.txSendEff, new Rect(0f, 0f, 0.5f, 1f), 0, 0, 0, 0);
				break;
			case 1:
				Graphics.DrawTexture(new Rect((float)(53 + 60 * num) * this.screenDX, 380f * this.screenDY, 100f * this.screenDX, 100f * this.screenDY), this.txSendEff, new Rect(0.5f, 0f, 0.5f, 1f), 0, 0, 0, 0);
				break;
			}
		}
		GUI.skin = this.btnSendMagic;
		// A GUI.Box with the same skin keeps the button's look but ignores clicks when there are
		// no balls or a send has finished.
		if (this.nHaveMagicBall > 0)
		{
			if (this.bBlankButton)
			{
				GUI.Box(new Rect(84f * this.screenDX, 325f * this.screenDY, 278f * this.screenDX, 54f * this.screenDY), string.Empty);
			}
			else if (GUI.Button(new Rect(84f * this.screenDX, 325f * this.screenDY, 278f * this.screenDX, 54f * this.screenDY), string.Empty))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				this.LoadTexturePopConfirm();
				this.bPopMain = false;
				this.bPopConfirm = true;
			}
		}
		else
		{
			GUI.Box(new Rect(84f * this.screenDX, 325f * this.screenDY, 278f * this.screenDX, 54f * this.screenDY), string.Empty);
		}
		GUI.skin = this.btnMoveHelp;
		if (GUI.Button(new Rect(361f * this.screenDX, 302f * this.screenDY, 79f * this.screenDX, 65f * this.screenDY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// Leaves the scene directly; the popup state is not reset on this path.
			gameManager.instance._openPageHelp = 17;
			Application.LoadLevel("SC_HelpPage");
		}
	}
	/// <summary>
	/// Nulling the textures makes PopUserHelpStatus and LoadTexturePopConfirm load them again on
	/// their null checks.
	/// </summary>
	private void ResetVar()
	{
		this.txInfoBg = null;
		this.txUserThomb = null;
		this.txMagicSetForFriend = null;
		this.txMagicSetForMe = null;
		this.txPopConfirmBg = null;
		this.txPopConfirmInside = null;
		this.bEffSend = false;
		this.statusEff = -1;
		this.fEffTime = 0f;
		this.txSendEff = null;
		this.infoName = string.Empty;
		this.nFriendLevel = 0;
		this.nFullHole = 0;
		this.nFillHole = 0;
		this.nHaveMagicBall = 0;
		this.bBlankButton = false;
	}
	/// <summary>
	/// Uses the first _friendsApp entry whose _friendID matches userID for the name, thumbnail and
	/// block flag, with fallbacks when there is no match. It then copies the counts and opens the
	/// main window.
	/// </summary>
	public void PopUserHelpStatus(string userID, int nMyMagic, int nUserLv, int nHole, int nFill)
	{
		// Only txInfoBg is checked, and it gates the loading of all four textures.
		if (this.txInfoBg == null)
		{
			this.txInfoBg = (Texture)Resources.Load("LevelPass/FriendhelpBg");
			this.txMagicSetForFriend = (Texture)Resources.Load("LevelPass/slotset_magicball");
			this.txMagicSetForMe = (Texture)Resources.Load("LevelPass/itemset_magicball");
			this.txSendEff = (Texture)Resources.Load("LevelPass/magicSendEff");
		}
		for (int i = 0; i < gameManager.instance._friendsApp.Count; i++)
		{
			if (gameManager.instance._friendsApp[i]._friendID == userID)
			{
				this.infoName = gameManager.instance._friendsApp[i]._nameFriend;
				this.txUserThomb = gameManager.instance._friendsApp[i]._txProfile;
				// Status 3 sets the block message both here and in gameManager for other code to
				// read.
				if (gameManager.instance._friendsApp[i]._statusHelp == 3)
				{
					this.bBlockMsg = true;
					gameManager.instance._bBlockHelpMsgForRecievedFriend = true;
				}
				else
				{
					this.bBlockMsg = false;
					gameManager.instance._bBlockHelpMsgForRecievedFriend = false;
				}
				break;
			}
		}
		// Covers the case where no friend matched, because ResetVar leaves infoName empty.
		if (this.infoName == string.Empty)
		{
			this.infoName = "UNKOWN USER";
		}
		if (this.txUserThomb == null)
		{
			this.txUserThomb = (Texture)Resources.Load("ProfileThumb/profile_A_03");
		}
		this.nFriendLevel = nUserLv;
		this.nFullHole = nHole;
		this.nFillHole = nFill;
		this.nHaveMagicBall = nMyMagic;
		this.bPopConfirm = false;
		this.bPopMain = true;
		this.nothingBG.bBg = true;
		gameManager.instance._nowOnPopup = true;
		base.enabled = true;
	}
	
	private void LoadTexturePopConfirm()
	{
		if (this.txPopConfirmBg == null)
		{
			this.txPopConfirmBg = (Texture)Resources.Load("Shopmenu/PopupBG");
			this.txPopConfirmInside = (Texture)Resources.Load("Popup_Pause/PopupBG_Text");
		}
	}
	public void PopupAfterConfirm()
	{
		for (int i = 0; i < gameManager.instance._friendsApp.Count; i++)
		{
			if (gameManager.instance._friendsApp[i]._friendID == gameManager.instance._sendAppleToWho)
			{
				// The changed copy of the entry is written back at index i, with _statusHelp set
				// to 2.
				_InfoFriend infoHelpStatus = default(_InfoFriend);
				infoHelpStatus = gameManager.instance._friendsApp[i];
				infoHelpStatus._statusHelp = 2;
				this.bBlankButton = true;
				gameManager.instance._friendsApp[i] = infoHelpStatus;
				gameManager.instance._sendAppleToWho = string.Empty;
				break;
			}
		}
		// When the player has nothing left to send, the button stays disabled even if no friend
		// entry matched.
		if (gameManager.instance._cntMyMagicBallForSending == 0)
		{
			this.bBlankButton = true;
		}
		this.bPopConfirm = false;
		this.fEffTime = 0f;
		// Restarts the animation from step 0 on the main window; Update and the Draw methods do
		// the rest.
		this.statusEff = 0;
		this.bEffSend = true;
		this.bPopMain = true;
	}
	public void PopupAlreadyMsg()
	{
		this.bPopConfirm = false;
		this.bPopMain = false;
		this.bPopAlready = true;
	}
	public void PopupOff()
	{
		// Does nothing if the popup is already closed.
		if (base.enabled)
		{
			this.ResetVar();
			gameManager.instance._sendAppleToWho = string.Empty;
			this.bPopMain = false;
			this.bPopConfirm = false;
			this.nothingBG.bBg = false;
			base.enabled = false;
		}
	}
}
