/*
 * Shows a start-of-game banner that slides in the player's active character with up to four stat
 * gauges, then a strip for one equipped item, and reports back to the parent UI when done. An
 * outside caller must call SlideOn, which loads textures and XML stats and picks the first
 * animation state. Update then walks statusMove through slide-in, hold, slide, hold and slide-out,
 * and OnGUI draws using the offsets Update sets. Finally the parent UI component's FinishBend is
 * called and the object destroys itself.
 */
using UnityEngine;
using System;
using System.Xml;

public class Script_StartBend : MonoBehaviour 
{
	private float screenDX;					// x-coordinate conversion variables		
	private float screenDY;					// y-coordinate conversion variables	
	
	public GUIStyle styleSlide;
	// ui texture
	private Texture	txSlideBg;
	private Texture txGaugeBg;
	private Texture txGauge;
	
	private int gameLevel;
	
	/// <summary>
	/// Gates both OnGUI drawing and Update animation.
	/// </summary>
	private bool bOn = false;
	/// <summary>
	/// Horizontal offset of both outer GUI groups in layout units: 960 is off the right edge, 0 is
	/// in place, and below -960 is gone past the left edge.
	/// </summary>
	private float fTimeSlide = 0f;
	private float fTimeSlideIn = 0f;
	private float fTimeDelay = 0f;
	
	private Rect rectContents;
	private Rect rectContents2;
	
	/// <summary>
	/// Stays -1 for no caption or icon; 0 to 2 pick the caption third and the skin in boxEquipItem.
	/// </summary>
	private int nTypeEquipItem = -1;
	
	// move state 
	private int statusMove = 0;
	
	public GUISkin[] boxEquipItem;
	private bool bEquipItem = false;
	private Texture txEquipItemDscp;
	
	private Texture txCharBg;
	private Texture txUseChar;
	
	//character status
	private bool bUseChar = false;
	/// <summary>
	/// How many stat rows DrawStat shows, from 0 to 4.
	/// </summary>
	private int statusStat = 0;
	private string strCharName = string.Empty;
	private int[] nHaveStatFull = new int[4];
	private int[] nHaveStatCurrent = new int[4];
	private int[] nHaveStatType = new int[4];
	private int[] indexStr = new int[4];
	private string[] strStat = new string[6];
	private string[] strPlusStat = new string[4];
	
	// being
	void Awake()
	{
		gameLevel = gameManager.instance._GameLevel;
		
		// Both factors reduce to Screen.width / 960, so the 960-unit-wide layout scales uniformly
		// by width; a 1920-pixel-wide screen gives 2.0 on both axes.
		screenDX   = (float)Screen.width / 960f;
		screenDY   = 2f * (float)Screen.width / 1920f;
		
		// Update stays off until SlideOn turns it back on.
		enabled = false;
	}
	
	void Destroy() 
	{
		Resources.UnloadUnusedAssets();
	}
	
	void OnGUI() 
	{
		if(bOn)
		{
			DrawSlideBoard();
		}		
	}
	
