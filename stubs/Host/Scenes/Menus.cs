// The menu scenes that the main menu and game select lead to.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A menu's camera with the grey background and, as its child, the flowing cup.</summary>
	static GameObject MenuCamera(string name)
	{
		GameObject camera = Obj(name, new Vector3(0, 1, 0));
		GameObject all = Obj("BackGround_All", camera.transform);
		Picture("Background_Allgrey", all.transform, new Vector3(0.5f, -0.5f, 0));
		FlowCup(camera.transform);
		return camera;
	}

	static Script_CountAppleJewel CurrencyBar()
	{
		return Popup<Script_CountAppleJewel>("AppleJewelNum", "itemJewel", 12, "itemCoin", 12, "itemApple", 10);
	}

	static void SC_GameSelect()
	{
		Add<Script_GameSelect>(MenuCamera("Camera_GameSel"), "btnSelectGame", 2);
		Popup<Script_PopupExp>("Popup_Exp");
		Popup<Script_PopupNextLevel>("PopNextLevel");
		Popup<Script_PopupSpecialMission>("PopupSpecialMission");
		Popup<Script_ScoreBoard>("Popup_TotalScore");
		Popup<Script_PopupUseHP>("Popup_UseHP", "btnHPItem", 2);
		Popup<Script_WorldRank>("Popup_Worldrank");
		Popup<Script_PopupTip>("TipGame");
		Add<Script_MsgNoChoise>(Obj("Msg_NotChoice"));
		Popup<Script_MsgLackApple>("PopMsg_lackApple");
		Popup<TutorialB>("TutorialB", "txTouchFinger", 2);
		Add<Script_SlidePopUp>(Obj("SlidePopup"));
		CurrencyBar();
		Common();
	}

	static void SC_Shop()
	{
		GameObject camera = MenuCamera("Camera_Shop");
		Add<Script_MsgNoChoise>(Obj("Msg_OpenLevel", camera.transform));
		Add<Script_NothingBG>(camera);
		Add<Script_Shop>(camera, "itemType", 10);
		Add<TutorialCharacter>(Obj("TutorialCharacter"));
		CurrencyBar();
		Add<Script_SlidePopUp>(Obj("SlidePopup"));
		Common();
	}

	static void SC_Gifts()
	{
		GameObject camera = Obj("Camera_Gifts", new Vector3(0, 1, 0));
		GameObject all = Obj("BackGround_All", camera.transform);
		Picture("Background_Allgrey", all.transform, new Vector3(0.5f, -0.5f, 0));
		Add<Script_NothingBG>(camera);
		Add<Script_Gift>(camera, "txAvatar", 1, "rowSize", new Vector2(800, 110));
		FlowCup();
		CurrencyBar();
		Common();
	}

	static void SC_FriendsForApp()
	{
		GameObject camera = MenuCamera("Camera_Friend");
		Add<Script_NothingBG>(camera);
		Add<Script_FriendForApp>(camera, "msgGoogleInvite", new[] { "Let's make juice together!", "Let's make juice together!", "Let's make juice together!" });
		CurrencyBar();
		Popup<Script_PopUserInfo>("PopUserInfo");
		Common();
	}

	static void SC_Friends()
	{
		GameObject camera = MenuCamera("Camera_Friend");
		Add<Script_NothingBG>(camera);
		Add<Script_Friends>(camera, "txAvatar", 1, "rowSize", new Vector2(800, 110), "strInvite", new[] {
			"Invite", "Invite ", " to the game?", "You both get a reward.",
			"Invite reward", "Invitation sent.", "Take the reward?", " apples" });
		CurrencyBar();
		Common();
	}

	static void SC_Achievement()
	{
		GameObject camera = MenuCamera("Camera_Achieve");
		Add<Script_NothingBG>(camera);
		Add<Script_Achievement>(camera, "listBg", 3, "rowSize", new Vector2(485, 90));
		CurrencyBar();
		Common();
	}

	static void SC_Option()
	{
		GameObject camera = MenuCamera("Camera_Option");
		// Script_Option's insets count from the screen's corner: the pictures sit at (0, 0).
		Picture("BackBoardMenu", camera.transform, new Vector3(0, -1, 0));
		Picture("OptionTitle", camera.transform, new Vector3(0, -1, 0));
		Add<Script_NothingBG>(camera);
		Add<Script_Option>(camera);
		CurrencyBar();
		Add<Script_SlidePopUp>(Obj("SlidePopup"));
		Common();
	}

	static void SC_HelpPage()
	{
		Add<Script_HelpPage>(MenuCamera("Camera_Help"));
		Add<Script_Spinner>(Obj("Spinner"));
	}
}
