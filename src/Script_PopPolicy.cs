/*
 * Shows a scrollable service-policy and privacy-policy popup whose text comes from an XML
 * resource, in one of two modes. PopStart opens accept mode (bOn), in which both confirm buttons
 * must be pressed before gameManager.instance.IsPolicyOK is set. PopView opens view-only mode
 * (bShowOnly), which adds a close button. Update turns mouse or touch drags inside the two rects
 * into scroll offsets, with a decaying glide after release. OnGUI then draws whichever window is
 * active. Every open path sets nothingBG.bBg and _nowOnPopup to true, and every close path clears
 * both.
 */
using UnityEngine;
using System.Xml;

public struct _InfoCustomize {
	public string _strTypeBelt; // ex.f_w_s01
	public string _strTypeEff; // ex.f_v_s01
	public int _nLvBelt;	// 1~22
	public int _nLvEff;		// 1~22
	public Vector2 _uvBelt;	// left, top
	public Vector2 _uvEff;	// left, top
}

public class Script_PopPolicy : MonoBehaviour {

	private const float inertiaDuration	= 0.5f;		// 관성 지속시간 (s)
	private float screenDX;
	private float screenDY;

	public GUISkin btnButton, btnClose;
	public GUIStyle styleScroll;
	private bool bOn;
	private bool bShowOnly;
	private Vector2 scrollPositionForService = Vector2.zero;		// 서비스 정책의 화면 이동용
	private Vector2 scrollPositionForPrivate = Vector2.zero;		// 프라이버시 정책의 화면 이동용
	private bool isOkService, isOkPrivate;							// 정책 수락 확인

	private bool bFirstLoad;
	
	private bool isBack;												// BackKey로 나갔는지 아닌지
	
	private Rect rectService, rectPrivacy;
	private Vector2 curMousePositionForService;				// 서비스 정책 위치
	private Vector2 curMousePositionForPrivate;				// 프라이버시 정책 위치

	private float scrollVelocity;										// 관성 지속력
	private float timeTouchPhaseEnded;									// 이동한 시간
	
	public string[] strMsgBtn;											// 확인 메시지 버튼 이름
	private string strServicePolicy;									// 서비스 정책
	private string strPrivactPolicy;									// 프라이버시 정책
	
	private Texture txPolicyBg;											// 배경
	private Script_NothingBG nothingBG;
	
	// Use this for initialization
	void Awake () {
		// Both factors come from the screen width, so the 960-wide layout scales uniformly: a
		// 1920-wide screen gives screenDX = 2 and screenDY = 2 whatever its height.
		screenDX = Screen.width/960f;
		screenDY = (2f*Screen.width/1920f);

		// 좌표의 속성변경 (Inspector에서 변경을 안되서..)
		rectService = new Rect(33f*screenDX, 78f*screenDY, 858f*screenDX, 197f*screenDY);
		rectPrivacy = new Rect(33f*screenDX, 327f*screenDY, 858f*screenDX, 213f*screenDY);

		nothingBG = GetComponent<Script_NothingBG>();
		// Update and OnGUI stay off until PopStart or PopView enables the component.
		enabled = false;
	}

	void Destroy () {
		Resources.UnloadUnusedAssets();
	}

	public void PopStart() {

		// Once the policies are accepted the popup never opens again through this path.
		if(gameManager.instance.IsPolicyOK) {
			this.enabled = false;
			return;
		}
		isBack = false;

		// The background, font sizes and XML are prepared only on the first PopStart, while
		// PopView redoes them on every call; at 480 px height the fonts are 12/12/11, and at 960
		// they are 24/24/22.
		if(!bFirstLoad) {
			txPolicyBg = (Texture)Resources.Load("Common/PolicyBg");

			btnButton.box.fontSize = (int)(Screen.height*12f/480f);
			btnButton.button.fontSize = (int)(Screen.height*12f/480f);
			btnButton.label.fontSize = (int)(Screen.height*11f/480f);

			LoadXmlPolicyDescription();
			bFirstLoad = true;
		}

		bOn = true;
		bShowOnly = false;
		nothingBG.bBg = true;
		
		gameManager.instance._nowOnPopup = true;
		enabled = true;
	}

