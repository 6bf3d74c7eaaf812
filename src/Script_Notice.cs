/*
 * Shows the notices queued in gameManager.instance._noticeTok one at a time, each in a full-screen
 * GUI window whose frame grows through preset rects before the content and a close button appear.
 * PopFirstNotice shows the head of the queue: type 3 notices first download a texture from their
 * URL through a coroutine that Update starts, and other types show at once. An empty URL or a
 * failed download drops the head and moves on. Closing drops the head and shows the next one, or,
 * on an empty queue or a head above type 10, hands off to the daily check or shows the banner and
 * disables the component. The shown state is shared through nothingBG.bBg and _nowOnPopup.
 */
using UnityEngine;
using System.Collections;

public class Script_Notice : MonoBehaviour {
	
	/// <summary>
	/// Both scales come from a 960-wide layout: on a screen 1920 wide both are 2.0, so an x of 266
	/// lands at 532.
	/// </summary>
	private float screenDX;
	private float screenDY;
	
	// About Script
	private Script_NothingBG nothingBG;
	
	// For GUI Styles
	public GUIStyle styleText;
	public GUISkin btnClose;
	
	private Texture txNoticeBg;
	
	// Just Use
	private bool bPopNotice = false;
	private bool isLoadTexture = false;
	
	private string nowURL = "";
	
	// For PopEff
	private bool bPopEffOn = false;
	private float fTime = 0.0f;
	private Rect[] rectPopEff;
	
	void Awake() 
	{
		screenDX = (float)Screen.width / 960;
		// This works out to width / 960 as well, so vertical sizes also follow screen width, not
		// height.
		screenDY = 2 * (float)Screen.width / 1920;
		
		SetRect();
		
		styleText.font = gameManager.instance.m_localFont;
		// The font size scales with screen height: 14 at 480 tall, 21 at 720.
		styleText.fontSize = (int)((float)Screen.height * 14 / 480);
		
        // The component must sit on the same GameObject; PopFirstNotice, PopupOff and the close
        // button set its bBg.
        nothingBG = GetComponent<Script_NothingBG>();
	}
	
	void Destroy() 
	{
		Resources.UnloadUnusedAssets();
	}
	
	// Use this for initialization
	void Start() 
	{
		txNoticeBg = (Texture)Resources.Load("Common/NoticeBg");
	}
	
	void OnGUI() 
	{
		if(bPopNotice == true) 
		{			
			GUI.depth = 1;
			
			Rect winR = new Rect(0, 0, Screen.width, Screen.height);
			// Window 0 spans the whole screen and DoWindowNotice draws into it.
			winR = GUI.Window(0, winR, DoWindowNotice, "", styleText);
			
			GUI.depth = 6;
		}
	}
	
	/* Update()
	 * Noitce를 팝업하기 위한 각종 조건 체크
	 */ 
	void Update() 
	{
		if(bPopNotice == true) 
		{
			// This is set again every frame while the notice is up, so other code reading the flag
			// sees a popup open.
			if(gameManager.instance._nowOnPopup == false) 
				gameManager.instance._nowOnPopup = true;
		}
		
		// for download Texture
		if(isLoadTexture == true) 
		{
			// The coroutine clears isLoadTexture before its first yield, so one request starts
			// only one download.
			StartCoroutine( LoadNoticeTexture() );
		}
		
		if(bPopEffOn == true) 
		{
			// fTime grows 8 per second and stops at 4, so the effect lasts about half a second.
			fTime += 8 * Time.deltaTime;
			
			if(fTime > 4.0f) 
			{
				fTime = 4.0f;
				bPopEffOn = false;
			}
		}
	}
	
