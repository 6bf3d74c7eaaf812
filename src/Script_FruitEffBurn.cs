/*
 * Loops five flame frames at 10 per second while bBurnTime is set. It writes to sharedMaterial, so
 * every renderer using that material changes too.
 */
using UnityEngine;

public class Script_FruitEffBurn : MonoBehaviour {
	public Texture2D[] frames;

	int index = 0;
	float findex = 0f;
	/// <summary>
	/// Starts true, so frames keep advancing while the renderer is hidden, until SetOffBurn is
	/// called.
	/// </summary>
	bool bBurnTime = true;

	// Use this for initialization
	void Awake () {
		renderer.enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if (bBurnTime) {
			findex += 10f * Time.deltaTime;
			
			index = (int)findex;
			
			if (index > 4) {
				index = 0;
				findex = 0f;
			}
			
			renderer.sharedMaterial.mainTexture = frames [index];
		}
	}

	public void SetOnBurnTime() {
		bBurnTime = true;
		renderer.enabled = true;
	}

	public void SetOffBurn() {
		bBurnTime = false;
		renderer.enabled = false;
	}
}