	void Update()
	{
		if(bOn)
		{
			switch(statusMove)
			{
				// slide out
			case 0:
				// At 1920 units per second, the board moves from 960 to 0 in 0.5 s.
				fTimeSlide -= Time.deltaTime * 1920f;
				if( fTimeSlide < 0f )
				{
					fTimeSlide = 0f;
					statusMove = 1;
				}
				break;
				
				// stay
			case 1:
				fTimeDelay += Time.deltaTime;
			// Reveals one more stat row at 0.3, 0.8, 1.2 and 1.5 s.
			if( fTimeDelay > 1.5f )
			{
				statusStat = 4;
			}
			else if( fTimeDelay > 1.2f)
			{
				statusStat = 3;
			}
			else if( fTimeDelay > 0.8f )
			{
				statusStat = 2;
			}
			else if( fTimeDelay > 0.3f )
			{
				statusStat = 1;
			}
			if( fTimeDelay > 3.2f)
			{
				fTimeDelay = 0f;
				statusMove = 2;
			}
			break;
			
				// slide in
			case 2:
				// At 2598 units per second, 866 is passed after about 0.33 s. By then the item
				// strip sits near x = 94 and the character panel has moved to about 251 - 866 =
				// -615.
				fTimeSlideIn += Time.deltaTime * 2598f;
				rectContents = new Rect((251f - fTimeSlideIn)*screenDX, 0f*screenDY, 440f*screenDX, 484f*screenDY);
			if(bEquipItem)
			{
				rectContents2 = new Rect( (960f - fTimeSlideIn)*screenDX, 18f*screenDY, 709f*screenDX, 134f*screenDY );
				if(fTimeSlideIn > 866f)
				{
					statusMove = 3;
				}			
			}
			else
			{
				// With no item to show, the whole board keeps sliding left and passes -960 about
				// 0.5 s later.
				fTimeSlide -= Time.deltaTime * 1920f;
				if(fTimeSlide < -960f)
				{
					statusMove = 5;
				}
			}
			break;
			
				// stay
			case 3:
				fTimeDelay += Time.deltaTime;
			if(fTimeDelay > 1.7f)
			{
				fTimeDelay = 0f;
				statusMove = 4;
			}
			break;
			// slide out
			case 4:
				fTimeSlide -= Time.deltaTime * 1920f;
			if(fTimeSlide < -960f)
			{
				statusMove = 5;
			}
			break;
			
				// finish
			case 5:
				// The parent must carry Script_Play_Sgl_UI on levels 1, 3 and 8, and
				// Script_Play_Sgl_UI24 on any other level.
				if(gameLevel == 1 || gameLevel == 3 || gameLevel == 8)
			{
					transform.parent.GetComponent<Script_Play_Sgl_UI>().FinishBend();
				bOn = false;
				enabled = false;
			}
				else
			{
				transform.parent.GetComponent<Script_Play_Sgl_UI24>().FinishBend();
				bOn = false;
				enabled = false;
			}
			Destroy(gameObject);
			break;
			}
		}
	}
	
	private void DrawSlideBoard()
	{
		if(bUseChar)
		{
			Graphics.DrawTexture( new Rect(0f*screenDX, 73f*screenDY, 960f*screenDX, 490f*screenDY), txSlideBg );
			
			// The outer group moves everything by fTimeSlide, and rectContents moves the character
			// panel inside it on its own.
			GUI.BeginGroup(new Rect(fTimeSlide * screenDX, 73f*screenDY, 960f*screenDX, 484f*screenDY));
			GUI.BeginGroup(rectContents);
			ViewCharacterStatus();
			GUI.EndGroup();
			GUI.EndGroup();
		}
		
		if(!bUseChar)
		{
			Graphics.DrawTexture( new Rect(0f*screenDX, 234f*screenDY, 960f*screenDX, 167f*screenDY), txSlideBg );
		}
		// Drawn in every case, but ViewEquipItemApply draws nothing while nTypeEquipItem is -1.
		GUI.BeginGroup(new Rect(fTimeSlide * screenDX, 235f*screenDY, 960f*screenDX, 165f*screenDY));
		GUI.BeginGroup(rectContents2);
		ViewEquipItemApply();
		GUI.EndGroup();
		GUI.EndGroup();
	}
	
	private void ViewCharacterStatus()
	{
		Graphics.DrawTexture(new Rect(0f*screenDX, 12f*screenDY, 440f*screenDX, 457f*screenDY), txCharBg);
		Graphics.DrawTexture(new Rect(5f*screenDX, 0f*screenDY, 120f*screenDX, 120f*screenDY), txUseChar, new Rect(gameManager.instance._MyCurrentChar._uvChar.x, gameManager.instance._MyCurrentChar._uvChar.y, 0.2f, 0.2f), 0,0,0,0);
		
		styleSlide.fontSize = (int)((Screen.height * 12f ) / 480f);
		styleSlide.normal.textColor = new Color(1f, 1f, 0f);
		GUI.Label(new Rect( 140f*screenDX, 64f*screenDY, 158f*screenDX, 32f*screenDY), strCharName , styleSlide);
		GUI.Label(new Rect( 311f*screenDX, 64f*screenDY, 100f*screenDX, 32f*screenDY), "Lv." + gameManager.instance._MyCurrentChar._level.ToString(), styleSlide);
		
		DrawStat(statusStat);
	}
	
