using UnityEngine;

/// <summary>
/// What the two net-game boards (Script_Play_NetLv13, Script_Play_NetLv24) share beyond
/// Script_PlayBoard: Script_ComboPlus_Net and Script_JuicyBtnNet, the competition bar's pineapple
/// view and the UI's BombOn. A net game is never paused and has no tutorial.
/// </summary>
public abstract class Script_PlayBoardNet : Script_PlayBoard
{
	protected override void ComboFruit(int num, bool bBreakIce)
	{
		Script_ComboPlus_Net combo = FindComponent<Script_ComboPlus_Net>("ComboPlus");
		if (combo == null) return;
		
		if (bBreakIce) combo.SetComboForBreakIce(num, true, true);
		else combo.SetCombo(num, true);
	}
	
	protected override void FillJuice(int type, bool bDouble)
	{
		Script_JuicyBtnNet btn = FindUIChild<Script_JuicyBtnNet>(UIName(), JuiceBtnName(type));
		if (btn == null) return;
		
		if (bDouble) btn.AniStartDoubleFill();
		else btn.AniStartFill();
	}
	
	/// <summary>
	/// The competition bar shows the pineapple received until it is gone.
	/// </summary>
	protected override void OnReleasePine()
	{
		Script_Play_NetCompetition netComp = FindComponent<Script_Play_NetCompetition>("NetComp");
		if (netComp != null) netComp.ReleasePineView();
	}
	
	public void BombOn(int pos, int place, int cnt, bool bstart)
	{
		ArmBomb(pos, place, cnt, bstart);
	}
}
