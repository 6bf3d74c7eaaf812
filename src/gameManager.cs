using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The game's state that lives across scenes: account, money, items, characters, scores, game
/// results and the flags the scenes hand to each other. One persistent object holds it.
/// </summary>
public class gameManager : MonoBehaviour
{
	public static gameManager instance;

	// The scene code of SetStatusScene/GetStatusScene (see the case comments in Script_PopupWindow).
	public enum StatusScene
	{
		STATUS_SCENE_MAINMENU = 1,
		STATUS_SCENE_OPTION = 5,
		// Used only as the message index of PopUpMessageFailedConnect (strMsg holds 12): 6 is the
		// net-connection failure text that Connect_NetWait shows with (4, 6).
		STATUS_SCENE_NET_CHALLENGE = 6,
		STATUS_SCENE_SINGLE = 8,
		STATUS_SCENE_RESULT = 12,
		STATUS_SCENE_NETRESULT = 16,
		STATUS_SCENE_CHALLENGE = 17,
		STATUS_SCENE_FRIENDFORAPP = 27,
	}

	// Title index of PopUpMessageFailedConnect: 4, as Connect_NetWait uses for the same failure.
	public enum StatusWindow
	{
		STATUS_WINDOW_CONNECT = 4,
	}

	// Same codes as OKEarnReward's literals: 1 ticket, 2 jewel, 3 coin, 4 apple.
	public enum EarnMoneyType
	{
		EARN_JEWEL = 2,
		EARN_GOLD = 3,
		EARN_APPLE = 4,
	}

	// &State= of the net-game server. The literals use 1-6 and -1; these two have none, so they
	// take 7 and 8 (the stand-in server uses the same).
	public enum NetGameState
	{
		STATE_GAME_RETRY = 7,
		STATE_GAME_WIN_RESULT = 8,
	}

	// _statusViewForGoogle: 1 best-score board, 2 PvP board (literals), 3 achievements
	// (VIEWSTATUS_GOOGLEPLAYGAME); the friend invite takes the next one.
	public enum eStatusView
	{
		STATUSFORFRIENDAPP = 4,
	}

	private int statusScene = 0;
	private int statusOldScene = 0;
	private string m_locale = "en";

	// locale
	public Font m_localFont;
	public string m_localeCode = string.Empty;
	public bool m_localeRefresh = false;
	public bool isLoadLocal = false;

	// account
	public string _MyNo = string.Empty;
	public string _MyUserID = string.Empty;
	public string _IDForGoogle = string.Empty;
	public string _IDForFacebook = string.Empty;
	public string _connGamerID = string.Empty;
	public string _GCMToken = string.Empty;
	public int _verApp = 0;
	public string _verName = string.Empty;
	public int _connGoogleYesOrNo = -1;
	public int _connFacebookYesOrNo = -1;
	public bool _logInFacebook = false;
	public bool _logInFacebookAtFriendApp = false;
	public bool _isLogInOutStatus = false;
	public int _statusViewForGoogle = 0;
	public bool _IsCheckingServer = false;
	public bool _isUpdateApp = false;
	public bool bLoadMyProfile = false;
	public Texture _MyProfileImage;

	// purchase
	public bool bPurchasingJewel = false;
	public string _iAPAndroidPid = string.Empty;
	public string _iAPAndroidTid = string.Empty;
	public string _iAPAndroidSignature = string.Empty;
	public string _iAPAndroidReceiptdata = string.Empty;

	// money
	public int _MyDayTicketCnt = 0;
	public int _MyDayTicketGauge = 0;
	public int _MyJewelCnt = 0;
	public int _MyGoldCnt = 0;
	public int _MyAppleCnt = 0;
	public int _AppleRemainTime = 0;
	public bool _bRecieveAppleRemain = false;
	public List<_InfoMoney> _moneyJewel = new List<_InfoMoney>();
	public List<_InfoMoney> _moneyCoin = new List<_InfoMoney>();
	public List<_InfoMoney> _moneyApple = new List<_InfoMoney>();
	public _InfoEarnLucky _earnLucky;

	// items
	public _InfoItem[] _MyShopItem;
	public _InfoItem[] _MyEquipItem;
	public bool[] _bMyEquipLock = new bool[3];
	public _InfoItem _MyGreetItem;
	public List<_InfoHello> _HelloBuy = new List<_InfoHello>();
	public List<_InfoHello> _HelloNoBuy = new List<_InfoHello>();
	public string _selectedBuyItemID = string.Empty;
	public int _selectedBuyItemCount = 0;
	public string _selectedBuyMoneyType = string.Empty;
	public int _selectedBuyMoneyCount = 0;
	public int[] _selectedBuyWithJewelnDew = new int[2];
	public string _selectedEquipItem = string.Empty;
	public int _selectedEquipSlot = 0;
	public string _selectedGreetingID = string.Empty;
	public string _selectedEquipGreetingIDSet = string.Empty;
	public bool _bMoveShopForCharacter = false;
	public int _UseItemPlusExp = 0;

