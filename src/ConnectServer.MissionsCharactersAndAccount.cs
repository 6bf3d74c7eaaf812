/*
 * Each coroutine here clears its own request flag, builds a GET URL from the player's identifiers
 * and locale, waits on a WWW request, calls OKConnect, and then parses the colon-separated reply
 * into gameManager.instance state. The URL uses url_Main as its base when it is set, and a fixed
 * default host otherwise. The mission coroutines rebuild _MyMission from up to three record
 * groups, tagged with _statusComplete 0, 1 and 2. The match-start coroutines update the apple
 * count, store the match server URL and refresh the current character's HP before loading the
 * waiting room. Most transport errors, and replies whose first field fails to parse, end in
 * ProccessingFailedConnect.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Globalization;

public partial class ConnectServer : MonoBehaviour
{
	/// <summary>
	/// Fetches the whole mission list and opens the achievement scene. The reply is: a count N,
	/// then N records of four fields (title, description, reward type, reward count), then a count
	/// M with M completed records, then optionally a count K with K records of status 2. For
	/// example, "1:A:B:Jewel:5:0" yields one open mission and zero completed ones.
	/// </summary>
	IEnumerator ConnMenuMission ()
	{
		isConnMissionMenu = false;

		string url = string.Empty;
		// An empty url_Main falls back to the built-in host. Every coroutine below follows this
		// same pattern.
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.10:2004/google/normalmission.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&FacebookID="+gameManager.instance._IDForFacebook+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "normalmission.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&FacebookID="+gameManager.instance._IDForFacebook+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		// OKConnect runs once the request finishes, before the error check, so it runs on success
		// and on failure alike.
		OKConnect();
		
		if(www.error == null)
		{
			string[] temp = www.text.Split(':');
			int tempLength = temp.Length;

			int statusMission = -2;
			int ind = 0;

			// Split always returns at least one element, so temp[0] exists even for an empty
			// reply. A non-numeric first field goes to the failure branch.
			bool resultparse = Int32.TryParse(temp[ind], out statusMission);
			ind++;

			if ( resultparse ) {
				if ( statusMission == -1) {
					ProccessingFailedConnect();
				} else {
					// The long arithmetic keeps a huge count from overflowing. The check needs ind
					// + 4N records plus one more field for the completed count. With N=2 that is
					// 1+8+1 = 10 fields. The +1 is what makes temp[ind] safe to read after the
					// first loop.
					if ( statusMission < 0 || (long)ind + 4L*statusMission + 1 > tempLength ) {
						ProccessingFailedConnect();
						yield break;
					}
					// 먼저 클리어!
					for (int i = 0; i < gameManager.instance._MyMission.Count; i++){
						_InfoAchieve tempMission = new _InfoAchieve();
						tempMission._title = string.Empty;
						tempMission._descript = string.Empty;
						tempMission._rewardType = string.Empty;
						tempMission._cntReward = 0;
						tempMission._statusComplete = 0;
						tempMission._no = 0;
						
						gameManager.instance._MyMission[i] = tempMission;
					}
					
					// After this the list is empty, so it holds only records from this reply, and
					// numAdd numbering starts again from 0.
					gameManager.instance._MyMission.RemoveRange(0,gameManager.instance._MyMission.Count);
					gameManager.instance._MyMission.Clear();
					
					int numAdd = 0;
					
					for (int i = 0; i < statusMission; i++){
						_InfoAchieve tempMission = new _InfoAchieve();
						tempMission._title = temp[ind]; ind++;
						tempMission._descript = temp[ind]; ind++;
						tempMission._rewardType = temp[ind]; ind++;
						// An empty reward field becomes 0, because Convert.ToInt32 would throw on
						// an empty string.
						if ( temp[ind] == string.Empty ) {
							tempMission._cntReward = 0; ind++;
						} else {
							tempMission._cntReward = Convert.ToInt32(temp[ind]); ind++;
						}
						tempMission._statusComplete = 0;
						// _no is a running position across all three groups, not a per-group
						// index.
						tempMission._no = numAdd;
						gameManager.instance._MyMission.Add(tempMission);
						numAdd++;
					}

					// This field is guaranteed to exist by the +1 in the first bounds check.
					int cntCompletedMission = Convert.ToInt32(temp[ind]);
					ind++;

					// There is no +1 here because the third group is optional. Its presence is
					// tested by the length check below.
					if ( cntCompletedMission < 0 || (long)ind + 4L*cntCompletedMission > tempLength ) {
						ProccessingFailedConnect();
						yield break;
					}
					
					for (int i = 0; i < cntCompletedMission; i++){
						_InfoAchieve tempMission = new _InfoAchieve();
						tempMission._title = temp[ind]; ind++;
						tempMission._descript = temp[ind]; ind++;
						tempMission._rewardType = temp[ind]; ind++;
						if ( temp[ind] == string.Empty ) {
							tempMission._cntReward = 0; ind++;
						} else {
							tempMission._cntReward = Convert.ToInt32(temp[ind]); ind++;
						}
						tempMission._statusComplete = 1;
						tempMission._no = numAdd;
						gameManager.instance._MyMission.Add(tempMission);
						numAdd++;
					}

					// The third group is read only when fields remain after the completed records.
					// Otherwise the list ends with the completed missions.
					if ( tempLength > ind ) {
						cntCompletedMission = Convert.ToInt32(temp[ind]);
						ind++;

						if ( cntCompletedMission < 0 || (long)ind + 4L*cntCompletedMission > tempLength ) {
							ProccessingFailedConnect();
							yield break;
						}
						
						for (int i = 0; i < cntCompletedMission; i++){
							_InfoAchieve tempMission = new _InfoAchieve();
							tempMission._title = temp[ind]; ind++;
							tempMission._descript = temp[ind]; ind++;
							tempMission._rewardType = temp[ind]; ind++;
							if ( temp[ind] == string.Empty ) {
								tempMission._cntReward = 0; ind++;
							} else {
								tempMission._cntReward = Convert.ToInt32(temp[ind]); ind++;
							}
							tempMission._statusComplete = 2;
							tempMission._no = numAdd;
							gameManager.instance._MyMission.Add(tempMission);
							numAdd++;
						}
					}

					// The banner is hidden and the scene is loaded only after all groups parse.
					// Any failure above leaves the current scene in place.
					AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
					Application.LoadLevel("SC_Achievement");
				}
			} else {
				ProccessingFailedConnect();
			}
		}
		else 
		{
			// On a transport error, the code waits one second before reporting the failure.
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}	
	}
	
	/// <summary>
	/// Claims the mission named in _selectedMissionGet and reloads the list in place rather than
	/// loading a scene. Records are addressed by absolute offsets instead of a moving cursor.
	/// </summary>
	IEnumerator ConnGetMission ()
	{
		isConnMissionGet = false;

		// The title is UTF-8 encoded, then base64 encoded, then URL-escaped, because base64 output
		// can contain '+', '/' and '='.
		string titleMission = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(gameManager.instance._selectedMissionGet)));
		
		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.10:2004/google/missionget.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Title="+titleMission+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "missionget.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Title="+titleMission+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;
		
		OKConnect();
		
		if(www.error == null)
		{
			// The spinner is hidden only when the request itself succeeds.
			GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();

			string[] temp = www.text.Split(':');
			
			int tempLength = temp.Length;
			int statusMission = -2;
			bool resultparse = Int32.TryParse(temp[0], out statusMission);
			
			if ( resultparse ) {
				if ( statusMission == -1) {
					ProccessingFailedConnect();
				} else {
					// 먼저 클리어!
					for (int i = 0; i < gameManager.instance._MyMission.Count; i++){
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
					
					int numAdd = 0;
					
					// This check runs after _MyMission has been emptied, so a rejected reply
					// leaves the list empty. It needs the header, 4N record fields and the
					// completed-count field. With N=1 that is 6 fields.
					if ( statusMission < 0 || 4L*statusMission + 2 > tempLength ) {
						ProccessingFailedConnect();
						yield break;
					}

					for (int i = 0; i < statusMission; i++){
						_InfoAchieve tempMission = new _InfoAchieve();
						// Record i of the first group occupies fields 4i+1 to 4i+4. With i=0 that
						// is fields 1 to 4.
						tempMission._title = temp[4*i+1];
						tempMission._descript = temp[4*i+2];
						tempMission._rewardType = temp[4*i+3];
						// Unlike ConnMenuMission, an empty reward field here goes straight to
						// Convert.ToInt32.
						tempMission._cntReward = Convert.ToInt32(temp[4*i+4]);
						tempMission._statusComplete = 0;
						tempMission._no = numAdd;
						gameManager.instance._MyMission.Add(tempMission);
						numAdd++;
					}
					
					// This is the position of the completed count. With N=1 it is field 5.
					int nextIndex = 4*statusMission + 1;
					int nextCompletedIndex = nextIndex;
					
					// An empty count calls ProccessingFailedConnect, but execution continues to
					// the third group with nextCompletedIndex unchanged.
					if ( temp[nextIndex] == string.Empty ) {
						ProccessingFailedConnect();
					} else {
						
						int cntCompletedMission = Convert.ToInt32(temp[nextIndex]);

						if ( cntCompletedMission < 0 || (long)nextIndex + 4L*cntCompletedMission + 1 > tempLength ) {
							ProccessingFailedConnect();
							yield break;
						}
						
						for (int i = 0; i < cntCompletedMission; i++){
							_InfoAchieve tempMission = new _InfoAchieve();
							tempMission._title = temp[4*i+nextIndex+1];
							tempMission._descript = temp[4*i+nextIndex+2];
							tempMission._rewardType = temp[4*i+nextIndex+3];
							tempMission._cntReward = Convert.ToInt32(temp[4*i+nextIndex+4]);
							tempMission._statusComplete = 1;
							tempMission._no = numAdd;
							gameManager.instance._MyMission.Add(tempMission);
							numAdd++;
						}
						
						// This moves past the completed records. With N=1 and M=1 the index goes
						// from 5 to 9.
						nextCompletedIndex = nextCompletedIndex + 4*cntCompletedMission;
					}
					
					// This now points at the third group's count. In the N=1, M=1 example that is
					// field 10.
					nextCompletedIndex = nextCompletedIndex + 1;

					// Unlike ConnMenuMission, the third count is required here, and its absence
					// fails the whole reply.
					if ( nextCompletedIndex >= tempLength ) {
						ProccessingFailedConnect();
						yield break;
					}
					
					if ( temp[nextCompletedIndex] == string.Empty ) {
						ProccessingFailedConnect();
					} else {
						int cntCompletedMission = Convert.ToInt32(temp[nextCompletedIndex]);

						if ( cntCompletedMission < 0 || (long)nextCompletedIndex + 4L*cntCompletedMission + 1 > tempLength ) {
							ProccessingFailedConnect();
							yield break;
						}
						
						for (int i = 0; i < cntCompletedMission; i++){
							_InfoAchieve tempMission = new _InfoAchieve();
							tempMission._title = temp[4*i+nextCompletedIndex+1];
							tempMission._descript = temp[4*i+nextCompletedIndex+2];
							tempMission._rewardType = temp[4*i+nextCompletedIndex+3];
							tempMission._cntReward = Convert.ToInt32(temp[4*i+nextCompletedIndex+4]);
							tempMission._statusComplete = 2;
							tempMission._no = numAdd;
							gameManager.instance._MyMission.Add(tempMission);
							numAdd++;
						}
					}
					
					// The achievement screen already open is refreshed from the rebuilt list.
					GameObject.Find("Camera_Achieve").GetComponent<Script_Achievement>().RefreshListMission();
					
					gameManager.instance._nowOnPopup = false;
				}
				
				// The selected title is cleared whenever the first field parses, including the -1
				// case. It is left unchanged on a parse or transport failure.
				gameManager.instance._selectedMissionGet = string.Empty;
				
			} else {
				ProccessingFailedConnect();
			}
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}
		
	}
	
	/// <summary>
	/// Requests a 1vs1 match. The reply is: apple count (or -1), a base64 server base URL, a
	/// character type ("0" or empty means none), the HP, and the remaining HP time.
	/// </summary>
	IEnumerator ConnNetWaitForCharacter ()
	{
		isConnNetgameWait = false;

		string rewardCurrency = string.Empty;
		
		// Award type 1 maps to Jewel and 2 to Coin. Type 3 and any other value map to Apple.
		switch ( gameManager.instance._TypeAwardNetGame ) {
		case 1:
			rewardCurrency = "Jewel";
			break;
		case 2:
			rewardCurrency = "Coin";
			break;
		case 3:
			rewardCurrency = "Apple";
			break;
		default:
			rewardCurrency = "Apple";
			break;
		}

		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.10:2004/google/1vs1start.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode+"&Currency="+rewardCurrency;
		} else {
			url = url_Main + "1vs1start.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode+"&Currency="+rewardCurrency;
		}
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			string[] temp = www.text.Split(':');
			
			int lengthTemp = temp.Length;
			
			int statusNetWait = -2;
			
			bool resultparse = Int32.TryParse(temp[0], out statusNetWait);
			
			if ( resultparse ) {
				if ( statusNetWait == -1) {
					ProccessingFailedConnect();

				} else {
					
					// A single-field reply updates only the apple count, so _NetgameServerURL and
					// the character state keep their previous values.
					if ( lengthTemp > 1 ) {
						gameManager.instance._MyAppleCnt = statusNetWait;

						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge, gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowEffectEarnMoney(4);

						if ( temp[1] != string.Empty ) {
							// The decoded base URL has the 1vs1 script name appended. An empty
							// field clears the stored URL.
							gameManager.instance._NetgameServerURL = Encoding.UTF8.GetString(Convert.FromBase64String(temp[1])) + "1vs1game_android.php";
						} else {
							gameManager.instance._NetgameServerURL = string.Empty;
						}

						if ( lengthTemp > 2 ) {
							if ( temp[2] != "0" && temp[2] != string.Empty) {
								// Fields 3 and 4 must be present before they are read, so a
								// character type without HP data fails the reply.
								if ( lengthTemp < 5 ) {
									ProccessingFailedConnect();
									yield break;
								}
								gameManager.instance._MyCurrentChar._active = false;
								int nHP = Convert.ToInt32(temp[3]);
								// InvariantCulture makes "12.5" parse with a dot whatever the
								// device locale.
								float fHPtime = (float)Convert.ToDouble(temp[4], CultureInfo.InvariantCulture);
								// The character is active when the server HP differs from the
								// stored HP or a recovery timer is still running. For example,
								// stored 3 with server 3 and time 0 stays inactive, while stored 2
								// with server 3 becomes active.
								if ( gameManager.instance._MyCurrentChar._currentHP != nHP || fHPtime > 0.0f ) {
									gameManager.instance._MyCurrentChar._active = true;
								}
								gameManager.instance._MyCurrentChar._currentHP = nHP;
								gameManager.instance._MyCurrentChar._remainHPTime = fHPtime;

								// Only the first four owned characters are scanned, so
								// _MyHaveCharacter needs at least four entries. The first whose
								// type matches field 2 receives the same HP and timer.
								for (int i = 0; i < 4; i++){
									if ( gameManager.instance._MyHaveCharacter[i]._type == temp[2] ) {
										gameManager.instance._MyHaveCharacter[i]._currentHP = gameManager.instance._MyCurrentChar._currentHP;
										gameManager.instance._MyHaveCharacter[i]._remainHPTime = gameManager.instance._MyCurrentChar._remainHPTime;
										break;
									}
								}
							} else {
								gameManager.instance._MyCurrentChar._active = false;
							}
						}
					} else {
						gameManager.instance._MyAppleCnt = statusNetWait;
					}

					GC.Collect();
					
					AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);

					// This is true for 1vs1. The 1vs3 path sets it false, so the flag tells the
					// two modes apart in the shared waiting-room scene.
					gameManager.instance._TypeMulGame = true;
					
					gameManager.instance._nowOnPopup = false;
					
					Application.LoadLevel("SC_Game_Net_WaitingRoom");

				}
			} else {
				// When the first field does not parse, the ready popup is cancelled before the
				// failure is reported.
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
				ProccessingFailedConnect();
			}
			
			
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
			
			ProccessingFailedConnect();
		}	
	}

	/// <summary>
	/// Same flow and reply layout as the 1vs1 request. The differences are the 1vs3 script names,
	/// _TypeMulGame set to false, and the logged URL and reply.
	/// </summary>
	IEnumerator ConnNetWait1vs3ForCharacter ()
	{
		isConnNetgameWait1vs3 = false;
		string rewardCurrency = string.Empty;
		
		switch ( gameManager.instance._TypeAwardNetGame ) {
		case 1:
			rewardCurrency = "Jewel";
			break;
		case 2:
			rewardCurrency = "Coin";
			break;
		case 3:
			rewardCurrency = "Apple";
			break;
		default:
			rewardCurrency = "Apple";
			break;
		}
		
		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.10:2004/google/1vs3start.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode+"&Currency="+rewardCurrency;
		} else {
			url = url_Main + "1vs3start.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode+"&Currency="+rewardCurrency;
		}

		// The logged URL includes the player identifiers.
		Debug.Log("URL .. 1 vs 3 Start Wait = "+url);
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			Debug.Log("1 vs 3 Start Wait = "+www.text);
			string[] temp = www.text.Split(':');
			
			int lengthTemp = temp.Length;
			
			int statusNetWait = -2;
			
			bool resultparse = Int32.TryParse(temp[0], out statusNetWait);
			
			if ( resultparse ) {
				if ( statusNetWait == -1) {
					ProccessingFailedConnect();
					
				} else {
					
					if ( lengthTemp > 1 ) {
						gameManager.instance._MyAppleCnt = statusNetWait;
						
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge, gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowEffectEarnMoney(4);
						
						if ( temp[1] != string.Empty ) {
							// The base URL gets the 1vs3 game script appended instead of the 1vs1
							// one.
							gameManager.instance._NetgameServerURL = Encoding.UTF8.GetString(Convert.FromBase64String(temp[1])) + "1vs3game.php";
						} else {
							gameManager.instance._NetgameServerURL = string.Empty;
						}

						if ( lengthTemp > 2 ) {
							if ( temp[2] != "0" && temp[2] != string.Empty) {
								if ( lengthTemp < 5 ) {
									ProccessingFailedConnect();
									yield break;
								}
								gameManager.instance._MyCurrentChar._active = false;
								int nHP = Convert.ToInt32(temp[3]);
								float fHPtime = (float)Convert.ToDouble(temp[4], CultureInfo.InvariantCulture);
								if ( gameManager.instance._MyCurrentChar._currentHP != nHP || fHPtime > 0.0f ) {
									gameManager.instance._MyCurrentChar._active = true;
								}
								gameManager.instance._MyCurrentChar._currentHP = nHP;
								gameManager.instance._MyCurrentChar._remainHPTime = fHPtime;

								for (int i = 0; i < 4; i++){
									if ( gameManager.instance._MyHaveCharacter[i]._type == temp[2] ) {
										gameManager.instance._MyHaveCharacter[i]._currentHP = gameManager.instance._MyCurrentChar._currentHP;
										gameManager.instance._MyHaveCharacter[i]._remainHPTime = gameManager.instance._MyCurrentChar._remainHPTime;
										break;
									}
								}
							} else {
								gameManager.instance._MyCurrentChar._active = false;
							}
						}
					} else {
						gameManager.instance._MyAppleCnt = statusNetWait;
					}
					
					GC.Collect();
					
					AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty);
					
					gameManager.instance._TypeMulGame = false;
					
					gameManager.instance._nowOnPopup = false;
					
					Application.LoadLevel("SC_Game_Net_WaitingRoom");
					
				}
			} else {
				GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
				ProccessingFailedConnect();
			}
			
			
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().PopReadyCancel();
			
			ProccessingFailedConnect();
		}	
	}
	
	/// <summary>
	/// Fetches the world ranking and passes the raw reply text, unparsed, to the ranking popup with
	/// mode 1. Its fallback host differs from the mission and match requests.
	/// </summary>
	IEnumerator ConnWorldRank ()
	{
		isConnWorldRank = false;

		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.20/developer/rank.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "rank.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			
			GameObject.Find("Popup_Worldrank").GetComponent<Script_WorldRank>().PopupWorldRank(www.text,1);
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}		
	}

	/// <summary>
	/// Sends the current _RcvReady state as "1" or "0", then adopts the state the server returns.
	/// </summary>
	IEnumerator ConnAppleOnOff ()
	{
		isConnAppleOnOff = false;

		string appleonoff = "0";
		
		if ( gameManager.instance._RcvReady == true ) {
			appleonoff = "1";
		}
		
		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.20/developer/appleonoff.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&AppleOnOff="+appleonoff+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "appleonoff.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&AppleOnOff="+appleonoff+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			string temp = www.text;
			int statusOnOff = -2;

			bool resultparse = Int32.TryParse(temp, out statusOnOff);
			
			if ( resultparse ) {
				// Only 0 and 1 change the flag. Any other integer leaves _RcvReady as it was.
				if ( statusOnOff == 0 ) {
					gameManager.instance._RcvReady = false;
				} else if ( statusOnOff == 1 ) {
					gameManager.instance._RcvReady = true;
				}
			} else {
				ProccessingFailedConnect();
			}
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}
	}

	/// <summary>
	/// Toggles whether the selected character is in use. A reply field of "0" or an empty first
	/// field means not in use, and anything else means in use. Unparseable text does not trigger
	/// failure handling here.
	/// </summary>
	IEnumerator ConnEquipCharacterOnOff ()
	{
		isConnCharOnOff = false;

		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.10:2004/google/charonoff.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&CharNum="+gameManager.instance._selectedCharacterForBuy._type+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "charonoff.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&CharNum="+gameManager.instance._selectedCharacterForBuy._type+"&Lang="+gameManager.instance.m_localeCode;
		}

		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			string[] temp = www.text.Split(':');
			
			if ( temp[0] == "0" || temp[0] == string.Empty ) {
				// The selection is assigned to _MyCurrentChar in both branches; only _using
				// differs.
				gameManager.instance._MyCurrentChar = gameManager.instance._selectedCharacterForBuy;
				gameManager.instance._MyCurrentChar._using = false;

			} else {
				gameManager.instance._MyCurrentChar = gameManager.instance._selectedCharacterForBuy;
				gameManager.instance._MyCurrentChar._using = true;
			}
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}

	}

	/// <summary>
	/// Buys or upgrades the selected character. It sends the target level and the jewel and dew
	/// amounts from _selectedBuyWithJewelnDew[0] and [1].
	/// </summary>
	IEnumerator ConnBuyOrUpgradeCharacterWithDewJewel ()
	{
		isConnCharBuyUpgrade = false;

		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.10:2004/google/charbuy.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&CharNum="+gameManager.instance._selectedCharacterForBuy._type+"&Level="+gameManager.instance._selectedCharacterForBuy._level.ToString()+"&Jewel="+gameManager.instance._selectedBuyWithJewelnDew[0].ToString()+"&Dew="+gameManager.instance._selectedBuyWithJewelnDew[1].ToString()+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "charbuy.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&CharNum="+gameManager.instance._selectedCharacterForBuy._type+"&Level="+gameManager.instance._selectedCharacterForBuy._level.ToString()+"&Jewel="+gameManager.instance._selectedBuyWithJewelnDew[0].ToString()+"&Dew="+gameManager.instance._selectedBuyWithJewelnDew[1].ToString()+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			string[] temp = www.text.Split(':');
			
			int cntMoney = -1;
			// Field 2 holds the new jewel balance and field 3 a count for shop slot 10. The length
			// test ensures temp[3] exists before it is read.
			bool resultparse = temp.Length > 3 && Int32.TryParse(temp[2], out cntMoney);

			// The character type is a 1-based number in a string. Type "3" gives index 2.
			int indexChar = Convert.ToInt32(gameManager.instance._selectedCharacterForBuy._type) - 1;

			if ( resultparse ) {
				gameManager.instance._MyJewelCnt = cntMoney;
				
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge, gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);

				gameManager.instance._MyShopItem[10]._cntItem = Convert.ToInt32(temp[3]);
			}
			
			// The shop is told the purchase completed even when the balance fields did not parse.
			// ConnConfirmLevelMission follows in every non-error case.
			GameObject.Find("Camera_Shop").GetComponent<Script_Shop>().CompleteBuyOrUpgradeCharacter(indexChar, gameManager.instance._selectedCharacterForBuy._level);

			ConnConfirmLevelMission();
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}
	}

	/// <summary>
	/// Uses the HP item in _selectedEquipItem on the selected character. A valid reply has exactly
	/// five fields: item id, remaining count, an unread field, the new HP, and the remaining HP
	/// time.
	/// </summary>
	IEnumerator ConnCharacterHPItemUse ()
	{
		isConnCharUseHPItem = false;

		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.10:2004/google/itemuse.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&CharNum="+gameManager.instance._selectedCharacterForBuy._type+"&ItemID="+gameManager.instance._selectedEquipItem+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "itemuse.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&CharNum="+gameManager.instance._selectedCharacterForBuy._type+"&ItemID="+gameManager.instance._selectedEquipItem+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			string[] temp = www.text.Split(':');
			if ( temp.Length == 5) {

				int typeUse = 0;
				switch (temp[0]) {
				// Item_9 updates shop slot 8 and reports use type 1. Item_10 updates slot 9 with
				// type 2. Any other id leaves counts unchanged and reports type 0.
				case "Item_9":
					typeUse = 1;
					gameManager.instance._MyShopItem[8]._cntItem = Convert.ToInt32(temp[1]);
					break;
				case "Item_10":
					typeUse = 2;
					gameManager.instance._MyShopItem[9]._cntItem = Convert.ToInt32(temp[1]);
					break;
				default:
					break;
				}

				gameManager.instance._MyCurrentChar._currentHP = Convert.ToInt32(temp[3]);
				gameManager.instance._MyCurrentChar._remainHPTime = (float)Convert.ToDouble(temp[4], CultureInfo.InvariantCulture);

				GameObject.Find("Popup_UseHP").GetComponent<Script_PopupUseHP>().OffPopUseHPItem();

                GameObject.Find("Camera_GameSel").GetComponent<Script_GameSelect>().SetUseHPItem(typeUse);
			} else {
				ProccessingFailedConnect();
			}

			// Both selections are cleared after any completed request, including a reply with the
			// wrong field count.
			gameManager.instance._selectedCharacterForBuy._type = string.Empty;
			gameManager.instance._selectedEquipItem = string.Empty;
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}
	}

	/// <summary>
	/// Re-reads the current character's state. A reply of "0" marks it unused, and exactly three
	/// fields set the HP and HP timer. Any other shape is ignored without a failure.
	/// </summary>
	IEnumerator ConnConfirmCharacter ()
	{
		isConnCharConfirm = false;

		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.20/developer/charconfirm.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "charconfirm.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			string[] temp = www.text.Split(':');
			
			int tempLength = temp.Length;

			if ( temp[0] == "0" ) {
				gameManager.instance._MyCurrentChar._using = false;
			} else if ( tempLength == 3 ) {
				gameManager.instance._MyCurrentChar._currentHP = Convert.ToInt32(temp[1]);
				gameManager.instance._MyCurrentChar._remainHPTime = (float)Convert.ToDouble(temp[2], CultureInfo.InvariantCulture);
			}
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Sends unregisterFactor as the exit reason. The reply must be an integer, but its value is
	/// not used.
	/// </summary>
	IEnumerator ConnUnregisterGame ()
	{
		isConnUnregister = false;

		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.20/developer/exit.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Exit="+unregisterFactor+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "exit.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Exit="+unregisterFactor+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		if(www.error == null)
		{
			string temp = www.text;

			int statusUnreg = -2;
			
			bool resultparse = Int32.TryParse(temp, out statusUnreg);
			
			if ( !resultparse ) {
				ProccessingFailedConnect();
			}
		}
		else 
		{
			yield return new WaitForSeconds(1.0f);
			ProccessingFailedConnect();
		}		
	}

	/// <summary>
	/// Sends _MyUserID as the nickname, encoded as UTF-8, then base64, then URL-escaped, the same
	/// way as the mission title. The reply is ignored.
	/// </summary>
	IEnumerator ConnChangeNick ()
	{
		isConnChangeNick = false;

		string nick = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(gameManager.instance._MyUserID)));
		
		string url = string.Empty;
		if ( url_Main == string.Empty ) {
			url = "http://203.0.113.10:2004/google/nickname.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&NickName="+nick+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main + "nickname.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&NickName="+nick+"&Lang="+gameManager.instance.m_localeCode;
		}
		
		WWW www = new WWW(url);
		yield return www;

		OKConnect();
		
		// Unlike the other requests, a transport error here only waits one second and reports
		// nothing.
		if(www.error != null)
		{
			yield return new WaitForSeconds(1.0f);
		}
	}
}
