using UnityEngine;

/// <summary>
/// The single game's board for game levels 1, 3 and 8 (on "Camera_PlaySgl"): three lanes on the
/// pans "PAN3_sel_1..3", juice buttons "JuiceBtn01..03" under "Camera_UI" in level 3, the colour
/// mission in level 8. The rules are in Script_PlayBoard and Script_PlayBoardSgl.
/// </summary>
public class Script_Play_SglLv1 : Script_PlayBoardSgl
{
	protected override int LaneCount() { return 3; }
	
	protected override string PanName(int lane) { return "PAN3_sel_" + (lane + 1).ToString(); }
	
	protected override string UIName() { return "Camera_UI"; }
	
	protected override string JuiceBtnName(int type) { return "JuiceBtn0" + (type + 1).ToString(); }
	
	private Script_Play_Sgl_UI UI()
	{
		return FindComponent<Script_Play_Sgl_UI>(UIName());
	}
	
	protected override void ReportMissionColor(int type) { UI().CheckMissionColor(type); }
	
	protected override void ReportBombExploded() { UI().ExplodeFruitBombTime(); }
	
	protected override void ReportEarnRibbonBox() { UI().EarnRibbonBox(); }
	
	public void UsingItemShuffle(int fill1, int fill2, int fill3)
	{
		ShuffleGuests(new int[] { fill1, fill2, fill3 });
	}
}
