/*
 * Four coroutines fetch or change the player's state on a game server with Unity's WWW and store
 * the results in gameManager.instance. Each one clears its own isConn flag and builds a query from
 * the player's identifiers and locale. It then yields until the download ends, calls OKConnect,
 * and splits the reply on ':' to read fields by position. On a network error each one waits one
 * second and then calls ProccessingFailedConnect. The mission and purchase coroutines can set
 * _isCompleteSpecialMission and call ConnItemMenu. The item-list coroutine reads and clears that
 * flag to decide between hiding the spinner and opening the shop scene.
 */
using UnityEngine;
using System.Collections;
using System; // for convert..
using System.Globalization;


public partial class ConnectServer : MonoBehaviour {

	/// <summary>
	/// Reads the current level's special mission from a reply laid out as
	/// status:title:description:rewardType:rewardCount. A status of 0 sets _statusComplete to 1.
	/// Any other status awards the mission once, unless _statusComplete is already 2.
	/// </summary>
	IEnumerator ConnLevelMission()
	{
		// The flag is cleared at the start, before the first yield, so it is already false while
		// the request is running.
		isConnLvMission = false;
		
		string url = string.Empty;
		// An empty url_Main selects a fixed fallback host. Otherwise the script name is appended
		// directly to url_Main, so url_Main must end with a slash.
		if(url_Main == string.Empty)
		{
			url = "http://203.0.113.10:2004/google/lvmission.php?" 
				+ "AppCenterID=" + gameManager.instance._MyNo 
				+ "&GoogleID=" + gameManager.instance._IDForGoogle 
				+ "&FacebookID=" + gameManager.instance._IDForFacebook 
				+ "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
		{
			url = url_Main + "lvmission.php?" 
				+ "AppCenterID=" + gameManager.instance._MyNo 
				+ "&GoogleID=" + gameManager.instance._IDForGoogle 
				+ "&FacebookID=" + gameManager.instance._IDForFacebook 
				+ "&Lang=" + gameManager.instance.m_localeCode;
		}

		
		
		WWW www = new WWW(url);
		yield return www;
		
		// Runs on both the success path and the error path.
		OKConnect();
		if(www.error == null)
		{
			// Fields cannot contain ':' because that is the separator. The parsing below reads
			// five fields, so a shorter reply throws IndexOutOfRangeException.
			string[] temp = www.text.Split(':');
			int ind = 0;
			
			int statusSM = 0;
			// An empty status field leaves statusSM at 0, which is handled the same way as an
			// incomplete mission.
			if(string.Empty != temp[ind])
				statusSM = Convert.ToInt32(temp[ind]);
			ind++;
			
			gameManager.instance._nowLevelSpecialMission._title = temp[ind];
			ind++;
			gameManager.instance._nowLevelSpecialMission._descript = temp[ind];
			ind++;
			gameManager.instance._nowLevelSpecialMission._rewardType = temp[ind];
			ind++;
			// An empty reward count keeps the _cntReward value that was there before.
			if(string.Empty != temp[ind])
				gameManager.instance._nowLevelSpecialMission._cntReward = Convert.ToInt32(temp[ind]);
			
			if(statusSM == 0)
			{
				gameManager.instance._nowLevelSpecialMission._statusComplete = 1;
			}
			else
			{
				// A value of 2 means this mission was already rewarded, so a repeated completed
				// status does not reward it again.
				if(gameManager.instance._nowLevelSpecialMission._statusComplete == 2)
				{
					//보상을 주었으면 아무것도 안함...
				}
				else
				{
					//보상을 아직 안줬으면...   일단 보상은 아이템과 조이스틱 밖에 없으므로 여기서 바로 판단해서 처리 하자...
					gameManager.instance._nowLevelSpecialMission._statusComplete = 2; //완료
					
					// The number 1001 is also used for the mission record built in ConnBuyItem.
					gameManager.instance._nowLevelSpecialMission._no = 1001;
					gameManager.instance._isCompleteSpecialMission = true;
					
					// This is called while _isCompleteSpecialMission is true. When
					// ConnMenuItemForExpCharacter sees the flag, it hides the spinner and stays in
					// the current scene.
					ConnItemMenu();
					
					gameManager.instance._completedMissionAfterGame.Add(gameManager.instance._nowLevelSpecialMission);
					
					// An active object named SlidePopup must exist, because the result of
					// GameObject.Find is used without a null check. Popup type 1 is the one used
					// for level missions.
					GameObject temporaryObject = GameObject.Find("SlidePopup");
					temporaryObject.GetComponent<Script_SlidePopUp>().SetSlidePopup(1);
				}
			}
		}
		else
		{
			// Waits one second after a network error before the shared failure handling runs.
			yield return new WaitForSeconds(1f);
			
			ProccessingFailedConnect();
		}
	}
	


	/// <summary>
	/// Fills the eight character slots from a reply of 41 fields. There are eight groups of five
	/// (level, exp percent, full HP, current HP, remaining HP time), followed by a code for the
	/// selected character.
	/// </summary>
	IEnumerator ConnHaveCharacter()
	{
		isConnHaveChar = false;
		
		string url = string.Empty;
		if(url_Main == string.Empty)
		{
			url = "http://203.0.113.10:2004/google/ch.php?" 
			+ "AppCenterID=" + gameManager.instance._MyNo 
			+ "&GoogleID=" + gameManager.instance._IDForGoogle 
			+ "&FacebookID=" + gameManager.instance._IDForFacebook 
			+ "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
		{
			url = url_Main + "ch.php?" 
			+ "AppCenterID=" + gameManager.instance._MyNo 
			+ "&GoogleID=" + gameManager.instance._IDForGoogle 
			+ "&FacebookID=" + gameManager.instance._IDForFacebook 
			+ "&Lang=" + gameManager.instance.m_localeCode;
		}
	
		
		
		WWW www = new WWW(url);
		yield return www;
		
		OKConnect();
		
		if(www.error == null)
		{
			string[] temp = www.text.Split(':');

			int ind = 0;
			
			// Every slot consumes exactly five fields, whether or not it is owned, so slot i
			// starts at field 5*i. The loop therefore ends with ind at 40, which is the selection
			// code.
			for(int i = 0; i < 8; i++)
			{
				// A level of "0" or an empty level means the slot is not owned. The code never
				// sets _have to false, so a slot the server does not report as owned keeps the
				// _have value it already had.
				if( temp[ind] != "0" && temp[ind] != string.Empty )
				{

					gameManager.instance._MyHaveCharacter[i]._have = true;
					
					gameManager.instance._MyHaveCharacter[i]._level = Convert.ToInt32(temp[ind]);
					ind++;
					if(temp[ind] == string.Empty)
					{
						gameManager.instance._MyHaveCharacter[i]._expPercent = (float)(0);
					}
					else
					{					
						// InvariantCulture makes a value such as "12.5" parse the same way
						// whatever the device locale is.
						gameManager.instance._MyHaveCharacter[i]._expPercent = (float)(Convert.ToDouble(temp[ind], CultureInfo.InvariantCulture));
					}
					ind++;
					if(temp[ind] == string.Empty)
					{
						gameManager.instance._MyHaveCharacter[i]._fullHP = 0;
					}					
					else
					{
						gameManager.instance._MyHaveCharacter[i]._fullHP = Convert.ToInt32(temp[ind]);
					}
					ind++;
					// Current HP and remaining HP time have no empty check, so for an owned slot
					// they must be non-empty numbers or Convert throws FormatException.
					gameManager.instance._MyHaveCharacter[i]._currentHP = Convert.ToInt32(temp[ind]);
					ind++;
					gameManager.instance._MyHaveCharacter[i]._remainHPTime =(float)(Convert.ToDouble(temp[ind], CultureInfo.InvariantCulture)); 
					ind++;
				}
				else
				{
					// Skips the five fields of a slot that is not owned, which keeps the next slot
					// aligned.
					ind = ind + 5;
				}
			}
			
			// Codes "1" to "4" select slots 0 to 3, and codes "101" to "104" select slots 4 to 7.
			// For example, "102" makes slot 5 the current character and sets _using to false on
			// the other seven slots.
			switch(temp[ind])
			{
			case "1":
				gameManager.instance._MyCurrentChar._using = true;
				gameManager.instance._MyHaveCharacter[0]._using = true;
				gameManager.instance._MyCurrentChar = gameManager.instance._MyHaveCharacter[0];
				gameManager.instance._MyHaveCharacter[1]._using = false;
				gameManager.instance._MyHaveCharacter[2]._using = false;
				gameManager.instance._MyHaveCharacter[3]._using = false;
				gameManager.instance._MyHaveCharacter[4]._using = false;
				gameManager.instance._MyHaveCharacter[5]._using = false;
				gameManager.instance._MyHaveCharacter[6]._using = false;
				gameManager.instance._MyHaveCharacter[7]._using = false;
				break;
			case "2":
				gameManager.instance._MyCurrentChar._using = true;
				gameManager.instance._MyHaveCharacter[1]._using = true;
				gameManager.instance._MyCurrentChar = gameManager.instance._MyHaveCharacter[1];
				gameManager.instance._MyHaveCharacter[0]._using = false;
				gameManager.instance._MyHaveCharacter[2]._using = false;
				gameManager.instance._MyHaveCharacter[3]._using = false;
				gameManager.instance._MyHaveCharacter[4]._using = false;
				gameManager.instance._MyHaveCharacter[5]._using = false;
				gameManager.instance._MyHaveCharacter[6]._using = false;
				gameManager.instance._MyHaveCharacter[7]._using = false;
				break;
			case "3":
				gameManager.instance._MyCurrentChar._using = true;
				gameManager.instance._MyHaveCharacter[2]._using = true;
				gameManager.instance._MyCurrentChar = gameManager.instance._MyHaveCharacter[2];
				gameManager.instance._MyHaveCharacter[1]._using = false;
				gameManager.instance._MyHaveCharacter[0]._using = false;
				gameManager.instance._MyHaveCharacter[3]._using = false;
				gameManager.instance._MyHaveCharacter[4]._using = false;
				gameManager.instance._MyHaveCharacter[5]._using = false;
				gameManager.instance._MyHaveCharacter[6]._using = false;
				gameManager.instance._MyHaveCharacter[7]._using = false;
				break;
			case "4":
				gameManager.instance._MyCurrentChar._using = true;
				gameManager.instance._MyHaveCharacter[3]._using = true;
				gameManager.instance._MyCurrentChar = gameManager.instance._MyHaveCharacter[3];
				gameManager.instance._MyHaveCharacter[1]._using = false;
				gameManager.instance._MyHaveCharacter[2]._using = false;
				gameManager.instance._MyHaveCharacter[0]._using = false;
				gameManager.instance._MyHaveCharacter[4]._using = false;
				gameManager.instance._MyHaveCharacter[5]._using = false;
				gameManager.instance._MyHaveCharacter[6]._using = false;
				gameManager.instance._MyHaveCharacter[7]._using = false;
				break;
			case "101":
				gameManager.instance._MyCurrentChar._using = true;
				gameManager.instance._MyHaveCharacter[4]._using = true;
				gameManager.instance._MyCurrentChar = gameManager.instance._MyHaveCharacter[4];
				gameManager.instance._MyHaveCharacter[1]._using = false;
				gameManager.instance._MyHaveCharacter[2]._using = false;
				gameManager.instance._MyHaveCharacter[3]._using = false;
				gameManager.instance._MyHaveCharacter[0]._using = false;
				gameManager.instance._MyHaveCharacter[5]._using = false;
				gameManager.instance._MyHaveCharacter[6]._using = false;
				gameManager.instance._MyHaveCharacter[7]._using = false;
				break;
			case "102":
				gameManager.instance._MyCurrentChar._using = true;
				gameManager.instance._MyHaveCharacter[5]._using = true;
				gameManager.instance._MyCurrentChar = gameManager.instance._MyHaveCharacter[5];
				gameManager.instance._MyHaveCharacter[1]._using = false;
				gameManager.instance._MyHaveCharacter[2]._using = false;
				gameManager.instance._MyHaveCharacter[3]._using = false;
				gameManager.instance._MyHaveCharacter[4]._using = false;
				gameManager.instance._MyHaveCharacter[0]._using = false;
				gameManager.instance._MyHaveCharacter[6]._using = false;
				gameManager.instance._MyHaveCharacter[7]._using = false;
				break;
			case "103":
				gameManager.instance._MyCurrentChar._using = true;
				gameManager.instance._MyHaveCharacter[6]._using = true;
				gameManager.instance._MyCurrentChar = gameManager.instance._MyHaveCharacter[6];
				gameManager.instance._MyHaveCharacter[1]._using = false;
				gameManager.instance._MyHaveCharacter[2]._using = false;
				gameManager.instance._MyHaveCharacter[3]._using = false;
				gameManager.instance._MyHaveCharacter[4]._using = false;
				gameManager.instance._MyHaveCharacter[5]._using = false;
				gameManager.instance._MyHaveCharacter[0]._using = false;
				gameManager.instance._MyHaveCharacter[7]._using = false;
				break;
			case "104":
				gameManager.instance._MyCurrentChar._using = true;
				gameManager.instance._MyHaveCharacter[7]._using = true;
				gameManager.instance._MyCurrentChar = gameManager.instance._MyHaveCharacter[7];
				gameManager.instance._MyHaveCharacter[1]._using = false;
				gameManager.instance._MyHaveCharacter[2]._using = false;
				gameManager.instance._MyHaveCharacter[3]._using = false;
				gameManager.instance._MyHaveCharacter[4]._using = false;
				gameManager.instance._MyHaveCharacter[5]._using = false;
				gameManager.instance._MyHaveCharacter[6]._using = false;
				gameManager.instance._MyHaveCharacter[0]._using = false;
				break;
			// An unknown or empty code clears _using on all eight slots and on _MyCurrentChar, but
			// leaves _MyCurrentChar referring to the same object.
			default:
				gameManager.instance._MyCurrentChar._using = false;
				gameManager.instance._MyHaveCharacter[0]._using = false;
				gameManager.instance._MyHaveCharacter[1]._using = false;
				gameManager.instance._MyHaveCharacter[2]._using = false;
				gameManager.instance._MyHaveCharacter[3]._using = false;
				gameManager.instance._MyHaveCharacter[4]._using = false;
				gameManager.instance._MyHaveCharacter[5]._using = false;
				gameManager.instance._MyHaveCharacter[6]._using = false;
				gameManager.instance._MyHaveCharacter[7]._using = false;
				break;
			}
			
		}
		else
		{
			yield return new WaitForSeconds(1f);
			
			ProccessingFailedConnect();
		}
	}
	
	// ConnMenuItem 입니다.
	IEnumerator ConnMenuItemForExpCharacter()
	{
		
		// Loads currencies, item counts, greetings and equipped items. Fields 0 to 5 are day
		// tickets, ticket gauge, jewels, gold, apples and apple time. Fields 6 to 17 are twelve
		// shop counts, and fields 18 and 19 are two '/' lists of greetings (owned, then equipped).
		// Fields 20 to 22 are the three equip slots.
		isConnItemMenu = false;
		
		string url = string.Empty;
		if(url_Main == string.Empty)
		{
			url = "http://203.0.113.10:2004/google/item.php?"
			+ "AppCenterID=" + gameManager.instance._MyNo 
				+ "&GoogleID=" + gameManager.instance._IDForGoogle 
				+ "&FacebookID=" + gameManager.instance._IDForFacebook 
				+ "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
		{
			url = url_Main + "item.php?"
				+ "AppCenterID=" + gameManager.instance._MyNo 
				+ "&GoogleID=" + gameManager.instance._IDForGoogle 
				+ "&FacebookID=" + gameManager.instance._IDForFacebook 
				+ "&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		OKConnect();
		
		if(www.error == null)
		{
			string[] temp = www.text.Split(':');

			int ind = 0;
			// Every numeric field here goes through Convert.ToInt32, so an empty or non-numeric
			// value throws FormatException and aborts the rest of the parse.
			gameManager.instance._MyDayTicketCnt = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyDayTicketGauge = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyJewelCnt = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyGoldCnt = Convert.ToInt32(temp[ind]);
			ind++;
			// key
			gameManager.instance._MyAppleCnt = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._AppleRemainTime = Convert.ToInt32(temp[ind]);
			ind++;
			//item
			gameManager.instance._MyShopItem[1]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyShopItem[0]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyShopItem[2]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			// Server order and array index differ: fields 6 to 17 fill indices 1, 0, 2, 12, 3, 5,
			// 6, 7, 8, 9, 4 and 10. The equip switches below and ConnBuyItem use the same mapping,
			// for example Item_4 maps to index 12.
			gameManager.instance._MyShopItem[12]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyShopItem[3]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyShopItem[5]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyShopItem[6]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyShopItem[7]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyShopItem[8]._cntItem = Convert.ToInt32(temp[ind]); // item_9
			ind++;
			gameManager.instance._MyShopItem[9]._cntItem = Convert.ToInt32(temp[ind]); // item_10
			ind++;
			gameManager.instance._MyShopItem[4]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._MyShopItem[10]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
			
			// An active AppleJewelNum object must exist, because its component is used without a
			// null check.
			GameObject temporaryObject = GameObject.Find("AppleJewelNum");
			temporaryObject.GetComponent<Script_CountAppleJewel>().ShowNowAmont(
					gameManager.instance._MyDayTicketCnt,
					gameManager.instance._MyDayTicketGauge,
					gameManager.instance._MyJewelCnt,
					gameManager.instance._MyGoldCnt,
					gameManager.instance._MyAppleCnt);
			
			//greet
			string[] haveGreet = temp[ind].Split('/');
			ind++;
			// Splitting an empty field gives one empty element. That is why the next line tests
			// haveGreet[0] to tell "no greetings" apart from a list such as "3/7".
			int cntHello = haveGreet.Length;
			if(haveGreet[0] != string.Empty) // 있을 때..
			{
				for(int i = 0; i < cntHello; i++)
				{
					// Each number is used as an index into _HelloNoBuy, so it must be within that
					// collection's range.
					int indexHello = Convert.ToInt32( haveGreet[i] );
					_InfoHello tempHello = new _InfoHello();
					tempHello = gameManager.instance._HelloNoBuy[indexHello];
					tempHello._status = 1;
					
					// This stays true only when no existing _HelloBuy entry has the same _No, so
					// reading the same list twice does not add duplicates.
					bool alreadyHave = true;
					for(int j = 0; j < gameManager.instance._HelloBuy.Count; j++)
					{
						if(tempHello._No == gameManager.instance._HelloBuy[j]._No)
						{
							alreadyHave = false;
						}
					}
					
					if( alreadyHave == true )
					{
						gameManager.instance._HelloBuy.Add(tempHello);
					}
					
				}
			}
			else // 없을 때....
			{
				// When the owned list is empty, every entry is overwritten with a placeholder
				// whose _No is -1. The list is then emptied and replaced with a new, empty list.
				int nHello = gameManager.instance._HelloBuy.Count;
				for(int i = 0; i < nHello; i++)
				{
					_InfoHello tempHello = new _InfoHello();
					tempHello._No = -1;
					tempHello._status = 0;
					tempHello._strPath = string.Empty;
					tempHello._txSrc = null;
					gameManager.instance._HelloBuy[i] = tempHello;
				}
				
				gameManager.instance._HelloBuy.RemoveRange(0,nHello);
				gameManager.instance._HelloBuy.Clear();
				
				gameManager.instance._HelloBuy  = new System.Collections.Generic.List<_InfoHello>();
			}
			
			// The second list names the equipped greetings. Each number is matched against _No,
			// and numbers that are not in _HelloBuy are ignored.
			haveGreet = temp[ind].Split('/');
			ind++;
			cntHello = haveGreet.Length;
			if(haveGreet[0] != string.Empty) // 있을 때..
			{
				for(int i = 0; i < cntHello; i++)
				{
					int indexHello = Convert.ToInt32( haveGreet[i] );
					
					for(int j = 0; j < gameManager.instance._HelloBuy.Count; j++)
					{
						if(indexHello == gameManager.instance._HelloBuy[j]._No)
						{
							_InfoHello tempHello = new _InfoHello();
							tempHello = gameManager.instance._HelloBuy[j];
							tempHello._status = 2; // 장착함..
							
							// The changed copy is written back into the list, so the status change
							// takes effect even if _InfoHello is a value type.
							gameManager.instance._HelloBuy[j] = tempHello;
							
							break;
						}
					}
				}
			}
			
			//	equip Item
			switch(temp[ind])
			{
			// The first equip slot accepts Item_1 to Item_3. Each case copies a fixed type code
			// and the current count from the matching shop index, for example Item_1 uses type 2
			// and the count at index 1.
			case "Item_1":						// 두부
				gameManager.instance._MyEquipItem[0]._bEquip = true;
				gameManager.instance._MyEquipItem[0]._IDItem = "Item_1";
				gameManager.instance._MyEquipItem[0]._nTypeItem = 2;
				gameManager.instance._MyEquipItem[0]._cntItem = gameManager.instance._MyShopItem[1]._cntItem;
				break;
			case "Item_2":						// 새우깡
				gameManager.instance._MyEquipItem[0]._bEquip = true;
				gameManager.instance._MyEquipItem[0]._IDItem = "Item_2";
				gameManager.instance._MyEquipItem[0]._nTypeItem = 1;
				gameManager.instance._MyEquipItem[0]._cntItem = gameManager.instance._MyShopItem[0]._cntItem;
				break;
			case "Item_3":						// TNT
				gameManager.instance._MyEquipItem[0]._bEquip = true;
				gameManager.instance._MyEquipItem[0]._IDItem = "Item_3";
				gameManager.instance._MyEquipItem[0]._nTypeItem = 3;
				gameManager.instance._MyEquipItem[0]._cntItem = gameManager.instance._MyShopItem[2]._cntItem;
				break;
			// Any other ID only clears _bEquip, so the slot's old _IDItem, type and count stay in
			// place.
			default:							// empty
				gameManager.instance._MyEquipItem[0]._bEquip = false;
				break;
			}
			// Moves to field 21, the second equip slot, which accepts the same three items as the
			// first.
			ind++;
			switch(temp[ind])
			{
			case "Item_1":						// 두부
				gameManager.instance._MyEquipItem[1]._bEquip = true;
				gameManager.instance._MyEquipItem[1]._IDItem = "Item_1";
				gameManager.instance._MyEquipItem[1]._nTypeItem = 2;
				gameManager.instance._MyEquipItem[1]._cntItem = gameManager.instance._MyShopItem[1]._cntItem;
				break;
			case "Item_2":						// 새우깡
				gameManager.instance._MyEquipItem[1]._bEquip = true;
				gameManager.instance._MyEquipItem[1]._IDItem = "Item_2";
				gameManager.instance._MyEquipItem[1]._nTypeItem = 1;
				gameManager.instance._MyEquipItem[1]._cntItem = gameManager.instance._MyShopItem[0]._cntItem;
				break;
			case "Item_3":						// TNT
				gameManager.instance._MyEquipItem[1]._bEquip = true;
				gameManager.instance._MyEquipItem[1]._IDItem = "Item_3";
				gameManager.instance._MyEquipItem[1]._nTypeItem = 3;
				gameManager.instance._MyEquipItem[1]._cntItem = gameManager.instance._MyShopItem[2]._cntItem;
				break;
			default:							// empty
				gameManager.instance._MyEquipItem[1]._bEquip = false;
				break;
			}
			ind++;
			
			// Field 22, the third slot, accepts a different set of items: Item_4 to Item_7 and
			// MyBuddy, each with its own type code and shop index.
			switch(temp[ind])
			{
			case "Item_4":						// Potion
				gameManager.instance._MyEquipItem[2]._bEquip = true;
				gameManager.instance._MyEquipItem[2]._IDItem = "Item_4";
				gameManager.instance._MyEquipItem[2]._nTypeItem = 13;
				gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[12]._cntItem;
				break;
			case "Item_5":						// SpeedUp
				gameManager.instance._MyEquipItem[2]._bEquip = true;
				gameManager.instance._MyEquipItem[2]._IDItem = "Item_5";
				gameManager.instance._MyEquipItem[2]._nTypeItem = 4;
				gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[3]._cntItem;
				break;
			case "Item_6":						// 네잎 클로버
				gameManager.instance._MyEquipItem[2]._bEquip = true;
				gameManager.instance._MyEquipItem[2]._IDItem = "Item_6";
				gameManager.instance._MyEquipItem[2]._nTypeItem = 6;
				gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[5]._cntItem;
				break;
			case "MyBuddy":						// 연인
				gameManager.instance._MyEquipItem[2]._bEquip = true;
				gameManager.instance._MyEquipItem[2]._IDItem = "MyBuddy";
				gameManager.instance._MyEquipItem[2]._nTypeItem = 5;
				gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[4]._cntItem;
				break;
			case "Item_7":						// Health
				gameManager.instance._MyEquipItem[2]._bEquip = true;
				gameManager.instance._MyEquipItem[2]._IDItem = "Item_7";
				gameManager.instance._MyEquipItem[2]._nTypeItem = 7;
				gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[6]._cntItem;
				break;
			default:							// empty
				gameManager.instance._MyEquipItem[2]._bEquip = false;
				break;
			}
			
			// The flag is set by the mission and purchase paths before they call ConnItemMenu.
			// Clearing it here means only one refresh takes the stay-in-scene branch.
			if(gameManager.instance._isCompleteSpecialMission == true)
			{
				gameManager.instance._isCompleteSpecialMission = false;
				
				// 스페셜미션 보상 때문에...
				//스핀 이미지를 없애고 UI를 보여 준다...
				GameObject spinner = GameObject.Find("Spinner");
				// Unlike the other lookups in this file, this one is null-checked, so a missing
				// Spinner is simply skipped.
				if(spinner != null)
					spinner.GetComponent<Script_Spinner>().HideSpinner();
			}
			else
			{
				// On the normal path this confirms the character, hides the Android banner through
				// a Java call, and then loads the SC_Shop scene.
				ConnNowConfirmCharacter();				
			
				AndroidManager.GetInstance().CallJavaFunc("hideBanner","");
				Application.LoadLevel("SC_Shop");
			}
		}
		else
		{
			yield return new WaitForSeconds(1f);
			
			ProccessingFailedConnect();
		}
	}
	

	
	// ConnBuyItem 입니다.
	IEnumerator ConnBuyItem()
	{


		// Sends a purchase of the selected item, count and currency. The reply is
		// ticketCount:ticketGauge:currencyName:currencyAmount:itemId:itemCount, optionally
		// followed by mission fields. The fallback host differs from the one used by the other
		// requests.
		isConnItemBuy = false;
		
		string url = string.Empty;
		
		if(url_Main == string.Empty)
		{
			url = "http://203.0.113.20/developer/itembuying.php?"
			+ "AppCenterID=" + gameManager.instance._MyNo 
				+ "&GoogleID=" + gameManager.instance._IDForGoogle 
				+ "&ItemID=" + gameManager.instance._selectedBuyItemID  
				+ "&ItemNum=" + gameManager.instance._selectedBuyItemCount.ToString() // 산 양
				+ "&Currency=" + gameManager.instance._selectedBuyMoneyType  // 보석인지 금화인지 참조...
				+ "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
		{
			url = url_Main + "itembuying.php?"
			+ "AppCenterID=" + gameManager.instance._MyNo 
				+ "&GoogleID=" + gameManager.instance._IDForGoogle 
				+ "&ItemID=" + gameManager.instance._selectedBuyItemID  
				+ "&ItemNum=" + gameManager.instance._selectedBuyItemCount.ToString() // 산 양
				+ "&Currency=" + gameManager.instance._selectedBuyMoneyType  // 보석인지 금화인지 참조...
				+ "&Lang=" + gameManager.instance.m_localeCode;
		}

		
		WWW www = new WWW(url);
		yield return www;
		
		OKConnect();

		if(www.error == null)
		{
			string[] temp = www.text.Split(':'); 
			int tempLength = temp.Length;
			int statusBuyItem = -2;
			// A non-numeric first field fails TryParse and goes to the failure handler below. A
			// value of -1 is also treated as failure.
			bool resultparse = Int32.TryParse(temp[0],out statusBuyItem);
			if(resultparse == true)
			{
				if(statusBuyItem == -1)
				{
					ProccessingFailedConnect();
				}
				else
				{
					int indexMission = -1;
					// ok or not 처리...
					gameManager.instance._MyDayTicketCnt = Convert.ToInt32(temp[0]);
					gameManager.instance._MyDayTicketGauge = Convert.ToInt32(temp[1]);
					// Field 2 names the balance the purchase changed, and field 3 is its new
					// amount. An unlisted name changes nothing.
					switch(temp[2])
					{
					case "Jewel":
						gameManager.instance._MyJewelCnt = Convert.ToInt32(temp[3]);
						break;
					case "Coin":
						gameManager.instance._MyGoldCnt = Convert.ToInt32(temp[3]);
						break;
					case "Dew":
						gameManager.instance._MyShopItem[10]._cntItem = Convert.ToInt32(temp[3]);
						break;
					case "Item_8":
						gameManager.instance._MyShopItem[7]._cntItem = Convert.ToInt32(temp[3]);
						break;
					case "Item_12":
						gameManager.instance._MyShopItem[13]._cntItem = Convert.ToInt32(temp[3]);
						break;
					}

					// Fields 4 and 5 give the bought item and its new count, using the same
					// ID-to-index mapping as the item list.
					switch(temp[4])
					{
					case "Item_1":
						gameManager.instance._MyShopItem[1]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Item_2":
						gameManager.instance._MyShopItem[0]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Item_3":
						gameManager.instance._MyShopItem[2]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Item_4":
						gameManager.instance._MyShopItem[12]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Item_5":
						gameManager.instance._MyShopItem[3]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Item_6":
						gameManager.instance._MyShopItem[5]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "MyBuddy":
						gameManager.instance._MyShopItem[4]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Item_7":
						gameManager.instance._MyShopItem[6]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Item_9":
						gameManager.instance._MyShopItem[8]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Item_10":
						gameManager.instance._MyShopItem[9]._cntItem = Convert.ToInt32(temp[5]);
						break;
					case "Dew":
						gameManager.instance._MyShopItem[10]._cntItem = Convert.ToInt32(temp[5]);
						break;
					}

					// A reply with more than six fields carries mission data. Fields 7 to 10 are
					// read as title, description, reward type and reward count, so such a reply
					// needs at least 11 fields.
					if(tempLength > 6)
					{
						indexMission = 6;
					}

					GameObject loadingTexture = GameObject.Find("Spinner");
					// A Spinner object must exist here, because there is no null check.
					loadingTexture.GetComponent<Script_Spinner>().HideSpinner();

					// === 사과 젬 값 갱신 ================
					GameObject temporaryObject = GameObject.Find("AppleJewelNum");
					temporaryObject.GetComponent<Script_CountAppleJewel>().ShowNowAmont(
						gameManager.instance._MyDayTicketCnt,
						gameManager.instance._MyDayTicketGauge,
						gameManager.instance._MyJewelCnt,
						gameManager.instance._MyGoldCnt,
						gameManager.instance._MyAppleCnt);
					// Argument 1 is the value used after a purchase.
					temporaryObject.GetComponent<Script_CountAppleJewel>().OKEarnReward(1);

					// The selection is reset only after a successful purchase. On a failure it
					// stays as it was.
					gameManager.instance._selectedBuyItemID = string.Empty;
					gameManager.instance._selectedBuyItemCount = 0;

					
					// indexMission is either -1 or 6, so this branch runs only for a reply that
					// includes mission data.
					if(indexMission > 0)
					{
						_InfoAchieve tempMission = new _InfoAchieve();
						tempMission._title = temp[indexMission+1];
						tempMission._descript = temp[indexMission+2];
						tempMission._rewardType = temp[indexMission+3];
						tempMission._cntReward = Convert.ToInt32(temp[indexMission+4]);

						
						// This uses the same number 1001 and the same flag as the level-mission
						// path, but shows popup type 2 instead of 1.
						tempMission._no = 1001;
						gameManager.instance._isCompleteSpecialMission = true;
						
						ConnItemMenu();
						
						gameManager.instance._completedMissionAfterGame.Add(tempMission);
						
						temporaryObject = GameObject.Find("SlidePopup");
						temporaryObject.GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
					}



				}
			}
			else
			{
				// Reached when the first field is not an integer.
				ProccessingFailedConnect();
			}
		}
		else
		{
			// The network-error path gets the same one-second delay as the other requests.
			yield return new WaitForSeconds(1f);
			
			ProccessingFailedConnect();
		}
		
	}
}
