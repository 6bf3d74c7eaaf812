/*
 * Fetches the player's main-page data from the game server in one coroutine, parses the
 * colon-separated reply into the shared gameManager singleton, and then loads the main menu scene.
 * The reply is a flat list of fields addressed by fixed offsets. It covers purchase packs, shop
 * prices, daily-check rewards, notices, wallet and item counts, greetings, equipment, characters,
 * level and scores. The special mission, gift box and mission sections come last and are walked by
 * a running index whose length depends on counts inside the data. Most fields treat an empty
 * string as zero or a default, while other malformed fields throw and end the coroutine partway,
 * leaving earlier sections already applied. A network error, or a reply whose first field is an
 * integer, goes to the failure handlers instead of the scene load.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Net.Sockets;
using System.Collections.Generic;
using System;
using System.Globalization;


public partial class ConnectServer : MonoBehaviour {
	
	/// <summary>
	/// Must be started with StartCoroutine, since it yields on the request, on a one-second delay
	/// and on the scene load. All parsing happens in a single frame once the response arrives and
	/// writes straight into gameManager.instance.
	/// </summary>
	IEnumerator ConnMainPageForCharacternPass(){
		// Cleared on entry; this method never sets it again.
		isConnMain = false;
		string url=string.Empty;
		// An empty url_Main falls back to a fixed default host path. Otherwise url_Main is the
		// prefix and must already end in a slash, because main.php is appended directly. Both
		// forms send the same four query parameters from gameManager: the _MyNo number, the two
		// external account IDs and m_localeCode, all concatenated unchanged.
		if(url_Main == string.Empty)
			url = "http://203.0.113.10:2004/google/main.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&FacebookID="+gameManager.instance._IDForFacebook+"&Lang="+gameManager.instance.m_localeCode;
		else
			url = url_Main+"main.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&FacebookID="+gameManager.instance._IDForFacebook+"&Lang="+gameManager.instance.m_localeCode;

		// WWW sends a GET request; yielding it suspends the coroutine until the download finishes
		// or fails.
		WWW www = new WWW(url);
		yield return www;	
		
		// Runs once the request is over and before error is checked, so it is called on both the
		// success and the failure path.
		OKConnect();
		
		// A null error means a body arrived; everything up to the scene load below parses that
		// body.
		if(www.error == null)
		{
			// The reply is one ':'-separated list read by absolute position, so a field added or
			// removed on the server shifts every later offset. Notice bodies are Base64, whose
			// alphabet has no ':', so they cannot break the split.
			string[] temp = www.text.Split(':');
			// The total field count is checked only once, before the optional third mission group
			// near the end. Every other read assumes the reply is long enough and throws
			// IndexOutOfRangeException otherwise.
			int wwwText = temp.Length;
			int ind = 0;


			// Any integer in the first field, such as '-1' or '0', is treated as a failure status.
			// ProccessingFailedConnect runs and the coroutine ends before any game state is
			// touched, so a data reply must start with a non-numeric _iAPCode.
			int statusCheckSrv= -2;
			bool resultparse0 = int.TryParse(temp[0], out statusCheckSrv);
			if(resultparse0)
			{
				ProccessingFailedConnect();
				yield break;
			}



			// Six jewel packs of five fields each (code, type, count, cost, description) fill
			// fields 0..29. Entries are appended to _moneyJewel without clearing it first, so
			// every call adds six more.
			for(int i=0; i<6; i++)
			{
				_InfoMoney tempMoney = new _InfoMoney();
				tempMoney._iAPCode = temp[5*i];
				tempMoney._typeMoney = temp[5*i+1];
				// Unlike most later fields, an empty count or cost here throws FormatException and
				// stops the parse.
				tempMoney._cntMoney = Convert.ToInt32(temp[5*i+2]);
				// Cost parses with InvariantCulture, so '1.99' reads as 1.99 even on a device
				// whose locale uses a decimal comma.
				tempMoney._costMoney = (float)Convert.ToDouble(temp[5*i+3], CultureInfo.InvariantCulture);
				// The sale price starts equal to the cost.
				tempMoney._costMoneyForSale = tempMoney._costMoney;
				tempMoney._typeDescp1 = temp[5*i+4];
				gameManager.instance._moneyJewel.Add(tempMoney);
			}
			// Coin packs start at field 30, right after the six jewel packs.
			ind=5*6;

			// Six coin packs in fields 30..59 are appended to _moneyCoin, again without clearing.
			for(int i=0; i<6; i++)
			{
				_InfoMoney tempMoney = new _InfoMoney();
				tempMoney._iAPCode = temp[ind+5*i];
				tempMoney._typeMoney = temp[ind+5*i+1];
				tempMoney._cntMoney = Convert.ToInt32(temp[ind+5*i+2]);
				tempMoney._costMoney = (float)Convert.ToDouble(temp[ind+5*i+3], CultureInfo.InvariantCulture);
				tempMoney._costMoneyForSale = tempMoney._costMoney;
				tempMoney._typeDescp1 = temp[ind+5*i+4];
				gameManager.instance._moneyCoin.Add(tempMoney);
			}

			// ind becomes 60 for the apple packs.
			ind+=5*6;

			// Only five apple packs are read, from fields 60..84.
			for(int i=0; i<5; i++)
			{
				_InfoMoney tempMoney = new _InfoMoney();
				tempMoney._iAPCode = temp[ind+5*i];
				tempMoney._typeMoney = temp[ind+5*i+1];
				tempMoney._cntMoney = Convert.ToInt32(temp[ind+5*i+2]);
				tempMoney._costMoney = (float)Convert.ToDouble(temp[ind+5*i+3], CultureInfo.InvariantCulture);
				tempMoney._costMoneyForSale = tempMoney._costMoney;
				tempMoney._typeDescp1 = temp[ind+5*i+4];
				gameManager.instance._moneyApple.Add(tempMoney);
			}


			// The step is still 30, so the shop block starts at field 90 and fields 85..89 are not
			// read.
			ind+=5*6;

			// Thirteen shop-price records of five fields each; only the ID at ind+5*i+1 and the
			// price at ind+5*i+3 are used. With ind = 90, the first record's ID is field 91 and
			// its price is field 93, and the last record's ID is field 151. IDs are matched
			// against _MyShopItem[0..13], which must hold at least 14 entries.
			for(int i=0; i<13; i++)
			{
				for(int j=0; j<14; j++)
				{
					if(temp[ind+5*i+1] == gameManager.instance._MyShopItem[j]._IDItem)
					{
						// An empty price falls back to 10. The break stops at the first shop item
						// whose ID matches.
						if(temp[ind+5*i+3] == string.Empty)
							gameManager.instance._MyShopItem[j]._nPrice = 10;
						else
							gameManager.instance._MyShopItem[j]._nPrice = Convert.ToInt32(temp[ind+5*i+3]);
						break;
					}
					else if(temp[ind+5*i+1] == "Greeting")
					{
						// Reached for each j whose shop ID differs, so the greeting price can be
						// assigned up to 14 times, always with the same value. It defaults to 50
						// when the field is empty.
						if(temp[ind+5*i+3] == string.Empty)
							gameManager.instance._MyGreetItem._nPrice = 50;
						else
							gameManager.instance._MyGreetItem._nPrice = Convert.ToInt32(temp[ind+5*i+3]);
					}
				}
			}

			// Daily-check rewards begin at absolute field 160, whatever position the shop block
			// ended at.
			ind=16*10;

			// The existing list is emptied in place and then replaced by a new empty List. It is
			// therefore empty at this point whether or not the block below refills it.
			if(gameManager.instance._dayCheckList.Count > 0)
			{
				int cntDay = gameManager.instance._dayCheckList.Count;
				gameManager.instance._dayCheckList.RemoveRange(0,cntDay);
				gameManager.instance._dayCheckList.Clear();
				gameManager.instance._dayCheckList = new List<_InfoDayCheck>();
			}

			// This block runs only while _bLoadDayCheck is false. Setting the flag here means
			// later calls leave _dayCheckList empty and _bShowDayCheckFirst unchanged.
			if(!gameManager.instance._bLoadDayCheck)
			{
				gameManager.instance._bShowDayCheckFirst = true;
				gameManager.instance._bLoadDayCheck = true;

				int ndailycheck;
				// Fields 321 and 322 lie inside the level block that starts at 320 and is read
				// later. Field 321 is the number of days already checked and defaults to 1 when
				// empty. An empty or '0' field 322 turns off _bShowDayCheckFirst.
				if(temp[32*10+1] == string.Empty)
					ndailycheck = 1;
				else
					ndailycheck = Convert.ToInt32(temp[32*10+1]);

				if(temp[32*10+2] == string.Empty || temp[32*10+2] == "0")
					gameManager.instance._bShowDayCheckFirst = false;

				int ncheck=0;

				// Twenty-five reward pairs (item name, count) come from fields 160..209. i steps
				// by 2, so temp[i] is the name and temp[i+1] the count.
				for(int i=ind; i<ind+50; i+=2)
				{
					_InfoDayCheck tempDay = new _InfoDayCheck();
					// Maps reward names to gameManager's integer item types. Item_4 and Item_5
					// both map to 7, and Item_6 and Item_7 both map to 13. An unknown name gets -1
					// instead of throwing.
					switch(temp[i])
					{
						case "Apple":
							tempDay._nTypeItem = 0; break;
						case "Coin":
							tempDay._nTypeItem = 1; break;
						case "Jewel":
							tempDay._nTypeItem = 2; break;
						case "Ticket":
							tempDay._nTypeItem = 5; break;
						case "Item_1":
							tempDay._nTypeItem = 4; break;
						case "Item_2":
							tempDay._nTypeItem = 3; break;
						case "Item_3":
							tempDay._nTypeItem = 6; break;
						case "Item_4":
							tempDay._nTypeItem = 7; break;
						case "Item_5":
							tempDay._nTypeItem = 7; break;
						case "MyBuddy":
							tempDay._nTypeItem = 8; break;
						case "Item_6":
							tempDay._nTypeItem = 13; break;
						case "Item_7":
							tempDay._nTypeItem = 13; break;
						case "Item_8":
							tempDay._nTypeItem = 15; break;
						case "Item_9":
							tempDay._nTypeItem = 16; break;
						case "Item_10":
							tempDay._nTypeItem = 17; break;
						case "Dew":
							tempDay._nTypeItem = 18; break;
						default:
							tempDay._nTypeItem = -1; break;
					}
					// An empty count becomes 0.
					int cntreward;
					if(temp[i+1] == string.Empty)
						cntreward = 0;
					else
						cntreward = Convert.ToInt32(temp[i+1]);

					tempDay._nCountItem = cntreward;

					// Marks the first ndailycheck entries as checked. With ndailycheck = 3, the
					// entries read from fields 160, 162 and 164 get _isCheckDay true and ncheck
					// stops at 3. A value of 0 marks none, and anything above 25 marks all.
					if(ndailycheck > ncheck)
					{
						ncheck++;
						tempDay._isCheckDay = true;
					}

					gameManager.instance._dayCheckList.Add(tempDay);
				}
				// Today's reward type comes from field 336, using the same name mapping as above,
				// and its count from field 337. The score reads further down step over these two
				// fields.
				switch(temp[33*10+6])
				{
					case "Apple":
						gameManager.instance._nTodayRewardType = 0; break;
					case "Coin":
						gameManager.instance._nTodayRewardType = 1; break;
					case "Jewel":
						gameManager.instance._nTodayRewardType = 2; break;
					case "Ticket":
						gameManager.instance._nTodayRewardType = 5; break;
					case "Item_1":
						gameManager.instance._nTodayRewardType = 4; break;
					case "Item_2":
						gameManager.instance._nTodayRewardType = 3; break;
					case "Item_3":
						gameManager.instance._nTodayRewardType = 6; break;
					case "Item_4":
						gameManager.instance._nTodayRewardType = 7; break;
					case "Item_5":
						gameManager.instance._nTodayRewardType = 7; break;
					case "Item_6":
						gameManager.instance._nTodayRewardType = 13; break;
					case "Item_7":
						gameManager.instance._nTodayRewardType = 13; break;
					case "Item_8":
						gameManager.instance._nTodayRewardType = 15; break;
					case "Item_9":
						gameManager.instance._nTodayRewardType = 16; break;
					case "Item_10":
						gameManager.instance._nTodayRewardType = 17; break;
					case "Dew":
						gameManager.instance._nTodayRewardType = 18; break;
					case "MyBuddy":
						gameManager.instance._nTodayRewardType = 8; break;
					default:
						gameManager.instance._nTodayRewardType = -1; break;
				}
				if(temp[33*10+7] == string.Empty)
					gameManager.instance._nTodayRewardCount = 0;
				else
					gameManager.instance._nTodayRewardCount = Convert.ToInt32(temp[33*10+7]);
			}

			ind=21*10;

			// Existing notices are overwritten with blank entries, then the list is emptied and
			// replaced, so no old notice survives into the new parse.
			if(gameManager.instance._noticeTok.Count > 0)
			{
				int cntNote = gameManager.instance._noticeTok.Count;
				for(int i=0; i<cntNote; i++)
				{
					_InfoNotice tempNotice = new _InfoNotice();
					tempNotice._nType = 0;
					tempNotice._strContents = string.Empty;
					tempNotice._txNotice = null;
					tempNotice._urlNotice = string.Empty;
					gameManager.instance._noticeTok[i] = tempNotice;
				}
				gameManager.instance._noticeTok.RemoveRange(0,cntNote);
				gameManager.instance._noticeTok.Clear();
				gameManager.instance._noticeTok = new List<_InfoNotice>();
			}
			

			// Seven notice records of four fields start at 212. Field ind+4*i+1 is the type, +2
			// the title and +3 the Base64 body, so the first record uses 213..215 and the last
			// 237..239. The field at ind+4*i itself is not read.
			ind=21*10+2;
			for(int i=0; i<7;i++)
			{
				_InfoNotice tempNotice = new _InfoNotice();
				// An empty or '0' type marks an unused slot, which is skipped, so the list can end
				// up with fewer than seven notices.
				if(temp[ind+4*i+1] == string.Empty || temp[ind+4*i+1] == "0")
					continue;
				tempNotice._nType = Convert.ToInt32(temp[ind+4*i+1]);
				tempNotice._strTitle = temp[ind+4*i+2];
				// A type 3 body decodes as UTF-8 into _urlNotice; any other type decodes into
				// _strContents. Invalid Base64 throws FormatException and ends the coroutine.
				if(tempNotice._nType == 3)
					tempNotice._urlNotice  = Encoding.UTF8.GetString(System.Convert.FromBase64String(temp[ind+4*i+3]));
				else
					tempNotice._strContents = Encoding.UTF8.GetString(System.Convert.FromBase64String(temp[ind+4*i+3]));
				gameManager.instance._noticeTok.Add(tempNotice);
				// Set whenever at least one notice is added; it is never set back to false here.
				gameManager.instance._isTodayNotice = true;
			}
			// Wallet fields run sequentially from 240. Ticket count, ticket gauge, jewels, gold,
			// apples and the apple timer occupy fields 240..245, each defaulting to 0 when empty.
			ind=30*8;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyDayTicketCnt = 0;
			else
				gameManager.instance._MyDayTicketCnt = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyDayTicketGauge = 0;
			else
				gameManager.instance._MyDayTicketGauge = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyJewelCnt = 0;
			else
				gameManager.instance._MyJewelCnt = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyGoldCnt = 0;
			else
				gameManager.instance._MyGoldCnt = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyAppleCnt = 0;
			else
				gameManager.instance._MyAppleCnt = Convert.ToInt32(temp[ind]);
			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._AppleRemainTime = 0;
			else
				gameManager.instance._AppleRemainTime = Convert.ToInt32(temp[ind]);
			ind++;

			// Item counts in fields 246..257 fill _MyShopItem in the server's order: indices 1, 0,
			// 2, 12, 3, 5, 6, 7, 8, 9, 4, 10. Indices 11 and 13 are not set here. The equipment
			// switches below copy these counts, so this block must run first.
			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[1]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[1]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[0]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[0]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[2]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[2]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[12]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[12]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[3]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[3]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[5]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[5]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[6]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[6]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[7]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[7]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[8]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[8]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[9]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[9]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[4]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[4]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;

			if(temp[ind]==string.Empty)
				gameManager.instance._MyShopItem[10]._cntItem = 0;
			else
				gameManager.instance._MyShopItem[10]._cntItem = Convert.ToInt32(temp[ind]);
			ind++;
				
			// Field 258 lists owned greetings as '/'-separated indexes into _HelloNoBuy, for
			// example '2/5'. Splitting an empty field yields one empty element, and that is how
			// the none-owned case is detected.
			string[] haveGreet = temp[ind].Split('/');
			ind++;
			int cntHello = haveGreet.Length;
			if(haveGreet[0] != string.Empty)
			{
				for(int i=0; i<cntHello; i++)
				{
					int indexHello;
					// An empty element between slashes, as in '2//5', is read as index 0.
					if(haveGreet[i] == string.Empty)
						indexHello = 0;
					else
						indexHello = Convert.ToInt32(haveGreet[i]);
					_InfoHello tempHello = new _InfoHello();
					// The chosen _HelloNoBuy entry gets status 1 and is added to _HelloBuy only
					// when no existing entry has the same _No. Despite its name, alreadyHave is
					// true when the greeting is not yet present.
					tempHello = gameManager.instance._HelloNoBuy[indexHello];
					tempHello._status = 1;
					bool alreadyHave = true;
					for(int j=0; j<gameManager.instance._HelloBuy.Count; j++)
					{
						if(tempHello._No == gameManager.instance._HelloBuy[j]._No)
							alreadyHave = false;
					}
					if(alreadyHave)
						gameManager.instance._HelloBuy.Add(tempHello);
				}
			}
			else
			{
				// No greetings owned: existing entries are blanked, then _HelloBuy is emptied and
				// replaced by a new list.
				int nHello = gameManager.instance._HelloBuy.Count;
				for(int i=0; i<nHello; i++)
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
				gameManager.instance._HelloBuy = new List<_InfoHello>();
			}

			// Field 259 lists greetings by _No, not by index. Each one already present in
			// _HelloBuy gets status 2 and is written back; numbers with no match are ignored.
			haveGreet = temp[ind].Split('/');
			ind++;
			cntHello = haveGreet.Length;
			if(haveGreet[0] != string.Empty)
			{
				for(int i=0; i<cntHello; i++)
				{
					int indexHello;
					if(haveGreet[i] == string.Empty)
						indexHello = 0;
					else
						indexHello = Convert.ToInt32(haveGreet[i]);
					for(int j=0; j<gameManager.instance._HelloBuy.Count; j++)
					{
						if(indexHello == gameManager.instance._HelloBuy[j]._No)
						{
							_InfoHello tempHello = new _InfoHello();
							tempHello = gameManager.instance._HelloBuy[j];
							tempHello._status = 2;
							gameManager.instance._HelloBuy[j] = tempHello;
							break;
						}
					}
				}
			}
		
		
			// Fields 260 and 261 name the item in equipment slots 0 and 1. Item_1, Item_2 and
			// Item_3 take their counts from _MyShopItem[1], [0] and [2]. An empty or unknown name
			// only clears _bEquip and leaves the slot's other fields as they were.
			switch(temp[ind])
			{
				case "":
					gameManager.instance._MyEquipItem[0]._bEquip = false;
					break;
				case "Item_1":
					gameManager.instance._MyEquipItem[0]._bEquip = true;
					gameManager.instance._MyEquipItem[0]._IDItem = "Item_1";
					gameManager.instance._MyEquipItem[0]._nTypeItem = 2;
					gameManager.instance._MyEquipItem[0]._cntItem = gameManager.instance._MyShopItem[1]._cntItem;
					break;
				case "Item_2":
					gameManager.instance._MyEquipItem[0]._bEquip = true;
					gameManager.instance._MyEquipItem[0]._IDItem = "Item_2";
					gameManager.instance._MyEquipItem[0]._nTypeItem = 1;
					gameManager.instance._MyEquipItem[0]._cntItem = gameManager.instance._MyShopItem[0]._cntItem;
					break;
				case "Item_3":
					gameManager.instance._MyEquipItem[0]._bEquip = true;
					gameManager.instance._MyEquipItem[0]._IDItem = "Item_3";
					gameManager.instance._MyEquipItem[0]._nTypeItem = 3;
					gameManager.instance._MyEquipItem[0]._cntItem = gameManager.instance._MyShopItem[2]._cntItem;
					break;
				default:
					gameManager.instance._MyEquipItem[0]._bEquip = false;
					break;
			}

			ind++;
			// Slot 1 accepts the same names and uses the same count sources as slot 0.
			switch(temp[ind])
			{
				case "":
					gameManager.instance._MyEquipItem[1]._bEquip = false;
					break;
				case "Item_1":
					gameManager.instance._MyEquipItem[1]._bEquip = true;
					gameManager.instance._MyEquipItem[1]._IDItem = "Item_1";
					gameManager.instance._MyEquipItem[1]._nTypeItem = 2;
					gameManager.instance._MyEquipItem[1]._cntItem = gameManager.instance._MyShopItem[1]._cntItem;
					break;
				case "Item_2":
					gameManager.instance._MyEquipItem[1]._bEquip = true;
					gameManager.instance._MyEquipItem[1]._IDItem = "Item_2";
					gameManager.instance._MyEquipItem[1]._nTypeItem = 1;
					gameManager.instance._MyEquipItem[1]._cntItem = gameManager.instance._MyShopItem[0]._cntItem;
					break;
				case "Item_3":
					gameManager.instance._MyEquipItem[1]._bEquip = true;
					gameManager.instance._MyEquipItem[1]._IDItem = "Item_3";
					gameManager.instance._MyEquipItem[1]._nTypeItem = 3;
					gameManager.instance._MyEquipItem[1]._cntItem = gameManager.instance._MyShopItem[2]._cntItem;
					break;
				default:
					gameManager.instance._MyEquipItem[1]._bEquip = false;
					break;
			}

			ind++;
			// Field 262 fills slot 2 from a different set of names. Item_4, Item_5, Item_6, Item_7
			// and MyBuddy take their counts from _MyShopItem[12], [3], [5], [6] and [4].
			switch(temp[ind])
			{
				case "":
					gameManager.instance._MyEquipItem[2]._bEquip = false;
					break;	
				case "Item_4":
					gameManager.instance._MyEquipItem[2]._bEquip = true;
					gameManager.instance._MyEquipItem[2]._IDItem = "Item_4";
					gameManager.instance._MyEquipItem[2]._nTypeItem = 13;
					gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[12]._cntItem;
					break;
				case "Item_5":
					gameManager.instance._MyEquipItem[2]._bEquip = true;
					gameManager.instance._MyEquipItem[2]._IDItem = "Item_5";
					gameManager.instance._MyEquipItem[2]._nTypeItem = 4;
					gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[3]._cntItem;
					break;
				case "Item_6":
					gameManager.instance._MyEquipItem[2]._bEquip = true;
					gameManager.instance._MyEquipItem[2]._IDItem = "Item_6";
					gameManager.instance._MyEquipItem[2]._nTypeItem = 6;
					gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[5]._cntItem;
					break;
				case "Item_7":
					gameManager.instance._MyEquipItem[2]._bEquip = true;
					gameManager.instance._MyEquipItem[2]._IDItem = "Item_7";
					gameManager.instance._MyEquipItem[2]._nTypeItem = 7;
					gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[6]._cntItem;
					break;
				case "MyBuddy":
					gameManager.instance._MyEquipItem[2]._bEquip = true;
					gameManager.instance._MyEquipItem[2]._IDItem = "MyBuddy";
					gameManager.instance._MyEquipItem[2]._nTypeItem = 5;
					gameManager.instance._MyEquipItem[2]._cntItem = gameManager.instance._MyShopItem[4]._cntItem;
					break;
				default:
					gameManager.instance._MyEquipItem[2]._bEquip = false;
					break;
			}

			// Eight character records of five fields each start at field 270: level, exp percent,
			// full HP, current HP and HP timer. A level of '0' or empty skips that record's five
			// fields and leaves its entry untouched, so ind ends at 310 in every case.
			ind=27*10;
			for(int i=0; i<8; i++)
			{
				if(temp[ind] != "0" && temp[ind]!=string.Empty)
				{
					gameManager.instance._MyHaveCharacter[i]._have = true;
					gameManager.instance._MyHaveCharacter[i]._level = Convert.ToInt32(temp[ind]);
					ind++;
					if(temp[ind]==string.Empty)
						gameManager.instance._MyHaveCharacter[i]._expPercent = 0;
					else
						gameManager.instance._MyHaveCharacter[i]._expPercent = (float)Convert.ToDouble(temp[ind], CultureInfo.InvariantCulture);
					ind++;
					if(temp[ind]==string.Empty)
						gameManager.instance._MyHaveCharacter[i]._fullHP = 0;
					else
						gameManager.instance._MyHaveCharacter[i]._fullHP = Convert.ToInt32(temp[ind]);
					ind++;
					if(temp[ind]==string.Empty)
						gameManager.instance._MyHaveCharacter[i]._currentHP= 0;
					else
						gameManager.instance._MyHaveCharacter[i]._currentHP = Convert.ToInt32(temp[ind]);
					ind++;
					// Both float fields parse with InvariantCulture, like the pack costs, so a '.'
					// decimal point works under any device locale.
					if(temp[ind]==string.Empty)
						gameManager.instance._MyHaveCharacter[i]._remainHPTime = 0;
					else
						gameManager.instance._MyHaveCharacter[i]._remainHPTime = (float)Convert.ToDouble(temp[ind], CultureInfo.InvariantCulture);
					ind++;
				}
				else
					ind+=5;
			}

			// Field 310 names the character in use: '1' to '4' select entries 0 to 3, and '101' to
			// '104' select entries 4 to 7. The chosen entry gets _using true and is copied into
			// _MyCurrentChar, and the other seven get _using false. Any other value clears _using
			// on all eight.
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


			// Field 320 holds a six-digit reset time turned into colon form, so '053000' becomes
			// '05:30:00'. A shorter value makes Substring throw ArgumentOutOfRangeException.
			// Fields 321 and 322 were already used by the daily-check block, so reading resumes at
			// 323.
			ind = 32*10;
			string resettime = temp[ind];
			ind+=3;

			gameManager.instance._resetTimeForMedal = resettime.Substring(0,2) + ":";
			gameManager.instance._resetTimeForMedal += resettime.Substring(2,2) + ":";
			gameManager.instance._resetTimeForMedal += resettime.Substring(4,2);

			// Level is field 323. A level above 3 turns on _bViewSelectCharacter, while lower
			// levels leave it as it was.
			if(temp[ind]==string.Empty)
				gameManager.instance._MyLv = 0;
			else
			{
				gameManager.instance._MyLv = Convert.ToInt32(temp[ind]);
				if(gameManager.instance._MyLv > 3)
					gameManager.instance._bViewSelectCharacter = true;
			}

			ind++;
			// Exp, global point, world rank, previous world rank, wins and losses follow in fields
			// 324..329.
			if(temp[ind]==string.Empty)
				gameManager.instance._MyExp = 0;
			else
				gameManager.instance._MyExp = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MyGlobalPoint = 0;
			else
				gameManager.instance._MyGlobalPoint = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MyWorldRank = 0;
			else
				gameManager.instance._MyWorldRank = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MyOldWorldRank = 0;
			else
				gameManager.instance._MyOldWorldRank = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MyCountWin = 0;
			else
				gameManager.instance._MyCountWin = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MyCountLose = 0;
			else
				gameManager.instance._MyCountLose = Convert.ToInt32(temp[ind]);
			




			// Per-level scores in fields 330..335 fill _MySglLevelScore in the order 5, 0, 1, 4,
			// 2, 3.
			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglLevelScore[5] = 0;
			else
				gameManager.instance._MySglLevelScore[5] = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglLevelScore[0] = 0;
			else
				gameManager.instance._MySglLevelScore[0] = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglLevelScore[1] = 0;
			else
				gameManager.instance._MySglLevelScore[1] = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglLevelScore[4] = 0;
			else
				gameManager.instance._MySglLevelScore[4] = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglLevelScore[2] = 0;
			else
				gameManager.instance._MySglLevelScore[2] = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglLevelScore[3] = 0;
			else
				gameManager.instance._MySglLevelScore[3] = Convert.ToInt32(temp[ind]);

			// Skipping three lands on 338, stepping over 336 and 337, which hold today's daily
			// reward. Fields 338 and 339 fill scores 6 and 7.
			ind+=3;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglLevelScore[6] = 0;
			else
				gameManager.instance._MySglLevelScore[6] = Convert.ToInt32(temp[ind]);

			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglLevelScore[7] = 0;
			else
				gameManager.instance._MySglLevelScore[7] = Convert.ToInt32(temp[ind]);




			// Fields 340..347 fill _MySglTotalScore[0..7] in order, ending with ind at 348.
			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglTotalScore[0] = 0;
			else
				gameManager.instance._MySglTotalScore[0] = Convert.ToInt32(temp[ind]);
				
			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglTotalScore[1] = 0;
			else
				gameManager.instance._MySglTotalScore[1] = Convert.ToInt32(temp[ind]);


			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglTotalScore[2] = 0;
			else
				gameManager.instance._MySglTotalScore[2] = Convert.ToInt32(temp[ind]);


			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglTotalScore[3] = 0;
			else
				gameManager.instance._MySglTotalScore[3] = Convert.ToInt32(temp[ind]);


			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglTotalScore[4] = 0;
			else
				gameManager.instance._MySglTotalScore[4] = Convert.ToInt32(temp[ind]);


			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglTotalScore[5] = 0;
			else
				gameManager.instance._MySglTotalScore[5] = Convert.ToInt32(temp[ind]);


			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglTotalScore[6] = 0;
			else
				gameManager.instance._MySglTotalScore[6] = Convert.ToInt32(temp[ind]);


			ind++;
			if(temp[ind]==string.Empty)
				gameManager.instance._MySglTotalScore[7] = 0;
			else
				gameManager.instance._MySglTotalScore[7] = Convert.ToInt32(temp[ind]);

			ind++;

			// Both totals are int sums over all eight slots, so they must come after every slot
			// above has been assigned.
			gameManager.instance._MySglBestScore = 	gameManager.instance._MySglLevelScore[0]
													+gameManager.instance._MySglLevelScore[1]
													+gameManager.instance._MySglLevelScore[2]
													+gameManager.instance._MySglLevelScore[3]
													+gameManager.instance._MySglLevelScore[4]
													+gameManager.instance._MySglLevelScore[5]
													+gameManager.instance._MySglLevelScore[6]
													+gameManager.instance._MySglLevelScore[7];

			gameManager.instance._MySglBestForAllTime =	gameManager.instance._MySglTotalScore[0]
														+gameManager.instance._MySglTotalScore[1]
														+gameManager.instance._MySglTotalScore[2]
														+gameManager.instance._MySglTotalScore[3]
														+gameManager.instance._MySglTotalScore[4]
														+gameManager.instance._MySglTotalScore[5]
														+gameManager.instance._MySglTotalScore[6]
														+gameManager.instance._MySglTotalScore[7];



			// The current special mission uses fields 350..354: status, title, description, reward
			// type and reward count. An empty reward count leaves the previous _cntReward in
			// place.
			ind = 35*10;
			int statusSM;
			if(temp[ind] == string.Empty)
				statusSM = 0;
			else
				statusSM = Convert.ToInt32(temp[ind]);
			ind++;
			gameManager.instance._nowLevelSpecialMission._title = temp[ind];
			ind++;
			gameManager.instance._nowLevelSpecialMission._descript = temp[ind];
			ind++;
			gameManager.instance._nowLevelSpecialMission._rewardType = temp[ind];
			ind++;
			if(temp[ind] != string.Empty)
				gameManager.instance._nowLevelSpecialMission._cntReward = Convert.ToInt32(temp[ind]);
			
			// A status of 0 or empty gives _statusComplete 1, and any other number gives 2.
			if(statusSM == 0)
				gameManager.instance._nowLevelSpecialMission._statusComplete = 1;
			else
				gameManager.instance._nowLevelSpecialMission._statusComplete = 2;

			// Received gifts are rebuilt on every successful parse. Old entries are blanked and
			// the list is emptied and replaced before the new count is read.
			int cntGift = gameManager.instance._recieveGift.Count;
			for(int i=0; i<cntGift; i++)
			{
				_InfoGift tempGift = new _InfoGift();
				tempGift._cntItem = 0;
				tempGift._strItemType = string.Empty;
				tempGift._strSender = string.Empty;
				gameManager.instance._recieveGift[i] = tempGift;
			}
			gameManager.instance._recieveGift.RemoveRange(0,cntGift);
			gameManager.instance._recieveGift.Clear();
			gameManager.instance._recieveGift = new List<_InfoGift>();

			// Field 360 is the gift count, and each gift takes three fields: sender, item type and
			// count. With 2 gifts they occupy 361..366 and the mission section starts at 367. From
			// here on, positions depend on counts in the data.
			ind=36*10;
			int cntBox=0;
			if(temp[ind]!=string.Empty)
				cntBox = Convert.ToInt32(temp[ind]);
			ind++;
			
			// Any gift sets _IsNewAchieve[1]; zero gifts leave it unchanged.
			if(cntBox>0)
				gameManager.instance._IsNewAchieve[1] = true;

			for(int i=0; i<cntBox; i++)
			{
				_InfoGift tempGift = new _InfoGift();
				tempGift._strSender = temp[ind];
				ind++;
				tempGift._strItemType = temp[ind];
				ind++;
				tempGift._cntItem = 0;
				if(temp[ind] != string.Empty)
					tempGift._cntItem = Convert.ToInt32(temp[ind]);
				ind++;

				gameManager.instance._recieveGift.Add(tempGift);
			}
			
			// Mission count field. A value of -1 aborts through ProccessingFailedConnect, keeping
			// all state parsed so far. A non-numeric value skips the whole mission section and
			// keeps the previous missions. Zero or any other negative value empties the list and
			// reads no open missions.
			int statusMission = -2;
			bool resultparse = int.TryParse(temp[ind], out statusMission);
			ind++;
			if(resultparse)	
			{
				if(statusMission == -1)
				{
					ProccessingFailedConnect();
					yield break;
				}
				else
				{
					// Existing missions are blanked and the list is cleared in place; unlike the
					// other lists, it is not replaced with a new object.
					for(int i=0; i<gameManager.instance._MyMission.Count; i++)
					{
						_InfoAchieve tempMission = new _InfoAchieve();
						tempMission._title = string.Empty;
						tempMission._descript = string.Empty;
						tempMission._rewardType = string.Empty;
						tempMission._cntReward = 0;
						tempMission._statusComplete = 0;
						tempMission._no = 0;
						gameManager.instance._MyMission[i] = tempMission;
					}
					gameManager.instance._MyMission.RemoveRange(0,gameManager.instance._MyMission.Count);
					gameManager.instance._MyMission.Clear();

					int numAdd=0;
					// Open missions take four fields each (title, description, reward type, reward
					// count) and get status 0. _no numbers missions consecutively across all three
					// groups, so 3 open and 2 completed get _no 0..4.
					for(int i=0; i<statusMission; i++)
					{
						_InfoAchieve tempMission = new _InfoAchieve();
						tempMission._title = temp[ind];
						ind++;
						tempMission._descript = temp[ind];
						ind++;
						tempMission._rewardType = temp[ind];
						ind++;
						if(temp[ind] == string.Empty)
						{
							tempMission._cntReward = 0;
							ind++;
						}
						else 
						{
							tempMission._cntReward = Convert.ToInt32(temp[ind]);
							ind++;
						}
						tempMission._statusComplete = 0;
						tempMission._no = numAdd;
						gameManager.instance._MyMission.Add(tempMission);
						numAdd++;
					}
					
					// Count of completed missions, which get status 1. An empty count means none,
					// and a positive count sets _IsNewAchieve[2].
					int cntCompletedMission =0;
					if(temp[ind] != string.Empty)
					{
						cntCompletedMission = Convert.ToInt32(temp[ind]);
						if(cntCompletedMission > 0)
							gameManager.instance._IsNewAchieve[2] = true;
					}
					ind++;

					for(int i=0; i<cntCompletedMission; i++)
					{
						_InfoAchieve tempMission = new _InfoAchieve();
						tempMission._title = temp[ind];
						ind++;
						tempMission._descript = temp[ind];
						ind++;
						tempMission._rewardType = temp[ind];
						ind++;
						if(temp[ind] == string.Empty)
						{
							tempMission._cntReward = 0;
							ind++;
						}
						else 
						{
							tempMission._cntReward = Convert.ToInt32(temp[ind]);
							ind++;
						}
						tempMission._statusComplete = 1;
						tempMission._no = numAdd;
						gameManager.instance._MyMission.Add(tempMission);
						numAdd++;
					}
					// The third group is optional and is read only if at least one field remains
					// after the completed missions. Its count defaults to 0 when empty, and its
					// entries get status 2.
					if(wwwText > ind)
					{
						if(temp[ind] == string.Empty)
							cntCompletedMission = 0;
						else
							cntCompletedMission = Convert.ToInt32(temp[ind]);
						ind++;

						for(int i=0; i<cntCompletedMission; i++)
						{
							_InfoAchieve tempMission = new _InfoAchieve();
							tempMission._title = temp[ind];
							ind++;
							tempMission._descript = temp[ind];
							ind++;
							tempMission._rewardType = temp[ind];
							ind++;
							if(temp[ind] == string.Empty)
							{
								tempMission._cntReward = 0;
								ind++;
							}
							else 
							{
								tempMission._cntReward = Convert.ToInt32(temp[ind]);
								ind++;
							}
							tempMission._statusComplete = 2;
							tempMission._no = numAdd;
							gameManager.instance._MyMission.Add(tempMission);
							numAdd++;
						}

					}
				}
			}
			


			// Records that a main-page load succeeded. This switches the network-error branch
			// below from the popup to ProccessingFailedConnect on later failures.
			gameManager.instance._bFirstConnectCompetition = true;
			// Loads the main menu asynchronously; yielding waits until the load completes.
			AsyncOperation statusload = Application.LoadLevelAsync("SC_Mainmenu");
			yield return statusload;
		}
		else
		{
			// Waits one second after a network error before reacting.
			yield return new WaitForSeconds(1f);
			// Before any successful load, the error is shown on the current screen: the Spinner is
			// hidden and PopUpWindow shows message (0,3). Both objects must exist in the scene, or
			// Find returns null and the call throws NullReferenceException.
			if(!gameManager.instance._bFirstConnectCompetition)
			{
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage(0,3);
			}
			else
				ProccessingFailedConnect();
		}
	}
}
