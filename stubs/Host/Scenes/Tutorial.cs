// The tutorial scenes: SC_TutorPlay (tutorial A, a scripted match on the three-lane board),
// SC_TutorPlayB (tutorial B, juice buttons and guests) and SC_TutorEnd (the closing movie). The two
// play tutorials have the popup window, whose back key knows their status (20 goes back to the main
// menu at tutorial step 10, 25 to the main menu).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A tutorial's play camera with the two lane pans it lights, "Pan3_sel2" and "Pan3_sel3".</summary>
	static GameObject TutorPlayCamera()
	{
		GameObject camera = Obj("Camera_PLAY");
		Add<Script_PLAY_Pan2>(Obj("Pan3_sel2", camera.transform));
		Add<Script_PLAY_Pan2>(Obj("Pan3_sel3", camera.transform));
		return camera;
	}

	/// <summary>A HUD camera: GUITexture children at the screen's centre, where their insets count from.</summary>
	static GameObject TutorUICamera(params string[] parts)
	{
		GameObject camera = Obj("Camera_UI", new Vector3(0, 1, 0));
		foreach (string part in parts) Picture(part, camera.transform, new Vector3(0.5f, -0.5f, 1));
		return camera;
	}

	static void SC_TutorPlay()
	{
		Popup<Tutor_PlayA>("TutorC", "txTouchFinger", 2);
		Add<Script_PlayCamera_TutorA>(TutorPlayCamera(), "_fruit1", FruitPrefab(), "_guest1", GuestPrefab(), "_effectFruit", FruitEffectPrefab());
		Add<Script_UICamera_TutorA>(TutorUICamera("UITop", "UI_UPsideTime", "UIBottom", "TimeGauge", "UIItem00", "UIItem01", "UIItem02"));
		Common();
	}

	static void SC_TutorPlayB()
	{
		Popup<Tutor_PlayB>("TutorJ", "txTouchFinger", 2);
		Add<Script_PlayCamera_TutorB>(TutorPlayCamera(), "_fruit1", FruitPrefab(), "_guest1", GuestPrefab(), "_effectFruit", FruitEffectPrefab());
		GameObject ui = TutorUICamera("UITop", "UITop_Right", "UIBottom", "TimeGauge", "TimeIcon", "UISlot01", "UISlot02", "UISlot03");
		for (int i = 1; i <= 3; i++) JuiceButton("JuiceBtn" + i, ui.transform);
		Add<Script_UICamera_TutorB>(ui, "btnServ", 4);
		Common();
	}

	static void SC_TutorEnd()
	{
		Add<TutorEndMovie>(Obj("TutorEnd"));
	}
}