	// characters
	public _InfoCharacter[] _MyHaveCharacter;
	public _InfoCharacter _MyCurrentChar;
	public _InfoCharacter _selectedCharacterForBuy;
	public bool _UsingExamCharacter = false;
	public bool _bViewSelectCharacter = false;
	public bool _bViewSelectArrow = false;

	// profile and scores
	public int _MyLv = 0;
	public int _MyExp = 0;
	public int _MyExpOld = 0;
	public int _MyGlobalPoint = 0;
	public int _MyWorldRank = 0;
	public int _MyOldWorldRank = 0;
	public int _MyWorldRankUpDown = 0;
	public int _MyWorldGPUpDown = 0;
	public int _MyCountWin = 0;
	public int _MyCountLose = 0;
	public int _MyContinueWin = 0;
	public int[] _MySglLevelScore = new int[8];
	public int[] _MySglTotalScore = new int[8];
	public int _MySglBestScore = 0;
	public int _MySglBestForAllTime = 0;
	public int _MySglNewRecCnt = 0;
	public int _CountWorldMembers = 0;
	public string _resetTimeForMedal = string.Empty;

	// missions, gifts, notices, day check
	public List<_InfoAchieve> _MyMission = new List<_InfoAchieve>();
	public List<_InfoAchieve> _completedMissionAfterGame = new List<_InfoAchieve>();
	public _InfoAchieve _nowLevelSpecialMission;
	public bool _IsNewLevelSpecialMission = false;
	public bool _isCompleteSpecialMission = false;
	public string _selectedMissionGet = string.Empty;
	public bool[] _IsNewAchieve = new bool[3];
	public List<_InfoGift> _recieveGift = new List<_InfoGift>();
	public int _recieveGiftSelectedIndex = 0;
	public string _recieveGiftSelectedFromWho = string.Empty;
	public string _recieveGiftSelectedItemType = string.Empty;
	public int _recieveGiftSelectedItemCount = 0;
	public List<_InfoNotice> _noticeTok = new List<_InfoNotice>();
	public List<_InfoNotice> _noticeForGift = new List<_InfoNotice>();
	public bool _isTodayNotice = false;
	public List<_InfoDayCheck> _dayCheckList = new List<_InfoDayCheck>();
	public bool _bLoadDayCheck = false;
	public bool _bShowDayCheckFirst = false;
	public int _nTodayRewardType = 0;
	public int _nTodayRewardCount = 0;

	// friends
	public List<_InfoFriend> _friendsApp = new List<_InfoFriend>();
	public List<_InfoFriend> _friendsGoogle = new List<_InfoFriend>();
	public List<_InfoFriend> _friendsFacebook = new List<_InfoFriend>();
	public List<_InfoFriend> _friendsFacebookForNotApp = new List<_InfoFriend>();
	public string _FriendIDSelectedInvite = string.Empty;
	public int _cntInviteFriends = 0;
	public bool[] _statusRewardInvite = new bool[3];
	public int _cntCompFriendNum = 0;
	public string _sendAppleToWho = string.Empty;
	public string _sendOrRecieveForGoogleOrFacebook = string.Empty;
	public int _cntMyMagicBallForSending = 0;
	public bool _bBlockHelpMsgForRecievedFriend = false;
	public bool _bSendingProccess = false;

	// single game
	public int _GameLevel = 0;
	// Game select's first selection (SetGameLevel's slot): 6 is the four-pan level the tutorial plays,
	// the one open below level 5, whose in-game tutorial stops look up only the four-pan objects.
	public int _GameLevelOlder = 6;
	public int _nowGameScore = 0;
	public int _nowGameCombo = 0;
	public int _nowGameComboScore = 0;
	public int _nowGameComboStop = 0;
	public int _nowGameFruits = 0;
	public int _nowGameFruitsScore = 0;
	public int _nowGameServing = 0;
	public int _nowGameServingScore = 0;
	public int _nowGameServingSpecial = 0;
	public int _nowGameTotalBonus = 0;
	public int _nowGameExtraBonus = 0;
	public int _nowGameMissionSilver = 0;
	public int _nowGamwMissionGolden = 0;
	public int _nowGameMissionAddBonus = 0;
	public int _nowGamePlusCharBonus = 0;
	public string _nowGameUsedItem = string.Empty;
	public int _nowGetExp = 0;
	public bool _NewRecordGame = false;
	public bool _NewRecordTotal = false;

