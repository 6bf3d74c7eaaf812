// The net-game scenes: the waiting room, the two net play scenes (SC_Play_Net: three pans, game
// levels 1, 3, 8; SC_Play_Net24: four pans, levels 2, 4, 5, 6, 7) and the challenge after a match.
using UnityEngine;

public static partial class Scenes
{
	static void SC_Game_Net_WaitingRoom()
	{
		GameObject camera = MenuCamera("Camera_Net_Waiting");
		Picture("NetWaitBg", camera.transform, new Vector3(0.5f, -0.5f, 0));
		// Avatars 0..4 by character, 5 for a rival who came in 1 vs 1; the countdown 3, 2, 1, Go! and its end.
		Add<Script_Game_Net_Wait>(camera, "txAvatar", 6, "txCoundown", 6);
		Add<Connect_NetWait>(Obj("ConnectWait"));
		Popup<Script_PopupTip>("TipGame");
		Common();
	}

	/// <summary>A net juice button (Script_JuicyBtnNet of colour type 1..4, inactive from its Awake on)
	/// with its six pictures.</summary>
	static void NetJuiceButton(string name, int type, Transform ui)
	{
		GameObject btn = Obj(name, new Vector3(0, -1, 0), ui);
		foreach (string part in new[] { "JuiceBtnBase", "JuiceFullAni", "JuiceCup1", "JuiceCup2", "JuiceBase_Empty1", "JuiceBase_Empty2" })
			Picture(part, btn.transform, new Vector3(0, 0, 1));
		Add<Script_JuicyBtnNet>(btn, "TypeJuicy", type);
	}

	/// <summary>The net play UI's camera: its pictures (at the screen's centre, from where their insets
	/// count), the juice buttons, the competition bar "NetComp"; the UI script gets the banners.</summary>
	static GameObject NetPlayUI(string name, string[] pictures, string juice, int juiceButtons)
	{
		GameObject camera = Obj(name, new Vector3(0, 1, 0));
		Vector3 centre = new Vector3(0.5f, -0.5f, 1);
		foreach (string part in pictures) Picture(part, camera.transform, centre);
		Picture("TimeGauge", camera.transform, centre);
		Picture("TimeIcon", camera.transform, centre);
		for (int i = 1; i <= juiceButtons; i++) NetJuiceButton(string.Format(juice, i), i, camera.transform);
		Popup<Script_Play_NetCompetition>("NetComp").transform.parent = camera.transform;
		return camera;
	}

	static object[] NetPlayUIFields(GameObject camera)
	{
		return new object[] {
			"PlayReady", Picture("PlayReady", null, Vector3.zero).guiTexture, "PlayGo", Picture("PlayGo", null, Vector3.zero).guiTexture,
			"PlayEnd", Picture("PlayEnd", null, Vector3.zero).guiTexture,
			"TimeGauge", camera.transform.Find("TimeGauge").guiTexture, "TimeIcon", camera.transform.Find("TimeIcon").guiTexture,
			"_useItemColor", ItemColorPrefab() };
	}

	/// <summary>What both net boards share after the UI, the board and the pans: the combo, the
	/// in-match connection, the reward view, the result page, the tip and the scenery.</summary>
	static void NetPlayCommon()
	{
		Add<Script_ComboPlus_Net>(Obj("ComboPlus"));
		Add<ConnectNetplay>(Obj("ConnectNetGame"));
		Popup<Script_NetStartView>("NetViewGameReward");
		Popup<Script_Net_ResultPage>("ResultPage_Mul");
		Popup<Script_PopupTip>("TipGame");
		PlayScenery();
	}

	static void SC_Play_Net()
	{
		GameObject ui = NetPlayUI("Camera_UI_Net", new[] { "UITop", "UITopRight", "UIBottom", "UIItem1", "UIItem2" }, "JuiceBtn{0}", 3);
		Add<Script_Play_Net_UI>(ui, NetPlayUIFields(ui));
		Add<Script_Play_NetLv13>(Obj("Camera_Play_Net"), BoardPrefabs());
		for (int i = 1; i <= 3; i++) Add<Script_PLAY_Pan2>(Obj("Pan3_sel" + i));
		NetPlayCommon();
	}

	static void SC_Play_Net24()
	{
		GameObject ui = NetPlayUI("Camera_UI24", new[] { "UI_UPSide", "UI_UPSideTime", "UI_BottomUI_4zul", "UI_Itm00", "UI_Itm01" }, "JuiceBtn0{0}", 4);
		Add<Script_Play_Net_UI24>(ui, NetPlayUIFields(ui));
		Add<Script_Play_NetLv24>(Obj("Camera_Play24"), BoardPrefabs());
		for (int i = 1; i <= 4; i++) Add<Script_PLAY2_Pan2>(Obj("Pan4_sel_" + i));
		NetPlayCommon();
	}

	/// <summary>After a net match: play again or stop. The match's result page comes along from the
	/// play scene.</summary>
	static void SC_Challenge()
	{
		GameObject scene = Obj("Camera_Challenge", new Vector3(0, 1, 0));
		Picture("BackChallenge", scene.transform, new Vector3(0, -1, 0));
		Add<Script_ChallengeScene>(scene);
		Popup<Script_PopupChallenge>("PopChallenge");
		Add<Connect_NetChallenge>(Obj("ConnNetChallenge"));
		Popup<Script_MsgLackApple>("Msg_lackApple");
		CurrencyBar();
		Common();
	}
}
