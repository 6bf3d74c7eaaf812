/*
 * Builds a fixed tutorial board of fifteen fruit clones at Start, in three lanes of five columns,
 * plus three effect objects. TouchFruit then plays scripted steps by number. Steps 0–3 select the
 * column-5 fruits of lanes 3 and 2 and slide them into lane 1's columns 6 and 7. Step 4 fires the
 * combo effects, sound and camera shake, then hides the three column-5 fruits. With preview on,
 * steps 3 and 4 report to a Tutor_PlayA on the object named "TutorC", and ResetFruitPosition
 * restores the board so the steps can replay.
 */
using UnityEngine;
using System.Collections.Generic;

public class Script_PlayCamera_TutorA : MonoBehaviour {

	public GameObject _fruit1;
	public GameObject _guest1;
	public GameObject _effectFruit;

	private GameObject effObj1;
	private GameObject effObj2;
	private GameObject effObj3;

	/// <summary>
	/// Each lane list is indexed by column minus one, because Start inserts in column order; the
	/// steps only touch index 4, which is column 5.
	/// </summary>
	private List<GameObject> _lane1 = new List<GameObject>(8);
	private List<GameObject> _lane2 = new List<GameObject>(8);
	private List<GameObject> _lane3 = new List<GameObject>(8);
	private List<GameObject> _guests = new List<GameObject>(5);
	/// <summary>
	/// Spawn points for NewGuest, picked by its No argument, so No must be 0–4.
	/// </summary>
	private Vector3[] guestPos = { new Vector3(1.3f, 0.25f,  0f), new Vector3(1.2f, 0.65f, 0.5f), new Vector3(1.1f, 0.95f, 1f), new Vector3(1f, 1.25f, 1.5f), new Vector3(0.9f,  1.55f, 2f)};
	/// <summary>
	/// X_1 and X_3 give a per-column x for lanes 1 and 3, while lane 2 uses the single X_2; all
	/// arrays below are indexed by column minus one and have eight entries, so valid columns are
	/// 1–8.
	/// </summary>
	private float[] X_1={-4.1f, -4.4f, -4.82f, -5.16f, -5.5f, -5.95f, -6.5f, -7.05f};
	private float X_2=-0.3f;
	private float[] X_3 = {3.5f, 3.75f, 4.1f, 4.52f, 4.81f, 5.23f, 5.63f, 6f};
	private float[] Y_common={ 8.55f, 7.3f, 6f, 4.7f, 3f, 1.45f, -0.53f, -2.54f };
	private float[] Z_common={ 15f, 14f, 13f, 12f, 11f, 10f, 9f,8f };
	/// <summary>
	/// x scale comes from scale_c and y/z from scale_z; for example column 5 gives (0.45, 0.55,
	/// 0.55).
	/// </summary>
	private float[] scale_c={ 0.28f,0.32f,0.36f,0.4f,0.45f,0.49f,0.54f,0.6f};
	private float[] scale_z={ 0.28f,0.42f,0.46f,0.5f,0.55f,0.59f,0.64f,0.7f};
	/// <summary>
	/// Set by SetPreviewOnOff; when true, steps 3 and 4 and goBackToOrigin call back into
	/// Tutor_PlayA.
	/// </summary>
	private bool bPreview = false;


