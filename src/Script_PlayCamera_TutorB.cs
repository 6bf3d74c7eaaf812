/*
 * Sets up the same fifteen-fruit board and effect objects as TutorA. Start also spawns three
 * guests for the first three columns, with their timers off. There is no preview mode or reset.
 * TouchFruit repeats steps 0–4 without callbacks, and adds steps 10–13, which check juice colour
 * on guests and move later guests into the front spawn slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class Script_PlayCamera_TutorB : MonoBehaviour {

	public GameObject _fruit1;
	public GameObject _guest1;
	public GameObject _effectFruit;

	private GameObject effObj1;
	private GameObject effObj2;
	private GameObject effObj3;

	private List<GameObject> _lane1 = new List<GameObject>(8);
	private List<GameObject> _lane2 = new List<GameObject>(8);
	private List<GameObject> _lane3 = new List<GameObject>(8);
	/// <summary>
	/// Guests are stored in spawn order; steps 10–13 rely on indices 0–2 existing.
	/// </summary>
	private List<GameObject> _guests = new List<GameObject>(5);
	private Vector3[] guestPos = { new Vector3(1.3f, 0.25f,  0f), new Vector3(1.2f, 0.65f, 0.5f), new Vector3(1.1f, 0.95f, 1f), new Vector3(1f, 1.25f, 1.5f), new Vector3(0.9f,  1.55f, 2f)};
	private float[] X_1={-4.1f, -4.4f, -4.82f, -5.16f, -5.5f, -5.95f, -6.5f, -7.05f};
	private float X_2=-0.3f;
	private float[] X_3 = {3.5f, 3.75f, 4.1f, 4.52f, 4.81f, 5.23f, 5.63f, 6f};
	private float[] Y_common={ 8.55f, 7.3f, 6f, 4.7f, 3f, 1.45f, -0.53f, -2.54f };
	private float[] Z_common={ 15f, 14f, 13f, 12f, 11f, 10f, 9f,8f };
	private float[] scale_c={ 0.28f,0.32f,0.36f,0.4f,0.45f,0.49f,0.54f,0.6f};
	/// <summary>
	/// Column positions and scales follow the same layout and indexing as in TutorA: column minus
	/// one, columns 1–8.
	/// </summary>
	private float[] scale_z={ 0.28f,0.42f,0.46f,0.5f,0.55f,0.59f,0.64f,0.7f};

	// Use this for initialization
	void Start () {
		GameObject fruit;

		//Init Fruits
		for (int i = 0; i < 3; i++) {
			fruit = Init_Fruit (1, (i + 1), i);
			_lane1.Insert (i, fruit);
			fruit = Init_Fruit (2, (i + 1), i);
			_lane2.Insert (i, fruit);
			fruit = Init_Fruit (3, (i + 1), i);
			_lane3.Insert (i, fruit);

			// new guest
			NewGuest (i, i);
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

		InitFruitEffect ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void NewGuest(int No, int nCol){
		GameObject guest = (GameObject)Instantiate (_guest1, guestPos [No], _guest1.transform.rotation);
		// InitGuest runs before TimerOff, so the guest is set up first and then has its timer
		// stopped.
		guest.GetComponent<Script_Guest> ().InitGuest (nCol);
		guest.GetComponent<Script_Guest> ().TimerOff ();
		_guests.Add (guest);
	}

	private GameObject Init_Fruit(int row, int col, int type){

		Vector3 Pos;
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

		// As in TutorA, the prefab's own scale is set before cloning, so each clone takes its
		// column's scale.
		_fruit1.transform.localScale = new Vector3 (scale_c [col - 1], scale_z [col - 1], scale_z [col - 1]);
		GameObject fruit = (GameObject)Instantiate (_fruit1, Pos, _fruit1.transform.rotation);
		fruit.GetComponent<Script_FruitsModel>().iRow = row;
		fruit.GetComponent<Script_FruitsModel>().iColumn = col;
		fruit.GetComponent<Script_FruitsModel>().bEnableClick = true;
		fruit.GetComponent<Script_FruitsModel> ().ChangeTextureFruit (type);
		return fruit;

	}

	void InitFruitEffect(){
		Vector3 Pos=new Vector3(X_1[0], Y_common[0], Z_common[0]);
		effObj1 = (GameObject)Instantiate (_effectFruit, Pos, _effectFruit.transform.rotation);
		effObj2 = (GameObject)Instantiate (_effectFruit, Pos, _effectFruit.transform.rotation);
		effObj3 = (GameObject)Instantiate (_effectFruit, Pos, _effectFruit.transform.rotation);
	}

	public void TouchFruit(int nStep)
	{
		// Steps 0–4 match TutorA; 10–13 drive the guests, and other numbers do nothing.
		switch (nStep) {
		case 0:
			_lane3[4].GetComponent<Script_FruitsModel>().bClicked=true;
			_lane3[4].GetComponent<Script_FruitsModel>().ChangeTextureSelected();
			transform.FindChild("Pan3_sel3").GetComponent<Script_PLAY_Pan2> ().RenderOnSelectedRow (3);
			break;
		case 1:
			_lane3[4].GetComponent<Script_FruitsModel>().ChangeTextureSelected();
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
			Vector3 newPos2 = new Vector3(X_1[6], Y_common[6], Z_common[6]);
			iTween.MoveTo(_lane2[4].gameObject, iTween.Hash("position",newPos2,"easetype",iTween.EaseType.spring,"time",0.3f));
			_lane2[4].transform.localScale = new Vector3 (scale_c [6], scale_z [6], scale_z [6]);
			break;
		case 4:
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

			// Hides the column-5 fruit in all three lanes, including the two moved in steps 1 and
			// 3.
			_lane1[4].gameObject.SetActive(false);
			_lane2[4].gameObject.SetActive(false);
			_lane3[4].gameObject.SetActive(false);
			break;
		case 10:
			// The first guest is checked against colour value 1.
			_guests[0].GetComponent<Script_Guest>().CheckJuiceColorForTutorial(1);
			break;
		case 11:
			// Guests 1 and 2 each step forward one slot, into spawn points 0 and 1.
			_guests[1].transform.localPosition= guestPos[0];
			_guests[2].transform.localPosition= guestPos[1];
			break;
		case 12:
			// The second guest is checked against colour value 2.
			_guests[1].GetComponent<Script_Guest>().CheckJuiceColorForTutorial(2);
			break;
		case 13:
			// The third guest moves up to the front spawn point.
			_guests[2].transform.localPosition= guestPos[0];
			break;
		default:
			break;
		}
	}
}
