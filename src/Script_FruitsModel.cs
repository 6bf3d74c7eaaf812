/*
 * Runs one fruit tile on a grid. At wake it builds a 10x10 quad mesh with an unlit transparent
 * material, picks a random fruit type and loads that type's normal, selected, grey and double
 * textures. Public calls from other scripts switch which of these textures is shown (selection,
 * the grey skill, burning mode) and arm a fruit bomb or ribbon-box counter that the child bombBg
 * displays. Update drives all timing from frame time: it ends the grey effect after timeGrey and
 * steps the counters down about every half second; when a counter runs out it plays the miss
 * effect and disarms. Tutorial flags read from gameManager at wake can hold counters or the grey
 * effect so they do not expire during scripted steps.
 */
using System;
using UnityEngine;

public class Script_FruitsModel : MonoBehaviour
{
	// A colour mission's fruit, as _Type_Fruit: 0 berry (red) .. 2 blueberry (blue); -1 none.
	public enum MatchColor { None = -1, MC_Red = 0, MC_Blue = 2 }

	private MeshFilter _meshFilter;
	private MeshRenderer _meshRenderer;
	private Mesh _mesh;
	private Material _materials;
	/// <summary>
	/// Fruit type index. 0 to 3 selects a texture set in SetMaterial and ChangeTextureFruit; any
	/// other value leaves the previously loaded textures in place, because the default case does
	/// nothing.
	/// </summary>
	public int _Type_Fruit;
	/// <summary>
	/// Cleared by HideFruitForAttack, and set again by ShowFruitForAttack and
	/// RestoreColorForFruitBomb.
	/// </summary>
	public bool bLife = true;
	
	private Texture _MainTexture;
	private Texture _ClickTexture;
	private Texture _GreyTexture;
	private Texture _DoubleTexture;
	private Texture _ClickDoubleTexture;
	
	public bool bClicked = false;
	/// <summary>
	/// Records whether ChangeTextureSelected last showed a selected texture, so the next call
	/// toggles back.
	/// </summary>
	private bool _bChangeTexture_clicked;
	
	public int iRow = 0;
	public int iColumn = 0;
	public bool bEnableClick = false;
	public Vector3 targetPos = Vector3.zero;
	public Vector3 targetScl = Vector3.zero;
	public bool bVibrate = false;
	/// <summary>
	/// AniVibrate places the fruit at oldPos plus a random offset, so this should hold the rest
	/// position whenever bVibrate is true.
	/// </summary>
	public Vector3 oldPos = Vector3.zero;
	/// <summary>
	/// Frame counter for AniVibrate; it wraps to 0 after passing 20.
	/// </summary>
	private int cntVibrate;
	
	public bool IsICE = false;
	public bool IsPine = false;
	
	//---vars for grey texture
	public bool bGreyEvent = false;
	/// <summary>
	/// Awake overwrites this with 15, so the grey effect lasts 15 seconds of unpaused Update time.
	/// </summary>
	private float timeGrey = 3.0f;
	private float timefactorGrey = 0;
	
	//---vars for fruit bomb
	private int nFruitBombTime = 20;
	private bool bFruitBomb = false;
	private bool bFruitBombStart = false;
	/// <summary>
	/// Set by StartBombForCharacter. While it is true, Update adds counts to nFruitBombTime before
	/// the countdown starts.
	/// </summary>
	private bool bFruitBombAdd;
	private int nAddBombTotalCount;
	private int nAddBomb;
	/// <summary>
	/// Shared accumulator for both the add phase and the countdown; each phase resets it when it
	/// steps.
	/// </summary>
	private float fFruitBombTime;
	/// <summary>
	/// Position in the six-step tint cycle used by ChangeColorForFruitBomb; it stays within 0..5.
	/// </summary>
	private int indexColorForBomb = 0;
	/// <summary>
	/// Counter display on the child "bombBg", used by both the fruit bomb and the ribbon box.
	/// </summary>
	private Script_FruitBomb FruitBombBg;
	
