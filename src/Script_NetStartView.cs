/*
 * Shows a start popup for a networked game: the game-type icons, a row of difficulty stars and a
 * per-rank reward table, all drawn through Unity's immediate-mode GUI. Awake copies the mode,
 * level and player count from the gameManager singleton and fills strUI from a localized XML
 * resource. PopOnView(true) must run before anything is drawn, because LoadInit loads the
 * textures, sizes the layout and parses the reward string, and bPopOn gates OnGUI. fTime grows
 * inside ViewGameType and staggers the reveal of icons and reward rows. PopOnView(false) destroys
 * the object.
 */
using UnityEngine;
using System.IO;    // 파일 입출력
using System.Xml;   // XML Document

public class Script_NetStartView : MonoBehaviour {

	/// <summary>
	/// Both scale factors map a 960-unit-wide layout onto the screen, and both come from the screen
	/// width.
	/// </summary>
	private float screenDX;
	private float screenDY;

	private Texture txGameTypeBg;
	private Texture txGameTypeSet;
	private Texture txDifficultStar;

	private Texture txNumber;

	private int nStar;
	private float fTime;

	private Texture txRewardTableBg;
	private Texture txRewardElementBg;
	private Rect[] rectElement;

	/// <summary>
	/// Horizontal UV offsets into txGameTypeSet, which is read as seven equal cells side by side;
	/// index 1 is drawn on the left, 0 in the middle and 2 on the right.
	/// </summary>
	private float[] uvGameType = new float[3];

	public GUIStyle styleYellow;
	public GUIStyle styleBlue;

	/// <summary>
	/// True lays out two reward rows; false lays out four.
	/// </summary>
	private bool typeMultiGame = true;

	/// <summary>
	/// Three strings per rank, taken from the reward string by LoadRewardTable and drawn left to
	/// right in a row by DrawRewardElement.
	/// </summary>
	private string[] earn1Table = new string[3];
	private string[] earn2Table = new string[3];
	private string[] earn3Table = new string[3];
	private string[] earn4Table = new string[3];

	private int nGameType;
	private int nMemCnt;

	private Rect rectGameType;
	private Rect rectTable;

	private bool bPopOn;

	/// <summary>
	/// Indexed by the id attribute of each XML ui node; this class reads entries 0, 1 and 2.
	/// </summary>
	private string[] strUI = new string[10];
	private Script_NothingBG nothingBG;
	
	/// <summary>
	/// The settings are read only once here, so later changes in gameManager do not reach this
	/// popup.
	/// </summary>
	void Awake () {
		typeMultiGame = gameManager.instance._TypeMulGame;
		nGameType = gameManager.instance._GameLevel;
		nMemCnt = gameManager.instance._CountNetPlayer;

		nothingBG = gameObject.GetComponent<Script_NothingBG>();
		
		LoadXmlNetStartMsg();
	}

	void Destroy() {
		Resources.UnloadUnusedAssets();
	}
	
