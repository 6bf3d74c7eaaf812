using UnityEngine;

/// <summary>
/// The net game's board for game levels 1, 3 and 8 (on "Camera_Play_Net"): three lanes on the
/// pans "Pan3_sel1..3", juice buttons "JuiceBtn1..3" under "Camera_UI_Net" in level 3. A net game
/// is never paused and has no tutorial; pineapples also come from the rival. The rules are in
/// Script_PlayBoard.
/// </summary>
public class Script_Play_NetLv13 : Script_PlayBoard
{
	protected override int LaneCount() { return 3; }
	
	protected override string PanName(int lane) { return "Pan3_sel" + (lane + 1).ToString(); }
	
	protected override void ComboFruit(int num, bool bBreakIce) { ComboNet(num, bBreakIce); }
	
	protected override void FillJuice(int type, bool bDouble) { FillJuiceNet("Camera_UI_Net", "JuiceBtn" + (type + 1).ToString(), bDouble); }
	
	private Script_Play_Net_UI UI()
	{
		return FindComponent<Script_Play_Net_UI>("Camera_UI_Net");
	}
	
	protected override void ReportMissionColor(int type) { UI().CheckMissionColor(type); }
	
	protected override void ReportBombExploded() { UI().ExplodeFruitBombTime(); }
	
	protected override void ReportEarnRibbonBox() { UI().EarnRibbonBox(); }
	
	/// <summary>
	/// The pineapple hands its end to the "13" camera only in levels 1 and 3, so level 8 takes none.
	/// </summary>
	protected override bool AcceptPineAttack() { return gameLevel != 8; }
	
	protected override void OnReleasePine()
	{
		Script_Play_NetCompetition netComp = FindComponent<Script_Play_NetCompetition>("NetComp");
		if (netComp != null) netComp.ReleasePineView();
	}
	
	public void BombOn(int pos, int place, int cnt, bool bstart)
	{
		ArmBomb(pos, place, cnt, bstart);
	}
	
	public void UsingItemShuffle(int fill1, int fill2, int fill3)
	{
		ShuffleGuests(new int[] { fill1, fill2, fill3 });
	}
}
