/*
 * Shows one digit by shifting the material's main texture offset by tenths, e.g. 7 gives 0.7, and
 * shows or hides its renderer on request.
 */
using UnityEngine;

public class Script_FruitBombTimer : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		renderer.enabled = false;
	}
	
	public void SetCountForFruitBomb (int cnt){
		
		Vector2 offset = new Vector2 (cnt/10.0f, 0f);
		renderer.material.SetTextureOffset("_MainTex", offset);
	}

	public void BombCounterOn(bool bOn) {
		renderer.enabled = bOn;
	}
}