	private void DrawStat(int n)
	{
		for(int i = 0; i < n; i++)
		{
			// Both gauge textures are 3x3 atlases whose row is chosen by nHaveStatType (0 to 2).
			// In txGauge, column 0 is an empty pip and column 1 is a filled pip.
			Graphics.DrawTexture( new Rect( 55f*screenDX, (107f+ i*90)*screenDY, 230f*screenDX, 76f*screenDY ), txGaugeBg, new Rect( 0, nHaveStatType[i]/3.0f , 1f, 1.0f/3.0f), 0,0,0,0 );
			styleSlide.fontSize = (int)((Screen.height * 12f ) / 480f);
			styleSlide.normal.textColor = new Color(1f, 1f, 0f);
			// strStat is indexed one past the stat index, so stat 0 uses message id 1.
			GUI.Label(new Rect( 61f*screenDX, (115f+ i*90)*screenDY, 118f*screenDX, 23f*screenDY), strStat[indexStr[i]+1] , styleSlide);
			for(int j = 0; j < nHaveStatFull[i]; j++)
			{
				Graphics.DrawTexture( new Rect( (64f+21f*j)*screenDX, (143f+ i*90)*screenDY, 20f*screenDX, 29f*screenDY ), txGauge, new Rect( 0, nHaveStatType[i]/3.0f , 1.0f/3.0f, 1.0f/3.0f), 0,0,0,0 );
			}
			// Filled pips are drawn over the first empty ones, so 2 of 5 shows two filled and
			// three empty.
			for(int j = 0; j < nHaveStatCurrent[i]; j++)
			{
				Graphics.DrawTexture( new Rect( (64f+21f*j)*screenDX, (143f+ i*90)*screenDY, 20f*screenDX, 29f*screenDY ), txGauge, new Rect( 1.0f/3.0f, nHaveStatType[i]/3.0f , 1.0f/3.0f, 1.0f/3.0f), 0,0,0,0 );
			}
			
			styleSlide.fontSize = (int)((Screen.height * 15f ) / 480f);
			styleSlide.normal.textColor = new Color(1f, 1f, 1f);
			GUI.Label(new Rect( 311f*screenDX, (142f+ i*90)*screenDY, 95f*screenDX, 35f*screenDY), strPlusStat[i] , styleSlide);
		}
	}
	
	private void ViewEquipItemApply()
	{
		if(nTypeEquipItem > -1)
		{
			// Unity texture coordinates start at the bottom, so (2 - n) / 3 makes type 0 take the
			// top third of the caption texture.
			Graphics.DrawTexture( new Rect( 220f*screenDX, 44f*screenDY, 355f*screenDX, 35f*screenDY ), txEquipItemDscp, new Rect( 0, (1.0f*(2-nTypeEquipItem)/3.0f), 1f, 1.0f/3.0f), 0,0,0,0 );
			// The empty Box takes its icon from the skin's box style, so boxEquipItem needs at
			// least three skins.
			GUI.skin = boxEquipItem[nTypeEquipItem];
			GUI.Box(new Rect( 600f*screenDX, 4f*screenDY, 92f*screenDX, 114f*screenDY ),  string.Empty );
		}
	}
	
