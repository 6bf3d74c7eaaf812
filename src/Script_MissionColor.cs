/*
 * Shows a badge on this object's renderer when a colour is matched or a mission is completed.
 * Start loads both textures and picks the pop-up scales from the current level, so MatchColor and
 * CompleteMission depend on Start having run first. Each of the two calls swaps the texture,
 * springs the object up to its scale over 0.3 s, and then shrinks it back to zero.
 */
using UnityEngine;

public class Script_MissionColor : MonoBehaviour
{
    private Texture txMissionCompl;
    private Texture txMatchColor;
    private Vector3 _originScale;
    private Vector3 _matchScale;
    private Vector3 _completeScale;

    private void Start()
    {

        txMatchColor = (Texture)Resources.Load("PlayGame/ColorMatch");
        txMissionCompl = (Texture)Resources.Load("PlayGame/MissionSuccess");

        _originScale = new Vector3(0f, 0f, 0f);

        // Levels 1 and 3 get full-size scales; any other level gets half size, e.g. level 2 pops a
        // match badge to (0.5, 0.5, 0.17).
        if (gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3)
        {
            _matchScale = new Vector3(1f, 1f, 0.34f);
            _completeScale = new Vector3(1f, 1f, 0.27f);
        }
        else
        {
            _matchScale = new Vector3(0.5f, 0.5f, 0.17f);
            _completeScale = new Vector3(0.5f, 0.5f, 0.14f);
        }

    }
	 

    public void MatchColor()
    {
		this.renderer.material.mainTexture = txMatchColor;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", _matchScale, "time", 0.3f, "easeType", iTween.EaseType.spring));
        // This tween waits 0.3 s, the length of the grow tween, and then collapses the object to
        // zero scale over 0.01 s.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", _originScale, "time", 0.01f, "delay", 0.3f, "easeType", iTween.EaseType.easeInSine));
    }

    public void CompleteMission()
    {
        // 미션 성공 문구 가져오기
		this.renderer.material.mainTexture = txMissionCompl;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", _completeScale, "time", 0.3f, "easeType", iTween.EaseType.spring));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", _originScale, "time", 0.01f, "delay", 0.3f, "easeType", iTween.EaseType.easeInSine));

    }

}