	//---vars for ribonbox
	private bool bRibonBox = false;
	private int nRibonBoxTime = 20;
	private float fRibonBoxTime = 0;
	
	//---vars for burnning
	private bool bFeverDouble = false;
	private bool bBurnTime = false;
	
	//---gameover
	private bool bPause = false;
	
	/// <summary>
	/// Created by InitMissBomb when a counter is armed, then moved and played by EffctMissBomb on
	/// expiry, so arming must come before expiry.
	/// </summary>
	private GameObject BombMiss;
	public GameObject _effectMiss;
	
	//---vars for tutorial
	private bool bTutorStop = false;
	/// <summary>
	/// bTutorStop and bTutorStopForGift put a floor on the bomb and ribbon-box counters,
	/// bStopTimeTutor freezes both countdowns, and bTutorGreyStop keeps grey from expiring.
	/// </summary>
	private bool bTutorStopForGift = false;
	private bool bStopTimeTutor = false;
	private bool bTutorGreyStop = false;
	
	void Awake()
	{
		IsICE = false;
		timeGrey = 15.0f;
		timefactorGrey = 0;
		
		_meshFilter = gameObject.AddComponent<MeshFilter>();
		_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		_materials = new Material(Shader.Find("Unlit/Transparent"));
		
		// Reading .mesh returns the filter's own mesh instance. It is cleared so the quad below
		// starts from no geometry, and a new Mesh is assigned only if none came back.
		_mesh = _meshFilter.mesh;
		
		if (_mesh != null)
		{
			_mesh.Clear();
		}
		else
		{	
			_mesh = new Mesh();
			_meshFilter.mesh = _mesh;
		}
		
		//---tutorial yes
		if (gameManager.instance._MyLv == 3)
		{	
			// For _MyLv 3 in single player, steps below 25 floor the bomb counter at 9, and steps
			// 30 or 35 hold grey. Only bTutorGreyStop can change later, through StopGreyTutor.
			if (gameManager.instance._stopTutorStep < 25 && !gameManager.instance._IsMulGameMode)
			{
				bTutorStop = true;
			}
			else if (gameManager.instance._stopTutorStep == 30 || gameManager.instance._stopTutorStep == 35)
			{	
				if (!gameManager.instance._IsMulGameMode)
				{
					bTutorGreyStop = true;
				}
			}
		}
		//---tutorial yes
		else if (gameManager.instance._MyLv == 6)
		{	
			// Step 50 on _MyLv 6 floors the ribbon-box counter at 5.
			if (gameManager.instance._stopTutorStep == 50 && !gameManager.instance._IsMulGameMode)
			{
				bTutorStopForGift = true;
			}
		}
		
		int gamelv = gameManager.instance._GameLevel;
		
		// Random.Range with ints excludes the maximum, so levels 2 and 4 give types 0 to 3 (kiwi
		// included) and other levels give 0 to 2.
		if (gamelv == 2 || gamelv == 4) 
		{
			_Type_Fruit = UnityEngine.Random.Range(0, 4);
		}
		else 
		{
			_Type_Fruit = UnityEngine.Random.Range(0, 3);
		}
		
		SetMaterial(_Type_Fruit);

		// Vertices run top-left, top-right, bottom-left, bottom-right, spanning -5..5 in x and y;
		// the uv and triangle arrays below rely on this order.
		_mesh.vertices = new Vector3[] {
			new Vector3(-5, 5, 0),
			new Vector3(5, 5, 0),
			new Vector3(-5, -5, 0),
			new Vector3(5, -5, 0)
		};
		
		_meshRenderer.material = _materials;
		
		_mesh.uv = new Vector2[] {
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(0, 0),
			new Vector2(1, 0)
		};
		
		// Two triangles, 0-1-2 and 2-1-3, split the quad along its top-right to bottom-left
		// diagonal.
		_mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		_mesh.RecalculateNormals();
		
		// Needs a child named "bombBg" carrying Script_FruitBomb; without it, this line throws.
		FruitBombBg = transform.FindChild("bombBg").GetComponent<Script_FruitBomb>();	
		
		if (bBurnTime)
		{
			transform.FindChild("burntime").GetComponent<Script_FruitEffBurn>().SetOnBurnTime();	//---burn texture on
		}
	}
	