	// net game
	public bool _IsMulGameMode = false;
	public bool _TypeMulGame = false;
	public string _NetgameServerURL = string.Empty;
	public int _MulGameConnRoomNo = 0;
	public int _CountNetPlayer = 0;
	public bool _IsMulDisconnectWhileStarting = false;
	public bool _bNetGamePauseQuit = false;
	public bool _bFirstConnectCompetition = false;
	public bool _RcvReady = false;
	public string _RewardTable = string.Empty;
	public int _TypeAwardNetGame = 0;
	public string _TypeRewardNetGameItem = string.Empty;
	public string[] _RewardNetGameItemType = { string.Empty, string.Empty, string.Empty };
	public int[] _RewardNetGameItemCount = new int[3];
	public int[] _RewardNetGameMoneyCount = new int[3];
	public int[] _RewardRankPointForNextWin = new int[3];
	public int _nChallengeNextWin = 0;

	// flow
	public bool _nowOnPopup = false;
	public bool _isPauseGameForQuit = false;
	public int _pauseGameTime = 0;
	public bool _isBackForViewAd = false;
	public int _openPageHelp = 0;
	public int _cntConnMainForRating = 0;
	public bool _turnOnOffBGM = true;
	public bool _turnOnOffEffectSound = true;

	// tutorial
	public bool _nowTutorIng = false;
	public int _nowTutorStep = 0;
	public int _stopTutorStep = 0;

	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		SetInitLocale(PlayerPrefs.GetString("locale", "en"));

		// The steps and choices the scenes write to PlayerPrefs.
		_nowTutorStep = PlayerPrefs.GetInt("TutorStep", 0);
		_stopTutorStep = PlayerPrefs.GetInt("stopTutorStep", 0);
		_cntConnMainForRating = PlayerPrefs.GetInt("connMainRating", 0);
		_TypeAwardNetGame = PlayerPrefs.GetInt("TypeAwardNet", 0);
		_MyUserID = PlayerPrefs.GetString("UserNick", string.Empty);

		InitItem();
		InitCharacter();

