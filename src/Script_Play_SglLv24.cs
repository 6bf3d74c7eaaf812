using UnityEngine;

/// <summary>
/// The single game's board for game levels 2, 4, 5, 6 and 7 (on "Camera_PlaySgl24"): four lanes on
/// the pans "PAN4_sel_1..4", juice buttons "JuiceBtn01..04" under "Camera_UI24" in levels 4 and 5,
/// the colour mission in level 7. The rules are in Script_PlayBoard.
/// </summary>
public class Script_Play_SglLv24 : Script_PlayBoard
{
	protected override int LaneCount() { return 4; }
	
	protected override string PanName(int lane) { return "PAN4_sel_" + (lane + 1).ToString(); }
	
	protected override void ComboFruit(int num, bool bBreakIce) { ComboSingle(num, bBreakIce); }
	
	protected override void FillJuice(int type, bool bDouble) { FillJuiceSingle("Camera_UI24", "JuiceBtn0" + (type + 1).ToString(), bDouble); }
	
	private Script_Play_Sgl_UI24 UI()
	{
		return FindComponent<Script_Play_Sgl_UI24>("Camera_UI24");
	}
	
	protected override void ReportMissionColor(int type) { UI().CheckMissionColor(type); }
	
	protected override void ReportBombExploded() { UI().ExplodeFruitBombTime(); }
	
	protected override void ReportEarnRibbonBox() { UI().EarnRibbonBox(); }
	
	/// <summary>
	/// The bomb tutorial (player level 3) stops on the first bomb with the bomb in front (step 20)
	/// and again when it explodes (step 21).
	/// </summary>
	protected override void OnBombBorn(Script_FruitsModel fruit)
	{
		if (nMyLevel == 3 && gameManager.instance._stopTutorStep == 10)
		{
			LiftTutorFruit(fruit);
			FireTutorStop(20);
		}
	}
	
	protected override void OnBombExploded()
	{
		if (nMyLevel == 3 && gameManager.instance._stopTutorStep == 21)
		{
			FireTutorStop(21);
		}
	}
	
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
	
	public void UsingItemShuffle(int fill1, int fill2, int fill3, int fill4)
	{
		ShuffleGuests(new int[] { fill1, fill2, fill3, fill4 });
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