	/// <summary>
	/// Asks Unity to unload resources no object references any longer, such as textures replaced by
	/// a later SetMaterial call.
	/// </summary>
	void  Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Loads the five textures for the given type and shows grey or normal according to bGreyEvent.
	/// It does not take selection or double mode into account.
	/// </summary>
	void SetMaterial(int type)
	{	
		switch (type)
		{
		case 0:
			_MainTexture = Resources.Load("Fruits/fruit_normal_berry") as Texture;
			_ClickTexture = Resources.Load("Fruits/fruit_select_berry") as Texture;
			_GreyTexture = Resources.Load("Fruits/fruit_gray_berry") as Texture;
			_DoubleTexture = Resources.Load("Fruits/fruit_normal_berryx2") as Texture;
			_ClickDoubleTexture = Resources.Load("Fruits/fruit_select_berryx2") as Texture;
			break;
		case 1:
			_MainTexture = Resources.Load("Fruits/fruit_normal_orange") as Texture;
			_ClickTexture = Resources.Load("Fruits/fruit_select_orange") as Texture;
			_GreyTexture = Resources.Load("Fruits/fruit_gray_orange") as Texture;
			_DoubleTexture = Resources.Load("Fruits/fruit_normal_orangex2") as Texture;
			_ClickDoubleTexture = Resources.Load("Fruits/fruit_select_orangex2") as Texture;
			break;
		case 2:
			_MainTexture = Resources.Load("Fruits/fruit_normal_blueberry") as Texture;
			_ClickTexture = Resources.Load("Fruits/fruit_select_blueberry") as Texture;
			_GreyTexture = Resources.Load("Fruits/fruit_gray_blueberry") as Texture;
			_DoubleTexture = Resources.Load("Fruits/fruit_normal_blueberryx2") as Texture;
			_ClickDoubleTexture = Resources.Load("Fruits/fruit_select_blueberryx2") as Texture;
			break;
		case 3:
			_MainTexture = Resources.Load("Fruits/fruit_normal_kiwi") as Texture;
			_ClickTexture = Resources.Load("Fruits/fruit_select_kiwi") as Texture;
			_GreyTexture = Resources.Load("Fruits/fruit_gray_kiwi") as Texture;
			_DoubleTexture = Resources.Load("Fruits/fruit_normal_kiwix2") as Texture;
			_ClickDoubleTexture = Resources.Load("Fruits/fruit_select_kiwix2") as Texture;
			break;
		default:
			break;
		}
		
		if (bGreyEvent)
		{
			_materials.mainTexture = _GreyTexture;
		}
		else
		{
			_materials.mainTexture = _MainTexture;
		}
	}
	