	// Use this for initialization
	void Start () {
		
		GameObject fruit;

		//Init Fruits
		for (int i = 0; i < 3; i++) {
			// Columns 1–3 get fruit type equal to i (0, 1, 2); columns 4 and 5 below get types 1
			// and 0.
			fruit = Init_Fruit (1, (i + 1), i);
			_lane1.Insert (i, fruit);
			fruit = Init_Fruit (2, (i + 1), i);
			_lane2.Insert (i, fruit);
			fruit = Init_Fruit (3, (i + 1), i);
			_lane3.Insert (i, fruit);
		}

		fruit = Init_Fruit(1, 4, 1);
		_lane1.Insert(3, fruit);
		fruit = Init_Fruit(2, 4, 1);
		_lane2.Insert(3, fruit);
		fruit = Init_Fruit(3, 4, 1);
		_lane3.Insert(3, fruit);

		fruit = Init_Fruit(1, 5, 0);
		_lane1.Insert(4, fruit);
		fruit = Init_Fruit(2, 5, 0);
		_lane2.Insert(4, fruit);
		fruit = Init_Fruit(3, 5, 0);
		_lane3.Insert(4, fruit);

		// Created after the fruits at lane 1 column 1; step 4 moves them into place.
		InitFruitEffect ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void NewGuest(int No){
		GameObject guest = (GameObject)Instantiate (_guest1, guestPos [No], _guest1.transform.rotation);
		_guests.Add (guest);
	}

	private GameObject Init_Fruit(int row, int col, int type){

		Vector3 Pos;
		// Rows 1–3 pick the lane's x; any other row parks the fruit at (0, 0, -100). A column
		// outside 1–8 throws an index exception.
		switch (row) {
		case 1:
			Pos=new Vector3(X_1[col-1], Y_common[col-1], Z_common[col-1]);
			break;
		case 2:
			Pos=new Vector3(X_2, Y_common[col-1], Z_common[col-1]);
			break;
		case 3:
			Pos=new Vector3(X_3[col-1], Y_common[col-1], Z_common[col-1]);
			break;
		default:
			Pos=new Vector3(0f, 0f, -100f);
			break;
		}

		// The scale is written onto the _fruit1 prefab object itself so the clone inherits it; the
		// prefab keeps the last column's scale, e.g. column 3 leaves (0.36, 0.46, 0.46).
		_fruit1.transform.localScale = new Vector3 (scale_c [col - 1], scale_z [col - 1], scale_z [col - 1]);
		GameObject fruit = (GameObject)Instantiate (_fruit1, Pos, _fruit1.transform.rotation);
		fruit.GetComponent<Script_FruitsModel>().iRow = row;
		fruit.GetComponent<Script_FruitsModel>().iColumn = col;
		fruit.GetComponent<Script_FruitsModel>().bEnableClick = true;
		fruit.GetComponent<Script_FruitsModel> ().ChangeTextureFruit (type);
		return fruit;

	}

	void InitFruitEffect(){
		// ResetFruitPosition calls this again, which makes three new objects and overwrites these
		// three references.
		Vector3 Pos=new Vector3(X_1[0], Y_common[0], Z_common[0]);
		effObj1 = (GameObject)Instantiate (_effectFruit, Pos, _effectFruit.transform.rotation);
		effObj2 = (GameObject)Instantiate (_effectFruit, Pos, _effectFruit.transform.rotation);
		effObj3 = (GameObject)Instantiate (_effectFruit, Pos, _effectFruit.transform.rotation);
	}

	public void TouchFruit(int nStep)
	{
		// Steps are meant to arrive in order 0–4; any other number does nothing.
		switch (nStep) {
		case 0:
			_lane3[4].GetComponent<Script_FruitsModel>().bClicked=true;
			_lane3[4].GetComponent<Script_FruitsModel>().ChangeTextureSelected();
			transform.FindChild("Pan3_sel3").GetComponent<Script_PLAY_Pan2> ().RenderOnSelectedRow (3);
			break;
		case 1:
			_lane3[4].GetComponent<Script_FruitsModel>().ChangeTextureSelected();
			// Target is lane 1's column 6 (index 5), and the fruit takes that column's scale so it
			// matches its new slot.
			Vector3 newPos = new Vector3(X_1[5], Y_common[5], Z_common[5]);
			iTween.MoveTo(_lane3[4].gameObject, iTween.Hash("position",newPos,"easetype",iTween.EaseType.spring,"time",0.3f));
			_lane3[4].transform.localScale = new Vector3 (scale_c [5], scale_z [5], scale_z [5]);
			transform.FindChild("Pan3_sel3").GetComponent<Script_PLAY_Pan2> ().RenderOff ();
			break;
		case 2:
			_lane2[4].GetComponent<Script_FruitsModel>().bClicked=true;
			_lane2[4].GetComponent<Script_FruitsModel>().ChangeTextureSelected();
			transform.FindChild("Pan3_sel2").GetComponent<Script_PLAY_Pan2> ().RenderOnSelectedRow (2);
			break;
		case 3:
			_lane2[4].GetComponent<Script_FruitsModel>().ChangeTextureSelected();
			// Lane 2's fruit goes to lane 1's column 7 (index 6), next to the one moved in step 1.
			Vector3 newPos2 = new Vector3(X_1[6], Y_common[6], Z_common[6]);
			iTween.MoveTo(_lane2[4].gameObject, iTween.Hash("position",newPos2,"easetype",iTween.EaseType.spring,"time",0.3f));
			_lane2[4].transform.localScale = new Vector3 (scale_c [6], scale_z [6], scale_z [6]);
			// previewing
			if (bPreview == true) {
				GameObject.Find("TutorC").GetComponent<Tutor_PlayA>().StepPreView();
			}
			break;
		case 4:
			// The three effects sit on lane 1's columns 7, 6 and 5, offset 0.5 lower in z.
			Vector3 pos1 = new Vector3(X_1[6], Y_common[6], Z_common[6]-0.5f);
			Vector3 pos2 = new Vector3(X_1[5], Y_common[5], Z_common[5]-0.5f);
			Vector3 pos3 = new Vector3(X_1[4], Y_common[4], Z_common[4]-0.5f);
			effObj1.transform.localPosition=pos1;
			effObj2.transform.localPosition=pos2;
			effObj3.transform.localPosition=pos3;
			
			effObj1.GetComponent<Script_FruitComEff>().StartEffect(1);
			effObj2.GetComponent<Script_FruitComEff>().StartEffect(2);
			effObj3.GetComponent<Script_FruitComEff>().StartEffect(3);
			Script_SoundManager.Instance.Effect_CompFruits();

			//camera
			iTween.ShakePosition(this.gameObject, new Vector3(0.2f, 0.2f, 0.08f), 0.2f);

			// All three column-5 fruits are hidden, including the two that were moved; they stay
			// at index 4, so ResetFruitPosition can find them.
			_lane1[4].gameObject.SetActive(false);
			_lane2[4].gameObject.SetActive(false);
			_lane3[4].gameObject.SetActive(false);

			//   for previewing case
			if (bPreview == true) {
				GameObject.Find("TutorC").GetComponent<Tutor_PlayA>().EndPreview();
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Only forwards to StepPreView while preview is on.
	/// </summary>
	void goBackToOrigin(){
		if (bPreview == true) {
			GameObject.Find("TutorC").GetComponent<Tutor_PlayA>().StepPreView();
		}
	}

	// for preview
	public void SetPreviewOnOff(bool bOn)
	{
		bPreview = bOn;
	}

	public void ResetFruitPosition(){
		// Lane 1's fruit never moves, so it is only reactivated; lanes 2 and 3 get back their
		// column-5 scale and position.
		_lane1[4].gameObject.SetActive(true);
		_lane2[4].gameObject.SetActive(true);
		_lane3[4].gameObject.SetActive(true);

		_lane2[4].transform.localScale = new Vector3 (scale_c [4], scale_z [4], scale_z [4]);
		_lane3[4].transform.localScale = new Vector3 (scale_c [4], scale_z [4], scale_z [4]);
		_lane2[4].transform.localPosition=new Vector3(X_2, Y_common[4], Z_common[4]);
		_lane3[4].transform.localPosition=new Vector3(X_3[4], Y_common[4], Z_common[4]);
		// Re-creates the effect objects at their start point for the next run of step 4.
		InitFruitEffect ();
	}
}
