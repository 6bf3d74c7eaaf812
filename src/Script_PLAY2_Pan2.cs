using UnityEngine;

/// <summary>
/// Pan of the four-lane boards: "PAN4_sel_1..4" in single play, "Pan4_sel_1..4" in net play.
/// </summary>
public class Script_PLAY2_Pan2 : Script_PlayPan
{
}
