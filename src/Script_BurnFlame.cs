/*
 * Finds the FlameLeft and FlameRight children in Awake. Each on or off request, with its flame
 * type, goes to the Script_BurnFlamePan on both children, so the two sides switch together.
 */
using UnityEngine;

public class Script_BurnFlame : MonoBehaviour
{
	public enum FeverStatus { None = 0 }
	public enum FeverType { None = 0 }

    private Script_BurnFlamePan panLeft;
    private Script_BurnFlamePan panRight;

    // Use this for initialization
    void Awake()
    {
        // Both children must exist and carry the pan component before SetFlameOn is called.
        panLeft  = transform.FindChild("FlameLeft").GetComponent<Script_BurnFlamePan>();
        panRight = transform.FindChild("FlameRight").GetComponent<Script_BurnFlamePan>();
    }
    void Destroy()
    {
        Resources.UnloadUnusedAssets();
    }

    public void SetFlameOn(bool bOn, int type)
    {
        if (bOn == true)
        {
            panLeft.SetFlameOn(true, type);
            panRight.SetFlameOn(true, type);
        }
        else
        {
            panLeft.SetFlameOn(false, type);
            panRight.SetFlameOn(false, type);
        }
    }
}