	/* LoadNoticeTexture()
	 * For Load Texture URL
	 */
	IEnumerator LoadNoticeTexture() 
	{
		// This is cleared before yielding so the next Update does not start another download.
		isLoadTexture = false;
		
        WWW www = new WWW(nowURL);
        yield return www;
		
        if(www.error == null) 
		{
			www.texture.filterMode = FilterMode.Bilinear;
            www.texture.wrapMode = TextureWrapMode.Clamp;
			
			// Save Localize
			_InfoNotice tempNotice = new _InfoNotice();
			// The entry is read, changed and written back, so the list entry also changes when
			// _InfoNotice is a value type.
			tempNotice = gameManager.instance._noticeTok[0];
			tempNotice._txNotice = www.texture;
			gameManager.instance._noticeTok[0] = tempNotice;
			
			// Notice Popup
			bPopNotice = true;
			
			// Start Pop Eff
			fTime = 0.0f;
			bPopEffOn = true;
			
			nothingBG.bBg = true;
			gameManager.instance._nowOnPopup = true;
		}
		else 
		{
			// On failure the head loses its texture and text, is copied to _noticeForGift unless
			// it is type 3, and is dropped before the next notice is tried.
			_InfoNotice tempNotice = new _InfoNotice();
			tempNotice = gameManager.instance._noticeTok[0];
			tempNotice._txNotice = null;
			tempNotice._strContents = "";
			gameManager.instance._noticeTok[0] = tempNotice;
			
			if(gameManager.instance._noticeTok[0]._nType != 3)
				gameManager.instance._noticeForGift.Add(gameManager.instance._noticeTok[0]);
			
			gameManager.instance._noticeTok.RemoveAt(0);
			
			PopFirstNotice();
		}
    }
	
	/* DoWindowNotice()
	 * 팝업창 처리
	 */ 
	void DoWindowNotice(int windowID) 
	{
		// Pop Eff
		if(bPopEffOn == true) 
		{
			// Truncation steps through the frames, for example fTime 2.7 gives rectPopEff[2].
			// Index 4 is never reached here, because the effect switches off when fTime hits 4.
			int nNumber = (int)fTime;
			Graphics.DrawTexture(rectPopEff[nNumber], txNoticeBg);
		}
		else 
		{
			// Coordinates inside the group are relative to the top-left of rectPopEff[4].
			GUI.BeginGroup(rectPopEff[4]);

			Graphics.DrawTexture(new Rect(0 * screenDX, 25 * screenDY, 894 * screenDX, 523 * screenDY), txNoticeBg);
			ViewNoticeContent();
			
			// 닫기 버튼
			GUI.skin = btnClose;
			if(GUI.Button(new Rect(860 * screenDX, 514 * screenDY, 63 * screenDX, 63 * screenDY), "")) 
			{
				Script_SoundManager.Instance.Effect_MenuBtn();

				// The closed notice is cleared and removed from the head of the queue.
				_InfoNotice tempNotice = new _InfoNotice();
				tempNotice = gameManager.instance._noticeTok[0];
				tempNotice._txNotice = null;
				tempNotice._strContents = "";
				gameManager.instance._noticeTok[0] = tempNotice;
				gameManager.instance._noticeTok.RemoveAt(0);
				
				if(gameManager.instance._noticeTok.Count > 0) 
				{
					// A remaining head above type 10 is not shown: the run ends and that entry
					// stays queued.
					if(gameManager.instance._noticeTok[0]._nType > 10) 
					{
						if(gameManager.instance._bShowDayCheckFirst == true) 
						{
							gameManager.instance._nowOnPopup = true;
							
							AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");
							
							GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().PopupDayCheck();
						}
						else 
						{
							gameManager.instance._nowOnPopup = false;
							
							AndroidManager.GetInstance().CallJavaFunc("showBanner", "");
						}
						
						gameManager.instance._isTodayNotice = false;
						
						nothingBG.bBg = false;
						bPopNotice = false;
						this.enabled = false;
					}
					else 
						PopFirstNotice();
				}
				else 
				{
					if(gameManager.instance._bShowDayCheckFirst == true) 
					{
						gameManager.instance._nowOnPopup = true;
						
						AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");
						
						GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().PopupDayCheck();
					}
					else 
					{
						gameManager.instance._nowOnPopup = false;
						
						AndroidManager.GetInstance().CallJavaFunc("showBanner", "");
					}
					
					gameManager.instance._isTodayNotice = false;
					
					nothingBG.bBg = false;
					bPopNotice = false;
					this.enabled = false;
				}
			}
			
			GUI.EndGroup();
		}
	}
	
