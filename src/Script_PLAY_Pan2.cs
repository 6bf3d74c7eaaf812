using UnityEngine;

/// <summary>
/// Pan of the three-lane boards: "PAN3_sel_1..3" in single play, "Pan3_sel1..3" in net play and the
/// tutorials.
/// </summary>
public class Script_PLAY_Pan2 : Script_PlayPan
{
}
