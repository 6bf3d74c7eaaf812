using UnityEngine;

/// <summary>
/// What the two single-game boards (Script_Play_SglLv1, Script_Play_SglLv24) share beyond
/// Script_PlayBoard: Script_ComboPlus and Script_JuicyBtn, the pause window, the in-game tutorial
/// stops and the UI's testBomb.
/// </summary>
public abstract class Script_PlayBoardSgl : Script_PlayBoard
{
	/// <summary>
	/// A matched fruit scores on the combo; a fruit freed from ice by the match scores the ice
	/// bonus.
	/// </summary>
	protected override void ComboFruit(int num, bool bBreakIce)
	{
		Script_ComboPlus combo = FindComponent<Script_ComboPlus>("ComboPlus");
		if (combo == null) return;
		
		if (bBreakIce) combo.SetComboForBreakIce(num, true, true);
		else combo.SetCombo(num, true);
	}
	
	protected override void FillJuice(int type, bool bDouble)
	{
		Script_JuicyBtn btn = FindUIChild<Script_JuicyBtn>(UIName(), JuiceBtnName(type));
		if (btn == null) return;
		
		if (bDouble) btn.AniStartDoubleFill();
		else btn.AniStartFill();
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
