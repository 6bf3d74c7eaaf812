/*
 * Sets up the challenge scene on start: sizes the BackChallenge background, marks the scene
 * status, restarts the game-select music and opens the challenge result popup.
 */
using UnityEngine;

public class Script_ChallengeScene : MonoBehaviour
{
    private float screenDX;
    private float screenDY;
    // Use this for initialization
    void Start()
    {
        screenDX = Screen.width / 960.0f;
        // This also equals Screen.width / 960, so both axes follow the width: at 1920 pixels wide
        // the 960 by 640 background becomes 1920 by 1280.
        screenDY = 2 * Screen.width / 1920.0f;


        transform.FindChild("BackChallenge").guiTexture.pixelInset = new Rect(0 * screenDX, 0 * screenDY, 960 * screenDX, 640 * screenDY);

        gameManager.instance.SetStatusScene((int)gameManager.StatusScene.STATUS_SCENE_CHALLENGE);
        Script_SoundManager.Instance.StopPlayBGM();
        Script_SoundManager.Instance.Play_BGM_GameSelect();

        // A continue-win count below 1 opens the popup with false, otherwise with true.
        if (gameManager.instance._MyContinueWin < 1)
        {
            GameObject.Find("PopChallenge").GetComponent<Script_PopupChallenge>().PopResultChallenge(false);
        }
        else
        {
            GameObject.Find("PopChallenge").GetComponent<Script_PopupChallenge>().PopResultChallenge(true);
        }



    }


    void Destroy()
    {
        Resources.UnloadUnusedAssets();
    }

}
