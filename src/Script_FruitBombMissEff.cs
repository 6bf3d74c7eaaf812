/*
 * Plays a short miss animation once and then destroys its own GameObject. Start loads BombMiss1–6
 * and hides the renderer, StartEffect shows it, and Update steps the frames at 10 per second.
 */
using UnityEngine;

public class Script_FruitBombMissEff : MonoBehaviour {
	Texture2D[] frames = new Texture2D[6];

	public bool bRun = false;
	int index = 0;
	float findex = 0f;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
		LoadFrameForCustomize ();
		renderer.enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if (bRun) {
			findex += 10 * Time.deltaTime;

			index = (int)findex;

			// At 0.5 s the index reaches 5, so frames 0–4 are shown. The last line of this frame
			// then sets frame 0 before the object is destroyed.
			if (index == 5 || index > 5) {
				index = 0;
				findex = 0f;
				bRun = false;
				renderer.enabled = false;
				DestroyObject(gameObject);
			}
			
			renderer.material.mainTexture = frames[index];
		}
	}

	public void StartEffect() {
		findex = 0f;
		index = 0;
		bRun = true;
		renderer.enabled = true;
	}

	void LoadFrameForCustomize () {
		for (int cnt = 0; cnt < 6; cnt++) {
			int cnt1 = cnt + 1;
			frames [cnt] = (Texture2D)Resources.Load ("FruitEff/BombMiss" + cnt1.ToString ());
		}
	}
}
