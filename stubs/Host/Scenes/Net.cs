// The net-game scenes: the waiting room, the two net play scenes and the challenge after a match.
using UnityEngine;

public static partial class Scenes
{
	static void SC_Game_Net_WaitingRoom()
	{
		GameObject camera = MenuCamera("Camera_Net_Waiting");
		Picture("NetWaitBg", camera.transform, new Vector3(0.5f, -0.5f, 0));
		// Avatars 0..4 by character, 5 for a rival who came in 1 vs 1; the countdown 3, 2, 1, Go! and its end.
		Add<Script_Game_Net_Wait>(camera, "txAvatar", 6, "txCoundown", 6);
		Add<Connect_NetWait>(Obj("ConnectWait"));
		Popup<Script_PopupTip>("TipGame");
		Common();
	}
}
