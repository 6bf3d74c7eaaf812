/*
 * Two child planes stay hidden from Awake on until StartUsingItemEffect moves them to fixed local
 * positions and shows them; nothing in this class hides them again.
 */
using UnityEngine;

public class Script_ItemBreak : MonoBehaviour 
{

	private GameObject _planeLeft;
	private GameObject _planeRight;

	// Use this for initialization
	void Awake () 
	{
		// Both children must exist, since .gameObject is read from each lookup.
		_planeLeft = transform.FindChild("Hammer_left").gameObject;
		_planeRight = transform.FindChild("Break_right").gameObject;
		
		_planeLeft.renderer.enabled = false;
		_planeRight.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void StartUsingItemEffect()
	{
		_planeLeft.transform.localPosition = new Vector3(-6.5f, 0.3f, -4.5f);
		_planeRight.transform.localPosition = new Vector3(8.0f, -1.2f, -4.5f);
		
		
		_planeLeft.renderer.enabled = true;
		_planeRight.renderer.enabled = true;
		
	}
	
}
