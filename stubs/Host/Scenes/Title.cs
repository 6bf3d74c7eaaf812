// SC_Title and SC_MainMenu: the program's start and the menu the login lands in.
using UnityEngine;

public static partial class Scenes
{
	static void SC_Title()
	{
		// The title pictures are GUITextures at the screen's centre; StartTitle sets their insets.
		GameObject camera = Obj("Camera_Title", new Vector3(0, 1, 0));
		foreach (string part in new[] { "atitle_back01", "atitle_plane", "atitle_title01", "atitle_st_left", "atitle_st_right", "atitle_ch1", "atitle_ch3", "atitle_shark" })
			Picture(part, camera.transform, new Vector3(0.5f, -0.5f, 10));
		Add<StartTitle>(camera);
		FlowCup();
		Common();
		Popup<Script_PopPolicy>("PopPolicy", "strMsgBtn", new[] { "I agree to the terms of service", "I agree to the privacy policy" });
	}

	static void SC_MainMenu()
	{
		GameObject camera = Obj("Camera_Mainmenu", new Vector3(0, 1, 0));
		Picture("BackGround01", camera.transform, new Vector3(0.5f, -0.5f, 0));
		Add<Script_MainMenu>(camera);
		FlowCup();
		Popup<Script_CountAppleJewel>("AppleJewelNum", "itemJewel", 12, "itemCoin", 12, "itemApple", 10);
		Popup<Script_DayCheck>("DailyCheck");
		Popup<Script_Notice>("PopNotice");
		Add<Script_SlidePopUp>(Obj("SlidePopup"));
		Popup<Script_WorldRank>("Popup_Worldrank");
		Popup<TutorStart>("TutorStart", "txTouchFinger", 2);
		Common();
	}
}
