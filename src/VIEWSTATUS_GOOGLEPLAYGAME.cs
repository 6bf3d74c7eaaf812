// _statusViewForGoogle: what to open after the Google sign-in. 1 and 2 are the leaderboards
// (Script_ScoreBoard, Script_WorldRank), so the achievements take 3.
public enum VIEWSTATUS_GOOGLEPLAYGAME
{
	ACHIEVE = 3,
}
