using UnityEngine;

/// <summary>
/// The single game's board for game levels 2, 4, 5, 6 and 7 (on "Camera_PlaySgl24"): four lanes on
/// the pans "PAN4_sel_1..4", juice buttons "JuiceBtn01..04" under "Camera_UI24" in levels 4 and 5,
/// the colour mission in level 7. The rules are in Script_PlayBoard and Script_PlayBoardSgl.
/// </summary>
public class Script_Play_SglLv24 : Script_PlayBoardSgl
{
	protected override int LaneCount() { return 4; }
	
	protected override string PanName(int lane) { return "PAN4_sel_" + (lane + 1).ToString(); }
	
	protected override string UIName() { return "Camera_UI24"; }
	
	protected override string JuiceBtnName(int type) { return "JuiceBtn0" + (type + 1).ToString(); }
	
	private Script_Play_Sgl_UI24 UI()
	{
		return FindComponent<Script_Play_Sgl_UI24>(UIName());
	}
	
	protected override void ReportMissionColor(int type) { UI().CheckMissionColor(type); }
	
	protected override void ReportBombExploded() { UI().ExplodeFruitBombTime(); }
	
	protected override void ReportEarnRibbonBox() { UI().EarnRibbonBox(); }
	
	/// <summary>
	/// The bomb tutorial (player level 3) stops on the first bomb with the bomb in front (step 20)
	/// and again when it explodes (step 21). Only the four-lane objects take these steps.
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
	
	public void UsingItemShuffle(int fill1, int fill2, int fill3, int fill4)
	{
		ShuffleGuests(new int[] { fill1, fill2, fill3, fill4 });
	}
}
