using UnityEngine;

/// <summary>
/// The net game's board for game levels 1, 3 and 8 (on "Camera_Play_Net"): three lanes on the
/// pans "Pan3_sel1..3", juice buttons "JuiceBtn1..3" under "Camera_UI_Net" in level 3. The rules
/// are in Script_PlayBoard and Script_PlayBoardNet.
/// </summary>
public class Script_Play_NetLv13 : Script_PlayBoardNet
{
	protected override int LaneCount() { return 3; }
	
	protected override string PanName(int lane) { return "Pan3_sel" + (lane + 1).ToString(); }
	
	protected override string UIName() { return "Camera_UI_Net"; }
	
	protected override string JuiceBtnName(int type) { return "JuiceBtn" + (type + 1).ToString(); }
	
	private Script_Play_Net_UI UI()
	{
		return FindComponent<Script_Play_Net_UI>(UIName());
	}
	
	protected override void ReportMissionColor(int type) { UI().CheckMissionColor(type); }
	
	protected override void ReportBombExploded() { UI().ExplodeFruitBombTime(); }
	
	protected override void ReportEarnRibbonBox() { UI().EarnRibbonBox(); }
	
	/// <summary>
	/// The pineapple hands its end to the "13" camera only in levels 1 and 3, so level 8 takes none.
	/// </summary>
	protected override bool AcceptPineAttack() { return gameLevel != 8; }
	
	public void UsingItemShuffle(int fill1, int fill2, int fill3)
	{
		ShuffleGuests(new int[] { fill1, fill2, fill3 });
	}
}