	public void SlideOn()
	{
		// The character panel appears only when the current character is both in use and active.
		if(gameManager.instance._MyCurrentChar._using && gameManager.instance._MyCurrentChar._active)
		{
			bUseChar = true;
			
			txCharBg = (Texture)Resources.Load("Character/gamestart_BG");
			txGaugeBg = (Texture)Resources.Load("Character/char_statbg");
			txGauge = (Texture)Resources.Load("Character/char_statpoint");
			
			switch(gameManager.instance._MyCurrentChar._type)
			{
			case "1":
				txUseChar = (Texture)Resources.Load("Character/char_orange");
				break;
			case "2":
				txUseChar = (Texture)Resources.Load("Character/char_berry");
				break;
			case "3":
				txUseChar = (Texture)Resources.Load("Character/char_bb");
				break;
			case "4":
				txUseChar = (Texture)Resources.Load("Character/char_kiwi");
				break;
			// Types 101 to 104 reuse the portraits of 1 to 4, and any other type leaves the
			// portrait null.
			case "101":
				txUseChar = (Texture)Resources.Load("Character/char_orange");
				break;
			case "102":
				txUseChar = (Texture)Resources.Load("Character/char_berry");
				break;
			case "103":
				txUseChar = (Texture)Resources.Load("Character/char_bb");
				break;
			case "104":
				txUseChar = (Texture)Resources.Load("Character/char_kiwi");
				break;
			default:
				txUseChar = null;
				break;
			}
			
			LoadXmlCharacterStatus();
			
			rectContents = new Rect(251f*screenDX, 0f*screenDY, 440f*screenDX, 484f*screenDY);
		}
		
		txSlideBg = (Texture)Resources.Load("NetGame/ConWin_ScoreBg");
		
		bEquipItem = CheckEquipItem();
		
		styleSlide.font = gameManager.instance.m_localFont;
		styleSlide.fontSize = (int)((Screen.height * 12f ) / 480f);
		
		// case 1 : character active == true, equipped item == true xx
		// case 2 : character active == true, equipped item == false
		// case 2 : character active == false, equipped item == true
		// case 3 : character active == false, equipped item == false
		
		if(!bUseChar && !bEquipItem)
		{
			// With nothing to show, the next Update goes straight to finish.
			statusMove = 5;
		}
		else if( !bUseChar )
		{
			// With only an item, the board is already in place and the slide-in and stat-hold
			// states are skipped.
			statusMove = 2;
			fTimeSlide = 0f;
		}
		else
		{
			// The character panel starts off the right edge and slides in during state 0.
			fTimeSlide = 960f;
		}
		bOn = true;
		enabled = true;
	}
	
	private bool CheckEquipItem()
	{
		// Reset to zero on every call, before anything is checked.
		gameManager.instance._UseItemPlusExp = 0;
		
		if(gameManager.instance._MyEquipItem[2]._bEquip && gameManager.instance._MyEquipItem[2]._cntItem > 0)
		{
			int type = gameManager.instance._MyEquipItem[2]._nTypeItem;
			switch(type)
			{
			case 4:
				// Item type 4 does not count on levels 7 and 8. It returns false there, leaving
				// nTypeEquipItem at -1.
				if(gameLevel == 7 || gameLevel == 8)
				{
					return false;
				}
				else
				{
					nTypeEquipItem = 0;
				}
				break;
				
			case 6:
				nTypeEquipItem = 1;
				break;
				
			case 8:
				nTypeEquipItem = 2;
				break;
				
			// Unmapped types still return true, so the strip slides with nothing drawn in it.
			default :
				nTypeEquipItem = -1;
				break;
			}
			
			switch(gameManager.instance.GetLocale())
			{
			case "ko":
				txEquipItemDscp = (Texture)Resources.Load("PlayGame/StartBend_Item_title");
				break;
				
			default:
				txEquipItemDscp = (Texture)Resources.Load("PlayGame/StartBend_Item_title_en");
				break;
			}
			
			// The item strip starts at the right edge and only moves in state 2.
			rectContents2 = new Rect( 960f*screenDX, 18f*screenDY, 709f*screenDX, 134f*screenDY );
			
			return true;
		}
		else
		{
			return false;
		}
		
	}
	
