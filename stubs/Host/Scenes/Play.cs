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

	/// <summary>A part drawn by its own renderer (a quad of the prefab).</summary>
	static GameObject Part(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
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