	void LoadInit() {
		screenDX = Screen.width/960.0f;
		// 2*width/1920 equals width/960, so screenDY matches screenDX; for example, a width of
		// 1920 gives 2.0 for both.
		screenDY = 2.0f*Screen.width/1920.0f;

		txGameTypeBg = (Texture)Resources.Load("PlayGame/GameStart_SetBg");
		txDifficultStar = (Texture)Resources.Load("Gamemenu/GameLevelStarIcon");
		
		txNumber = (Texture)Resources.Load("Common/number_netrank");
		
		txRewardTableBg = (Texture)Resources.Load("Giftmenu/NetRewardTableBg");
		txRewardElementBg = (Texture)Resources.Load("Giftmenu/NetRewardTableElementBg");
		
		txGameTypeSet = (Texture)Resources.Load("Gamemenu/icon_gamemode");
		
		rectTable = new Rect(82*screenDX, 295*screenDY, 627*screenDX, 335*screenDY);
		rectGameType = new Rect(82*screenDX, 5*screenDY, 627*screenDX, 285*screenDY);

		styleYellow.font = gameManager.instance.m_localFont;
		styleBlue.font = gameManager.instance.m_localFont;

		// Font sizes scale with screen height from a 480-pixel base, so a height of 960 gives 40.
		styleYellow.fontSize = (int)(Screen.height*20/480.0f);
		styleBlue.fontSize = (int)(Screen.height*22/480.0f);

		LoadGameType();
		LoadRewardTable();
		
		// The row rectangles sit inside rectTable's group, so their coordinates are relative to
		// the table's corner.
		if(typeMultiGame) {
			rectElement = new Rect[2];
			rectElement[0] = new Rect(151*screenDX, 130*screenDY, 463*screenDX, 53*screenDY);
			rectElement[1] = new Rect(151*screenDX, 222*screenDY, 463*screenDX, 53*screenDY);
		}
		else {
			rectElement = new Rect[4];
			rectElement[0] = new Rect(151*screenDX, 80*screenDY, 463*screenDX, 53*screenDY);
			rectElement[1] = new Rect(151*screenDX, 139*screenDY, 463*screenDX, 53*screenDY);
			rectElement[2] = new Rect(151*screenDX, 198*screenDY, 463*screenDX, 53*screenDY);
			rectElement[3] = new Rect(151*screenDX, 257*screenDY, 463*screenDX, 53*screenDY);
		}
	}
	void OnGUI() {
		// Nothing is drawn until PopOnView(true) has run LoadInit, which loads the textures this
		// method uses.
		if(bPopOn) {
			GUI.depth = 2;
			// BeginGroup makes the inner coordinates relative to the group, so the background is
			// drawn at (0,0).
			GUI.BeginGroup(rectGameType);
			Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 627*screenDX, 285*screenDY), txGameTypeBg);
			ViewGameType();
			GUI.EndGroup();
			