	void  Update()
	{	
		// A pause freezes everything here, including vibration, the grey timer and both counters.
		if (bPause) return;
		
		AniVibrate(bVibrate);
		
		if (bGreyEvent)
		{
			timefactorGrey += Time.deltaTime;
			
			// While the tutorial holds grey, the timer keeps running, so once the hold clears,
			// grey ends on the next frame if timeGrey has already passed.
			if (!bTutorGreyStop && timefactorGrey >= timeGrey)	//---tutorial stop
			{
				timefactorGrey = 0;			
				// The flag must be cleared first, because RestoreColorTexture only acts when
				// bGreyEvent is false.
				bGreyEvent = false;
				RestoreColorTexture();
			}
		}
		
		if (bFruitBombAdd)
		{
			// The factor of 4 adds one count about every quarter second. For example,
			// StartBombForCharacter with addCnt 3 on a counter of 10 reaches 13 after about 0.75
			// s, then the countdown begins.
			fFruitBombTime += 4 * Time.deltaTime;
				
			if (fFruitBombTime > 1)
			{
				fFruitBombTime = 0;

				nAddBomb++;
				nFruitBombTime++;
				FruitBombBg.BombCounter(nFruitBombTime);
							
				if (nAddBombTotalCount == nAddBomb)
				{
					bFruitBombAdd = false;
					bFruitBombStart = true;
		
					nAddBombTotalCount = 0;
					nAddBomb = 0;
				}
			}
		}
	  	
		// bStopTimeTutor pauses the countdown without resetting the counter or the accumulator.
		if (bFruitBombStart && !bStopTimeTutor)
		{	
			fFruitBombTime += Time.deltaTime;
			  
		  	ChangeColorForFruitBomb(fFruitBombTime);
		  
			if (fFruitBombTime > 0.5f)
			{			
				// Outside the tutorial, a counter armed at 20 expires on its 17th step (20 to 3),
				// about 8.5 s later; the display never shows a value below 4.
				nFruitBombTime--;
				
				if (	bTutorStop)
				{
					if (nFruitBombTime < 9)
					{
						nFruitBombTime = 9;
					}
				}
				else
				{	
					if (nFruitBombTime < 4)
					{
						// Expiry order is: clear the tint, play the miss effect, then disarm,
						// which resets the counter to 20 and hides the display. The return skips
						// the ribbon-box step for this frame.
						RestoreColorForFruitBomb();
						EffctMissBomb();
						FruitBombOn(false, 0, 0, false);
						fFruitBombTime = 0;
						return;
					}
				}		
				FruitBombBg.BombCounter(nFruitBombTime);
				fFruitBombTime = 0;
			}
		}
		
		
		if (bRibonBox && !bStopTimeTutor)
		{	
			fRibonBoxTime += Time.deltaTime;
			  
			if (fRibonBoxTime > 0.5f)
			{			
				// Same timing as the bomb, but it expires below 5, so a count of 20 lasts 16
				// steps, about 8 s.
				nRibonBoxTime--;
				
				if (	bTutorStopForGift)
				{
					if (nRibonBoxTime < 5)
					{
						nRibonBoxTime = 5;
					}
				}
				else
				{
					if (nRibonBoxTime < 5)
					{
						// The ribbon box reuses the bomb's tint reset and miss effect on expiry.
						RestoreColorForFruitBomb();
						EffctMissBomb();
						RibonBoxOn(false, 0, 0, 0);
						fRibonBoxTime = 0;
						return;
					}
				}
				FruitBombBg.BombCounter(nRibonBoxTime);
				fRibonBoxTime = 0;
			}
		}
	}
	
	public void PauseOnOffFruitTime(bool bon)	//---gameover
	{
		bPause = bon;
	}
	
	public void StopTimeForTutor(bool bstop)
	{
		// Freezes only the bomb and ribbon-box countdowns; the bomb's add phase and the grey timer
		// keep running.
		bStopTimeTutor = bstop;
	}
	
	public void StopGreyTutor(bool bstop)
	{
		bTutorGreyStop = bstop;
	}
	
	void AniVibrate(bool bVib)
	{
		if (!bVib)
		{
			return;
		}
	
		// The same offset is applied to x and y, so the fruit jitters along a diagonal within 0.05
		// of oldPos.
		float tmpdis = UnityEngine.Random.Range(-0.05f, 0.05f);
	
		cntVibrate++;
	
		if (cntVibrate > 20)
		{
			transform.localPosition = oldPos;
			cntVibrate = 0;
		}
		
		transform.localPosition = new Vector3(oldPos.x + tmpdis, oldPos.y + tmpdis, oldPos.z);
	}
	
