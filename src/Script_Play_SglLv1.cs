using UnityEngine;

/// <summary>
/// The single game's board for game levels 1, 3 and 8 (on "Camera_PlaySgl"): three lanes on the
/// pans "PAN3_sel_1..3", juice buttons "JuiceBtn01..03" under "Camera_UI" in level 3, the colour
/// mission in level 8. The rules are in Script_PlayBoard.
/// </summary>
public class Script_Play_SglLv1 : Script_PlayBoard
{
	protected override int LaneCount() { return 3; }
	
	protected override string PanName(int lane) { return "PAN3_sel_" + (lane + 1).ToString(); }
	
	protected override void ComboFruit(int num, bool bBreakIce) { ComboSingle(num, bBreakIce); }
	
	protected override void FillJuice(int type, bool bDouble) { FillJuiceSingle("Camera_UI", "JuiceBtn0" + (type + 1).ToString(), bDouble); }
	
	private Script_Play_Sgl_UI UI()
	{
		return FindComponent<Script_Play_Sgl_UI>("Camera_UI");
	}
	
	protected override void ReportMissionColor(int type) { UI().CheckMissionColor(type); }
	
	protected override void ReportBombExploded() { UI().ExplodeFruitBombTime(); }
	
	protected override void ReportEarnRibbonBox() { UI().EarnRibbonBox(); }
	
	/// <summary>
	/// The gift tutorial (player level 6) stops on the first gift box with the box in front.
	/// </summary>
	protected override void OnRibbonBorn(Script_FruitsModel fruit)
	{
		if (nMyLevel == 6 && gameManager.instance._stopTutorStep == 50)
		{
			LiftTutorFruit(fruit);
			FireTutorStop(40);
		}
	}
	
	public void testBomb(int pos, int place, int cnt, bool bstart)
	{
		ArmBomb(pos, place, cnt, bstart);
	}
	
	public void UsingItemShuffle(int fill1, int fill2, int fill3)
	{
		ShuffleGuests(new int[] { fill1, fill2, fill3 });
	}
	
	public void SetPause(bool bpause)
	{
		PauseBoard(bpause);
	}
	
	public void SetPauseForTutorStop(bool bstop, int step)
	{
		PauseBoardForTutor(bstop, step);
	}
	
	public void RestorePosTutorObj()
	{
		RestoreTutorFruit();
	}
}
