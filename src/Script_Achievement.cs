/*
 * Shows the player's missions from gameManager.instance._MyMission in a drag-scrollable list built
 * with Unity's immediate-mode GUI, with a detail panel for the chosen row and a popup for claiming
 * a reward. Start loads localized strings from XML and sorts the missions by _statusComplete into
 * three lists, which ScrollWindow draws in the order 1, 0, 2. A toggled row stores its _no in
 * selectedList, and DescriptWindow and DoWindowRewardOK use that value as an index into
 * _MyMission. Opening the popup sets bPopupReward, nothingBG.bBg and _nowOnPopup together, and
 * while _nowOnPopup is set, Update and LateUpdate ignore scrolling input.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public class Script_Achievement : MonoBehaviour
{
	/// <summary>
	/// Seconds over which the release velocity lerps to zero in Update.
	/// </summary>
	private const float inertiaDuration = 0.5f;

	public GUISkin BGScrollview;
	private Texture txScrollViewBg;
	public GUISkin boardDescript;
	public GUISkin btnCancel;
	public GUISkin btnClose;

	public GUISkin btnNormal;
	private string strMsg;

	public GUISkin[] listBg;
	/// <summary>
	/// Index into _MyMission for the detail panel and the popup, copied from a row's _no, so each
	/// mission's _no must equal its position in _MyMission.
	/// </summary>
	private int selectedList;
	/// <summary>
	/// Stays false until a row toggle is first switched on, and DescriptWindow draws nothing before
	/// then.
	/// </summary>
	private bool bSelectedItem;

	private string strTitle;
	private Texture txRewardSet;
	private Texture txRewardBg;

	public GUISkin btnRecieve;
	private Texture txBgPopup;
	private Texture txPopUpInside;
	private Texture txIconGift;

	//PopUp Ok
	public GUIStyle styleOK;
	private bool bPopupReward;
	/// <summary>
	/// Index 0 labels the receive button in the detail panel and index 1 the popup's confirm
	/// button; an XML id outside 0..1 throws when loading.
	/// </summary>
	private string[] strBtn = new string[2];
	/// <summary>
	/// Only indices 1 to 3 are read, as the reward names for "Jewel", "Coin" and "Apple".
	/// </summary>
	private string[] strItemType = new string[16];

	/// <summary>
	/// Missions with _statusComplete 1; they are listed first and are the only ones offering the
	/// receive button.
	/// </summary>
	private List<_InfoAchieve> _completingMission = new List<_InfoAchieve>();
	/// <summary>
	/// Missions with _statusComplete 0.
	/// </summary>
	private List<_InfoAchieve> _completeYetMission = new List<_InfoAchieve>();
	/// <summary>
	/// Missions with _statusComplete 2.
	/// </summary>
	private List<_InfoAchieve> _completedMission = new List<_InfoAchieve>();

	/// <summary>
	/// Pixels per second taken from the last drag movement on release and truncated to int; zero
	/// means no inertia.
	/// </summary>
	private float scrollVelocity;
	private float timeTouchPhaseEnded;
	/// <summary>
	/// Fed to and returned from GUI.BeginScrollView every OnGUI, and also moved directly by
	/// dragging in LateUpdate and by inertia in Update.
	/// </summary>
	public Vector2 scrollPosition;
	/// <summary>
	/// Last pointer position in screen pixels, with a bottom-left origin, and the reference for
	/// each drag delta.
	/// </summary>
	private Vector2 curMousePosition;

	private Rect windowRect;
	private int numRows;
	public Vector2 rowSize;
	/// <summary>
	/// One flag per row in drawing order across all three lists, so more than 50 missions in total
	/// would index past the array in ScrollWindow.
	/// </summary>
	private bool[] bSelToggle = new bool[50];

	/// <summary>
	/// Row index from TouchToRowIndex on press; Update resets it to -1 on non-press frames inside
	/// the list.
	/// </summary>
	private int selected = -1;

	private float screenDX;
	private float screenDY;

	private Script_NothingBG nothingBG;



	/// <summary>
	/// Reads the sibling component and resets the popup flag so that input is not blocked on
	/// entering the scene.
	/// </summary>
	private void Awake()
	{
		nothingBG = GetComponent<Script_NothingBG>();

		gameManager.instance._nowOnPopup = false;
		gameManager.instance.SetStatusScene(6);
	}


	private void Start()
	{
		// screenDY works out to Screen.width / 960 as well, so both axes scale with width; a
		// 1920-wide screen gives 2.0 for each.
		screenDX = (float)Screen.width / 960.0f;
		screenDY = 2.0f * (float)Screen.width / 1920.0f;

		// The inset is centred on the transform, starting at -480 by -320 design units and
		// spanning 960 by 640.
		transform.Find("BackGround_All").Find("Background_Allgrey").guiTexture.pixelInset = new Rect(-960.0f / 2.0f * screenDX, -640.0f / 2.0f * screenDY, 960.0f * screenDX, 640.0f * screenDY);

		transform.FindChild("BackgroundFlowCup").GetComponent<backCupFlow>().StartFlowCup();

		// Serves both as the GUI group for the list and as the hit area for pointer tests in GUI
		// coordinates.
		windowRect = new Rect(43.0f * screenDX, 113f * screenDY, 505f * screenDX, 414f * screenDY);


		txScrollViewBg = (Texture)Resources.Load("Achivement/AchiveScrollListBg");
		txRewardSet = (Texture)Resources.Load("Items/Items");
		txRewardBg = (Texture)Resources.Load("Popup_Pause/itembackboard_popup");
		txBgPopup = (Texture)Resources.Load("Shopmenu/PopupBG");
		txPopUpInside = (Texture)Resources.Load("Popup_Pause/PopupBG_Text");
		txIconGift = (Texture)Resources.Load("Giftmenu/Icon_Gift");

		// These two calls must run before the first OnGUI, which reads strBtn, strTitle, strMsg
		// and strItemType.
		LoadXmlAcieveButton();
		LoadXmlItemType();

		// Takes a snapshot of _MyMission; later changes show only after RefreshListMission.
		SetListMission();

		listBg[0].button.font = gameManager.instance.m_localFont;
		listBg[0].label.font = gameManager.instance.m_localFont;
		listBg[1].button.font = gameManager.instance.m_localFont;
		listBg[2].button.font = gameManager.instance.m_localFont;

		listBg[0].toggle.font = gameManager.instance.m_localFont;
		listBg[1].toggle.font = gameManager.instance.m_localFont;
		listBg[2].toggle.font = gameManager.instance.m_localFont;

		boardDescript.label.font = gameManager.instance.m_localFont;
		boardDescript.label.font = gameManager.instance.m_localFont;
		btnRecieve.label.font = gameManager.instance.m_localFont;
		btnRecieve.button.font = gameManager.instance.m_localFont;
		btnNormal.button.font = gameManager.instance.m_localFont;
		styleOK.font = gameManager.instance.m_localFont;

		// Font sizes scale from a 480-pixel-high design; a 960-pixel-high screen gives 22 * 2 =
		// 44.
		listBg[0].button.fontSize = (int)(Screen.height * 22f/480f);
		listBg[0].label.fontSize = (int)(Screen.height * 16f/480f);
		listBg[1].button.fontSize = (int)(Screen.height * 22f/480f);
		listBg[2].button.fontSize = (int)(Screen.height * 22f/480f);

		listBg[0].toggle.fontSize = (int)(Screen.height * 22f/480f);
		listBg[1].toggle.fontSize = (int)(Screen.height * 22f/480f);
		listBg[2].toggle.fontSize = (int)(Screen.height * 22f/480f);


		boardDescript.label.fontSize = (int)(Screen.height * 15f/480f);
		btnRecieve.label.fontSize = (int)(Screen.height * 20f/480f);
		btnRecieve.button.fontSize = (int)(Screen.height * 15f/480f);
		btnNormal.button.fontSize = (int)(Screen.height * 15f/480f);
		styleOK.fontSize = (int)(Screen.height * 30f/480f);

		ConnectServer.Instance.ConnGenApple();
	}



	private void OnGUI()
	{
		GUI.depth = 6;

		Graphics.DrawTexture(new Rect(23f * screenDX, 85f * screenDY, 929f * screenDX, 536f * screenDY), txScrollViewBg);

		GUI.skin = BGScrollview;
		GUI.BeginGroup(windowRect);
		ScrollWindow();
		GUI.EndGroup();

		// Drawn after ScrollWindow so that numRows has already been recomputed this frame.
		ViewCompletedCount();

		GUI.BeginGroup(new Rect(575f * screenDX, 98f * screenDY, 352f * screenDX, 491f * screenDY));
		DescriptWindow();
		GUI.EndGroup();


		GUI.skin = btnCancel;
		// On leaving, _IsNewAchieve[2] is set true only if some mission still has status 1,
		// meaning an unclaimed reward.
		if (GUI.Button(new Rect(875f * screenDX, 568f * screenDY, 63f * screenDX, 64f * screenDY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			gameManager.instance._IsNewAchieve[2] = false;
			for(int i=0; i<gameManager.instance._MyMission.Count; i++)
			{
				if( gameManager.instance._MyMission[i]._statusComplete == 1)
				{
					gameManager.instance._IsNewAchieve[2] = true;
					break;
				}
			}
			Application.LoadLevel("SC_MainMenu");
		}


		if (bPopupReward)
		{
			GUI.depth = 2;

			Rect inRect = new Rect(203f * screenDX, 83f * screenDY, 592f * screenDX, 444f * screenDY);
			// The returned rect is only a local, so the window is placed at the same spot every
			// frame.
			inRect = GUI.Window(0, inRect, DoWindowRewardOK, string.Empty, styleOK);

			GUI.depth = 6;
		}
	}


	private void Update()
	{
		if(gameManager.instance._nowOnPopup == true)
			return;

		// On frames without a new press inside the list, this clears selected, applies inertia and
		// returns before the press branch.
		if (!Input.GetMouseButtonDown(0))
		{
			// Input.mousePosition has its origin at the bottom left, but GUI rects start at the
			// top left, so y is flipped against the screen height.
			if ( windowRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) == true )
			{
				selected = -1;
				if (scrollVelocity != 0.0f)
				{
					// slow down over time
					float deltaTime = Time.time - timeTouchPhaseEnded;
					// With t = elapsed / 0.5, a velocity of 1000 has fallen to 800 after 0.1 s;
					// scrollVelocity is cleared once t reaches 0.5, which is 0.25 s after release.
					float t = deltaTime / inertiaDuration;
					float frameVelocity = Mathf.Lerp(scrollVelocity, 0.0f, t);
					scrollPosition.y += frameVelocity * Time.deltaTime;

					if (t >= inertiaDuration)
					{
						scrollVelocity = 0.0f;
					}
				}
				return;
			}
		}


		if (Input.GetMouseButtonDown(0))
		{
			if ( windowRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) == true )
			{		
				// A press inside the list records the row under the pointer and the start point
				// for dragging.
				selected = TouchToRowIndex(Input.mousePosition);
				
				curMousePosition = Input.mousePosition;
			}
		}
	}


	private void LateUpdate()
	{
		if(gameManager.instance._nowOnPopup == true)
			return;

		if (Input.GetMouseButton(0))
		{
			if ( windowRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) == true )
			{
				scrollVelocity = 0f;
				// Pointer y grows upward while scroll y grows downward, so dragging up 10 px
				// raises scrollPosition.y by 10 and moves the content up.
				scrollPosition.y += Input.mousePosition.y - curMousePosition.y;
				curMousePosition = Input.mousePosition;
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			if ( windowRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) == true )
			{
				// Update has already set selected to -1 this frame, so this fails only when the
				// press and the release land in the same frame.
				if (selected < 0)
				{
					// curMousePosition is refreshed on every held frame, so this is the movement
					// of the release frame alone; 15 px over 0.016 s gives 937 px/s, and smaller
					// moves leave the velocity at the zero set while holding.
					if (Mathf.Abs(Input.mousePosition.y - curMousePosition.y) >= 10)
					{
						scrollVelocity = (int)((Input.mousePosition.y - curMousePosition.y) / Time.deltaTime);
					}
					
					timeTouchPhaseEnded = Time.time;
				}
			}
		}
	}



	private void DoWindowRewardOK(int windowID)
	{
		// A negative selectedList means no mission to show, so nothing is drawn.
		if (selectedList < 0)
			return;

		Graphics.DrawTexture(new Rect(0 * screenDX, 30f * screenDY, 562f * screenDX, 414f * screenDY), txBgPopup);
		Graphics.DrawTexture(new Rect(17f * screenDX, 143f * screenDY, 526f * screenDX, 219f * screenDY), txPopUpInside);		
		Graphics.DrawTexture(new Rect(23f * screenDX, 50f * screenDY, 76f * screenDX, 75f * screenDY), txIconGift);


		GUI.Label(new Rect(164f * screenDX, 56f * screenDY, 370f * screenDX, 60f * screenDY), strTitle, styleOK);

		float fxTex;
		string strTemp = "";
		// fxTex picks one third-width column from the item atlas; an unknown type falls back to
		// the third column and leaves strTemp empty.
		switch(gameManager.instance._MyMission[selectedList]._rewardType)
		{
		case "Jewel":	fxTex = 0.0f;					strTemp = strItemType[1];		break;
		case "Coin":	fxTex = 0.333333333333f;		strTemp = strItemType[2];		break;
		case "Apple":	fxTex = 0.666666666666f;		strTemp = strItemType[3];		break;
		default:		fxTex = 0.666666666666f;		break;
		}
		
		Graphics.DrawTexture(new Rect(51f * screenDX, 212f * screenDY, 124f * screenDX, 127f * screenDY), txRewardBg);
		Graphics.DrawTexture(new Rect(65f * screenDX, 226f * screenDY, 100f * screenDX, 100f * screenDY), txRewardSet, 
		                     new Rect(fxTex, 0.5f, 0.333333333333f, 0.25f), 0, 0, 0, 0);
		
		// The size drops to 18 only for this label and is then set back to 20, because the skin is
		// shared with other labels.
		btnRecieve.label.fontSize = (int)(Screen.height * 18f/480f);
		GUI.skin = btnRecieve;
		// strMsg is a format string: {0} receives the reward name and {1} the amount.
		GUI.Label(new Rect(254f * screenDX, 235f * screenDY, 200f * screenDX, 50f * screenDY), string.Format(strMsg, strTemp, gameManager.instance._MyMission[selectedList]._cntReward.ToString()));
		btnRecieve.label.fontSize = (int)(Screen.height * 20f/480f);
		

		GUI.skin = btnNormal;
		if (GUI.Button(new Rect(209f * screenDX, 365f * screenDY, 148f * screenDX, 60f * screenDY), strBtn[1]))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			// The mission title is put in gameManager before ConnMissionGet is called; local
			// totals are then credited without waiting for a reply.
			gameManager.instance._selectedMissionGet = gameManager.instance._MyMission[selectedList]._title;
			Debug.Log( "_selectedMissionGet = " + gameManager.instance._selectedMissionGet);

			ConnectServer.Instance.ConnMissionGet();

			int cntType = 0;

			if(gameManager.instance._MyMission[selectedList]._rewardType == "Jewel")
			{
				cntType = 1;
				gameManager.instance._MyJewelCnt += gameManager.instance._MyMission[selectedList]._cntReward;
				// Each ChangeAmount call here passes apples first, jewels second and coins third.
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ChangeAmount(0, gameManager.instance._MyMission[selectedList]._cntReward, 0);
			}
			else if(gameManager.instance._MyMission[selectedList]._rewardType == "Coin")
			{
				cntType = 2;
				gameManager.instance._MyGoldCnt += gameManager.instance._MyMission[selectedList]._cntReward;
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ChangeAmount(0, 0, gameManager.instance._MyMission[selectedList]._cntReward);
			}
			else if(gameManager.instance._MyMission[selectedList]._rewardType == "Apple")
			{
				cntType = 3;
				gameManager.instance._MyAppleCnt += gameManager.instance._MyMission[selectedList]._cntReward;
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ChangeAmount(gameManager.instance._MyMission[selectedList]._cntReward, 0, 0);
			}

			// cntType is 1, 2 or 3 by reward type, or 0 for an unknown type.
			GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowEffectEarnMoney(cntType);

			// While a row toggle stays on, ScrollWindow overwrites this 0 on its next pass.
			selectedList = 0;
			nothingBG.bBg = false;
			gameManager.instance._nowOnPopup = false;
			
			bPopupReward = false;
		}


		GUI.skin = btnClose;
		if (GUI.Button(new Rect(528f * screenDX, 0f * screenDY, 63f * screenDX, 64f * screenDY), string.Empty))
		{
			Script_SoundManager.Instance.Effect_MenuBtn();
			bPopupReward = false;
			selectedList = 0;
			nothingBG.bBg = false;
			gameManager.instance._nowOnPopup = false;
		}
	}


	private void ViewCompletedCount()
	{
		GUI.skin = listBg[0];

		// Shows status-1 plus status-2 missions against the total row count.
		int cntToChieve = _completedMission.Count+_completingMission.Count;
		GUI.Label(new Rect(238f * screenDX, 544f * screenDY, 92f * screenDX, 36f * screenDY), cntToChieve.ToString() + " / " + numRows.ToString());
	}


	private void DescriptWindow()
	{
		if (!bSelectedItem)
			return;

		if (selectedList < 0)
			return;

		GUI.skin = btnRecieve;

		GUI.Label(new Rect(31f * screenDX, 38f * screenDY, 300f * screenDX, 45f * screenDY), gameManager.instance._MyMission[selectedList]._title);
		
		GUI.skin = boardDescript;
		GUI.Label(new Rect(31f * screenDX, 95f * screenDY, 300f * screenDX, 120f * screenDY), gameManager.instance._MyMission[selectedList]._descript);

			
		float fxTex;
		switch(gameManager.instance._MyMission[selectedList]._rewardType)
		{
		case "Jewel":	fxTex = 0.0f;					break;
		case "Coin":	fxTex = 0.333333333333f;			break;
		case "Apple":	fxTex = 0.666666666666f;			break;
		default:		fxTex = 0.666666666666f;			break;
		}
		
		Graphics.DrawTexture(new Rect(198f * screenDX, 312f * screenDY, 60f * screenDX, 60f * screenDY), txRewardSet, new Rect(fxTex, 0.5f, 0.333333333333f, 0.25f), 0, 0, 0, 0);



		btnRecieve.label.fontSize = (int)(Screen.height * 18f/480f);
		GUI.skin = btnRecieve;
		GUI.Label(new Rect(258f * screenDX, 322f * screenDY, 100f * screenDX, 50f * screenDY), gameManager.instance._MyMission[selectedList]._cntReward.ToString());
		btnRecieve.label.fontSize = (int)(Screen.height * 20f/480f);

		// Status 2 draws an empty box as a badge, and status 1 offers the button that opens the
		// reward popup.
		if (gameManager.instance._MyMission[selectedList]._statusComplete == 2)
		{
			GUI.skin = btnRecieve;
			GUI.Box(new Rect(243f * screenDX, 25f * screenDY, 85f * screenDX, 45f * screenDY), string.Empty);
		}
		if (gameManager.instance._MyMission[selectedList]._statusComplete == 1)
		{
			GUI.skin = btnRecieve;
			if (GUI.Button(new Rect(104f * screenDX, 408f * screenDY, 148f * screenDX, 61f * screenDY), strBtn[0]))
			{
				Script_SoundManager.Instance.Effect_MenuBtn();
				nothingBG.bBg = true;
				gameManager.instance._nowOnPopup = true;
				bPopupReward = true;
			}
		}
	}



	private void ScrollWindow()
	{
		// Recomputed on every draw so that the content height follows the three lists.
		numRows = _completeYetMission.Count + _completingMission.Count + _completedMission.Count;

		Rect outRect = new Rect(0f, 0f, windowRect.width, windowRect.height);
		// For 10 rows with rowSize.y at 80 and screenDY at 1, the content is 800 high.
		Rect inRect = new Rect(0f, 0f, rowSize.x * screenDX, numRows * rowSize.y *screenDY);

		GUI.skin = BGScrollview;
		scrollPosition = GUI.BeginScrollView(outRect, scrollPosition, inRect, false, true);



		Rect inToggle = new Rect(0f, 0f, rowSize.x * screenDX, rowSize.y * screenDY);


		int boolToggleIndex = 0;
		int index;

		index = -1;

		// boolToggleIndex carries on across the three loops, so each row keeps its own flag in
		// bSelToggle.
		for (int i=0;i<_completingMission.Count;i++)
		{
			GUI.skin = listBg[1];
			bSelToggle[boolToggleIndex] = GUI.Toggle(inToggle, bSelToggle[boolToggleIndex], _completingMission[i]._title);
			
			// Any row that is on clears the other 49 flags, so the row clicked last stays on;
			// switching a row off leaves selectedList and the panel as they were.
			if (bSelToggle[boolToggleIndex])
			{
				bSelectedItem = true;
				selectedList = _completingMission[i]._no;
				index = boolToggleIndex;
				for (int j=0; j<50; j++)
				{
					if (index != j)
						bSelToggle[j] = false;
				}
			}

			boolToggleIndex += 1;
			inToggle.y += rowSize.y * screenDY;
		}



		for (int i=0;i<_completeYetMission.Count;i++)
		{
			GUI.skin = listBg[0];
			bSelToggle[boolToggleIndex] = GUI.Toggle(inToggle, bSelToggle[boolToggleIndex], _completeYetMission[i]._title);
			if (bSelToggle[boolToggleIndex])
			{
				bSelectedItem = true;
				selectedList = _completeYetMission[i]._no;
				index = boolToggleIndex;
				for (int j=0; j<50; j++)
				{
					if (index != j)
						bSelToggle[j] = false;
				}
			}
			
			boolToggleIndex += 1;
			inToggle.y += rowSize.y * screenDY;
		}


		for (int i=0;i<_completedMission.Count;i++)
		{
			GUI.skin = listBg[2];
			bSelToggle[boolToggleIndex] = GUI.Toggle(inToggle, bSelToggle[boolToggleIndex], _completedMission[i]._title);
			if (bSelToggle[boolToggleIndex])
			{
				bSelectedItem = true;
				selectedList = _completedMission[i]._no;
				index = boolToggleIndex;
				for (int j=0; j<50; j++)
				{
					if (index != j)
						bSelToggle[j] = false;
				}
			}
			
			boolToggleIndex += 1;
			inToggle.y += rowSize.y * screenDY;
		}


		GUI.EndScrollView();
	}



	private int TouchToRowIndex(Vector2 touchPos)
	{
		// Flips the touch y to GUI coordinates and adds the scroll offset; a GUI y of 300 with
		// scroll 100 and rowSize.y of 80 gives row 5.
		float horzPos = Screen.height - touchPos.y;
			
		horzPos += scrollPosition.y;
		int rowIndex = (int)(horzPos / rowSize.y);	
		rowIndex = Mathf.Min(rowIndex, numRows);
		
		return rowIndex;
	}


	/// <summary>
	/// Only appends, and runs once from Start; a status outside 0..2 is left out of every list and
	/// out of numRows.
	/// </summary>
	private void SetListMission()
	{
		for (int j=0; j<gameManager.instance._MyMission.Count; j++)
		{
			if (gameManager.instance._MyMission[j]._statusComplete == 0)
				_completeYetMission.Add(gameManager.instance._MyMission[j]);

			else if (gameManager.instance._MyMission[j]._statusComplete == 1)
				_completingMission.Add(gameManager.instance._MyMission[j]);

			else if (gameManager.instance._MyMission[j]._statusComplete == 2)
				_completedMission.Add(gameManager.instance._MyMission[j]);
		}

		numRows = _completeYetMission.Count + _completingMission.Count + _completedMission.Count;
	}


	/// <summary>
	/// Rebuilds the three lists from _MyMission; the blank objects only replace list slots before
	/// the lists are dropped, and bSelToggle is not cleared, so flags stay tied to row positions.
	/// </summary>
	public void RefreshListMission()
	{
		for (int j=0; j<_completeYetMission.Count; j++)
		{
			_InfoAchieve temp = new _InfoAchieve();
			temp._title = string.Empty;
			temp._descript = string.Empty;
			temp._rewardType = string.Empty;
			temp._cntReward = 0;
			temp._statusComplete = 0;
			temp._no = 0;
			
			_completeYetMission[j] = temp;
		}
		
		_completeYetMission.RemoveRange(0, _completeYetMission.Count);
		_completeYetMission.Clear();


		for (int j=0; j<_completingMission.Count; j++)
		{
			_InfoAchieve temp = new _InfoAchieve();
			temp._title = string.Empty;
			temp._descript = string.Empty;
			temp._rewardType = string.Empty;
			temp._cntReward = 0;
			temp._statusComplete = 0;
			temp._no = 0;
			
			_completingMission[j] = temp;
		}
		
		_completingMission.RemoveRange(0, _completingMission.Count);
		_completingMission.Clear();


		for (int j=0; j<_completedMission.Count; j++)
		{
			_InfoAchieve temp = new _InfoAchieve();
			temp._title = string.Empty;
			temp._descript = string.Empty;
			temp._rewardType = string.Empty;
			temp._cntReward = 0;
			temp._statusComplete = 0;
			temp._no = 0;
			
			_completedMission[j] = temp;
		}
		
		_completedMission.RemoveRange(0, _completedMission.Count);
		_completedMission.Clear();

		_completingMission = new List<_InfoAchieve>();
		_completeYetMission = new List<_InfoAchieve>();
		_completedMission = new List<_InfoAchieve>();

		for (int j=0; j<gameManager.instance._MyMission.Count; j++)
		{
			if (gameManager.instance._MyMission[j]._statusComplete == 0)
				_completeYetMission.Add(gameManager.instance._MyMission[j]);

			else if (gameManager.instance._MyMission[j]._statusComplete == 1)
				_completingMission.Add(gameManager.instance._MyMission[j]);

			else if (gameManager.instance._MyMission[j]._statusComplete == 2)
				_completedMission.Add(gameManager.instance._MyMission[j]);
		}
	}


	
	private void LoadXmlAcieveButton()
	{
		// The resource path depends on the locale; if the resource is missing, Resources.Load
		// returns null and reading .text throws.
		string path = string.Format("StreamingAssets/Button_{0}", gameManager.instance.GetLocale());
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(textAsset.text.Trim());
		
		foreach(XmlNode node in xmlDocument.SelectNodes("Buttons/Achievements/button"))
		{
			int id = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strBtn[id] = node.InnerText;
		}
		
		// If several nodes match, the last one wins.
		foreach(XmlNode node in xmlDocument.SelectNodes("Buttons/Achievements/title"))
		{
			strTitle = node.InnerText;
		}
		
		foreach(XmlNode node in xmlDocument.SelectNodes("Buttons/Achievements/ui"))
		{
			strMsg = node.InnerText;
		}
	}
	
	private void LoadXmlItemType()
	{
		string path = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(textAsset.text.Trim());
		
		foreach(XmlNode node in xmlDocument.SelectNodes("Messages/Items/title"))
		{
			int id = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			strItemType[id] = node.InnerText;
		}
	}



	/// <summary>
	/// Clears all three popup flags together without crediting anything; selectedList is left
	/// unchanged.
	/// </summary>
	public void PopOffFailedConnect()
	{
		bPopupReward = false;
		nothingBG.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}


	//General
	public void PopupOffOrBack()
	{
		// Closes an open popup first; otherwise it goes to the main menu without recomputing
		// _IsNewAchieve[2], unlike the cancel button.
		if (bPopupReward || nothingBG.bBg)
		{
			PopOffFailedConnect();
		}
		else
		{
			Application.LoadLevel("SC_MainMenu");
		}
	}
}
