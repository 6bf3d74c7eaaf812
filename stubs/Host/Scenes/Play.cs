// The play scenes' prefabs: the assets a play scene hands to its scripts' fields (fruit, guests,
// effects, ice, pineapple, item effects) and the two that the scripts load from Resources
// (Prefabs/ResultPage_Sgl, Prefabs/TipGame). Each builder returns an asset (not in the scene) that
// Instantiate copies.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Builds an asset: objects made inside are prefabs, not scene objects.</summary>
	static GameObject Asset(Func<GameObject> build)
	{
		Engine.BeginAssets();
		try { return build(); }
		finally { Engine.EndAssets(); }
	}

	/// <summary>A part drawn by its own renderer (a quad of the prefab) with a blank material.</summary>
	static GameObject Part(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
		return go;
	}

	/// <summary>The bomb's miss flash (Script_FruitBombMissEff), left where a bomb ran out.</summary>
	public static GameObject BombMissPrefab()
	{
		return Asset(() =>
		{
			GameObject go = Part("FruitBombMiss", null);
			Add<Script_FruitBombMissEff>(go);
			return go;
		});
	}

	/// <summary>A fruit tile (Script_FruitsModel, which makes its own mesh): the bomb or gift box
	/// sign "bombBg" with its two count digits, the burn flame "burntime".</summary>
	public static GameObject FruitPrefab()
	{
		GameObject miss = BombMissPrefab();
		return Asset(() =>
		{
			GameObject go = Obj("Fruit");
			GameObject bomb = Part("bombBg", go.transform);
			Add<Script_FruitBombTimer>(Part("timeTen", bomb.transform));
			Add<Script_FruitBombTimer>(Part("timeOne", bomb.transform));
			Add<Script_FruitBomb>(bomb);
			Add<Script_FruitEffBurn>(Part("burntime", go.transform), "frames", 5);
			Add<Script_FruitsModel>(go, "_effectMiss", miss);
			return go;
		});
	}

	/// <summary>The timer, its indicator, the percent text and the mark every guest carries.</summary>
	static void GuestTimer(Transform guest)
	{
		Part("timer", guest);
		Part("timeind", guest);
		Part("percent", guest).AddComponent<TextMesh>();
		Part("mark", guest);
	}

	/// <summary>A guest who wants one colour (Script_Guest).</summary>
	public static GameObject GuestPrefab()
	{
		return Asset(() =>
		{
			GameObject go = Obj("Guest");
			GameObject body = Part("Guest", go.transform);
			foreach (string part in new[] { "base_jc", "case", "eye", "GoodMiss" }) Part(part, body.transform);
			GuestTimer(go.transform);
			Add<Script_Guest>(go);
			return go;
		});
	}

	/// <summary>The frog guest, who wants any colour but its own (Script_Guest1).</summary>
	public static GameObject FrogGuestPrefab()
	{
		return Asset(() =>
		{
			GameObject go = Obj("GuestFrog");
			GameObject body = Part("Guest", go.transform);
			foreach (string part in new[] { "base_jc", "base0", "base1", "base2", "GoodMiss" }) Part(part, body.transform);
			GuestTimer(go.transform);
			Add<Script_Guest1>(go);
			return go;
		});
	}

	/// <summary>The pudding guest, who wants two flavours (Script_Guest2): two bodies "Guest" and
	/// "Guest2".</summary>
	public static GameObject PuddingGuestPrefab()
	{
		return Asset(() =>
		{
			GameObject go = Obj("GuestPudding");
			foreach (string name in new[] { "Guest", "Guest2" })
			{
				GameObject body = Part(name, go.transform);
				foreach (string part in new[] { "case", "head", "base_jc", "jcyFlash", "eye" }) Part(part, body.transform);
			}
			Part("GoodMiss", go.transform);
			GuestTimer(go.transform);
			Add<Script_Guest2>(go);
			return go;
		});
	}

	/// <summary>The stars of a match (Script_FruitComEff).</summary>
	public static GameObject FruitEffectPrefab()
	{
		return Asset(() =>
		{
			GameObject go = Part("EffectFruit", null);
			Add<Script_FruitComEff>(go);
			return go;
		});
	}

	/// <summary>An ice tile over a frozen fruit (Script_IceEffect, eight break frames).</summary>
	public static GameObject IcePrefab()
	{
		return Asset(() =>
		{
			GameObject go = Part("IceEffect", null);
			Add<Script_IceEffect>(go, "frames", 8);
			return go;
		});
	}

	/// <summary>The pineapple of an attack (Script_PineAttackNew): three count digits and the
	/// no-touch sign.</summary>
	public static GameObject PineapplePrefab()
	{
		GameObject miss = BombMissPrefab();
		return Asset(() =>
		{
			GameObject go = Obj("PineAttack");
			for (int i = 1; i <= 3; i++) Add<Script_PineAttackCounter>(Obj("PineCount" + i, go.transform), "digitPos", i);
			Add<Script_PineAttackNoTouch>(Obj("NoTouch", go.transform));
			Add<Script_PineAttackNew>(go, "_effectMiss", miss);
			return go;
		});
	}

	/// <summary>The hammer of the break-ice item (Script_ItemBreak).</summary>
	public static GameObject ItemBreakPrefab()
	{
		return Asset(() =>
		{
			GameObject go = Obj("ItemBreakIce");
			Part("Hammer_left", go.transform);
			Part("Break_right", go.transform);
			Add<Script_ItemBreak>(go);
			return go;
		});
	}

	/// <summary>The falling panel of the colour item (Script_ItemColor) with its stars.</summary>
	public static GameObject ItemColorPrefab()
	{
		GameObject star = FruitEffectPrefab();
		return Asset(() =>
		{
			GameObject go = Obj("ItemColor");
			Add<Script_ItemColor>(go, "_Effectstar", star);
			return go;
		});
	}

	/// <summary>Prefabs/ResultPage_Sgl: the single game's result page.</summary>
	public static GameObject ResultPageSglPrefab()
	{
		return Asset(() =>
		{
			GameObject go = Obj("ResultPage_Sgl");
			Add<Script_NothingBG>(go);
			Add<Script_Sgl_ResultPage>(go);
			return go;
		});
	}

	/// <summary>Prefabs/TipGame: the loading tip shown on the way out of a game.</summary>
	public static GameObject TipGamePrefab()
	{
		return Asset(() =>
		{
			GameObject go = Obj("TipGame");
			Add<Script_NothingBG>(go);
			Add<Script_PopupTip>(go);
			return go;
		});
	}

	/// <summary>The prefab fields every play board (Script_PlayBoard) takes, as Add's pairs.</summary>
	public static object[] BoardPrefabs()
	{
		return new object[] {
			"_fruit1", FruitPrefab(), "_guest1", GuestPrefab(), "_guest2", FrogGuestPrefab(), "_guest3", PuddingGuestPrefab(),
			"_effectFruit", FruitEffectPrefab(), "_iceEffect", IcePrefab(), "_pineAttack", PineapplePrefab(), "_itemBreakIce", ItemBreakPrefab() };
	}
}