	public void PopView() {
		txPolicyBg = (Texture)Resources.Load("Common/PolicyBg");

		btnButton.box.fontSize = (int)(Screen.height*12f/480f);
		btnButton.button.fontSize = (int)(Screen.height*12f/480f);
		btnButton.label.fontSize = (int)(Screen.height*11f/480f);

		LoadXmlPolicyDescription();
		
		bShowOnly = true;
		bOn = false;
		nothingBG.bBg = true;
		
		gameManager.instance._nowOnPopup = true;
		enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		// The press position is stored per rect so the first held frame adds a zero delta instead
		// of jumping.
		if(Input.GetMouseButtonDown(0)) {
			// GUI rects count y from the top while Input.mousePosition counts from the bottom, so
			// y is flipped against the screen height.
			if(rectService.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y)))
				curMousePositionForService = Input.mousePosition;
			if(rectPrivacy.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y)))
				curMousePositionForPrivate = Input.mousePosition;
		}
		// Mouse y grows upward while scroll offset grows downward into the content, so dragging up
		// scrolls the text up with the finger. Any drag also cancels a running glide.
		if(Input.GetMouseButton(0)) {
			if(rectService.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y))) {
				scrollVelocity = 0f;
				scrollPositionForService.y += Input.mousePosition.y - curMousePositionForService.y;
				curMousePositionForService = Input.mousePosition;
			}
			if(rectPrivacy.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y))) {
				scrollVelocity = 0f;
				scrollPositionForPrivate.y += Input.mousePosition.y - curMousePositionForPrivate.y;
				curMousePositionForPrivate = Input.mousePosition;
			}
		}
		
		if(Input.GetMouseButtonUp(0)) {
			if(rectService.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y))) {
				// Fling speed is the last frame's movement divided by deltaTime, truncated to int,
				// and only if it moved at least 5 px: 20 px in 0.02 s gives 1000 px/s.
				if(Mathf.Abs(Input.mousePosition.y-curMousePositionForService.y) >= 5f)
					scrollVelocity = (int)((Input.mousePosition.y-curMousePositionForService.y)/Time.deltaTime);
				timeTouchPhaseEnded = Time.time;
			}
			if(rectPrivacy.Contains(new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y))) {
				if(Mathf.Abs(Input.mousePosition.y-curMousePositionForPrivate.y) >= 5f)
					scrollVelocity = (int)((Input.mousePosition.y-curMousePositionForPrivate.y)/Time.deltaTime);
				timeTouchPhaseEnded = Time.time;
			}
		}
		
		
		// The glide is applied to the service scroll position only. With _timeHasPassed = elapsed
		// / 0.5, after 0.1 s the speed is 80% of the fling, and scrollVelocity is cleared once the
		// ratio reaches 0.5, which is 0.25 s after release.
		if(!Input.GetMouseButtonDown(0)) {
			if(scrollVelocity != 0f) {						// 관성이 있는 동안
				float _timeHasPassed = (Time.time - timeTouchPhaseEnded)/inertiaDuration;	//이동시간을 0~inertiaDuration 간에서 비례해서 계산
				float _velocity = Mathf.Lerp(scrollVelocity, 0f, _timeHasPassed);			//점점 이동속도가 감소
				scrollPositionForService.y += _velocity*Time.deltaTime;						//속도 결정
				
				if(_timeHasPassed >= inertiaDuration) {		// 지속시간이 끝났을 때
					scrollVelocity = 0f;
				}
			}
		}
	}
	
	// View
	void OnGUI() {
		// The accept window uses ID 4 and the view window ID 0. GUI.depth is raised only around
		// the view window and then set to 6.
		if(bOn) {
			Rect rect = new Rect(22f*screenDX, 7f*screenDY, 924f*screenDX, 615f*screenDY);
			rect = GUI.Window(4, rect, DoWindowPolicy, string.Empty, styleScroll);
		}

		if(bShowOnly) {
			GUI.depth = 2;
			Rect rect = new Rect(22f*screenDX, 7f*screenDY, 931f*screenDX, 630f*screenDY);
			rect = GUI.Window(0, rect, DoWindowPolicyShow, string.Empty, styleScroll);
			GUI.depth = 6;
		}
	}

	/// <summary>
	/// The close button is the only way out of view-only mode shown here, and it also disables the
	/// component.
	/// </summary>
	void DoWindowPolicyShow(int windowID) {
		Graphics.DrawTexture(new Rect(0f*screenDX, 0f*screenDY, 924f*screenDX, 615f*screenDY), txPolicyBg);
		
		ScrollViewForService();
		ScrollViewForPrivate();
		
		GUI.skin = btnClose;
		if(GUI.Button(new Rect((931f-60f)*screenDX, (615f-45f)*screenDY, 60f*screenDX, 60f*screenDY), string.Empty)) {
			bShowOnly = false;
			nothingBG.bBg = false;
			gameManager.instance._nowOnPopup = false;
			this.enabled = false;
		}
	}

	void DoWindowPolicy(int windowID) {
		Graphics.DrawTexture(new Rect(0f*screenDX, 0f*screenDY, 924f*screenDX, 615f*screenDY), txPolicyBg);

		ScrollViewForService();
		ScrollViewForPrivate();
	}
	
	// 서비스 정책 출력
	private void ScrollViewForService() {
		GUI.skin = btnButton;
		// The content height is a fixed 21 times the viewport, so the scroll range does not depend
		// on the length of the text.
		Rect _scrollViewRect0 = new Rect(0f, 0f, rectService.width, rectService.height*21f);
		scrollPositionForService = GUI.BeginScrollView(rectService, scrollPositionForService, _scrollViewRect0, false, false);
		GUI.Label(new Rect(0f, 0f, rectService.width, rectService.height*21f), strServicePolicy);
		GUI.EndScrollView();
		
		// In view-only mode and after acceptance the label is drawn as a Box, which cannot be
		// clicked.
		if(bShowOnly) {
			GUI.Box(new Rect(210f*screenDX, 277f*screenDY, 518f*screenDX, 44f*screenDY), strMsgBtn[0]);
		} else {
			if(isOkService) {
				GUI.Box(new Rect(210f*screenDX, 277f*screenDY, 518f*screenDX, 44f*screenDY), strMsgBtn[0]);
			} else {
				// The two confirms can be pressed in either order. Whichever completes the pair
				// sets IsPolicyOK and closes the popup; a single press only records its own flag.
				if(GUI.Button(new Rect(210f*screenDX, 277f*screenDY, 518f*screenDX, 44f*screenDY), strMsgBtn[0])) {
					isOkService = true;
					if(isOkPrivate) {
						gameManager.instance.IsPolicyOK = true;
						bOn = false;
						nothingBG.bBg = false;
						
						gameManager.instance._nowOnPopup = false;
						this.enabled = false;
					}
				}
			}
		}
	}
	
	// 프라이버시 정책 출력
	private void ScrollViewForPrivate() {
		GUI.skin = btnButton;
		// The privacy content is 4 viewport heights tall, against 21 for the service text.
		Rect _scrollViewRect0 = new Rect(0f, 0f, rectPrivacy.width, rectPrivacy.height*4f);
		scrollPositionForPrivate = GUI.BeginScrollView(rectPrivacy, scrollPositionForPrivate, _scrollViewRect0, false, false);
		GUI.Label(new Rect(0f, 0f, rectPrivacy.width, rectPrivacy.height*4f), strPrivactPolicy);
		GUI.EndScrollView();
		
		if(bShowOnly) {
			GUI.Box(new Rect(210f*screenDX, 547f*screenDY, 518f*screenDX, 44f*screenDY), strMsgBtn[1]);
		} else {
			if(isOkPrivate) {
				GUI.Box(new Rect(210f*screenDX, 547f*screenDY, 518f*screenDX, 44f*screenDY), strMsgBtn[1]);
			} else {
				if(GUI.Button(new Rect(210f*screenDX, 547f*screenDY, 518f*screenDX, 44f*screenDY), strMsgBtn[1])) {
					isOkPrivate = true;
					if(isOkService) {
						gameManager.instance.IsPolicyOK = true;
						bOn = false;
						nothingBG.bBg = false;
						
						gameManager.instance._nowOnPopup = false;
						this.enabled = false;
					}
				}
			}
		}
	}
	
	private void LoadXmlPolicyDescription() {
		// Trim strips leading whitespace, since text before the XML declaration makes LoadXml
		// throw.
		TextAsset xmlFile = (TextAsset)Resources.Load("StreamingAssets/PolicyXML");
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xmlFile.text.Trim());
		
		// Each match overwrites the string, so with several description nodes the last one wins.
		// With none, the string stays null and the label shows nothing.
		foreach(XmlNode node0 in xmlDoc.SelectNodes("Policy/servicepolicy")) {
			foreach(XmlNode node1 in node0.SelectNodes("description")) {
				strServicePolicy = node1.InnerText;
			}
		}
		
		foreach(XmlNode node0 in xmlDoc.SelectNodes("Policy/privacypolicy")) {
			foreach(XmlNode node1 in node0.SelectNodes("description")) {
				strPrivactPolicy = node1.InnerText;
			}
		}
	}
	
	/// <summary>
	/// Clears both modes and the shared popup flags but leaves enabled unchanged, so Update keeps
	/// reading input until something else disables the component.
	/// </summary>
	public void PopupOFF() {
		bShowOnly = false;
		bOn = false;
		nothingBG.bBg = false;
		gameManager.instance._nowOnPopup = false;
	}
}