	public void ChangeTextureFruit(int type)	//---change texture by gamemode
	{	
		// Sets an explicit type instead of a random one. Loading and the grey or normal choice
		// then match SetMaterial.
		_Type_Fruit = type;
		
		switch (type)
		{
		case 0:
			_MainTexture = Resources.Load("Fruits/fruit_normal_berry") as Texture;
			_ClickTexture = Resources.Load("Fruits/fruit_select_berry") as Texture;
			_GreyTexture = Resources.Load("Fruits/fruit_gray_berry") as Texture;
			_DoubleTexture = Resources.Load("Fruits/fruit_normal_berryx2") as Texture;
			_ClickDoubleTexture = Resources.Load("Fruits/fruit_select_berryx2") as Texture;
			break;
		case 1:
			_MainTexture = Resources.Load("Fruits/fruit_normal_orange") as Texture;
			_ClickTexture = Resources.Load("Fruits/fruit_select_orange") as Texture;
			_GreyTexture = Resources.Load("Fruits/fruit_gray_orange") as Texture;
			_DoubleTexture = Resources.Load("Fruits/fruit_normal_orangex2") as Texture;
			_ClickDoubleTexture = Resources.Load("Fruits/fruit_select_orangex2") as Texture;
			break;
		case 2:
			_MainTexture = Resources.Load("Fruits/fruit_normal_blueberry") as Texture;
			_ClickTexture = Resources.Load("Fruits/fruit_select_blueberry") as Texture;
			_GreyTexture = Resources.Load("Fruits/fruit_gray_blueberry") as Texture;
			_DoubleTexture = Resources.Load("Fruits/fruit_normal_blueberryx2") as Texture;
			_ClickDoubleTexture = Resources.Load("Fruits/fruit_select_blueberryx2") as Texture;
			break;
		case 3:
			_MainTexture = Resources.Load("Fruits/fruit_normal_kiwi") as Texture;
			_ClickTexture = Resources.Load("Fruits/fruit_select_kiwi") as Texture;
			_GreyTexture = Resources.Load("Fruits/fruit_gray_kiwi") as Texture;
			_DoubleTexture = Resources.Load("Fruits/fruit_normal_kiwix2") as Texture;
			_ClickDoubleTexture = Resources.Load("Fruits/fruit_select_kiwix2") as Texture;
			break;
		default:
			break;
		}
		
		if (bGreyEvent)
		{
			_materials.mainTexture = _GreyTexture;
		}
		else
		{
			_materials.mainTexture = _MainTexture;
		}
	}
	
	public void ChangeTypeFruit()	//---change texture by type
	{	
		// Rerolls the type with the same level rule as Awake and refreshes the textures.
		int gamelv = gameManager.instance._GameLevel;

		if (gamelv == 2 || gamelv == 4) 
		{
			_Type_Fruit = UnityEngine.Random.Range(0, 4);
		}
		else 
		{
			_Type_Fruit = UnityEngine.Random.Range(0, 3);
		}
	
		SetMaterial(_Type_Fruit);
	}
	
	public void CheckAddNewFruit(int row, int type1, int type2)	//---add new fruit at top -> prevent duplicated
	{	
		int gamelv = gameManager.instance._GameLevel;
		
		// Rerolls only when type1 equals type2 and the fruit matches both. For example, with type1
		// = type2 = 1 and a fruit of 1, it draws again until the result is not 1.
		while ( _Type_Fruit == type1 && _Type_Fruit == type2)
		{	
			if (gamelv == 2 || gamelv == 4) 
			{
				_Type_Fruit = UnityEngine.Random.Range(0, 4);
			}
			else 
			{
				_Type_Fruit = UnityEngine.Random.Range(0, 3);
			}
		}
		
		iRow = row;
		// A newly added fruit is always placed in column 1 of the given row.
		iColumn = 1;
		
		SetMaterial(_Type_Fruit);
	}
	