	private void LoadXmlCharacterStatus()
	{
		// The path includes the locale, so each locale needs its own Characters text asset under
		// Resources.
		var path = string.Format("StreamingAssets/Characters_{0}", gameManager.instance.GetLocale());
		var textAsset = (TextAsset)Resources.Load(path);
		var xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(textAsset.text.Trim());
		var strHave = string.Empty;
		var strHaveCurrent = string.Empty;
		
		//set character name, current character stat, equipped character stat
		string charType;
		
		// Types 101 to 104 share the XML entries of 1 to 4, and every other type is looked up as
		// it is.
		switch(gameManager.instance._MyCurrentChar._type)
		{
		case "1":
			charType = gameManager.instance._MyCurrentChar._type;
			break;
		case "2":
			charType = gameManager.instance._MyCurrentChar._type;
			break;
		case "3":
			charType = gameManager.instance._MyCurrentChar._type;
			break;
		case "4":
			charType = gameManager.instance._MyCurrentChar._type;
			break;
		case "101":
			charType = "1";
			break;
		case "102":
			charType = "2";
			break;
		case "103":
			charType = "3";
			break;
		case "104":
			charType = "4";
			break;
		default:
			charType = gameManager.instance._MyCurrentChar._type;
			break; 
		}
		
		foreach(XmlNode elem in xmlDocument.SelectNodes("Characters/character"))
		{
			if(elem.Attributes.GetNamedItem("id").Value == charType)
			{
				strCharName = elem.SelectSingleNode("title").InnerText;
				
				foreach(XmlNode el in elem.SelectNodes("level"))
				{
					var lv =  Convert.ToInt32(el.Attributes.GetNamedItem("id").Value);
					
					if(lv == gameManager.instance._MyCurrentChar._level)
					{
						strHaveCurrent = el.InnerText;
					}
					// The level 25 entry is taken as the full gauge size, and the current level's
					// entry as the filled amount.
					if(lv == 25)
					{
						strHave = el.InnerText;
					}
				}
			}
		}
		
		// Both entries must exist and hold at least five colon-separated integers; otherwise
		// indexing or Convert throws.
		var nStatHave = strHave.Split(':');
		var nStatHaveCurrent = strHaveCurrent.Split(':');
		
		var have_1 = new int[5];
		var haveCurrent_1 = new int[5];
		
		for (int i = 0; i < 5; i++)
		{
			have_1[i] = Convert.ToInt32(nStatHave[i]);
			haveCurrent_1[i] = Convert.ToInt32(nStatHaveCurrent[i]);
		}
		
		int nHaveStat = 0;
		// For example, full "5:0:3:0:2" and current "2:0:1:0:1" give three rows. The first is
		// score with 5 pips, 2 filled, "+6%", row 2. The second is jam with 3 pips, 1 filled,
		// "+10%", row 1. The third is time with 2 pips, 1 filled, "+5%", row 0.
		for(int i = 0; i < 5; i++)
		{
			if(have_1[i] != 0)
			{
				nHaveStatFull[nHaveStat] = have_1[i];
				nHaveStatCurrent[nHaveStat] = haveCurrent_1[i];
				indexStr[nHaveStat] = i;
				var statStr = string.Empty;
				int statTick = 0;
				
				switch(i)
				{
				case 0://score
					nHaveStatType[nHaveStat] = 2;
					statTick = nHaveStatCurrent[nHaveStat]*3;
					statStr = "+" + statTick.ToString() + "%";
					break;
					
				case 1://pang
					nHaveStatType[nHaveStat] = 2;
					statTick = nHaveStatCurrent[nHaveStat]*50;
					statStr = "+" + statTick.ToString();
					break;
				case 2://jam
					nHaveStatType[nHaveStat] = 1;
					statTick = nHaveStatCurrent[nHaveStat]*10;
					statStr = "+" + statTick.ToString() + "%";
					break;
				case 3://start
					nHaveStatType[nHaveStat] = 1;
					statTick = nHaveStatCurrent[nHaveStat];
					statStr = "+" + statTick.ToString(); 
					break;
				case 4://time
					nHaveStatType[nHaveStat] = 0;
					statTick = nHaveStatCurrent[nHaveStat]*5;
					statStr = "+" + statTick.ToString() + "%";
					break;
				default:
					nHaveStatType[nHaveStat] = 0;
					break;
				}
				strPlusStat[nHaveStat] = statStr;
				nHaveStat ++;
				
				// At most four non-zero stats are kept, to match the four-slot arrays.
				if(nHaveStat > 3)
				{
					break;
				}
			}
		}
		
		//Load status string
		path = string.Format("StreamingAssets/Message_{0}", gameManager.instance.GetLocale());
		textAsset = (TextAsset)Resources.Load(path);
		xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(textAsset.text.Trim());
		
		foreach(XmlNode node in xmlDocument.SelectNodes("Messages/Shops/charstat"))
		{
			// Ids index the six-slot strStat, so they must be 0 to 5. Ids 1 to 5 label stats 0 to
			// 4.
			var id = Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);
			
			strStat[id] = node.InnerText;
		}
	}
}
