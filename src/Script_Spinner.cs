using UnityEngine;

/// <summary>
/// The spinner shown while the client waits: for a server reply (LoadingSpinner), for a reply
/// that opens no popup (ForNoPopup), for a purchase (ProcessingSpinner) or for a net rival
/// (WaitNetGamer). It turns while any of them is on.
/// </summary>
public class Script_Spinner : MonoBehaviour
{
	Texture		txSpinner;
	
	bool		bLoading = false;
	bool		bLoadingNoPopup = false;
	bool		bProcessing = false;
	bool		bWaitNet = false;
	int			depthSpinner = 0;
	float		angle = 0;
	
	float		screenDX, screenDY;
	
	void Awake()
	{
		screenDX = Screen.width / 960f;
		screenDY = Screen.height / 640f;
		txSpinner = (Texture)Resources.Load("Common/Spinner");
	}
	
	bool IsOn()
	{
		return bLoading || bLoadingNoPopup || bProcessing || bWaitNet;
	}
	
	/// <summary>
	/// bOn shows or hides the spinner; depth is the GUI depth it is drawn at.
	/// </summary>
	public void LoadingSpinner(bool bOn, int depth)
	{
		bLoading = bOn;
		depthSpinner = depth;
	}
	
	public void HideSpinner()
	{
		bLoading = false;
	}
	
	public void LoadingSpinnerForNoPopup(bool bOn, int depth)
	{
		bLoadingNoPopup = bOn;
		depthSpinner = depth;
	}
	
	public void HideSpinnerForNoPopup()
	{
		bLoadingNoPopup = false;
	}
	
	public void ProcessingSpinner(bool bOn)
	{
		bProcessing = bOn;
	}
	
	public void WaitNetGamer(bool bOn)
	{
		bWaitNet = bOn;
	}
	
	void Update()
	{
		if(IsOn())
			angle = (angle + 360f * Time.deltaTime) % 360f;
	}
	
	void OnGUI()
	{
		if(!IsOn())
			return;
		
		GUI.depth = depthSpinner;
		Vector2 pivot = new Vector2(480 * screenDX, 320 * screenDY);
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.DrawTexture(new Rect(440 * screenDX, 280 * screenDY, 80 * screenDX, 80 * screenDY), txSpinner);
		GUIUtility.RotateAroundPivot(-angle, pivot);
	}
}
