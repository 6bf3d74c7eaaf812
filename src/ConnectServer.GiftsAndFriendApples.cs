/*
 * Coroutines that send a player's gift and friend-apple requests as GET URLs and apply the
 * colon-separated replies to the shared gameManager.instance state and on-screen counters. Each
 * request gets its base address from url_Main, or from a fixed host when url_Main is empty. It
 * adds the player and friend identifiers that the caller stored on gameManager.instance
 * beforehand, waits on a WWW download and then calls OKConnect. Replies are split on ':' and read
 * by position. Balances in a reply are stored as absolute totals, and the one-shot selection or
 * target fields are cleared after a handled reply. A network error leads to
 * ProccessingFailedConnect, in most methods after a one-second wait.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

public partial class ConnectServer : MonoBehaviour
{
	/// <summary>
	/// Downloads the gift box and rebuilds _recieveGift from it. The reply is a leading count
	/// followed by three fields per gift (sender, item type, amount), so "2:s1:Jewel:5:s2:Coin:100"
	/// yields two entries.
	/// </summary>
	IEnumerator ConnMenuGift()
	{
		isConnGiftMenu = false;
		string url = string.Empty;
		// When url_Main is set, the script name is appended straight after it, so url_Main has to
		// end with the path separator.
		if(url_Main == string.Empty){
			url = "http://203.0.113.10:2004/google/giftbox.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + 
				gameManager.instance._IDForGoogle + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else{
			url = url_Main + "giftbox.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + 
				gameManager.instance._IDForGoogle + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		// Suspends the coroutine until the download finishes, whether it succeeds or fails.
		yield return www;
		
		// OKConnect runs before the error check, so it is called on both the success path and the
		// failure path.
		OKConnect();
		
		if (www.error == null) 
		{
		
			// Each existing entry is first overwritten with a blank gift and the list is then
			// replaced, so the list is always empty before the reply is parsed.
			int cntGift = gameManager.instance._recieveGift.Count;
			for(int i = 0; i < cntGift; i++){
				_InfoGift tempGift = new _InfoGift();
				tempGift._cntItem = 0;
				tempGift._strItemType = string.Empty;
				tempGift._strSender = string.Empty;
				
				gameManager.instance._recieveGift[i] = tempGift;
			}
			
			gameManager.instance._recieveGift.RemoveRange(0, cntGift);
			gameManager.instance._recieveGift.Clear();
			gameManager.instance._recieveGift = new System.Collections.Generic.List<_InfoGift>();
			
			// Fields are read strictly by position with ind. If the leading count is larger than
			// the number of gift triples, the indexing runs past the array.
			string[] temp = www.text.Split(':');
			int ind = 0;
			
			int cntBox = Convert.ToInt32(temp[ind]);
			ind++;
			
			for(int i = 0; i < cntBox; i++){
				_InfoGift tempGift = new _InfoGift();
				tempGift._strSender = temp[ind];
				ind++;
				tempGift._strItemType = temp[ind];
				ind++;
				tempGift._cntItem = Convert.ToInt32(temp[ind]);
				ind++;
				
				gameManager.instance._recieveGift.Add(tempGift);
			}
			
			// On the return-from-ad path the scene stays as it is: badge flag 1 is raised only if
			// gifts arrived, the main menu badge is redrawn if that camera exists, and the flag is
			// reset so the next call takes the scene-loading branch.
			if(gameManager.instance._isBackForViewAd){
				if(gameManager.instance._recieveGift.Count > 0){
					gameManager.instance._IsNewAchieve[1] = true;
					if(GameObject.Find("Camera_Mainmenu") != null){
						GameObject.Find("Camera_Mainmenu").GetComponent<Script_MainMenu>().RefleshNewBadge();
					}
				}
				if(GameObject.Find("Spinner") != null){
					GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				}
				gameManager.instance._isBackForViewAd = false;
				
			}
			else{
				if(GameObject.Find("Spinner") != null){
					GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				}
				// On the normal path the banner is hidden and the gifts scene is loaded.
				AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
				Application.LoadLevel("SC_Gifts");
			}
			
		}
		else{
			// A network error waits one second before the shared failure handler runs.
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}
	}

	/// <summary>
	/// Claims the selected gift, or every gift when the selected item type is "All". It reads the
	/// _recieveGiftSelected* fields that the caller set, and on a handled reply it resets them to
	/// empty, 0 and -1.
	/// </summary>
	IEnumerator ConnRecieveGift()
	{
		isConnGiftRecieve = false;
		string url = string.Empty;
		
		string encryptWho = string.Empty;
		// Three sender values are sent unchanged. Any other sender is passed through
		// SetStringForNick before it goes into the FromFriend parameter.
		if(gameManager.instance._recieveGiftSelectedFromWho != "1004" && gameManager.instance._recieveGiftSelectedFromWho != "2000" 
			&& gameManager.instance._recieveGiftSelectedFromWho != "2001"){
			encryptWho = gameManager.instance.SetStringForNick(gameManager.instance._recieveGiftSelectedFromWho, "YOUR_NICK_KEY");
		}
		else{
			encryptWho = gameManager.instance._recieveGiftSelectedFromWho;
		}
		
		if(url_Main == string.Empty){
			url = "http://203.0.113.10:2004/google/giftget.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + 
				gameManager.instance._IDForGoogle + "&FromFriend=" + encryptWho + "&GiftKind=" + gameManager.instance._recieveGiftSelectedItemType +  
                "&GiftNum=" + gameManager.instance._recieveGiftSelectedItemCount.ToString() + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else{
			url = url_Main + "giftget.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + 
				gameManager.instance._IDForGoogle + "&FromFriend=" + encryptWho + "&GiftKind=" + gameManager.instance._recieveGiftSelectedItemType +  
                "&GiftNum=" + gameManager.instance._recieveGiftSelectedItemCount.ToString() + "&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		OKConnect();
		
		if (www.error == null) 
		{
			// The reply is a list of kind/new-total pairs. A reply with a single field only resets
			// the selection and leaves _recieveGift untouched.
			string[] temp = www.text.Split(':');
			
			int templength = temp.Length;
			GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
			
			if(templength == 1){
				gameManager.instance._recieveGiftSelectedFromWho = string.Empty;
				gameManager.instance._recieveGiftSelectedItemType = string.Empty;
				gameManager.instance._recieveGiftSelectedItemCount = 0;
				gameManager.instance._recieveGiftSelectedIndex = -1;
			}	
			else{
				// Integer division pairs the fields up. "Jewel:30:Coin:500" has 4 fields and gives
				// 2 pairs, and an odd trailing field is ignored.
				int cntlength = templength / 2; 
			
			
				for(int i = 0; i < cntlength; i++){
					// Each known kind overwrites its balance with the value the server sent,
					// redraws every counter, and plays the reward effect with codes 1 to 4. The
					// kinds "Item_1" and "Item_2" and any unknown kind change nothing.
					switch(temp[2 * i]){
					case "Ticket":
						gameManager.instance._MyDayTicketCnt = Convert.ToInt32(temp[2 * i + 1]);
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge,
							gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
						
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKEarnReward(1);
						break;
					case "Jewel":
						gameManager.instance._MyJewelCnt = Convert.ToInt32(temp[2 * i + 1]);
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge,
							gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
						
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKEarnReward(2);
						break;
					case "Coin":
						gameManager.instance._MyGoldCnt = Convert.ToInt32(temp[2 * i + 1]);
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge,
							gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
						
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKEarnReward(3);
						break;
					case "Apple":
						gameManager.instance._MyAppleCnt = Convert.ToInt32(temp[2 * i + 1]);
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge,
							gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
						
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKEarnReward(4);
						break;
					case "Item_1":
						break;
					case "Item_2":
						break;
					}				
				}
				
				// "All" empties the whole list. Otherwise only the entry at
				// _recieveGiftSelectedIndex is removed, so that index must still point at the
				// claimed gift in the list that ConnMenuGift built.
				if(gameManager.instance._recieveGiftSelectedItemType == "All")
				{
					int cntremove = gameManager.instance._recieveGift.Count;
					gameManager.instance._recieveGift.RemoveRange(0, cntremove);
					gameManager.instance._recieveGift.Clear();
					gameManager.instance._recieveGift = new System.Collections.Generic.List<_InfoGift>();
				}
				else{
					gameManager.instance._recieveGift.RemoveAt(gameManager.instance._recieveGiftSelectedIndex);
				}
				
				// Clears badge flag 1 once no gifts remain, which reverses the flag ConnMenuGift
				// raises.
				if(gameManager.instance._recieveGift.Count == 0){
					gameManager.instance._IsNewAchieve[1] = false;
				}
				
				gameManager.instance._recieveGiftSelectedFromWho = string.Empty;
				gameManager.instance._recieveGiftSelectedItemType = string.Empty;
				gameManager.instance._recieveGiftSelectedItemCount = 0;
				gameManager.instance._recieveGiftSelectedIndex = -1;
			}
			
		}
		else{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Collects an apple from the friend in _sendAppleToWho. The first reply field is either the
	/// player's new apple total or a negative status.
	/// </summary>
	IEnumerator ConnGetAppleToFriend(){
	
		isConnGetAppleFromFriend = false;
		string url = string.Empty;
		
		if(url_Main == string.Empty){
			url = "http://203.0.113.10:2004/google/friendappleget.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + 
				gameManager.instance._IDForGoogle + "&FriendID=" + gameManager.instance._sendAppleToWho + 
					"&GoogleOrFacebook=" + gameManager.instance._sendOrRecieveForGoogleOrFacebook +  
							"&Lang=" + gameManager.instance.m_localeCode;
		}
		else{
			url = url_Main + "friendappleget.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + 
				gameManager.instance._IDForGoogle + "&FriendID=" + gameManager.instance._sendAppleToWho + 
					"&GoogleOrFacebook=" + gameManager.instance._sendOrRecieveForGoogleOrFacebook +  
							"&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		OKConnect();
		
		if (www.error == null) 
		{
			
			string[] temp = www.text.Split(':');
			int statusGet = -2;
			
			// If the first field does not parse, nothing is changed, not even the target fields,
			// and only the spinner is hidden.
			bool resultparse = int.TryParse(temp[0], out statusGet);
			if(resultparse){
				// A status of zero or more is the new absolute apple total, so "15" sets
				// _MyAppleCnt to 15, after which effect 3 is shown if the counter object exists.
				if(statusGet >= 0){
					gameManager.instance._MyAppleCnt = statusGet;
					if(GameObject.Find("AppleJewelNum") != null){
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge,
							gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
						
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowEffectEarnMoney(3);
					}
					// The first friend with a matching ID is copied, its _recieveApple flag is
					// flipped rather than set, and the copy is written back into the list.
					_InfoFriend tempFriend = new _InfoFriend();
					for(int i = 0; i < gameManager.instance._friendsApp.Count; i++){
						if(gameManager.instance._sendAppleToWho == gameManager.instance._friendsApp[i]._friendID){
							tempFriend = gameManager.instance._friendsApp[i];
							tempFriend._recieveApple = !gameManager.instance._friendsApp[i]._recieveApple;
							gameManager.instance._friendsApp[i] = tempFriend;
							break;
						}
					}
					
					gameManager.instance._sendAppleToWho = string.Empty;
					gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
					
				}
				else{
					// A negative status clears the target fields and runs the failure handler. The
					// spinner is still hidden below.
					gameManager.instance._sendAppleToWho = string.Empty;
					gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
					ProccessingFailedConnect();
				}
				
			}
			
			GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
		}
		else{
			// A network error here calls the failure handler at once, without the one-second wait
			// used elsewhere.
			ProccessingFailedConnect();
		}
	
	}
	
	/// <summary>
	/// Sends an apple to the friend in _sendAppleToWho. Statuses 1, 0, 2 and -1 are handled
	/// identically: the matching friend's _sendApple flag is flipped and the target fields are
	/// cleared.
	/// </summary>
	IEnumerator ConnSendAppleToFriend()
	{
		isConnSendAppleToFriend = false;
		string url = string.Empty;
		
		if(url_Main == string.Empty){
			url = "http://203.0.113.10:2004/google/friendapplesend.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + 
				gameManager.instance._IDForGoogle + "&FriendID=" + gameManager.instance._sendAppleToWho + 
					"&GoogleOrFacebook=" + gameManager.instance._sendOrRecieveForGoogleOrFacebook +  
							"&Lang=" + gameManager.instance.m_localeCode;
		}
		else{
			url = url_Main + "friendapplesend.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + 
				gameManager.instance._IDForGoogle + "&FriendID=" + gameManager.instance._sendAppleToWho +  
					"&GoogleOrFacebook=" + gameManager.instance._sendOrRecieveForGoogleOrFacebook +  
							"&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		OKConnect();
		
		if (www.error == null) 
		{
			
			string[] temp = www.text.Split(':');
			int statusSend = -2;
			
			// Any other parsed status changes nothing and leaves the target fields set. An
			// unparsable reply clears them and runs the failure handler.
			bool resultparse = int.TryParse(temp[0], out statusSend);
			if(resultparse){
				if(statusSend == 1){
					_InfoFriend tempFriend = new _InfoFriend();
					for(int i = 0; i < gameManager.instance._friendsApp.Count; i++){
						if(gameManager.instance._sendAppleToWho == gameManager.instance._friendsApp[i]._friendID){
							tempFriend = gameManager.instance._friendsApp[i];
							tempFriend._sendApple = !gameManager.instance._friendsApp[i]._sendApple;
							gameManager.instance._friendsApp[i] = tempFriend;
							break;
						}
					}
					
					gameManager.instance._sendAppleToWho = string.Empty;
					gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
					
				}
				else if(statusSend == 0){
					_InfoFriend tempFriend = new _InfoFriend();
					for(int i = 0; i < gameManager.instance._friendsApp.Count; i++){
						if(gameManager.instance._sendAppleToWho == gameManager.instance._friendsApp[i]._friendID){
							tempFriend = gameManager.instance._friendsApp[i];
							tempFriend._sendApple = !gameManager.instance._friendsApp[i]._sendApple;
							gameManager.instance._friendsApp[i] = tempFriend;
							break;
						}
					}
					
					gameManager.instance._sendAppleToWho = string.Empty;
					gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
				}
				else if(statusSend == 2){
					_InfoFriend tempFriend = new _InfoFriend();
					for(int i = 0; i < gameManager.instance._friendsApp.Count; i++){
						if(gameManager.instance._sendAppleToWho == gameManager.instance._friendsApp[i]._friendID){
							tempFriend = gameManager.instance._friendsApp[i];
							tempFriend._sendApple = !gameManager.instance._friendsApp[i]._sendApple;
							gameManager.instance._friendsApp[i] = tempFriend;
							break;
						}
					}
					
					gameManager.instance._sendAppleToWho = string.Empty;
					gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
				}
				else if(statusSend == -1){
					_InfoFriend tempFriend = new _InfoFriend();
					for(int i = 0; i < gameManager.instance._friendsApp.Count; i++){
						if(gameManager.instance._sendAppleToWho == gameManager.instance._friendsApp[i]._friendID){
							tempFriend = gameManager.instance._friendsApp[i];
							tempFriend._sendApple = !gameManager.instance._friendsApp[i]._sendApple;
							gameManager.instance._friendsApp[i] = tempFriend;
							break;
						}
					}
					
					gameManager.instance._sendAppleToWho = string.Empty;
					gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
				}
			}
			else{
				gameManager.instance._sendAppleToWho = string.Empty;
				gameManager.instance._sendOrRecieveForGoogleOrFacebook = string.Empty;
				ProccessingFailedConnect();
			}
			
			GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
		}
		else{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Starts a single-player game. The reply is "appleTotal:characterType:HP:HPtime", and -1 in
	/// the first field means the start was refused.
	/// </summary>
	IEnumerator ConnSingleGameStartForChar()
	{
		// GameStart Set
		
		isConnStartSingleGame = false;
		string url = string.Empty;
		
		if(url_Main == string.Empty){
			url = "http://203.0.113.10:2004/google/singlestart.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" +
				gameManager.instance._IDForGoogle + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
		}
		else{
			url = url_Main + "singlestart.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" +
				gameManager.instance._IDForGoogle + "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		
		yield return www;
		
		OKConnect();
		
		if (www.error == null) 
		{	
			string[] temp = www.text.Split(':');
			
			int tempLength = temp.Length;
			int statusSingle = -2;
			bool resultparse = int.TryParse(temp[0], out statusSingle);
			
			if(resultparse){
				
				// Any parsed value other than -1, negatives included, becomes the new apple total,
				// and effect 4 is shown.
				if(statusSingle != -1){
					
					gameManager.instance._MyAppleCnt = statusSingle;
					GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge,
						gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
					
					GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowEffectEarnMoney(4);
					
					// The character fields are read only when more than one field arrived. A
					// character type of "0" just marks the current character inactive.
					if(tempLength > 1){
						if(temp[1] != "0"){
							// The character starts inactive and becomes active only if the HP
							// changed or time remains. With a stored HP of 3, "12:t:3:0" leaves it
							// inactive, while "12:t:2:0" or "12:t:3:5.5" activates it.
							gameManager.instance._MyCurrentChar._active = false;
							
							// Set HP
							int nHP = 0;
							// An empty HP field keeps nHP at 0 instead of failing the conversion.
							if(temp[2] != string.Empty){
								nHP = Convert.ToInt32(temp[2]);
							}
							
							// Set 24time
							float fHPtime = 0.0f;
							if(temp[3] != string.Empty){
								// InvariantCulture makes "5.5" parse with a dot on every device
								// locale.
								fHPtime = (float)(Convert.ToDouble(temp[3], CultureInfo.InvariantCulture));
							}
							
							if(gameManager.instance._MyCurrentChar._currentHP != nHP || fHPtime > 0.0f){
								gameManager.instance._MyCurrentChar._active = true;
							}
							
							gameManager.instance._MyCurrentChar._currentHP = nHP;
							gameManager.instance._MyCurrentChar._remainHPTime = fHPtime;
							
							// Scans the fixed 8 character slots and copies the new HP and timer
							// into the first slot whose _type equals the reply's character type.
							for(int i = 0; i < 8; i++){
								if(gameManager.instance._MyHaveCharacter[i]._type == temp[1]){
									gameManager.instance._MyHaveCharacter[i]._currentHP = gameManager.instance._MyCurrentChar._currentHP;
									gameManager.instance._MyHaveCharacter[i]._remainHPTime = gameManager.instance._MyCurrentChar._remainHPTime;
									break;
								}
							}
						}
						else{
							gameManager.instance._MyCurrentChar._active = false;
						}
					}
						
						gameManager.instance._IsMulGameMode = false;
						
						// Game levels 1, 3 and 8 load SC_Play_Single, and every other level loads
						// SC_Play_Single24. Both branches hide the banner first.
						if(gameManager.instance._GameLevel == 1 || gameManager.instance._GameLevel == 3 || gameManager.instance._GameLevel == 8){
							AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
							Application.LoadLevel("SC_Play_Single");
						}
						else{
							AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
							Application.LoadLevel("SC_Play_Single24");
						}
				}
				else{
					// All three failure paths wait one second, close the ready popup on the game
					// select screen, and then run the failure handler.
					yield return new WaitForSeconds(1.0f);
					GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
					ProccessingFailedConnect();
				}
			}
			else{
				yield return new WaitForSeconds(1.0f);
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
				ProccessingFailedConnect();
			}
		}
		else{
			yield return new WaitForSeconds(1.0f);
			GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
			ProccessingFailedConnect();
		}
	}
}