	public void ChangeTextureSelected()	//---change border texture
	{	
		// Toggles only while bEnableClick is true, and uses the double textures in fever mode.
		// Selecting leaves bClicked to the caller; deselecting clears it.
		if (bFeverDouble)
		{
			if (!_bChangeTexture_clicked && bEnableClick == true)
			{
				_meshRenderer.material.mainTexture = _ClickDoubleTexture;
				_bChangeTexture_clicked = true;

			}
			else if (_bChangeTexture_clicked && bEnableClick == true)
			{
				_meshRenderer.material.mainTexture = _DoubleTexture;
				_bChangeTexture_clicked = false;
				bClicked = false;
			}
		}
		else
		{
			if (!_bChangeTexture_clicked && bEnableClick == true)
			{
				_meshRenderer.material.mainTexture = _ClickTexture;
				_bChangeTexture_clicked = true;

			}
			else if (_bChangeTexture_clicked && bEnableClick == true)
			{
				if (bGreyEvent)
				{
					_meshRenderer.material.mainTexture = _GreyTexture;
				}
				else
				{
					_meshRenderer.material.mainTexture = _MainTexture;
				}
				
				_bChangeTexture_clicked = false;
				bClicked = false;
			}
		}
	}
	
	//---texture for character's skill
	public void ChangeGreyTexture()
	{	
		// The grey timer is not reset here, so calling this during an active grey continues from
		// the time already elapsed. A selected fruit keeps its click texture.
		bGreyEvent = true;
		_meshRenderer.material.mainTexture = _GreyTexture;
		
		if (bClicked)
		{
			_meshRenderer.material.mainTexture = _ClickTexture;
		}
	}
	
	void RestoreColorTexture()
	{
		// Does not check fever mode, so a double-mode fruit gets the plain textures back.
		if (!bGreyEvent)
		{
			if (bClicked)
			{
				_meshRenderer.material.mainTexture = _ClickTexture;
			}
			else
			{
				_meshRenderer.material.mainTexture = _MainTexture;
			}
		}
	}
	
	public void RestoreColor()
	{	
		// Ends grey at once and resets its timer, unlike the timed path in Update.
		if (bGreyEvent)
		{
			if (bClicked)
			{
				_meshRenderer.material.mainTexture = _ClickTexture;
			}
			else
			{
				_meshRenderer.material.mainTexture = _MainTexture;
			}
			
			bGreyEvent = false;
			timefactorGrey = 0;
		}	
	}
	//---texture for character's skill
	
	
	public void BurnningTexture()
	{
		// Enters double mode, which ChangeTextureSelected then uses, and turns on the child burn
		// effect.
		bFeverDouble = true;
		bBurnTime = true;
		
		renderer.material.mainTexture = _DoubleTexture;
		transform.FindChild("burntime").GetComponent<Script_FruitEffBurn>().SetOnBurnTime();	//---burn texture on
	}
	
	public void BurnningTexture2()
	{
		// Turns on only the burn effect; the texture and double mode stay unchanged.
		bBurnTime = true;
		transform.FindChild("burntime").GetComponent<Script_FruitEffBurn>().SetOnBurnTime();	//---burn texture on
	}
	
	public void RestoreBurnning()
	{
		bFeverDouble = false;
		bBurnTime = false;
		
		// Shows the main texture regardless of selection or grey state.
		renderer.material.mainTexture = _MainTexture;
		transform.FindChild("burntime").GetComponent<Script_FruitEffBurn>().SetOffBurn();	//---burn texture off
	}

	
	public void FruitBombOn(bool bOn, int cnt, int pos, bool bchar)	//---change Texture & FruitBombOn
	{	
		// With bchar false the bomb is shown but its countdown stays idle until a
		// StartBombForCharacter add phase finishes. Each arm instantiates a new miss-effect
		// object.
		if	(bOn)
		{	
			bFruitBomb = true;
			bFruitBombStart = bchar;
			nFruitBombTime = cnt;
			fFruitBombTime = 0;
			
			InitMissBomb();
			
			FruitBombBg.BombOn(true, pos);
			FruitBombBg.BombCounter(nFruitBombTime);
		}
		else
		{	
			bFruitBomb = false;
			bFruitBombStart = false;
			bFruitBombAdd = false;
			nAddBombTotalCount = 0;
			nAddBomb = 0;
			nFruitBombTime = 20;
			fFruitBombTime = 0;

			FruitBombBg.BombOn(false, pos);
		}
	}
	