		_earnLucky._earnType = string.Empty;
		_earnLucky._msgEarn = string.Empty;
		_nowLevelSpecialMission._title = string.Empty;
		_nowLevelSpecialMission._descript = string.Empty;
		_nowLevelSpecialMission._rewardType = string.Empty;
	}

	void InitItem()
	{
		// Index = item type - 1. [11] has no item.
		string[] idItem = { "Item_2", "Item_1", "Item_3", "Item_5", "MyBuddy", "Item_6", "Item_7",
							"Item_8", "Item_9", "Item_10", "Dew", "", "Item_4", "Item_12" };
		_MyShopItem = new _InfoItem[idItem.Length];
		for(int i = 0; i < idItem.Length; i++)
		{
			_MyShopItem[i]._IDItem = idItem[i];
			_MyShopItem[i]._nTypeItem = i + 1;
			// main.php gives only the price; items are bought with coins (2), as PopupUseHP does.
			_MyShopItem[i]._nTypeMoney = 2;
			// The slot items: types 1-3 go to slots 1-2, types 4-7 and 13 to slot 3.
			_MyShopItem[i]._bEquip = (i <= 6 || i == 12);
		}

		_MyEquipItem = new _InfoItem[3];
		for(int i = 0; i < _MyEquipItem.Length; i++)
		{
			_MyEquipItem[i]._IDItem = string.Empty;
		}

		// The greetings on sale: _No is the index the server's greeting numbers refer to.
		for(int i = 0; i < 20; i++)
		{
			_InfoHello hello = new _InfoHello();
			hello._No = i;
			hello._strPath = "Hello/Hello_" + (i + 1).ToString();
			_HelloNoBuy.Add(hello);
		}
	}

	void InitCharacter()
	{
		// Same order as main.php's current-character codes.
		string[] typeChar = { "1", "2", "3", "4", "101", "102", "103", "104" };
		_MyHaveCharacter = new _InfoCharacter[typeChar.Length];
		for(int i = 0; i < typeChar.Length; i++)
		{
			_MyHaveCharacter[i]._type = typeChar[i];
			// A character not owned is bought at level 1 (the shop's price and sprite cell).
			_MyHaveCharacter[i]._level = 1;
		}
		_MyCurrentChar._type = "0";
		_selectedCharacterForBuy._type = "0";
	}

	public bool IsPolicyOK
	{
		get { return PlayerPrefs.GetInt("PolicyOK", 0) == 1; }
		set { PlayerPrefs.SetInt("PolicyOK", value ? 1 : 0); }
	}

	public int GetStatusScene()
	{
		return statusScene;
	}

	public void SetStatusScene(int status)
	{
		statusScene = status;
	}

	public int GetStatusOldScene()
	{
		return statusOldScene;
	}

	public void SetStatusOldScene(int status)
	{
		statusOldScene = status;
	}

	public string GetLocale()
	{
		return m_locale;
	}

	public void SetInitLocale(string locale)
	{
		if(locale != "ko" && locale != "ja")
			locale = "en";

		m_locale = locale;
		PlayerPrefs.SetString("locale", locale);

		// Lang of the server requests, in the order of the language buttons.
		switch(locale)
		{
		case "ko":	m_localeCode = "0";	break;
		case "en":	m_localeCode = "1";	break;
		case "ja":	m_localeCode = "2";	break;
		}

		m_localFont = new Font();
		m_localFont.name = "Font_" + locale;

		isLoadLocal = true;
		m_localeRefresh = true;
	}

	// Nicknames and ids on the wire: UTF-8 bytes XOR the key's bytes (cycled), as lowercase hex.
	public string SetStringForNick(string value, string key)
	{
		if(string.IsNullOrEmpty(value) || string.IsNullOrEmpty(key))
			return value;

		byte[] src = Encoding.UTF8.GetBytes(value);
		byte[] k = Encoding.UTF8.GetBytes(key);
		StringBuilder sb = new StringBuilder(src.Length * 2);
		for(int i = 0; i < src.Length; i++)
		{
			sb.Append(((byte)(src[i] ^ k[i % k.Length])).ToString("x2"));
		}
		return sb.ToString();
	}

	public string GetStringForNick(string value, string key)
	{
		if(string.IsNullOrEmpty(value) || string.IsNullOrEmpty(key) || value.Length % 2 != 0)
			return value;

		byte[] k = Encoding.UTF8.GetBytes(key);
		byte[] src = new byte[value.Length / 2];
		for(int i = 0; i < src.Length; i++)
		{
			int hi = HexValue(value[2*i]);
			int lo = HexValue(value[2*i+1]);
			if(hi < 0 || lo < 0)
				return value;
			src[i] = (byte)(((hi << 4) | lo) ^ k[i % k.Length]);
		}
		return Encoding.UTF8.GetString(src);
	}

	int HexValue(char c)
	{
		if(c >= '0' && c <= '9')	return c - '0';
		if(c >= 'a' && c <= 'f')	return c - 'a' + 10;
		if(c >= 'A' && c <= 'F')	return c - 'A' + 10;
		return -1;
	}

	// googleyesorno.php answered 1: the Google account is let go, and first.php runs again without it.
	public void GoAheadLogOut()
	{
		_IDForGoogle = string.Empty;
		_friendsGoogle.Clear();
		_statusViewForGoogle = 0;
	}

	// The player's own picture, from the friend lists the sign-in filled (null keeps the avatar).
	public void LoadMyProfile()
	{
		if(!bLoadMyProfile || _MyProfileImage != null)
			return;

		List<_InfoFriend>[] lists = { _friendsGoogle, _friendsFacebook };
		string[] ids = { _IDForGoogle, _IDForFacebook };
		for(int n = 0; n < lists.Length; n++)
		{
			if(ids[n] == string.Empty)
				continue;
			for(int i = 0; i < lists[n].Count; i++)
			{
				if(lists[n][i]._friendID != ids[n])
					continue;
				if(lists[n][i]._txProfile != null)
				{
					_MyProfileImage = lists[n][i]._txProfile;
					bLoadMyProfile = false;
				}
				else if(!string.IsNullOrEmpty(lists[n][i]._urlProfile))
				{
					StartCoroutine(LoadProfileImage(lists[n][i]._urlProfile));
				}
				return;
			}
		}
	}

	IEnumerator LoadProfileImage(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null)
		{
			_MyProfileImage = www.texture;
			bLoadMyProfile = false;
		}
	}

	public void ErrorMessage(string type)
	{
		GameObject pop = GameObject.Find("PopUpWindow");
		if(pop == null)
			return;

		switch(type)
		{
		case "LogIn":
			// first.php refused the login: the title's login-failed popup, whose OK tries again.
			pop.GetComponent<Script_PopupWindow>().PopUpMessage(0, 3);
			break;
		}
	}

	// true = the slot is open (GameSelect and Shop open them by level).
	public void UnLockItemSlot(bool slot1, bool slot2, bool slot3)
	{
		_bMyEquipLock[0] = slot1;
		_bMyEquipLock[1] = slot2;
		_bMyEquipLock[2] = slot3;
	}
}
