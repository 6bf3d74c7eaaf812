/*
 * Sends the player's shop and equipment requests to the game server and applies the replies to the
 * shared state on gameManager.instance. The requests cover buying a greeting, choosing which
 * greetings are worn, filling the item slots, a lucky draw, and the remaining ad-view count. Each
 * coroutine clears its own isConn flag, builds a GET URL from url_Main (or a fixed host when
 * url_Main is empty), and waits for the WWW request. It calls OKConnect, then splits the reply on
 * ':' and branches on whether the first token parses as an integer. A network error always waits
 * one second before ProccessingFailedConnect. ConnBuyGreeting writes _selectedEquipGreetingIDSet,
 * which ConnEquipGreeting later sends and splits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public partial class ConnectServer : MonoBehaviour 
{
    // for ConnGreetBuy
	private IEnumerator ConnBuyGreeting()
    {
		// Cleared first, before any yield, so the flag is already false while this request is
		// still in flight.
		isConnGreetBuy = false;
        
		string url = string.Empty;
		
        // An empty url_Main falls back to the fixed host; otherwise url_Main is used as a prefix
        // with the script name appended directly, so it must already end with a path separator.
        if( url_Main == string.Empty )
        {
			url = "http://203.0.113.10:2004/google/greetbuying.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&GreetID=" + gameManager.instance._selectedGreetingID + "&Currency=" + gameManager.instance._selectedBuyMoneyType + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
        {
			url = url_Main + "greetbuying.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&GreetID=" + gameManager.instance._selectedGreetingID + "&Currency=" + gameManager.instance._selectedBuyMoneyType + "&Lang=" + gameManager.instance.m_localeCode;
		}
        
        // The query carries the player number, the account ID, the chosen greeting and the
        // currency, so _selectedGreetingID and _selectedBuyMoneyType must be set before this
        // coroutine starts.
        WWW www = new WWW( url );

		// Suspends the coroutine until the request finishes; nothing below runs before a reply or
		// an error arrives.
		yield return www;

        // Runs for every finished request, whether it succeeded or not, before the error check.
        OKConnect();
        if( www.error == null )
        {
            // A successful reply has the form ticketCount:ticketGauge:currencyName:currencyBalance
            // followed by the numbers of every greeting owned, e.g. "3:40:Coin:500:12:15".
            string[] temp = www.text.Split( ':' );
            int statusBuyGreet = -2;
			// Number of trailing tokens holding owned greeting numbers; for "3:40:Coin:500:12:15"
			// that is 6 - 4 = 2.
			int templength = temp.Length - 4;
            
			// The first token decides the outcome: non-numeric means the reply is malformed,
			// negative means the server refused, and zero or more is the new ticket count.
			bool resultparse = int.TryParse( temp[0], out statusBuyGreet );
			
            if( resultparse )
            {
				// The spinner is hidden only on this numeric path; the failure branches below
				// leave it to ProccessingFailedConnect.
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				
				if( statusBuyGreet < 0 )
                {
					ProccessingFailedConnect();
                }
            else
                {
                    // temp[0] is parsed a second time here as the ticket count; the TryParse above
                    // has already checked that it is an integer.
                    gameManager.instance._MyDayTicketCnt = System.Convert.ToInt32( temp[0] );
		    		gameManager.instance._MyDayTicketGauge = System.Convert.ToInt32( temp[1] );
            
                    // Only the balance of the currency actually spent is updated; an unknown
                    // currency name leaves all balances unchanged but the rest of the reply is
                    // still applied.
                    switch( temp[2] )
                    {
                        case "Jewel":
                            gameManager.instance._MyJewelCnt = System.Convert.ToInt32( temp[3] );
                            break;
                        case "Coin":
                            gameManager.instance._MyGoldCnt = System.Convert.ToInt32( temp[3] );
                            break;
                        case "Apple":
                            gameManager.instance._MyAppleCnt = System.Convert.ToInt32( temp[3] );
                            break;
                        case "Item_8":
                            // The Item_8 balance lives at index 7 of _MyShopItem, one below the
                            // number in its name.
                            gameManager.instance._MyShopItem[7]._cntItem = System.Convert.ToInt32( temp[3] );
                            break;
                    }
                    
		    		// Refreshes the on-screen counters after the balances are written, so the
		    		// display shows the server's figures.
		    		GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont( gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge, gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt );
                    
                    // With the example reply, i runs 0 and 1 and reads temp[4] = "12" and temp[5]
                    // = "15".
                    for( int i = 0; i < templength; i++ )
                    {
                        // Any non-numeric trailing token throws here, so the server must send only
                        // integers after the fourth token.
                        int numHave = System.Convert.ToInt32( temp[i+4] );
                        bool addOK = true;

                        // A number already in _HelloBuy is skipped, so repeating a purchase reply
                        // never adds a duplicate.
                        for (int j = 0; j < gameManager.instance._HelloBuy.Count; j++) 
                        {
							if( numHave == gameManager.instance._HelloBuy[j]._No )
							{
                                addOK = false;
                                break;
                            }
                        }

                        if( addOK )
                        {
                            // Add BuyList
                            for (int j = 0; j < gameManager.instance._HelloNoBuy.Count; j++) 
                            {
								// The new greeting is copied from the not-bought catalogue; a
								// number found in neither list is ignored. The entry stays in
								// _HelloNoBuy and only _HelloBuy gains it.
								if( numHave == gameManager.instance._HelloNoBuy[j]._No )
								{
                                    _InfoHello	tempHello = new _InfoHello();
                                    tempHello = gameManager.instance._HelloNoBuy[j];

                                    // The first five bought greetings get status 2 and later ones
                                    // status 1; ConnEquipGreeting treats status 2 as worn.
                                    if( gameManager.instance._HelloBuy.Count < 5 )
                                    {
										tempHello._status = 2;
                                    }
                                    else
                                    {
										tempHello._status = 1;
                                    }
                                    
                                    // Appending here changes the count checked above, so the sixth
                                    // addition in one reply is already marked 1.
                                    gameManager.instance._HelloBuy.Add( tempHello );
                                    
                                    break;
                                }
                            }

							// The worn-greeting set is rebuilt from scratch after each newly added
							// greeting; with 12 and 15 at status 2 it becomes "12:15:", always
							// with a trailing colon.
							string checkHello = string.Empty;
							
							for (int j = 0; j < gameManager.instance._HelloBuy.Count; j++) 
							{
							    if( gameManager.instance._HelloBuy[j]._status == 2 )
							    {
							        checkHello = checkHello + gameManager.instance._HelloBuy[j]._No.ToString() + ":";
							    }
							}

                            // This set is what ConnEquipGreeting sends and splits, so it must keep
                            // the number-colon format.
                            gameManager.instance._selectedEquipGreetingIDSet = checkHello;
                        }
                    }
                    
                    // Redraws the shop greeting list after _HelloBuy has its final contents.
                    GameObject.Find("Camera_Shop").GetComponent<Script_Shop>().ResetHelloList();

					// The selection is cleared only on success; on failure it stays set.
					gameManager.instance._selectedGreetingID = string.Empty;
                }
            }
            else
            {
                // A non-numeric first token is treated like a server failure.
                ProccessingFailedConnect();
            }
        }
        else
        {
            // The one-second pause comes before the failure handler on every network error in this
            // file.
            yield return new WaitForSeconds(1f);
            
            ProccessingFailedConnect();
        }
    }
	
	
	
	
	
	
    // for ConnGreetEquip
	private IEnumerator ConnEquipGreeting()
    {
		// Cleared before any yield, like the other request flags.
		isConnGreetEquip = false;
        
		// Splitting the trailing-colon set counts one empty element as well: "12:15:" gives
		// ["12","15",""], so srcLength is 3 for two worn greetings.
		string[] srcSet = gameManager.instance._selectedEquipGreetingIDSet.Split (':');
		int srcLength = srcSet.Length;

		string url = string.Empty;
		
        if( url_Main == string.Empty )
        {
			// The whole colon-separated set is sent unchanged as GreetWearID.
			url = "http://203.0.113.10:2004/google/greetwear.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&GreetWearID=" + gameManager.instance._selectedEquipGreetingIDSet + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
        {
			url = url_Main + "greetwear.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&GreetWearID=" + gameManager.instance._selectedEquipGreetingIDSet + "&Lang=" + gameManager.instance.m_localeCode;
		}

        WWW www = new WWW( url );

		yield return www;
        
        // Called before the error check, as in the other requests.
        OKConnect();
        if( www.error == null )
        {
            // The reply starts with the worn greeting numbers accepted by the server; its length
            // against srcLength selects one of three layouts below.
            string[] temp = www.text.Split( ':' );
            int templength = temp.Length;

            // Same length as the request: the reply is only the worn list, with no mission
            // attached.
            if( templength == srcLength )
            {
			    // Convert All of HelloBuy Status 2 to 1
			    for (int k = 0; k < gameManager.instance._HelloBuy.Count; k++)
			    {
			        _InfoHello	tempHello = new _InfoHello();
			        tempHello = gameManager.instance._HelloBuy[k];
			        // Every bought greeting is first dropped to status 1, so only numbers named in
			        // the reply end up worn.
			        tempHello._status = 1;
			        gameManager.instance._HelloBuy[k] = tempHello;
			    }
            
			    // Convert EquiList, No 2 to Status 2
			    for (int i = 0; i < templength; i++)
			    {
			        int statusEquipGreet = -1;
			        // Tokens that do not parse, such as the trailing empty one, are simply
			        // skipped.
			        bool resultparse = int.TryParse( temp[i], out statusEquipGreet );
			    
			        if( resultparse )
			        {
			            for (int j = 0; j < gameManager.instance._HelloBuy.Count; j++)
			            {
			                // Only the first entry with a matching number is marked, and numbers
			                // not in _HelloBuy are ignored.
			                if( statusEquipGreet == gameManager.instance._HelloBuy[j]._No )
			                {
			                    _InfoHello	tempHello = new _InfoHello();
			                    tempHello = gameManager.instance._HelloBuy[j];
			                    tempHello._status = 2;
			                    gameManager.instance._HelloBuy[j] = tempHello;
			                    break;
			                }
			            }
			        }
			    }
			}
			else if( templength == ( srcLength + 5 ) )
			{
                // Convert All of HelloBuy Status 2 to 1
			    for (int k = 0; k < gameManager.instance._HelloBuy.Count; k++)
			    {
			        _InfoHello	tempHello = new _InfoHello();
			        tempHello = gameManager.instance._HelloBuy[k];
			        // Exactly five tokens longer than the request: the worn list is followed by a
			        // mission whose four fields start at srcLength + 1.
			        tempHello._status = 1;
			        gameManager.instance._HelloBuy[k] = tempHello;
			    }
            
			    // Convert EquiList, No 2 to Status 2
			    for (int i = 0; i < templength; i++)
			    {
			        int statusEquipGreet = -1;
			        bool resultparse = int.TryParse( temp[i], out statusEquipGreet );
			    
			        if( resultparse )
			        {
			            for (int j = 0; j < gameManager.instance._HelloBuy.Count; j++)
			            {
			                if( statusEquipGreet == gameManager.instance._HelloBuy[j]._No )
			                {
			                    _InfoHello	tempHello = new _InfoHello();
			                    tempHello = gameManager.instance._HelloBuy[j];
			                    tempHello._status = 2;
			                    gameManager.instance._HelloBuy[j] = tempHello;
			                    break;
			                }
			            }
			        }
			    }
			    
	            // With srcLength 3 and a reply of 8 tokens, the title is temp[4], the description
	            // temp[5], the reward type temp[6] and the reward count temp[7].
	            _InfoAchieve	tempMission = new _InfoAchieve();
	            
	            tempMission._title		= temp[srcLength+1];
	            tempMission._descript	= temp[srcLength+2];
	            tempMission._rewardType	= temp[srcLength+3];
	            // The reward count must be an integer or this conversion throws.
	            tempMission._cntReward	= System.Convert.ToInt32(temp[srcLength+4]);
	            // Every mission built in this coroutine gets the number 1001.
	            tempMission._no			= 1001;
	            
	            // The flag is raised before ConnItemMenu runs and before the mission is queued,
	            // matching the order in the third branch.
	            gameManager.instance._isCompleteSpecialMission = true;
	            
	            ConnItemMenu();
	            
	            // Queued on _completedMissionAfterGame alongside other completed missions.
	            gameManager.instance._completedMissionAfterGame.Add( tempMission );

                // Shows popup type 2 to announce the completed mission.
                GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
			}
            else
            {
			    // Convert All of HelloBuy Status 2 to 1
			    for (int k = 0; k < gameManager.instance._HelloBuy.Count; k++)
			    {
			        // Any other length: the reply may carry a mission whose position is found by
			        // scanning for an empty separator.
			        _InfoHello	tempHello = new _InfoHello();
			        tempHello = gameManager.instance._HelloBuy[k];
			        tempHello._status = 1;
			        gameManager.instance._HelloBuy[k] = tempHello;
			    }
            
                // Zero means no mission; the mission can never start at index 0 because at least
                // one separator precedes it.
                int indexLevelMission = 0;
                
			    // Convert EquiList, No 2 to Status 2
			    for (int i = 0; i < templength; i++)
			    {
			        int statusEquipGreet = -1;
			        bool resultparse = int.TryParse( temp[i], out statusEquipGreet );
			    
			        if( resultparse )
			        {
			            for (int j = 0; j < gameManager.instance._HelloBuy.Count; j++)
			            {
			                if( statusEquipGreet == gameManager.instance._HelloBuy[j]._No )
			                {
			                    _InfoHello	tempHello = new _InfoHello();
			                    tempHello = gameManager.instance._HelloBuy[j];
			                    tempHello._status = 2;
			                    gameManager.instance._HelloBuy[j] = tempHello;
			                    break;
			                }
			            }
			        }
			        else
			        {
			            // The first empty token ends the worn list. Non-numeric, non-empty tokens
			            // before it are skipped without stopping the scan.
			            if( temp[i] == string.Empty )
			            {
			                // No LevelMission
			                
			                if( (templength - 1) == i )
			                {
			                    // Not Exist LevelMission
			                    indexLevelMission = 0;
			                }
			                else if( (templength - 1) > i )
			                {
			                    // Exist LevelMission
			                    indexLevelMission = i + 1;
			                }
			                
			                // Stops the scan so that mission fields are never treated as greeting
			                // numbers.
			                break;
			            }
			        }
			    }
			    
			    if( indexLevelMission != 0 )
			    {
                    // Show LevelMission EquipMission
		            _InfoAchieve	tempMission = new _InfoAchieve();
		            
		            // The four fields are read from indexLevelMission onward, so the server must
		            // send all four after the separator.
		            tempMission._title		= temp[indexLevelMission];
		            tempMission._descript	= temp[indexLevelMission+1];
		            tempMission._rewardType	= temp[indexLevelMission+2];
		            tempMission._cntReward	= System.Convert.ToInt32(temp[indexLevelMission+3]);
		            tempMission._no			= 1001;
		            
		            gameManager.instance._isCompleteSpecialMission = true;
		            
		            ConnItemMenu();
		            
		            gameManager.instance._completedMissionAfterGame.Add( tempMission );
                    
                    GameObject.Find("SlidePopup").GetComponent<Script_SlidePopUp>().SetSlidePopup(2);
			    }
            }
			
			// Hidden on every successful reply, whichever branch ran.
			GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
        }
		else
        {
            yield return new WaitForSeconds(1f);
            
            ProccessingFailedConnect();
        }
    }
	
	
	
	
	
	
	
	
    // for ConnEquipItemOnSlot	
	private IEnumerator ConnEquipItemOnSlot()
    {
		// Cleared before any yield, like the other request flags.
		isConnEquipItemSlot = false;
        
		string url = string.Empty;
		
        if( url_Main == string.Empty )
        {
			// Sends the chosen slot number and item id; the reply describes all three slots, not
			// only the one changed.
			url = "http://203.0.113.10:2004/google/sloton.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&SlotNum=" + gameManager.instance._selectedEquipSlot.ToString() + "&Item=" + gameManager.instance._selectedEquipItem + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
        {
			url = url_Main + "sloton.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&SlotNum=" + gameManager.instance._selectedEquipSlot.ToString() + "&Item=" + gameManager.instance._selectedEquipItem + "&Lang=" + gameManager.instance.m_localeCode;
		}
        
        WWW www = new WWW( url );

		yield return www;

        OKConnect();
        if( www.error == null )
        {
            // A successful reply is three name:count pairs, one per slot, e.g.
            // "Item_2:5::0:MyBuddy:1".
            string[] temp = www.text.Split( ':' );
            int statusEquipItem = -2;
            
		    // An integer first token is a status code rather than an item name.
		    bool resultparse = int.TryParse( temp[0], out statusEquipItem );

		    if( resultparse )
            {
				// Only -1 triggers the failure handler; any other integer leaves the slots
				// untouched.
				if( statusEquipItem == -1 )
                {
                    // Failed ProccessingServer
                    ProccessingFailedConnect();
                }
            }
            else
            {
                // An empty name unequips slot 0 and leaves its other fields as they were.
                if( temp[0] == string.Empty )
                {
                    gameManager.instance._MyEquipItem[0]._bEquip 	= false;
                }
                else
                {
                    // Each known id sets the slot as equipped with a fixed type code: Item_1→2,
                    // Item_2→1, Item_3→3, Item_4→13, Item_5→4, Item_6→6, Item_7→7. An unknown id
                    // leaves the slot entirely unchanged.
                    switch( temp[0] )
                    {
                        case "Item_1":
                            gameManager.instance._MyEquipItem[0]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[0]._IDItem	= "Item_1";
                            gameManager.instance._MyEquipItem[0]._nTypeItem	= 2;
                            
                            // An empty count token is stored as zero instead of being converted.
                            if( temp[1] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem 	= System.Convert.ToInt32( temp[1] );
                            }
                            
                            break;
                        case "Item_2":
                            gameManager.instance._MyEquipItem[0]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[0]._IDItem	= "Item_2";
                            gameManager.instance._MyEquipItem[0]._nTypeItem	= 1;
                            
                            if( temp[1] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem 	= System.Convert.ToInt32( temp[1] );
                            }
                            
                            break;
                        case "Item_3":
                            gameManager.instance._MyEquipItem[0]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[0]._IDItem	= "Item_3";
                            gameManager.instance._MyEquipItem[0]._nTypeItem	= 3;
                            
                            if( temp[1] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem 	= System.Convert.ToInt32( temp[1] );
                            }
                            
                            break;
                        case "Item_4":
                            gameManager.instance._MyEquipItem[0]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[0]._IDItem	= "Item_4";
                            gameManager.instance._MyEquipItem[0]._nTypeItem	= 13;
                            
                            if( temp[1] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem 	= System.Convert.ToInt32( temp[1] );
                            }
                            
                            break;
                        case "Item_5":
                            gameManager.instance._MyEquipItem[0]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[0]._IDItem	= "Item_5";
                            gameManager.instance._MyEquipItem[0]._nTypeItem	= 4;
                            
                            if( temp[1] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem 	= System.Convert.ToInt32( temp[1] );
                            }
                            
                            break;
                        case "Item_6":
                            gameManager.instance._MyEquipItem[0]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[0]._IDItem	= "Item_6";
                            gameManager.instance._MyEquipItem[0]._nTypeItem	= 6;
                            
                            if( temp[1] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem 	= System.Convert.ToInt32( temp[1] );
                            }
                            
                            break;
                        case "Item_7":
                            gameManager.instance._MyEquipItem[0]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[0]._IDItem	= "Item_7";
                            gameManager.instance._MyEquipItem[0]._nTypeItem	= 7;
                            
                            if( temp[1] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[0]._cntItem 	= System.Convert.ToInt32( temp[1] );
                            }
                            
                            break;
                    }
                }
                
                // 2nd
                if( temp[2] == string.Empty )
                {
                    // Slot 1 reads temp[2] and temp[3] and follows the same rules as slot 0.
                    gameManager.instance._MyEquipItem[1]._bEquip 	= false;
                }
                else
                {
                    // Slot 1 accepts only Item_1 to Item_5; Item_6, Item_7 or any other name
                    // leaves it unchanged.
                    switch( temp[2] )
                    {
                        case "Item_1":
                            gameManager.instance._MyEquipItem[1]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[1]._IDItem	= "Item_1";
                            gameManager.instance._MyEquipItem[1]._nTypeItem	= 2;
                            
                            if( temp[3] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem 	= System.Convert.ToInt32( temp[3] );
                            }
                            
                            break;
                        case "Item_2":
                            gameManager.instance._MyEquipItem[1]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[1]._IDItem	= "Item_2";
                            gameManager.instance._MyEquipItem[1]._nTypeItem	= 1;
                            
                            if( temp[3] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem 	= System.Convert.ToInt32( temp[3] );
                            }
                            
                            break;
                        case "Item_3":
                            gameManager.instance._MyEquipItem[1]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[1]._IDItem	= "Item_3";
                            gameManager.instance._MyEquipItem[1]._nTypeItem	= 3;
                            
                            if( temp[3] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem 	= System.Convert.ToInt32( temp[3] );
                            }
                            
                            break;
                        case "Item_4":
                            gameManager.instance._MyEquipItem[1]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[1]._IDItem	= "Item_4";
                            gameManager.instance._MyEquipItem[1]._nTypeItem	= 13;
                            
                            if( temp[3] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem 	= System.Convert.ToInt32( temp[3] );
                            }
                            
                            break;
                        case "Item_5":
                            gameManager.instance._MyEquipItem[1]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[1]._IDItem	= "Item_5";
                            gameManager.instance._MyEquipItem[1]._nTypeItem	= 4;
                            
                            if( temp[3] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[1]._cntItem 	= System.Convert.ToInt32( temp[3] );
                            }
                            
                            break;
                    }
                }
                
                // 3rd
                if( temp[4] == string.Empty )
                {
                    // Slot 2 reads temp[4] and temp[5].
                    gameManager.instance._MyEquipItem[2]._bEquip 	= false;
                }
                else
                {
                    // Slot 2 accepts Item_1 to Item_7 plus MyBuddy.
                    switch( temp[4] )
                    {
                        case "Item_1":
                            gameManager.instance._MyEquipItem[2]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[2]._IDItem	= "Item_1";
                            gameManager.instance._MyEquipItem[2]._nTypeItem	= 2;
                            
                            if( temp[5] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem 	= System.Convert.ToInt32( temp[5] );
                            }
                            
                            break;
                        case "Item_2":
                            gameManager.instance._MyEquipItem[2]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[2]._IDItem	= "Item_2";
                            gameManager.instance._MyEquipItem[2]._nTypeItem	= 1;
                            
                            if( temp[5] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem 	= System.Convert.ToInt32( temp[5] );
                            }
                            
                            break;
                        case "Item_3":
                            gameManager.instance._MyEquipItem[2]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[2]._IDItem	= "Item_3";
                            gameManager.instance._MyEquipItem[2]._nTypeItem	= 3;
                            
                            if( temp[5] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem 	= System.Convert.ToInt32( temp[5] );
                            }
                            
                            break;
                        case "Item_4":
                            gameManager.instance._MyEquipItem[2]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[2]._IDItem	= "Item_4";
                            gameManager.instance._MyEquipItem[2]._nTypeItem	= 13;
                            
                            if( temp[5] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem 	= System.Convert.ToInt32( temp[5] );
                            }
                            
                            break;
                        case "Item_5":
                            gameManager.instance._MyEquipItem[2]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[2]._IDItem	= "Item_5";
                            gameManager.instance._MyEquipItem[2]._nTypeItem	= 4;
                            
                            if( temp[5] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem 	= System.Convert.ToInt32( temp[5] );
                            }
                            
                            break;
                        case "Item_6":
                            gameManager.instance._MyEquipItem[2]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[2]._IDItem	= "Item_6";
                            gameManager.instance._MyEquipItem[2]._nTypeItem	= 6;
                            
                            if( temp[5] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem 	= System.Convert.ToInt32( temp[5] );
                            }
                            
                            break;
                        case "Item_7":
                            gameManager.instance._MyEquipItem[2]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[2]._IDItem	= "Item_7";
                            gameManager.instance._MyEquipItem[2]._nTypeItem	= 7;
                            
                            if( temp[5] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem 	= System.Convert.ToInt32( temp[5] );
                            }
                            
                            break;
                        // MyBuddy is accepted only in slot 2 and gets type code 5.
                        case "MyBuddy":
                            gameManager.instance._MyEquipItem[2]._bEquip 	= true;
                            gameManager.instance._MyEquipItem[2]._IDItem	= "MyBuddy";
                            gameManager.instance._MyEquipItem[2]._nTypeItem	= 5;
                            
                            if( temp[5] == string.Empty )
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem = 0;
                            }
                            else
                            {
                                gameManager.instance._MyEquipItem[2]._cntItem 	= System.Convert.ToInt32( temp[5] );
                            }
                            
                            break;
                    }
                }
            }
        }
		else
        {
            yield return new WaitForSeconds(1f);
            
            ProccessingFailedConnect();
        }
    }
	
	
	
	
	
	
	
	
    // for ConnLucky	
	private IEnumerator ConnLucky()
    {
		// Cleared before any yield, like the other request flags.
		isConnMixLucky = false;
        
		string url = string.Empty;
		
        if( url_Main == string.Empty )
        {
			// The currency chosen for the draw is sent as Currency; the cost is deducted locally
			// below only after a successful reply.
			url = "http://203.0.113.10:2004/google/lucky.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&Currency=" + gameManager.instance._selectedBuyMoneyType + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
        {
			url = url_Main + "lucky.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&Currency=" + gameManager.instance._selectedBuyMoneyType + "&Lang=" + gameManager.instance.m_localeCode;
		}
        
        WWW www = new WWW( url );

		yield return www;

        OKConnect();
        if( www.error == null )
        {
            string[] temp = www.text.Split( ':' );
            int statusLucky = -2;
            
            // A numeric first token means the draw was refused; a successful reply is
            // earnType:count:message.
            bool resultparse = int.TryParse( temp[0], out statusLucky );

            if( resultparse )
			{
				// A refused draw takes the lucky-specific disconnect path only, not
				// ProccessingFailedConnect.
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().DisconnectNetworkForLucky();
            }
            else
            {
		        gameManager.instance._earnLucky._earnType		= temp[0];
		        // The earned count must be an integer or this conversion throws.
		        gameManager.instance._earnLucky._cntEarn		= System.Convert.ToInt32( temp[1] );
		        gameManager.instance._earnLucky._msgEarn		= temp[2];
				
                // Ticket costs one ticket and Coin costs 100 gold; any other currency gets no
                // local deduction here.
                switch( gameManager.instance._selectedBuyMoneyType )
                {
                    case "Ticket":
                	    gameManager.instance._MyDayTicketCnt--;
                		break;
                	case "Coin" :
		                gameManager.instance._MyGoldCnt = gameManager.instance._MyGoldCnt - 100;
                		break;
                }
                
	        	// Refreshes the counters after the deduction so the display matches the new
	        	// balances.
	        	GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont( gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge, gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt );
				
				// Clearing the currency means a repeated draw needs a new selection first.
				gameManager.instance._selectedBuyMoneyType = string.Empty;
			}
        }
		else
        {
            yield return new WaitForSeconds(1f);
            
            // A network error runs both the lucky-specific disconnect handling and the general
            // failure handler.
            GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().DisconnectNetworkForLucky();
            
            ProccessingFailedConnect();
        }
    }
	
	
	
	
	
    // for ConnMovieAdRemain
	private IEnumerator ConnMovieAdRemain()
    {
		// Cleared before any yield, like the other request flags.
		isConnRemainAdCount = false;
		
		string url = string.Empty;

        if( url_Main == string.Empty )
        {
			// Only queries the server; the count is changed by ConnMovieAdRemainForUpdate.
			url = "http://203.0.113.10:2004/google/vungle_remain.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
        {
			url = url_Main + "vungle_remain.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
		}

		WWW www = new WWW( url );

		yield return www;

        OKConnect();
        if( www.error == null )
        {
            string[] temp = www.text.Split( ':' );

            int remainCount = -2;
            
            // A non-numeric reply is ignored, with no popup and no failure handling.
            bool resultparse = int.TryParse( temp[0], out remainCount );

            if( resultparse )
            {
                // A positive count is shown as is, and zero or a negative count is shown as 0. For
                // a reply of "-1" the popup gets 0.
                if( remainCount > 0 )
                {
                    // Remaining Count
                    if( GameObject.Find("Camera_Mainmenu") != null )
                    {
                        GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().ViewPopupCountForMovieAd( remainCount );
                    }
                }
                else
                {
                    // Not More View
                    if( GameObject.Find("Camera_Mainmenu") != null )
                    {
                        GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().ViewPopupCountForMovieAd( 0 );
                    }
                }
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
            
            ProccessingFailedConnect();
        }
    }
	
	
	
	
	
	
	
    // for ConnMovieAdRemainForUpdate	
	private IEnumerator ConnMovieAdRemainForUpdate()
    {
		// Cleared before any yield, like the other request flags.
		isConnUpdateAdCount = false;
		
		string url = string.Empty;

        if( url_Main == string.Empty )
        {
			url = "http://203.0.113.10:2004/google/vungle_update.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else
        {
			url = url_Main + "vungle_update.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW( url );

		yield return www;

        OKConnect();
        if( www.error == null )
        {
            string[] temp = www.text.Split( ':' );

            int remainCount = -2;
            
            bool resultparse = int.TryParse( temp[0], out remainCount );

            // Unlike ConnMovieAdRemain, only a negative reply leads to a popup; zero or more, or a
            // non-numeric reply, changes nothing here.
            if( resultparse )
            {
                if( remainCount < 0 )
                {
                    // Not More View
                    if( GameObject.Find("Camera_Mainmenu") != null )
                    {
                        // The popup is shown only when the main menu camera is present.
                        GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().ViewPopupCountForMovieAd( 0 );
                    }
                }
            }
        }
        else
        {
            // A network error here runs the general failure handler, the same as in the other
            // requests.
            yield return new WaitForSeconds(1f);
            
            ProccessingFailedConnect();
        }
    }
}
