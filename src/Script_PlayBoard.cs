using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The play board shared by the four play controllers (Script_Play_SglLv1/SglLv24 and
/// Script_Play_NetLv13/NetLv24): lanes of fruits, picking and dropping, matches, juice, guests,
/// burn, bombs, ribbon boxes, ice, grey events and pineapple attacks. Script_PlayBoardSgl and
/// Script_PlayBoardNet add what the single and the net game do differently; each controller then
/// names its UI, juice buttons and pans and says how many lanes it has.
///
/// A lane holds up to 8 fruits in columns 1 (far) to 8 (near); its front fruit is the nearest. A
/// touch on a lane picks its front fruit, a touch on another lane drops it there in front of that
/// lane's front fruit. Three fruits of one kind at the front of a lane match. A lane that loses
/// fruits is refilled from the far end back to 5, the rest moving nearer.
/// </summary>
public abstract class Script_PlayBoard : MonoBehaviour
{
	public GameObject _fruit1;			// fruit tile (Script_FruitsModel)
	public GameObject _guest1;			// guest (Script_Guest)
	public GameObject _guest2;			// frog guest, wants any colour but its own (Script_Guest1)
	public GameObject _guest3;			// pudding guest, wants two flavours (Script_Guest2)
	public GameObject _effectFruit;		// match stars (Script_FruitComEff)
	public GameObject _iceEffect;		// ice tile (Script_IceEffect)
	public GameObject _pineAttack;		// pineapple (Script_PineAttackNew)
	public GameObject _itemBreakIce;	// hammer of the ice item (Script_ItemBreak)
	
	// Set while a fruit grey event runs; the UI asks for it before it picks the grey reward.
	public bool bEventGrey = false;
	
	protected const int MAX_COLUMN = 8;
	protected const int BASE_FRUITS = 5;
	
	/// <summary>
	/// Column index 0 is the far end of a lane: Y falls, Z nears and scale grows as the column
	/// rises (the tutorial board's tables).
	/// </summary>
	protected float[] Y_common = { 8.55f, 7.3f, 6f, 4.7f, 3f, 1.45f, -0.53f, -2.54f };
	protected float[] Z_common = { 15f, 14f, 13f, 12f, 11f, 10f, 9f, 8f };
	protected float[] scale_c = { 0.28f, 0.32f, 0.36f, 0.4f, 0.45f, 0.49f, 0.54f, 0.6f };
	protected float[] scale_z = { 0.28f, 0.42f, 0.46f, 0.5f, 0.55f, 0.59f, 0.64f, 0.7f };
	
	/// <summary>
	/// Lane x per column. Three lanes are the tutorial board's; of four, the outer lanes run where
	/// those of three do and the inner two evenly between them.
	/// </summary>
	protected static float[][] X_3LANE = {
		new float[] { -4.1f, -4.4f, -4.82f, -5.16f, -5.5f, -5.95f, -6.5f, -7.05f },
		new float[] { -0.3f, -0.3f, -0.3f, -0.3f, -0.3f, -0.3f, -0.3f, -0.3f },
		new float[] { 3.5f, 3.75f, 4.1f, 4.52f, 4.81f, 5.23f, 5.63f, 6f }
	};
	protected static float[][] X_4LANE = {
		new float[] { -4.1f, -4.4f, -4.82f, -5.16f, -5.5f, -5.95f, -6.5f, -7.05f },
		new float[] { -1.57f, -1.68f, -1.85f, -1.93f, -2.06f, -2.22f, -2.46f, -2.7f },
		new float[] { 0.97f, 1.03f, 1.13f, 1.29f, 1.37f, 1.5f, 1.59f, 1.65f },
		new float[] { 3.5f, 3.75f, 4.1f, 4.52f, 4.81f, 5.23f, 5.63f, 6f }
	};
	
	/// <summary>
	/// Guest slots run from the front (index 0) backwards, each further up, left and deeper.
	/// </summary>
	protected Vector3[] guestPos = { new Vector3(1.3f, 0.25f, 0f), new Vector3(1.2f, 0.65f, 0.5f), new Vector3(1.1f, 0.95f, 1f), new Vector3(1f, 1.25f, 1.5f), new Vector3(0.9f, 1.55f, 2f) };
	
	protected int gameLevel;
	protected int nMyLevel;
	protected int nLanes;
	
	private List<Script_FruitsModel>[] lanes;
	private Script_PlayPan[] pans;
	private int selLane = -1;
	
	private bool bRunning = false;		// between ProcNowStart and ProcTimeOver
	private bool bPause = false;		// pause window
	private bool bTutorStop = false;	// in-game tutorial popup
	
	private bool bJuiceLevel;
	private bool bMissionLevel;
	private int typeBurn = 0;			// 0 none, 1 double, 2 quick
	private bool bGreyFruits = false;
	
	private List<GameObject> guests = new List<GameObject>(5);
	
	private Dictionary<Script_FruitsModel, Script_IceEffect> iceTiles = new Dictionary<Script_FruitsModel, Script_IceEffect>();
	private List<Script_IceEffect> brokenIce = new List<Script_IceEffect>();
	
	private Script_FruitsModel bombFruit;
	private GameObject pineObj;
	private int pineLane = -1;
	private Script_FruitsModel pineFruit;
	private Script_FruitsModel tutorFruit;
	
	private GameObject[] effObj;
	private GameObject effBomb;
	
	//---what each controller names
	protected abstract int LaneCount();
	protected abstract string PanName(int lane);
	protected abstract string UIName();
	protected abstract string JuiceBtnName(int type);	// the juice button of fruit kind type
	protected abstract void ComboFruit(int num, bool bBreakIce);
	protected abstract void FillJuice(int type, bool bDouble);
	protected abstract void ReportMissionColor(int type);
	protected abstract void ReportBombExploded();
	protected abstract void ReportEarnRibbonBox();
	
	protected virtual void OnBombBorn(Script_FruitsModel fruit) { }
	protected virtual void OnBombExploded() { }
	protected virtual void OnRibbonBorn(Script_FruitsModel fruit) { }
	protected virtual void OnReleasePine() { }
	protected virtual bool AcceptPineAttack() { return true; }
	
	void Start()
	{
		gameLevel = gameManager.instance._GameLevel;
		nMyLevel = gameManager.instance._MyLv;
		nLanes = LaneCount();
		
		bJuiceLevel = (gameLevel == 3 || gameLevel == 4 || gameLevel == 5);
		bMissionLevel = (gameLevel == 7 || gameLevel == 8);
		
		lanes = new List<Script_FruitsModel>[nLanes];
		pans = new Script_PlayPan[nLanes];
		for (int i = 0; i < nLanes; i++)
		{
			lanes[i] = new List<Script_FruitsModel>(MAX_COLUMN);
			pans[i] = FindPan(PanName(i));
		}
		
		for (int i = 0; i < nLanes; i++)
		{
			Refill(i, false);
		}
		
		InitFruitEffect();
		
		if (bJuiceLevel)
		{
			for (int i = 0; i < guestPos.Length; i++)
			{
				NewGuest(i);
			}
		}
		
		ApplyTimers();
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void Update()
	{
		CheckGuests();
		CheckIce();
		CheckGrey();
		
		if (!bRunning || bPause || bTutorStop) return;
		
		if (!Input.GetMouseButtonDown(0)) return;
		
		float gx = Input.mousePosition.x;
		float gy = Screen.height - Input.mousePosition.y;
		
		if (!InBoard(gx, gy)) return;
		
		TouchLane(LaneAt(gx));
	}
	
	//---board
	
	private Script_PlayPan FindPan(string name)
	{
		// The tutorials keep the pans under the play camera; the play scenes have them at the top.
		Transform child = transform.FindChild(name);
		if (child != null) return child.GetComponent<Script_PlayPan>();
		
		GameObject obj = GameObject.Find(name);
		if (obj != null) return obj.GetComponent<Script_PlayPan>();
		
		return null;
	}
	
	protected float[] LaneX(int lane)
	{
		if (nLanes == 4) return X_4LANE[lane];
		return X_3LANE[lane];
	}
	
	/// <summary>
	/// Four lanes take fruits three quarters the size, so that they fit side by side.
	/// </summary>
	protected float FruitScale()
	{
		if (nLanes == 4) return 0.75f;
		return 1f;
	}
	
	protected Vector3 CellPos(int lane, int col)
	{
		return new Vector3(LaneX(lane)[col - 1], Y_common[col - 1], Z_common[col - 1]);
	}
	
	protected Vector3 CellScale(int col)
	{
		float f = FruitScale();
		return new Vector3(scale_c[col - 1] * f, scale_z[col - 1] * f, scale_z[col - 1] * f);
	}
	
	/// <summary>
	/// The touch areas match the tutorial's touch points (lanes at x 270, 475 and 670 of 960): a
	/// lane's screen x is about 480 + 39 times its x at column 5.
	/// </summary>
	private int LaneAt(float gx)
	{
		float screenDX = Screen.width / 960f;
		int best = 0;
		float bestDist = 100000f;
		
		for (int i = 0; i < nLanes; i++)
		{
			float sx = (480f + 39f * LaneX(i)[4]) * screenDX;
			float dist = Mathf.Abs(gx - sx);
			if (dist < bestDist)
			{
				bestDist = dist;
				best = i;
			}
		}
		return best;
	}
	
	/// <summary>
	/// Touches on the UI are not board touches: the top bar, the item slots on the left and, in
	/// juice levels, the juice and serve buttons along the bottom.
	/// </summary>
	private bool InBoard(float gx, float gy)
	{
		float screenDX = Screen.width / 960f;
		float screenDY = Screen.width * 2 / 1920f;
		
		if (gy < 100 * screenDY) return false;
		if (bJuiceLevel && gy > 495 * screenDY) return false;
		if (gx < 115 * screenDX && gy > 330 * screenDY) return false;
		
		return true;
	}
	
	private Script_FruitsModel NewFruit(int lane, int col, int type1, int type2)
	{
		Vector3 pos = CellPos(lane, col);
		Vector3 scl = CellScale(col);
		
		GameObject obj = (GameObject)Instantiate(_fruit1, pos, _fruit1.transform.rotation);
		obj.transform.localScale = scl;
		
		Script_FruitsModel fruit = obj.GetComponent<Script_FruitsModel>();
		// Rerolls the kind while it equals both fruits in front of it, so no lane is born matched.
		fruit.CheckAddNewFruit(lane + 1, type1, type2);
		fruit.iColumn = col;
		fruit.bEnableClick = true;
		fruit.targetPos = pos;
		fruit.targetScl = scl;
		
		if (typeBurn == 1) fruit.BurnningTexture();
		else if (typeBurn == 2) fruit.BurnningTexture2();
		
		fruit.PauseOnOffFruitTime(!bRunning || bPause);
		fruit.StopTimeForTutor(bTutorStop);
		
		return fruit;
	}
	
	private void MoveFruit(Script_FruitsModel fruit, int lane, int col)
	{
		Vector3 pos = CellPos(lane, col);
		Vector3 scl = CellScale(col);
		
		fruit.iRow = lane + 1;
		fruit.iColumn = col;
		fruit.targetPos = pos;
		fruit.targetScl = scl;
		
		iTween.MoveTo(fruit.gameObject, iTween.Hash("position", pos, "easetype", iTween.EaseType.spring, "time", 0.3f));
		fruit.transform.localScale = scl;
		
		Script_IceEffect ice;
		if (iceTiles.TryGetValue(fruit, out ice))
		{
			Vector3 icePos = new Vector3(pos.x, pos.y, pos.z - 0.1f);
			iTween.MoveTo(ice.gameObject, iTween.Hash("position", icePos, "easetype", iTween.EaseType.spring, "time", 0.3f));
			ice.transform.localScale = scl;
		}
	}
	
	/// <summary>
	/// Fills a lane back to 5 fruits: the fruits it has move nearer and new ones enter at the far
	/// end.
	/// </summary>
	private void Refill(int lane, bool bMove)
	{
		List<Script_FruitsModel> list = lanes[lane];
		int add = BASE_FRUITS - list.Count;
		if (add <= 0) return;
		
		if (bMove)
		{
			for (int i = 0; i < list.Count; i++)
			{
				MoveFruit(list[i], lane, i + 1 + add);
			}
		}
		
		// Built from the front backwards, so each new fruit sees the two in front of it.
		for (int col = add; col > 0; col--)
		{
			int type1 = list.Count > 0 ? list[0]._Type_Fruit : -1;
			int type2 = list.Count > 1 ? list[1]._Type_Fruit : -1;
			list.Insert(0, NewFruit(lane, col, type1, type2));
		}
	}
	
	private Script_FruitsModel FrontFruit(int lane)
	{
		List<Script_FruitsModel> list = lanes[lane];
		if (list.Count == 0) return null;
		return list[list.Count - 1];
	}
	
	private List<Script_FruitsModel> AllFruits()
	{
		List<Script_FruitsModel> all = new List<Script_FruitsModel>();
		if (lanes == null) return all;
		
		for (int i = 0; i < nLanes; i++)
		{
			all.AddRange(lanes[i]);
		}
		return all;
	}
	
	//---touch
	
	private void TouchLane(int lane)
	{
		Script_SoundManager.Instance.Effect_SelectFruitPan();
		
		// A lane under a pineapple takes no fruit: a touch with nothing picked hits the pineapple,
		// a drop is refused.
		if (lane == pineLane)
		{
			if (selLane < 0) ProgressPine();
			else ShowNoTouchPine();
			return;
		}
		
		if (selLane < 0)
		{
			PickFruit(lane);
		}
		else if (selLane == lane)
		{
			ReleaseSelect();
		}
		else
		{
			DropFruit(lane);
		}
	}
	
	private void PickFruit(int lane)
	{
		Script_FruitsModel fruit = FrontFruit(lane);
		if (fruit == null) return;
		
		// Frozen and hidden fruits stay where they are.
		if (fruit.IsICE || fruit.IsPine || !fruit.bLife) return;
		
		fruit.bClicked = true;
		fruit.ChangeTextureSelected();
		if (pans[lane] != null) pans[lane].RenderOnSelectedRow(lane + 1);
		selLane = lane;
	}
	
	private void ReleaseSelect()
	{
		if (selLane < 0) return;
		
		Script_FruitsModel fruit = FrontFruit(selLane);
		if (fruit != null && fruit.bClicked)
		{
			fruit.ChangeTextureSelected();
		}
		if (pans[selLane] != null) pans[selLane].RenderOff();
		selLane = -1;
	}
	
	/// <summary>
	/// A juice button was touched: a picked fruit is put back.
	/// </summary>
	public void ReleaseSelectForJuice()
	{
		ReleaseSelect();
	}
	
	private void DropFruit(int lane)
	{
		if (lanes[lane].Count >= MAX_COLUMN) return;
		
		int from = selLane;
		Script_FruitsModel fruit = FrontFruit(from);
		ReleaseSelect();
		
		lanes[from].RemoveAt(lanes[from].Count - 1);
		lanes[lane].Add(fruit);
		MoveFruit(fruit, lane, lanes[lane].Count);
		
		Refill(from, true);
		
		CheckMatch(lane);
		CheckMatch(from);
	}
	
	//---match
	
	private void CheckMatch(int lane)
	{
		List<Script_FruitsModel> list = lanes[lane];
		int n = list.Count;
		if (n < 3) return;
		
		Script_FruitsModel f1 = list[n - 1];
		Script_FruitsModel f2 = list[n - 2];
		Script_FruitsModel f3 = list[n - 3];
		
		if (f1.IsPine || f2.IsPine || f3.IsPine) return;
		if (f1._Type_Fruit != f2._Type_Fruit || f1._Type_Fruit != f3._Type_Fruit) return;
		
		ResolveMatch(lane);
	}
	
	private void ResolveMatch(int lane)
	{
		List<Script_FruitsModel> list = lanes[lane];
		int n = list.Count;
		int type = list[n - 1]._Type_Fruit;
		
		bool bBomb = false;
		bool bRibbon = false;
		bool[] bIce = new bool[3];
		Vector3 bombPos = Vector3.zero;
		
		for (int k = 0; k < 3; k++)
		{
			Script_FruitsModel fruit = list[n - 1 - k];
			Vector3 pos = fruit.targetPos;
			
			// Effects sit 0.5 nearer the camera than the fruits so they draw in front.
			GameObject eff = effObj[lane * 3 + k];
			eff.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - 0.5f);
			eff.GetComponent<Script_FruitComEff>().StartEffect(k + 1);
			
			if (fruit.IsFruitBomb())
			{
				bBomb = true;
				bombPos = pos;
			}
			if (fruit.GetRibonBox())
			{
				bRibbon = true;
			}
			
			Script_IceEffect ice;
			if (iceTiles.TryGetValue(fruit, out ice))
			{
				bIce[k] = true;
				ice.BreakIce(fruit.targetScl.x);
				brokenIce.Add(ice);
				iceTiles.Remove(fruit);
			}
			
			if (fruit == bombFruit) bombFruit = null;
			if (fruit == tutorFruit) tutorFruit = null;
			
			Destroy(fruit.gameObject);
		}
		list.RemoveRange(n - 3, 3);
		
		Script_SoundManager.Instance.Effect_CompFruits();
		iTween.ShakePosition(gameObject, new Vector3(0.2f, 0.2f, 0.08f), 0.2f);
		
		if (bBomb)
		{
			effBomb.transform.localPosition = new Vector3(bombPos.x, bombPos.y, bombPos.z - 0.6f);
			effBomb.GetComponent<Script_FruitComEff>().StartEffectForFruitBomb();
			ReportBombExploded();
			OnBombExploded();
		}
		
		// Colour missions score only through the mission panel; every other level scores each
		// matched fruit, double while the double burn runs.
		if (bMissionLevel)
		{
			ReportMissionColor(type);
		}
		else
		{
			int num = (typeBurn == 1) ? 2 : 1;
			for (int k = 0; k < 3; k++)
			{
				ComboFruit(num, bIce[k]);
			}
		}
		
		if (bJuiceLevel)
		{
			if (typeBurn == 2)
			{
				// The quick burn hides the juice buttons: the juice goes straight to the front
				// guest.
				ServeGuestForBurn(type);
			}
			else
			{
				FillJuice(type, typeBurn == 1);
			}
		}
		
		Refill(lane, true);
		
		// Last, because the single UI stops the board while the box opens.
		if (bRibbon)
		{
			ReportEarnRibbonBox();
		}
	}
	
	private void InitFruitEffect()
	{
		Vector3 pos = CellPos(0, 1);
		
		effObj = new GameObject[nLanes * 3];
		for (int i = 0; i < effObj.Length; i++)
		{
			effObj[i] = (GameObject)Instantiate(_effectFruit, pos, _effectFruit.transform.rotation);
		}
		effBomb = (GameObject)Instantiate(_effectFruit, pos, _effectFruit.transform.rotation);
	}
	
	//---guests
	
	private void NewGuest(int index)
	{
		GameObject prefab = _guest1;
		
		// Mostly plain guests; a frog or a pudding guest now and then where the scene has them.
		int rand = Random.Range(0, 100);
		if (rand < 15 && _guest2 != null) prefab = _guest2;
		else if (rand < 30 && _guest3 != null) prefab = _guest3;
		
		GameObject guest = (GameObject)Instantiate(prefab, guestPos[index], prefab.transform.rotation);
		
		Script_Guest2 pudding = guest.GetComponent<Script_Guest2>();
		if (pudding != null)
		{
			// Two different flavours loop forever on colour 3, so a kiwi pudding wants kiwi twice.
			if (pudding._GuestStartColor[0] == 3 || Random.Range(0, 2) == 0) pudding.ChangeInitTypeGuest(1);
			else pudding.ChangeInitTypeGuest(0);
		}
		
		GuestSetInitTimer(guest, index);
		GuestPauseTimer(guest, !bRunning || bPause || bTutorStop);
		guests.Add(guest);
	}
	
	/// <summary>
	/// A served guest leaves on its own; then the queue steps forward, a new guest joins at the
	/// back and the new front guest's timer restarts.
	/// </summary>
	private void CheckGuests()
	{
		if (guests.Count == 0) return;
		
		GameObject front = guests[0];
		if (front != null && GuestLife(front)) return;
		
		if (front != null) Destroy(front);
		guests.RemoveAt(0);
		
		for (int i = 0; i < guests.Count; i++)
		{
			if (guests[i] == null) continue;
			iTween.MoveTo(guests[i], iTween.Hash("position", guestPos[i], "easetype", iTween.EaseType.easeOutCubic, "time", 0.3f));
		}
		
		NewGuest(guests.Count);
		
		if (guests[0] != null) GuestResetTimer(guests[0]);
	}
	
	private GameObject WaitingFrontGuest()
	{
		if (guests.Count == 0) return null;
		
		GameObject front = guests[0];
		if (front == null || !GuestLife(front) || GuestStatus(front) != 0) return null;
		
		return front;
	}
	
	public void CheckGuestJuice(int color)
	{
		GameObject guest = WaitingFrontGuest();
		if (guest == null) return;
		
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) { g.CheckJuiceColor(color); return; }
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) { g1.CheckJuiceColor(color); return; }
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) { g2.CheckJuiceColor(color); return; }
	}
	
	private void ServeGuestForBurn(int type)
	{
		GameObject guest = WaitingFrontGuest();
		if (guest == null) return;
		
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) { g.CheckJuiceColorForBurn(type); return; }
		
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null)
		{
			// The frog stays put after a burn serve, so it is sent off as after a normal one.
			g1.CheckJuiceColorForBurn(type);
			Vector3 pos = guest.transform.localPosition;
			iTween.MoveTo(guest, iTween.Hash("position", new Vector3(pos.x + 2.0f, pos.y, pos.z), "easetype", iTween.EaseType.easeInBounce, "time", 0.1f, "oncomplete", "goBackToOrigin"));
			return;
		}
		
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null)
		{
			// The pudding has no burn serve: it gets a flavour it wants.
			if (type == g2._GuestStartColor[0] || type == g2._GuestStartColor[1]) g2.CheckJuiceColor(type);
			else g2.CheckJuiceColor(g2._GuestStartColor[0]);
		}
	}
	
	private bool GuestLife(GameObject guest)
	{
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) return g.bLife;
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) return g1.bLife;
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) return g2.bLife;
		return false;
	}
	
	private int GuestStatus(GameObject guest)
	{
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) return g.iStatus;
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) return g1.iStatus;
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) return g2.iStatus;
		return -1;
	}
	
	private void GuestSetInitTimer(GameObject guest, int index)
	{
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) { g.SetInitTimer(index); return; }
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) { g1.SetInitTimer(index); return; }
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) { g2.SetInitTimer(index); return; }
	}
	
	private void GuestResetTimer(GameObject guest)
	{
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) { g.ResetTimer(); return; }
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) { g1.ResetTimer(); return; }
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) { g2.ResetTimer(); return; }
	}
	
	private void GuestPauseTimer(GameObject guest, bool bon)
	{
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) { g.PauseTimer(bon); return; }
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) { g1.PauseTimer(bon); return; }
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) { g2.PauseTimer(bon); return; }
	}
	
	private bool GuestGrey(GameObject guest)
	{
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) { if (g.bGrey) return false; g.ChangeGreyTexture(); return true; }
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) { if (g1.bGrey) return false; g1.ChangeGreyTexture(); return true; }
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) { if (g2.bGrey) return false; g2.ChangeGreyTexture(); return true; }
		return false;
	}
	
	private void GuestRestoreColor(GameObject guest)
	{
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) { g.RestoreColor(); return; }
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) { g1.RestoreColor(); return; }
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) { g2.RestoreColor(); return; }
	}
	
	private void GuestShuffle(GameObject guest, int color)
	{
		Script_Guest g = guest.GetComponent<Script_Guest>();
		if (g != null) { g.ChangeTextureForShuffle(color); return; }
		Script_Guest1 g1 = guest.GetComponent<Script_Guest1>();
		if (g1 != null) { g1.ChangeTextureForShuffle(color); return; }
		Script_Guest2 g2 = guest.GetComponent<Script_Guest2>();
		if (g2 != null) { g2.ChangeTextureForShuffle(color); return; }
	}
	
	//---run state
	
	private void ApplyTimers()
	{
		List<Script_FruitsModel> all = AllFruits();
		for (int i = 0; i < all.Count; i++)
		{
			all[i].PauseOnOffFruitTime(!bRunning || bPause);
			all[i].StopTimeForTutor(bTutorStop);
		}
		for (int i = 0; i < guests.Count; i++)
		{
			if (guests[i] != null) GuestPauseTimer(guests[i], !bRunning || bPause || bTutorStop);
		}
	}
	
	public void ProcNowStart()
	{
		bRunning = true;
		ApplyTimers();
	}
	
	public void ProcTimeOver()
	{
		bRunning = false;
		ReleaseSelect();
		ApplyTimers();
	}
	
	protected void PauseBoard(bool bpause)
	{
		bPause = bpause;
		if (bpause) ReleaseSelect();
		ApplyTimers();
	}
	
	protected void PauseBoardForTutor(bool bstop, int step)
	{
		bTutorStop = bstop;
		if (bstop) ReleaseSelect();
		ApplyTimers();
		
		// The grey-fruit tutorial holds the grey until its last popup is closed.
		if (!bstop && step == 26)
		{
			List<Script_FruitsModel> all = AllFruits();
			for (int i = 0; i < all.Count; i++) all[i].StopGreyTutor(false);
		}
	}
	
	//---burn
	
	public void StartBurnTime(int type)
	{
		typeBurn = type;
		
		List<Script_FruitsModel> all = AllFruits();
		for (int i = 0; i < all.Count; i++)
		{
			if (type == 1) all[i].BurnningTexture();
			else all[i].BurnningTexture2();
			RefreshTexture(all[i]);
		}
	}
	
	public void StopBurnTime()
	{
		typeBurn = 0;
		
		List<Script_FruitsModel> all = AllFruits();
		for (int i = 0; i < all.Count; i++)
		{
			all[i].RestoreBurnning();
			RefreshTexture(all[i]);
		}
	}
	
	/// <summary>
	/// The burn textures replace whatever the fruit showed; a grey or picked fruit gets its look
	/// back.
	/// </summary>
	private void RefreshTexture(Script_FruitsModel fruit)
	{
		if (fruit.bGreyEvent) fruit.ChangeGreyTexture();
		
		if (fruit.bClicked)
		{
			fruit.ChangeTextureSelected();
			fruit.bClicked = true;
			fruit.ChangeTextureSelected();
		}
	}
	
	//---bomb and ribbon box
	
	/// <summary>
	/// The fruit at the given place counted from the front of the lane (1 = front fruit), passing
	/// over fruits that already carry a bomb or a box, are hidden or frozen.
	/// </summary>
	private Script_FruitsModel PickSpecialFruit(int lane, int place)
	{
		List<Script_FruitsModel> list = lanes[lane];
		if (list.Count == 0) return null;
		
		int start = list.Count - place;
		if (start < 0) start = 0;
		
		for (int i = start; i >= 0; i--)
		{
			Script_FruitsModel fruit = list[i];
			if (!fruit.IsFruitBomb() && !fruit.GetRibonBox() && !fruit.IsPine && !fruit.IsICE) return fruit;
		}
		return null;
	}
	
	private int LaneOf(int pos)
	{
		int lane = pos - 1;
		if (lane < 0) lane = 0;
		if (lane > nLanes - 1) lane = nLanes - 1;
		return lane;
	}
	
	/// <summary>
	/// pos is the lane (1-based), place the fruit counted from the lane's front, cnt the count the
	/// bomb starts from; bstart false leaves the count held until StartBombForCharacter.
	/// </summary>
	protected void ArmBomb(int pos, int place, int cnt, bool bstart)
	{
		if (bMissionLevel) return;
		
		Script_FruitsModel fruit = PickSpecialFruit(LaneOf(pos), place);
		if (fruit == null) return;
		
		fruit.FruitBombOn(true, cnt, pos, bstart);
		bombFruit = fruit;
		
		OnBombBorn(fruit);
	}
	
	public void StartBombForCharacter(bool bstart, int addCnt)
	{
		if (bombFruit == null || !bombFruit.IsFruitBomb()) return;
		
		bombFruit.StartBombForCharacter(bstart, addCnt);
	}
	
	public void BirthRibonBox(int pos, int place, int kind, int cnt)
	{
		if (bMissionLevel) return;
		
		Script_FruitsModel fruit = PickSpecialFruit(LaneOf(pos), place);
		if (fruit == null) return;
		
		fruit.RibonBoxOn(true, kind, cnt, pos);
		
		OnRibbonBorn(fruit);
	}
	
	//---tutorial (single)
	
	protected void FireTutorStop(int step)
	{
		GameObject obj = GameObject.Find("stopTutor");
		if (obj == null) return;
		
		obj.GetComponent<TutorStop>().SetStopTutor(true, step);
	}
	
	/// <summary>
	/// Brings the fruit the tutorial talks about in front of its dimming plane.
	/// </summary>
	protected void LiftTutorFruit(Script_FruitsModel fruit)
	{
		tutorFruit = fruit;
		
		// A move still under way would carry it back.
		iTween[] tweens = fruit.gameObject.GetComponents<iTween>();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].enabled = false;
			Destroy(tweens[i]);
		}
		
		Vector3 pos = fruit.targetPos;
		fruit.transform.localPosition = new Vector3(pos.x, pos.y, 2f);
	}
	
	protected void RestoreTutorFruit()
	{
		if (tutorFruit == null) return;
		
		tutorFruit.transform.localPosition = tutorFruit.targetPos;
		tutorFruit = null;
	}
	
	//---events and items
	
	public void EventChangeColorFruits()
	{
		List<Script_FruitsModel> cand = new List<Script_FruitsModel>();
		List<Script_FruitsModel> all = AllFruits();
		for (int i = 0; i < all.Count; i++)
		{
			if (all[i].bLife && !all[i].bGreyEvent) cand.Add(all[i]);
		}
		
		for (int i = 0; i < 3 && cand.Count > 0; i++)
		{
			int idx = Random.Range(0, cand.Count);
			cand[idx].ChangeGreyTexture();
			cand.RemoveAt(idx);
		}
		
		bEventGrey = true;
		bGreyFruits = true;
	}
	
	public bool GetEventGreyColorFruits()
	{
		return bEventGrey;
	}
	
	/// <summary>
	/// Grey fruits recover on their own after 15 s; the event ends when none is grey any more.
	/// </summary>
	private void CheckGrey()
	{
		if (!bGreyFruits) return;
		
		List<Script_FruitsModel> all = AllFruits();
		for (int i = 0; i < all.Count; i++)
		{
			if (all[i].bGreyEvent) return;
		}
		bGreyFruits = false;
		bEventGrey = false;
	}
	
	public void EventChangeColorGuests()
	{
		List<GameObject> cand = new List<GameObject>();
		for (int i = 0; i < guests.Count; i++)
		{
			if (guests[i] != null && GuestLife(guests[i]) && GuestStatus(guests[i]) == 0) cand.Add(guests[i]);
		}
		
		while (cand.Count > 0)
		{
			int idx = Random.Range(0, cand.Count);
			if (GuestGrey(cand[idx])) return;
			cand.RemoveAt(idx);
		}
	}
	
	public void EventFreezeFruit()
	{
		if (_iceEffect == null) return;
		
		List<Script_FruitsModel> cand = new List<Script_FruitsModel>();
		List<Script_FruitsModel> all = AllFruits();
		for (int i = 0; i < all.Count; i++)
		{
			if (all[i].bLife && !all[i].IsICE && !all[i].IsPine) cand.Add(all[i]);
		}
		
		for (int i = 0; i < 3 && cand.Count > 0; i++)
		{
			int idx = Random.Range(0, cand.Count);
			Script_FruitsModel fruit = cand[idx];
			cand.RemoveAt(idx);
			
			if (fruit.bClicked) ReleaseSelect();
			
			Vector3 pos = fruit.targetPos;
			GameObject obj = (GameObject)Instantiate(_iceEffect, new Vector3(pos.x, pos.y, pos.z - 0.1f), _iceEffect.transform.rotation);
			obj.transform.localScale = fruit.targetScl;
			
			fruit.IsICE = true;
			iceTiles[fruit] = obj.GetComponent<Script_IceEffect>();
		}
	}
	
	private void CheckIce()
	{
		for (int i = brokenIce.Count - 1; i >= 0; i--)
		{
			Script_IceEffect ice = brokenIce[i];
			if (ice == null)
			{
				brokenIce.RemoveAt(i);
			}
			else if (!ice.bRun && !ice.bLife)
			{
				ice.DeleteIceEffect();
				brokenIce.RemoveAt(i);
			}
		}
	}
	
	public void UsingItemRestoreColor()
	{
		List<Script_FruitsModel> all = AllFruits();
		for (int i = 0; i < all.Count; i++)
		{
			all[i].RestoreColor();
		}
		for (int i = 0; i < guests.Count; i++)
		{
			if (guests[i] != null) GuestRestoreColor(guests[i]);
		}
		bGreyFruits = false;
		bEventGrey = false;
	}
	
	public void UsingItemBreakIce()
	{
		foreach (KeyValuePair<Script_FruitsModel, Script_IceEffect> pair in iceTiles)
		{
			pair.Key.IsICE = false;
			if (pair.Value == null) continue;
			pair.Value.BreakIce(pair.Key.targetScl.x);
			brokenIce.Add(pair.Value);
		}
		iceTiles.Clear();
		
		if (_itemBreakIce != null)
		{
			StartCoroutine(ShowItemBreak());
		}
	}
	
	IEnumerator ShowItemBreak()
	{
		GameObject obj = (GameObject)Instantiate(_itemBreakIce, _itemBreakIce.transform.localPosition, _itemBreakIce.transform.rotation);
		obj.GetComponent<Script_ItemBreak>().StartUsingItemEffect();
		yield return new WaitForSeconds(1.0f);
		Destroy(obj);
	}
	
	/// <summary>
	/// fills holds each juice button's cups (colour c is button c+1): every waiting guest is given
	/// a colour that has juice ready.
	/// </summary>
	protected void ShuffleGuests(int[] fills)
	{
		List<int> colors = new List<int>();
		for (int i = 0; i < fills.Length; i++)
		{
			if (fills[i] > 0) colors.Add(i);
		}
		if (colors.Count == 0) return;
		
		for (int i = 0; i < guests.Count; i++)
		{
			if (guests[i] == null || !GuestLife(guests[i]) || GuestStatus(guests[i]) != 0) continue;
			GuestShuffle(guests[i], colors[Random.Range(0, colors.Count)]);
		}
	}
	
	//---pineapple attack
	
	public void RecievePineAttack()
	{
		if (!AcceptPineAttack()) return;
		if (pineObj != null || _pineAttack == null) return;
		
		List<int> cand = new List<int>();
		for (int i = 0; i < nLanes; i++)
		{
			if (lanes[i].Count > 0) cand.Add(i);
		}
		if (cand.Count == 0) return;
		
		int lane = cand[Random.Range(0, cand.Count)];
		if (selLane == lane) ReleaseSelect();
		
		// The pineapple sits on the lane's front fruit, which hides under it, and closes the lane.
		Script_FruitsModel fruit = FrontFruit(lane);
		fruit.HideFruitForAttack();
		pineFruit = fruit;
		pineLane = lane;
		
		pineObj = (GameObject)Instantiate(_pineAttack, fruit.targetPos, _pineAttack.transform.rotation);
		
		Script_PineAttackNew pine = pineObj.GetComponent<Script_PineAttackNew>();
		if (pine != null)
		{
			pine.SetPinePosition(fruit.targetPos, fruit.targetScl);
			pine.StatusPineAttack(0);
		}
	}
	
	public void ReleasePineAttack()
	{
		if (pineFruit != null) pineFruit.ShowFruitForAttack();
		
		pineFruit = null;
		pineLane = -1;
		pineObj = null;
		
		OnReleasePine();
	}
	
	private void ProgressPine()
	{
		if (pineObj == null) return;
		
		Script_PineAttackNew pine = pineObj.GetComponent<Script_PineAttackNew>();
		if (pine != null) pine.ProgressPineappleStatus();
	}
	
	private void ShowNoTouchPine()
	{
		if (pineObj == null) return;
		
		Script_PineAttackNew pine = pineObj.GetComponent<Script_PineAttackNew>();
		if (pine != null) pine.ShowNoTouch();
	}
	
	//---helpers for the controllers
	
	protected T FindComponent<T>(string name) where T : class
	{
		GameObject obj = GameObject.Find(name);
		if (obj == null) return null;
		return obj.GetComponent<T>();
	}
	
	protected T FindUIChild<T>(string uiName, string child) where T : class
	{
		GameObject ui = GameObject.Find(uiName);
		if (ui == null) return null;
		
		// The juice buttons start inactive, so they are reached through the UI camera.
		Transform t = ui.transform.FindChild(child);
		if (t == null) return null;
		return t.GetComponent<T>();
	}
}