	public void StartBombForCharacter(bool bstart, int addCnt)
	{
		// Resets nAddBomb, so a new call restarts the add phase with the new count.
		nAddBombTotalCount = addCnt;
		nAddBomb = 0;
		bFruitBombAdd = true;
	}
	
	public void RibonBoxOn(bool bOn, int nType, int cnt, int pos)	//---change Texture of RibonBox & start count
	{	
		// The ribbon box has no add phase; its countdown starts on the next Update.
		if	(bOn)
		{	
			bRibonBox = true;
			nRibonBoxTime = cnt;
			fRibonBoxTime = 0;
			
			InitMissBomb();
			
			FruitBombBg.RibonBoxOn(true, nType, pos);
			FruitBombBg.BombCounter(nRibonBoxTime);
		}
		else
		{	
			bRibonBox = false;
			nRibonBoxTime = 20;
			fRibonBoxTime = 0;

			FruitBombBg.RibonBoxOn(false, 0, pos);
		}
	}
	
	void ChangeColorForFruitBomb(float fcolor)	//---change color 
	{	
		// fcolor stays within about 0 to 0.5 during a countdown, so count is 0 to 10. For example,
		// fcolor 0.12 gives count 2; from index 4 that makes 6, which wraps to 0.
		int count = (int)(fcolor * 20);	//---faster
		
		indexColorForBomb += count;
		
		if (indexColorForBomb > 5)
		{
			indexColorForBomb = 0;
		}
		
		switch (indexColorForBomb)
		{	
		case 0:
			_meshRenderer.material.color = new Color(223 /255f, 220 /255f, 220/255f);
			break;
		case 1:
			_meshRenderer.material.color = new Color(0 , 1 , 1);
			break;
		case 2:
			_meshRenderer.material.color = new Color(1 , 2 /255f, 1);
			break;
		case 3:
			_meshRenderer.material.color = new Color(0.07843137f, 1 , 0.07843137f);
			break;
		case 4:
			_meshRenderer.material.color = new Color(1 , 253 /255f, 20 /255f);
			break;
		case 5:
			_meshRenderer.material.color = new Color(22 /255f, 22 /255f , 1);
			break;
		default:
			_meshRenderer.material.color = new Color(244 /255f, 244 /255f, 240 /255f);
			break;
		}
	}
	
	public int GetFruitBombCount()
	{
		if (bFruitBomb)
		{
			return nFruitBombTime;
		}
		
		// -1 means no bomb is armed.
		return -1;
	}
	
	public bool IsFruitBomb()
	{
		return bFruitBomb;
	}
	
	public bool GetRibonBox()
	{
		if (bRibonBox)
		{
			return true;
		}
		
		return false;
	}
	
	void RestoreColorForFruitBomb()
	{
		bLife = true;
		// Resets the tint to opaque white after the flashing cycle.
		_meshRenderer.material.color = new Color(1 , 1 , 1 , 1);			
	}
	
	public void HideFruitForAttack()
	{
		bLife = false;
		IsPine = true;
		// Sets alpha to zero and also disables the renderer, and marks the fruit with IsPine.
		_meshRenderer.material.color = new Color(1 , 1 , 1 , 0);		
		_meshRenderer.enabled = false;	
	}
	
	public void ShowFruitForAttack()
	{
		bLife = true;
		IsPine = false;
		_meshRenderer.material.color = new Color(1 , 1 , 1 , 1);		
		_meshRenderer.enabled = true;	
	}
	
	void InitMissBomb()	//---create miss effect object
	{	
		Vector3 pos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		
		// Spawns a copy of _effectMiss, which must be assigned, at the values of the fruit's
		// localPosition.
		BombMiss = (GameObject)Instantiate(_effectMiss, pos, _effectMiss.transform.rotation);
	}
	
	void EffctMissBomb()
	{
		// Moves the effect 0.5 lower in z than the fruit before starting it.
		Vector3 pos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.5f);
		
		BombMiss.transform.localPosition = pos;
		BombMiss.GetComponent<Script_FruitBombMissEff>().StartEffect();
	}
}
