/*
 * Plays a one-shot star or fruit-bomb burst at 10 frames per second. StartEffect picks the variant
 * in effIndex and StartEffectForFruitBomb selects the bomb frames. Update then advances findex,
 * hides the renderer once index reaches 6 and chooses the frame.
 */
using UnityEngine;

public class Script_FruitComEff : MonoBehaviour {
	Texture2D[] frames = new Texture2D[7];
	Texture2D[] framesForBomb = new Texture2D[7];
	
	public bool bRun = false;
	int index = 0;
	float findex = 0f;

	public int effIndex = 1;

	// Use this for initialization
	void Awake () {
		effIndex = 1;
		LoadFrameForCustomize ();
		renderer.enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if (bRun) {
			findex += 10 * Time.deltaTime;
			
			index = (int)findex;

			// On the finishing frame findex is reset before the switch, so frame 0 is assigned to
			// the now hidden renderer.
			if (index == 6 || index > 6) {
				index = 0;
				findex = 0f;
				bRun = false;
				renderer.enabled = false;
			}

			switch(effIndex) {
			case 1:
				index = (int)findex;
				renderer.material.mainTexture = frames[index];
				break;
			case 2:
				// Variants 2 and 3 wait one or two frame steps (0.1 or 0.2 s) and then show frames
				// shifted back by the same amount, so bursts can be staggered.
				if(findex > 1f) {
					index = (int)findex-1;
					renderer.material.mainTexture = frames[index];
				}
				break;
			case 3:
				if(findex > 2f) {
					index = (int)findex-2;
					renderer.material.mainTexture = frames[index];
				}
				break;
			case 10:
				index = (int)findex;
				renderer.material.mainTexture = framesForBomb[index];
				break;
			default:
				index = (int)findex;
				renderer.material.mainTexture = frames[index];
				break;
			}
		}
	}

	public void StartEffect(int nindex) {
		findex = 0f;
		index = 0;
		effIndex = nindex;
		bRun = true;
		renderer.enabled = true;
	}

	public void StartEffectForFruitBomb () {
		findex = 0f;
		index = 0;
		effIndex = 10;
		bRun = true;
		renderer.enabled = true;
	}

	void LoadFrameForCustomize () {
		for (int cnt = 0; cnt < 7; cnt++) {
			int cnt1 = cnt+1;
			frames [cnt] = (Texture2D)Resources.Load ("FruitEff/Cml_star_Lv2_"+cnt1.ToString());
		}

		// Fruit Bomb Effect
		for (int cnt = 0; cnt < 7; cnt++) {
			// Bomb frames are numbered from 0, while star frames are numbered from 1.
			framesForBomb[cnt] = (Texture2D)Resources.Load("FruitEff/FruitBombEff"+cnt.ToString());
		}
	}
}