// The single play scenes: SC_Play_Single (three pans; game levels 1, 3, 8) and SC_Play_Single24
// (four pans; levels 2, 4, 5, 6, 7).
public static partial class Scenes
{
	/// <summary>A juice button (Script_JuicyBtn, inactive from its Awake on) at the screen's bottom
	/// left, where its pictures' insets start.</summary>
	static void JuiceButton(string name, Transform ui)
	{
		GameObject btn = Obj(name, new Vector3(0, -1, 0), ui);
		foreach (string part in new[] { "JuiceBtnBase", "JuiceFullAni", "JuiceCup1", "JuiceCup2", "JuiceBase_Empty1", "JuiceBase_Empty2" })
			Picture(part, btn.transform, new Vector3(0, 0, 1));
		Add<Script_JuicyBtn>(btn);
	}

	/// <summary>The play UI's camera with its pictures; the pictures sit at the screen's centre, from
	/// where their insets count.</summary>
	static GameObject PlayUI(string name, string bottom, int juiceButtons)
	{
		GameObject camera = Obj(name, new Vector3(0, 1, 0));
		Vector3 centre = new Vector3(0.5f, -0.5f, 1);
		foreach (string part in new[] { "UI_UPside", "UI_UPsideTime", bottom, "UI_Itm00", "UI_Itm01", "UI_Itm02", "TimeGauge", "TimeIcon" })
			Picture(part, camera.transform, centre);
		Add<Script_StartBend>(Obj("StartBend", camera.transform), "boxEquipItem", 3);
		GameObject more = Picture("item_MoreSec", camera.transform, centre);
		Add<Script_ItemAddSec>(more);
		for (int i = 1; i <= juiceButtons; i++) JuiceButton("JuiceBtn0" + i, camera.transform);
		return camera;
	}