			GUI.BeginGroup(rectTable);
			Graphics.DrawTexture(new Rect(0*screenDX, 0*screenDY, 627*screenDX, 335*screenDY), txRewardTableBg);
			ViewTable();
			GUI.EndGroup();
		}
	}
	void ViewGameType() {
		styleYellow.fontSize = (int)(Screen.height*22/480.0f);
		styleYellow.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(97*screenDX, 13*screenDY,190*screenDX, 55*screenDY), strUI[0], styleYellow);

		// OnGUI can run more than once per frame, and each call adds Time.deltaTime again.
		fTime += Time.deltaTime;
		
		// A UV width of 1/7 picks one cell; an offset of 1/7 selects the second cell.
		if(fTime > 0.5f)
			Graphics.DrawTexture(new Rect(203*screenDX, 117*screenDY, 91*screenDX, 91*screenDY), txGameTypeSet, new Rect(uvGameType[1], 0.0f, 1/7.0f, 1.0f), 0, 0, 0, 0);
			
		if(fTime > 1.0f)
			Graphics.DrawTexture(new Rect(337*screenDX, 117*screenDY, 91*screenDX, 91*screenDY), txGameTypeSet, new Rect(uvGameType[0], 0.0f, 1/7.0f, 1.0f), 0, 0, 0, 0);
			
		if(fTime > 1.5f)
			Graphics.DrawTexture(new Rect(471*screenDX, 117*screenDY, 91*screenDX, 91*screenDY), txGameTypeSet, new Rect(uvGameType[2], 0.0f, 1/7.0f, 1.0f), 0, 0, 0, 0);
				
		// The stars are spaced 30 units apart from x=354, so with nStar 8 the last one starts at
		// 564.
		for(int i=0;i<nStar;i++)
			Graphics.DrawTexture(new Rect((354+i*30)*screenDX, 48*screenDY, 30*screenDX, 30*screenDY), txDifficultStar);
		
	}
	void LoadGameType() {
		// For a level outside 1 to 8, the offsets stay 0, so all three icons show the first cell,
		// and nStar stays 0, so no stars are drawn.
		switch(nGameType) {
		case 1:
			uvGameType[0] = 2/7.0f; uvGameType[1] = 0.0f; uvGameType[2] = 4/7.0f;
			nStar = 2;
			break;
		case 2:
			uvGameType[0] = 3/7.0f; uvGameType[1] = 1/7.0f; uvGameType[2] = 4/7.0f;
			nStar = 3;
			break;
		case 3:
			uvGameType[0] = 2/7.0f; uvGameType[1] = 0.0f; uvGameType[2] = 5/7.0f;
			nStar = 5;
			break;
		case 4:
			uvGameType[0] = 3/7.0f; uvGameType[1] = 1/7.0f; uvGameType[2] = 5/7.0f;
			nStar = 6;
			break;
		case 5:
			uvGameType[0] = 3/7.0f; uvGameType[1] = 0.0f; uvGameType[2] = 5/7.0f;
			nStar = 4;
			break;
		case 6:
			uvGameType[0] = 3/7.0f; uvGameType[1] = 0.0f; uvGameType[2] = 4/7.0f;
			nStar = 1;
			break;
		case 7:
			uvGameType[0] = 3/7.0f; uvGameType[1] = 0.0f; uvGameType[2] = 6/7.0f;
			nStar = 7;
			break;
		case 8:
			uvGameType[0] = 2/7.0f; uvGameType[1] = 0.0f; uvGameType[2] = 6/7.0f;
			nStar = 8;
			break;
		default:
			break;
		}
	}

	void ViewTable() {
		styleYellow.fontSize = (int)(Screen.height*22/480.0f);
		styleYellow.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(99*screenDX, 13*screenDY, 187*screenDX, 55*screenDY), strUI[1], styleYellow);

		styleBlue.fontSize = (int)(Screen.height*22/480.0f);
		// Green 1.0 and blue about 0.87, with no red.
		styleBlue.normal.textColor = new Color(0, 255/255.0f, 222/255.0f);

		// Multi rows appear at 2.0 s and 2.5 s. The other layout shows four rows 0.2 s apart, from
		// 1.8 s to 2.4 s.
		if(typeMultiGame) {
			if(fTime > 2.0f) {
			GUI.BeginGroup(rectElement[0]);
				DrawRewardElement(1);
			GUI.EndGroup();
			}

			if(fTime > 2.5f) {
			GUI.BeginGroup(rectElement[1]);
				DrawRewardElement(2);	
			GUI.EndGroup();
			}
		}
		else {
			if(fTime > 1.8f) {
			GUI.BeginGroup(rectElement[0]);
				DrawRewardElement(1);
			GUI.EndGroup();
			}
			if(fTime > 2.0f) {
			GUI.BeginGroup(rectElement[1]);
				DrawRewardElement(2);	
			GUI.EndGroup();
			}
			if(fTime > 2.2f) {
			GUI.BeginGroup(rectElement[2]);
				DrawRewardElement(3);
			GUI.EndGroup();
			}
			if(fTime > 2.4f) {
			GUI.BeginGroup(rectElement[3]);
				DrawRewardElement(4);
			GUI.EndGroup();
			}
		}		
	}
	/// <summary>
	/// Drawn inside a row group, so (0,0) is the row's top-left corner.
	/// </summary>
	void DrawRewardElement(int rank) {
		
		Graphics.DrawTexture(new Rect(0, 0, 462*screenDX, 53*screenDY), txRewardElementBg);
			
		// The number texture is split into ten cells, and the offset rank/10 picks the cell at
		// index rank; rank 1 gives 0.1, the second cell.
		Graphics.DrawTexture(new Rect(21*screenDX, 14*screenDY, 21*screenDX, 27*screenDY), txNumber, new Rect(rank/10.0f, 0.0f, 1/10.0f, 1.0f), 0, 0, 0, 0);
		
		// For a rank outside 1 to 4, all three entries stay null.
		string[] earnTable = new string[3];
		if(rank == 1) {
			earnTable[0] = earn1Table[0];
			earnTable[1] = earn1Table[1];
			earnTable[2] = earn1Table[2];
		}
		else if(rank == 2) {
			earnTable[0] = earn2Table[0];
			earnTable[1] = earn2Table[1];
			earnTable[2] = earn2Table[2];		
		}
		else if(rank == 3) {
			earnTable[0] = earn3Table[0];
			earnTable[1] = earn3Table[1];
			earnTable[2] = earn3Table[2];		
		}
		else if(rank == 4) {
			earnTable[0] = earn4Table[0];
			earnTable[1] = earn4Table[1];
			earnTable[2] = earn4Table[2];		
		}
		// styleYellow is shared and changed between labels, so each label sets its own size just
		// before drawing.
		styleYellow.fontSize = (int)(Screen.height*16/480.0f);
		styleYellow.alignment = TextAnchor.MiddleRight;
		GUI.Label(new Rect(115*screenDX, 5*screenDY,55*screenDX, 40*screenDY), earnTable[0], styleYellow);
		
		styleYellow.fontSize = (int)(Screen.height*13/480.0f);
		GUI.Label(new Rect(175*screenDX, 5*screenDY, 50*screenDX, 40*screenDY), strUI[2], styleYellow);
		
		styleYellow.fontSize = (int)(Screen.height*16/480.0f);
		GUI.Label(new Rect(278*screenDX, 5*screenDY, 55*screenDX, 40*screenDY), earnTable[1], styleYellow);
		
		styleBlue.fontSize = (int)(Screen.height*16/480.0f);
		GUI.Label(new Rect(395*screenDX, 5*screenDY, 70*screenDX, 40*screenDY), earnTable[2], styleBlue);
	}
	void LoadRewardTable() {
		// The first three colon-separated fields are skipped, and the fields from index 3 on are
		// taken in threes per rank. For example, "a:b:c:1:2:3:4:5:6" has 9 fields, so earn1 gets
		// 1,2,3 and earn2 gets 4,5,6.
		string[] strElement = gameManager.instance._RewardTable.Split(':');
		int nLen = strElement.Length;

		if(nLen == 9) {
			earn1Table[0] = strElement[3];
			earn1Table[1] = strElement[4];
			earn1Table[2] = strElement[5];
			earn2Table[0] = strElement[6];
			earn2Table[1] = strElement[7];
			earn2Table[2] = strElement[8];
		}
		else if(nLen == 13) {
			earn1Table[0] = strElement[3];
			earn1Table[1] = strElement[4];
			earn1Table[2] = strElement[5];
			earn2Table[0] = strElement[6];
			earn2Table[1] = strElement[7];
			earn2Table[2] = strElement[8];
		}
		else if(nLen == 15) {
			earn1Table[0] = strElement[3];
			earn1Table[1] = strElement[4];
			earn1Table[2] = strElement[5];
			earn2Table[0] = strElement[6];
			earn2Table[1] = strElement[7];
			earn2Table[2] = strElement[8];
			earn3Table[0] = strElement[9];
			earn3Table[1] = strElement[10];
			earn3Table[2] = strElement[11];
			earn4Table[0] = strElement[12];
			earn4Table[1] = strElement[13];
			earn4Table[2] = strElement[14];
		}
		else {
			earn1Table[0] = strElement[3];
			earn1Table[1] = strElement[4];
			earn1Table[2] = strElement[5];
			earn2Table[0] = strElement[6];
			earn2Table[1] = strElement[7];
			earn2Table[2] = strElement[8];
			earn3Table[0] = strElement[9];
			earn3Table[1] = strElement[10];
			earn3Table[2] = strElement[11];
			earn4Table[0] = strElement[12];
			earn4Table[1] = strElement[13];
			earn4Table[2] = strElement[14];
		}
		
	}
	
	void LoadXmlNetStartMsg() {
		// The resource is picked by locale, and Resources.Load takes the path without a file
		// extension.
		string strFolder = "StreamingAssets/PopXML_"+gameManager.instance.GetLocale();
		TextAsset txAssetXmlSet = (TextAsset)Resources.Load(strFolder);

		XmlDocument xmlSet = new XmlDocument();
		xmlSet.LoadXml(txAssetXmlSet.text.Trim());
		
		foreach(XmlNode itemNode in xmlSet.SelectNodes("Pops/NetStarts/ui")) {
			// The id is parsed as a 16-bit integer; a later node with the same id overwrites the
			// earlier text.
			int index = System.Convert.ToInt16(itemNode.Attributes.GetNamedItem ("id").Value);
			strUI[index] = itemNode.InnerText;
		}
	}
	
	/// <summary>
	/// true resets the reveal timer, reloads everything through LoadInit and enables the component.
	/// false destroys the whole GameObject. Either way, the background component and gameManager's
	/// popup flag follow bOn.
	/// </summary>
	public void PopOnView(bool bOn) {
		if(bOn) {
			fTime = 0.0f;
			LoadInit();
		}
		
		bPopOn = bOn;
		nothingBG.bBg = bOn;
		gameManager.instance._nowOnPopup = bOn;
		
		if(bOn) 
			this.enabled = bOn;
		else 
			DestroyObject(gameObject);
	}
}