	/* PopFirstNotice()
	 * FirstValue Notice Popoup
	 */ 
	public void PopFirstNotice() 
	{
		// With _isTodayNotice false nothing is shown; disabling the component stops Update and
		// OnGUI.
		if(!gameManager.instance._isTodayNotice) 
		{
			this.enabled = false;
			
			AndroidManager.GetInstance().CallJavaFunc("showBanner", "");
			return;
		}
		
		if(gameManager.instance._noticeTok.Count > 0) 
		{
			// txNotice
			if(gameManager.instance._noticeTok[0]._nType == 3) 
			{
				AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");
				
				nowURL = gameManager.instance._noticeTok[0]._urlNotice;
		
				// An empty URL drops the head and recurses. This ends at a type 3 notice with a
				// URL, a non-type-3 notice, or an empty queue.
				if(nowURL != "") 
					isLoadTexture = true;
				else 
				{
					_InfoNotice tempNotice = new _InfoNotice();
					tempNotice = gameManager.instance._noticeTok[0];
					tempNotice._txNotice = null;
					tempNotice._strContents = "";
					gameManager.instance._noticeTok[0] = tempNotice;
					gameManager.instance._noticeTok.RemoveAt(0);
					
					PopFirstNotice();
				}
			}
			// txNotice가 아닐때 바로 팝업
			else 
			{
				AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");
				
				gameManager.instance._nowOnPopup = true;
				nothingBG.bBg = true;
				
				// Start Pop Eff
				fTime = 0.0f;
				bPopEffOn = true;
				
				// Popup Notice
				bPopNotice = true;
			}
		}
		else 
		{
			// The queue is empty: it hands off to the daily check or restores the banner, then
			// clears every shown flag.
			if(gameManager.instance._bShowDayCheckFirst == true) 
			{
				AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");
				
				GameObject.Find("DailyCheck").GetComponent<Script_DayCheck>().PopupDayCheck();
			}
			else 
			{
				AndroidManager.GetInstance().CallJavaFunc("showBanner", "");
			}
			
			gameManager.instance._isTodayNotice = false;
			
			nothingBG.bBg = false;
			gameManager.instance._nowOnPopup = false;
			bPopNotice = false;
			this.enabled = false;
		}
	}
	
	/// <summary>
	/// Hides the notice without touching the queue, _nowOnPopup or enabled.
	/// </summary>
	public void PopupOff() 
	{
		bPopNotice = false;
		nothingBG.bBg = false;
	}
	
	/* ViewNoticeContent()
	 * Pop된 노티스 내용을 내보냄
	 */ 
	void ViewNoticeContent() 
	{
		// txNotice 여부 처리
		if(gameManager.instance._noticeTok[0]._nType == 3) 
		{
			// Until the download stores a texture, the content area stays blank.
			if(gameManager.instance._noticeTok[0]._txNotice != null) 
			{
				Graphics.DrawTexture(new Rect(130 * screenDX, 115 * screenDY, 650 * screenDX, 325 * screenDY), gameManager.instance._noticeTok[0]._txNotice);
			}
		}
		else 
		{
			GUI.Label(new Rect(130 * screenDX, 115 * screenDY, 650 * screenDX, 325 * screenDY), 
				gameManager.instance._noticeTok[0]._strContents, styleText);
		}
	}
	
	public bool CheckPopupOn() 
	{
		if(bPopNotice == true) 
			return true;
		
		return false;
	}
	
	void SetRect() 
	{
		// Frame 0 is small and central; frames 1 to 3 overshoot and then settle on frame 4, which
		// is the resting frame.
		rectPopEff = new Rect[5];
		rectPopEff[0] = new Rect(266 * screenDX, 205 * screenDY, 462 * screenDX, 290 * screenDY);
		rectPopEff[1] = new Rect(21 * screenDX, 56 * screenDY, 937 * screenDX, 588 * screenDY);
		rectPopEff[2] = new Rect(40 * screenDX, 57 * screenDY, 914 * screenDX, 574 * screenDY);
		rectPopEff[3] = new Rect(31 * screenDX, 58 * screenDY, 928 * screenDX, 582 * screenDY);
		rectPopEff[4] = new Rect(35 * screenDX, 60 * screenDY, 924 * screenDX, 580 * screenDY);
	}
}
