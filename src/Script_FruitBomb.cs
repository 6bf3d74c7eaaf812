/*
 * Shows a countdown card, either a fruit bomb or a silver or gold gift box, whose two digits are
 * the child objects timeTen and timeOne driven through Script_FruitBombTimer. BombOn and
 * RibonBoxOn set the texture, place and tilt the card by pos, move the digits to fit it and start
 * the display at 20. BombCounter then updates the digits, and calling either On method with false
 * hides the card and digits.
 */
using UnityEngine;

public class Script_FruitBomb : MonoBehaviour {
	/// <summary>
	/// Tens and ones digit objects, found once in Awake and used by both On methods and
	/// BombCounter.
	/// </summary>
	Script_FruitBombTimer cntTen;
	Script_FruitBombTimer cntOne;

	// Use this for initialization
	void Awake () {
		cntTen = transform.FindChild ("timeTen").GetComponent<Script_FruitBombTimer> ();
		cntOne = transform.FindChild ("timeOne").GetComponent<Script_FruitBombTimer> ();
		renderer.enabled = false;
	}

	public void BombOn (bool bOn, int pos) {
		if (bOn) {
			renderer.material.mainTexture = (Texture)Resources.Load("Fruits/fruitBombBg");
			
			transform.localPosition = new Vector3 (-2.25f, 3.3f, -1.5f);
			transform.localScale = new Vector3 (0.75f, 0.5f, 0.4f);
			// Each step in pos turns the card 10 degrees about y, so pos 1 gives 154 and pos 3
			// gives 174.
			transform.localRotation = Quaternion.Euler (new Vector3 (90f, 154f + 10 * (pos - 1), 0f));

			transform.FindChild ("timeTen").transform.localPosition = new Vector3 (2.07f, 0.5f, 0f);
			transform.FindChild ("timeTen").transform.localScale = new Vector3 (0.17f, 0.7f, 0.28f);

			transform.FindChild ("timeOne").transform.localPosition = new Vector3 (0.4f, 0.5f, 0f);
			transform.FindChild ("timeOne").transform.localScale = new Vector3 (0.17f, 0.7f, 0.28f);

			renderer.enabled = bOn;
			cntTen.BombCounterOn(bOn);
			cntOne.BombCounterOn(bOn);
			// The display starts at 20 (tens 2, ones 0).
			cntTen.SetCountForFruitBomb(2);
			cntOne.SetCountForFruitBomb(0);
		}
		else {
			renderer.enabled = bOn;
			cntTen.BombCounterOn(bOn);
			cntOne.BombCounterOn(bOn);
		}
	}

	public void BombCounter(int cnt) {
		
		// Example: 37 shows 3 and 7. Counts of 100 or more give a tens value of 10 or higher.
		int ten = cnt/10;
		int one = cnt%10;
		
		cntTen.SetCountForFruitBomb(ten);
		cntOne.SetCountForFruitBomb(one);

	}

	public void RibonBoxOn (bool bOn, int nType, int pos) {
		if (bOn) {
			// Types other than 1 or 2 keep whatever texture was set last.
			switch(nType) {
			case 1:
				renderer.material.mainTexture = (Texture)Resources.Load("Fruits/giftbomb_silvergift");
				break;
			case 2:
				renderer.material.mainTexture = (Texture)Resources.Load("Fruits/giftbomb_goldgift");
				break;
			}

			transform.localPosition = new Vector3 (0f, 2.92f, -1.5f);
			transform.localScale = new Vector3 (1.1f, 0.5f, 1f);
			transform.localRotation = Quaternion.Euler (new Vector3 (90f, 154f + 10 * (pos - 1), 0f));
			
			// The box is wider than the bomb, so the digits sit further out and are drawn
			// narrower.
			transform.FindChild ("timeTen").transform.localPosition = new Vector3 (4.05f, 0.5f, -2.36f);
			transform.FindChild ("timeTen").transform.localScale = new Vector3 (0.11f, 0.7f, 0.13f);
			
			transform.FindChild ("timeOne").transform.localPosition = new Vector3 (2.96f, 0.5f, -2.36f);
			transform.FindChild ("timeOne").transform.localScale = new Vector3 (0.11f, 0.7f, 0.13f);
			
			renderer.enabled = bOn;
			cntTen.BombCounterOn(bOn);
			cntOne.BombCounterOn(bOn);
			cntTen.SetCountForFruitBomb(2);
			cntOne.SetCountForFruitBomb(0);
		}
		else {
			renderer.enabled = bOn;
			cntTen.BombCounterOn(bOn);
			cntOne.BombCounterOn(bOn);
		}
	}
}
