using UnityEngine;

/// <summary>
/// The net game's board for game levels 2, 4, 5, 6 and 7 (on "Camera_Play24"): four lanes on the
/// pans "Pan4_sel_1..4", juice buttons "JuiceBtn01..04" under "Camera_UI24" in levels 4 and 5. The
/// rules are in Script_PlayBoard and Script_PlayBoardNet.
/// </summary>
public class Script_Play_NetLv24 : Script_PlayBoardNet
{
	protected override int LaneCount() { return 4; }
	
	protected override string PanName(int lane) { return "Pan4_sel_" + (lane + 1).ToString(); }
	
	protected override string UIName() { return "Camera_UI24"; }
	
	protected override string JuiceBtnName(int type) { return "JuiceBtn0" + (type + 1).ToString(); }
	
	private Script_Play_Net_UI24 UI()
	{
		return FindComponent<Script_Play_Net_UI24>(UIName());
	}
	
	protected override void ReportMissionColor(int type) { UI().CheckMissionColor(type); }
	
	protected override void ReportBombExploded() { UI().ExplodeFruitBombTime(); }
	
	protected override void ReportEarnRibbonBox() { UI().EarnRibbonBox(); }
	
	public void UsingItemShuffle(int fill1, int fill2, int fill3, int fill4)
	{
		ShuffleGuests(new int[] { fill1, fill2, fill3, fill4 });
	}
}