	/// <summary>What both single boards share besides the UI and the board: the combo and score, the
	/// tutorial stops and the scenery.</summary>
	static void PlayCommon()
	{
		Add<Script_ComboPlus>(Obj("ComboPlus"));
		Add<Script_GameScore>(Obj("BP"));
		GameObject stop = Obj("stopTutor");
		stop.AddComponent<MeshRenderer>();
		Add<TutorStop>(stop);
		PlayScenery();
	}

	/// <summary>What every play board has around it: the event alarm, the burn flames, the background
	/// and its camera, the currency bar (counted, not drawn: the play UI stands at the top), the spinner
	/// and the popup window.</summary>
	static void PlayScenery()
	{
		Add<Script_AlarmEvent>(Obj("EventAlarm"), "GreyFruit", 2, "GreyGuest", 2, "GreyIce", 2);
		GameObject flame = Obj("BurnFlame");
		Add<Script_BurnFlamePan>(Obj("FlameLeft", flame.transform), "whichDir", 0);
		Add<Script_BurnFlamePan>(Obj("FlameRight", flame.transform), "whichDir", 1);
		Add<Script_BurnFlame>(flame);
		Add<Script_BackgroundPlane>(Obj("Background", new Vector3(0, 0, 20)));
		Obj("Camera_BACK").AddComponent<Camera>();
		CurrencyBar().enabled = false;
		Common();
	}

	static void PlayBoard(string camera, string ui, string bottom, int lanes)
	{
		GameObject[] banners = {
			Picture("PlayReady", null, Vector3.zero), Picture("PlayGo", null, Vector3.zero), Picture("PlayEnd", null, Vector3.zero) };
		GameObject uiCamera = PlayUI(ui, bottom, lanes);
		object[] fields = {
			"PlayReady", banners[0].guiTexture, "PlayGo", banners[1].guiTexture, "PlayEnd", banners[2].guiTexture,
			"TimeGauge", uiCamera.transform.Find("TimeGauge").guiTexture, "TimeIcon", uiCamera.transform.Find("TimeIcon").guiTexture,
			"_useItemColor", ItemColorPrefab(), "_useItemBreakIce", ItemBreakPrefab() };
		if (lanes == 3) Add<Script_Play_Sgl_UI>(uiCamera, fields);
		else Add<Script_Play_Sgl_UI24>(uiCamera, fields);

		GameObject board = Obj(camera);
		if (lanes == 3) Add<Script_Play_SglLv1>(board, BoardPrefabs());
		else Add<Script_Play_SglLv24>(board, BoardPrefabs());
		for (int i = 1; i <= lanes; i++)
		{
			if (lanes == 3) Add<Script_PLAY_Pan2>(Obj("PAN3_sel_" + i));
			else Add<Script_PLAY2_Pan2>(Obj("PAN4_sel_" + i));
		}
		PlayCommon();
	}

	static void SC_Play_Single()
	{
		PlayBoard("Camera_PlaySgl", "Camera_UI", "UI_BottomUI_3zul", 3);
	}

	static void SC_Play_Single24()
	{
		PlayBoard("Camera_PlaySgl24", "Camera_UI24", "UI_BottomUI_4zul", 4);
	}
}
