/*
 * Sends single-game results, ranking requests, a mid-game stop and a player-score fetch to a PHP
 * server as WWW GET requests, then copies the colon-separated replies into the shared
 * gameManager.instance state. Each coroutine first clears its own isConn flag and builds its URL
 * from a fixed base or from url_Main when that is non-empty. It then waits on the request and
 * calls OKConnect before looking at the result. Failures go to ProccessingFailedConnect, except at
 * single-game end, where the result page is still built from local counters. Some coroutines chain
 * into others: game end may call ConnItemMenu and ConnCompetition, a stop calls ConnCompetition,
 * and the score fetch calls ConnConfirmLevelMission and then loads the game-select scene.
 */
using UnityEngine;

public partial class ConnectServer : MonoBehaviour
{

/// <summary>
/// Reports a finished single game and applies the reply: new level and experience, completed
/// missions, an optional level mission and updated item counts. It then shows the ResultPage_Sgl
/// prefab, unlocks combo achievements for Google users and zeroes the per-game counters.
/// </summary>
System.Collections.IEnumerator ConnSingleGameEndLv()
{
	// Cleared at entry, before the first yield, so the flag is already false while the request is
	// in flight.
	isConnEndSingleGame = false;
	string gameLevel = string.Empty;
	string sCountMatch = "0"; //연속매치용
	// Maps the local _GameLevel to the server's GameMode code, and the mapping is not in order.
	// For example, level 3 sends "5" and level 6 sends "1", while any value outside 1–8 falls back
	// to "2", the same as level 1.
	switch (gameManager.instance._GameLevel) 
	{
	case 1:
	  gameLevel = "2";
	 break;
	case 2:
	  gameLevel = "3";
	 break;
	case 3:
	  gameLevel = "5"; 
	 break;
	case 4:
	  gameLevel = "6";
	 break;
	case 5:
	  gameLevel = "4";
	 break;
	case 6:
	  gameLevel = "1";
	 break;
	case 7:
	  gameLevel = "7";
	  // Only levels 7 and 8 send a nonzero CountMatch, and it equals the fruit count that also
	  // goes out as Fruit.
	  sCountMatch = gameManager.instance._nowGameFruits.ToString();
	 break;
	case 8:
	  gameLevel = "8";
	  sCountMatch = gameManager.instance._nowGameFruits.ToString();
	 break;
	default:
	  gameLevel = "2";
	 break;
	}

	string url = string.Empty;
	// An empty url_Main selects the fixed base address. Otherwise url_Main is used as a plain
	// prefix before "singleend.php", so it must end with a slash. Both branches send the same
	// query parameters in the same order.
	if(url_Main == string.Empty){
		//리얼웹 베타테스트 주소
		url = "http://203.0.113.10:2004/developer/singleend.php?AppCenterID=" 
			+ gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
				+ "&GameMode=" + gameLevel + "&GameScore="  + gameManager.instance._nowGameScore.ToString()
				+ "&Combo=" + gameManager.instance._nowGameCombo.ToString() + "&Fruit=" + gameManager.instance._nowGameFruits.ToString()
				+ "&Serving=" + gameManager.instance._nowGameServing.ToString() + "&UseItem=" + gameManager.instance._nowGameUsedItem
				+ "&BonusScore=" + gameManager.instance._nowGameTotalBonus.ToString() + "&ServingScore=" + gameManager.instance._nowGameServingScore.ToString() 
				+ "&SpecialServing=" + gameManager.instance._nowGameServingSpecial.ToString() + "&CountMatch=" + sCountMatch
				+ "&Lang=" + gameManager.instance.m_localeCode;

	}else{
		//구글 서버
		url = url_Main + "singleend.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
				+ "&GameMode=" + gameLevel + "&GameScore="  + gameManager.instance._nowGameScore.ToString()
				+ "&Combo=" + gameManager.instance._nowGameCombo.ToString() + "&Fruit=" + gameManager.instance._nowGameFruits.ToString()
				+ "&Serving=" + gameManager.instance._nowGameServing.ToString() + "&UseItem=" + gameManager.instance._nowGameUsedItem
				+ "&BonusScore=" + gameManager.instance._nowGameTotalBonus.ToString() + "&ServingScore=" + gameManager.instance._nowGameServingScore.ToString() 
				+ "&SpecialServing=" + gameManager.instance._nowGameServingSpecial.ToString() + "&CountMatch=" + sCountMatch
				+ "&Lang=" + gameManager.instance.m_localeCode;
	}
	
	WWW www = new WWW(url);
	// The coroutine is suspended here until the request finishes, with or without an error.
	yield return www;
	// OKConnect runs before the error check, so it is called on both success and failure.
	OKConnect();
	if(www.error == null){
		//:결과 스코어(레벨):획득한경험치:완료된 업적 갯수:완료된도전과제 타이틀: 완료된 도전과제 설멍:보상종류:보상수치:완료보상레벨보상타이틀: 완료보상레벨보상내용:보상종류:보상수치
		string[] temp = www.text.Split(':');
		int templength = temp.Length;

		int statusEnd = -2;
		// TryParse sets statusEnd to 0 when it fails, so the -2 start value never survives. A
		// first field that is not an integer skips all reply parsing and falls to the outer else,
		// which only builds the result page from local values.
		bool resultparse = int.TryParse(temp[0],out statusEnd );
		
		if(resultparse == true)
		{//-1이 돌아오면 파싱실패
			if(statusEnd == -1)
			{
				ProccessingFailedConnect();
			}
			else
			{

				// The first field, already known to be an integer, becomes the new level, and the
				// second field becomes the experience. The third field is the count of completed
				// missions.
				gameManager.instance._MyLv = (System.Convert.ToInt32 (temp[0]));
				gameManager.instance._MyExp = System.Convert.ToInt32 (temp[1]);
				//목표가 있을 때(파싱한 인덱스
				int cntComplMission = System.Convert.ToInt32 (temp[2]);
				// Each completed mission takes three fields starting at index 3. For example, with
				// two missions, fields 3–8 are used and the level-mission flag sits at index 9.
				if(cntComplMission != 0)
				{
					for(int i = 0; i < cntComplMission; i++)
					{
						_InfoAchieve tempComp = new _InfoAchieve ();
						//인덱스 제목 상세설명 보상종류
						tempComp._title = temp[3 + (3 * i)];
						tempComp._descript = temp[3 + (3 * i)];
						tempComp._rewardType = temp[4 + (3 * i)];
						tempComp._cntReward = System.Convert.ToInt32(temp[5 + (3 * i)]);
						// Marks entries as ordinary completed missions. The level-mission entry
						// below is marked 1001 instead.
						tempComp._no = 1002;
						// Entries are appended to _completedMissionAfterGame, and the list is not
						// cleared in this method, so earlier entries stay until something else
						// clears them.
						gameManager.instance._completedMissionAfterGame.Add(tempComp);
					}
					
					//레벨 미션 완료 여부 가 포함된 인덱스
					int indexLM = 3 + (3 * cntComplMission);
					int resultLevelMission = 0;
				
					// An empty flag field or a zero means there is no level mission. Any other
					// integer means a level mission follows.
					if((temp[indexLM] == string.Empty)||(System.Convert.ToInt32(temp[indexLM]) == 0))
					{
						resultLevelMission = 0;
					}
					else
					{
						resultLevelMission = System.Convert.ToInt32(temp[indexLM]);
					}
				
					
					int cntUsedItem = 0;
					int indexItem = 0;
					//레벨미션이 없는 경우 - 레벨미션 여부 1칸
					if(resultLevelMission == 0)
					{
						// Remaining fields, after level, experience, mission count, the mission
						// triples and the one flag field, are halved because each item is a
						// name/count pair. For example, a 12-field reply with two missions gives
						// (12-6-3-1)/2 = 1 item, starting at index 10.
						cntUsedItem = (templength - (3 * cntComplMission) - 3 - 1) / 2;
						indexItem = indexLM + 1;
					}
					else
					{
						//레벨미션이 있을 경우 - 레벨미션 여부 1칸 + 레벨미션 상세 5칸
						_InfoAchieve tempLM = new _InfoAchieve ();
						//인덱스 제목 상세설명 보상종류
						tempLM._title = temp[indexLM + 1];
						// The four fields after the flag are title, description, reward type and
						// reward count, in that order.
						tempLM._descript = temp[indexLM + 2];
						tempLM._rewardType = temp[indexLM + 3];
						tempLM._cntReward = System.Convert.ToInt32(temp[indexLM + 4]);
						// Status 2 and number 1001 identify this entry. The same object is stored
						// as the current special mission and also added to the completed list.
						tempLM._statusComplete = 2;
						tempLM._no = 1001;
						
						gameManager.instance._nowLevelSpecialMission = tempLM;
						gameManager.instance._completedMissionAfterGame.Add(tempLM);
						
						//아이템 상세 데이터를 파싱할 갯수를 계산
						cntUsedItem = (templength - (3 * cntComplMission) - 3 - 5) / 2;
						// Items start right after the four detail fields, and the count formula
						// subtracts 5 for the flag plus those fields. For example, with one
						// mission, the flag is at 6, details are at 7–10 and items start at 11, so
						// a 13-field reply gives (13-3-3-5)/2 = 1 item.
						indexItem = indexLM + 5;
						// Nothing in this method sets this flag back to false. Once set, it
						// triggers the ConnItemMenu call after parsing.
						gameManager.instance._isCompleteSpecialMission = true;
					}

					//1칸이 아이템 사용 유무가 들어올 자리, 아이템을 사용했으면 개수만큼 파싱을 돌립니다
					int statusItem = -1;
					if(cntUsedItem != 0)
					{
						// Item pairs are read only when the first item field is not an integer. A
						// name such as "Item_1" fails TryParse and lets the loop run, while a
						// numeric field skips the whole item update.
						bool resultItem = int.TryParse(temp[indexItem], out statusItem );
			
						if(resultItem == false){
							for(int i = 0; i < cntUsedItem; i ++)
							{
								// Server item names map to _MyShopItem slots out of order; for
								// example, Item_2 goes to slot 0 and Item_4 goes to slot 12.
								// Unknown names are ignored.
								switch(temp[indexItem + (2 * i)])
								{
									case "Item_1":
										gameManager.instance._MyShopItem[1]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
									break;
									case "Item_2":
										gameManager.instance._MyShopItem[0]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
									break;
									case "Item_3":
										gameManager.instance._MyShopItem[2]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
									break;
									case "Item_4":
										gameManager.instance._MyShopItem[12]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
									break;
									case "Item_5":
										gameManager.instance._MyShopItem[3]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
									break;
									case "Item_6":
										gameManager.instance._MyShopItem[5]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
									break;
									case "Item_7":
										gameManager.instance._MyShopItem[6]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
									break;
								}
							}


							// For each of the three equipped slots that is marked equipped, the
							// count is copied from the first of the first nine shop items with the
							// same _nTypeItem. This keeps equipped counts in step with the counts
							// just updated.
							for(int i = 0; i < 3; i++)
							{
								if(gameManager.instance._MyEquipItem[i]._bEquip == true)
								{
									for(int j = 0; j < 9; j++)
									{
										if(gameManager.instance._MyEquipItem[i]._nTypeItem == gameManager.instance._MyShopItem[j]._nTypeItem)
										{
											gameManager.instance._MyEquipItem[i]._cntItem = gameManager.instance._MyShopItem[j]._cntItem;
											break;
										}
									}
								}
							}
						
						}//if(resultItem == false)
					}//if(cntUsedItem != 0)
				}//if(cntComplMission != 0)
				else
				{
					//완료된 업적이 없을때
					//:결과 스코어(레벨):획득한경험치:완료된 업적 갯수
					int indexLM = 3 + (3 * cntComplMission);
					// This branch handles a mission count of 0, so indexLM is always 3 here.
					int resultLevelMission = 0;
				
					// A reply of only three fields has no flag and counts as having no level
					// mission. In that case cntUsedItem becomes (3-0-3-1)/2, which integer
					// division truncates to 0.
					if((templength <= indexLM) || (temp[indexLM] == string.Empty))
					{
						resultLevelMission = 0;
					}
					else
					{
						resultLevelMission = System.Convert.ToInt32(temp[indexLM]);
					}

					int cntUsedItem = 0;
					int indexItem = 0;
					//레벨미션이 없는 경우 - 레벨미션 여부 1칸
					if(resultLevelMission == 0)
					{
						cntUsedItem = (templength - (3 * cntComplMission) - 3 - 1) / 2;
						indexItem = indexLM + 1;
					}
					else
					{
						//레벨미션이 있을 경우 - 레벨미션 여부 1칸 + 레벨미션 상세 5칸
						_InfoAchieve tempLM = new _InfoAchieve ();
						//인덱스 제목 상세설명 보상종류
						tempLM._title = temp[indexLM + 1];
						tempLM._descript = temp[indexLM + 2];
						tempLM._rewardType = temp[indexLM + 3];
						tempLM._cntReward = System.Convert.ToInt32(temp[indexLM + 4]);
						tempLM._statusComplete = 2;
						tempLM._no = 1001;
						
						gameManager.instance._nowLevelSpecialMission = tempLM;
						gameManager.instance._completedMissionAfterGame.Add(tempLM);
						
						//아이템 상세 데이터를 파싱할 갯수를 계산
						cntUsedItem = (templength - (3 * cntComplMission) - 3 - 5) / 2;
						indexItem = indexLM + 5;
						gameManager.instance._isCompleteSpecialMission = true;
					}


					// The && stops temp[indexItem] from being read when there are no items. In
					// that case resultItem is false, the item loop runs zero times and only the
					// equip sync runs.
					if(templength > 3)
					{
						int statusItem = -1;
						bool resultItem = (cntUsedItem != 0) && int.TryParse(temp[indexItem],out statusItem );
						if(resultItem == false){
							for(int i = 0; i < cntUsedItem; i ++)
							{
								switch(temp[indexItem + (2 * i)])
								{
									case "Item_1":
										gameManager.instance._MyShopItem[1]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
										break;
									case "Item_2":
										gameManager.instance._MyShopItem[0]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
										break;
									case "Item_3":
										gameManager.instance._MyShopItem[2]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
										break;
									case "Item_4":
										gameManager.instance._MyShopItem[12]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
										break;
									case "Item_5":
										gameManager.instance._MyShopItem[3]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
										break;
									case "Item_6":
										gameManager.instance._MyShopItem[5]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
										break;
									case "Item_7":
										gameManager.instance._MyShopItem[6]._cntItem = System.Convert.ToInt32(temp[indexItem + (2 * i) + 1]);
										break;
								}
							}

							for(int i = 0; i < 3; i++)
							{
								if(gameManager.instance._MyEquipItem[i]._bEquip == true)
								{
									for(int j = 0; j < 9; j++)
									{
										if(gameManager.instance._MyEquipItem[i]._nTypeItem == gameManager.instance._MyShopItem[j]._nTypeItem)
										{
											gameManager.instance._MyEquipItem[i]._cntItem = gameManager.instance._MyShopItem[j]._cntItem;
											break;
										}
									}
								}
							}
						
						}//if(resultItem == false)

					}//if(templength > 3) // 획득한경험치:완료된 업적 갯수:11:1 --> 업적없이 바로아이템
				}

				// The ConnItemMenu request is started before the result page or the competition
				// flow is chosen.
				if(gameManager.instance._isCompleteSpecialMission == true)
				{
					ConnItemMenu();//레벨미션 성공으로 아이템이 늘었으므로 접속 재확인
				}
				// When the game was paused to quit, the flag is consumed here and control moves to
				// ConnCompetition. No result page is built in that case.
				if(gameManager.instance._isPauseGameForQuit == true)
				{
					gameManager.instance._isPauseGameForQuit = false;
					ConnCompetition();
				}
				else
				{
					// Levels 7 and 8 pass the golden, silver and add-bonus mission values in the
					// positions where other levels pass combo score, combo stop and combo count.
					// The last argument is 0 in every call in this method.
					if((gameManager.instance._GameLevel == 7)||(gameManager.instance._GameLevel == 8))
					{
						GameObject objResult = (GameObject)Instantiate(Resources.Load ("Prefabs/ResultPage_Sgl", typeof(GameObject)));
						objResult.GetComponent<Script_Sgl_ResultPage>().SetResultSglScore(gameManager.instance._nowGameTotalBonus
			                                                       ,gameManager.instance._nowGameServingScore
			                                                       ,gameManager.instance._nowGameFruitsScore
			                                                       ,gameManager.instance._nowGamwMissionGolden
			                                                       ,gameManager.instance._nowGameExtraBonus
			                                                       ,gameManager.instance._nowGameMissionSilver
			                                                       ,gameManager.instance._nowGameMissionAddBonus
			                                                       ,0);
					}
					else
					{
						GameObject objResult = (GameObject)Instantiate(Resources.Load ("Prefabs/ResultPage_Sgl", typeof(GameObject)));
						objResult.GetComponent<Script_Sgl_ResultPage>().SetResultSglScore(gameManager.instance._nowGameTotalBonus
			                                                       ,gameManager.instance._nowGameServingScore
			                                                       ,gameManager.instance._nowGameFruitsScore
			                                                       ,gameManager.instance._nowGameComboScore
			                                                       ,gameManager.instance._nowGameExtraBonus
			                                                       ,gameManager.instance._nowGameComboStop
			                                                       ,gameManager.instance._nowGameCombo
			                                                       ,0);
					}
				}//if(gameManager.instance._isPauseGameForQuit == true
				
			}//if(statusEnd == -1) : 정상처리
		}else{
			
			// A first field that is not an integer leaves level, experience, missions and items
			// unchanged and shows the result page from local counters.
			if((gameManager.instance._GameLevel == 7)||(gameManager.instance._GameLevel == 8))
			{
				GameObject objResult = (GameObject)Instantiate(Resources.Load ("Prefabs/ResultPage_Sgl", typeof(GameObject)));
				objResult.GetComponent<Script_Sgl_ResultPage>().SetResultSglScore(gameManager.instance._nowGameTotalBonus
	                                                       ,gameManager.instance._nowGameServingScore
	                                                       ,gameManager.instance._nowGameFruitsScore
	                                                       ,gameManager.instance._nowGamwMissionGolden
	                                                       ,gameManager.instance._nowGameExtraBonus
	                                                       ,gameManager.instance._nowGameMissionSilver
	                                                       ,gameManager.instance._nowGameMissionAddBonus
	                                                       ,0);
			}
			else
			{
				GameObject objResult = (GameObject)Instantiate(Resources.Load ("Prefabs/ResultPage_Sgl", typeof(GameObject)));
				objResult.GetComponent<Script_Sgl_ResultPage>().SetResultSglScore(gameManager.instance._nowGameTotalBonus
	                                                       ,gameManager.instance._nowGameServingScore
	                                                       ,gameManager.instance._nowGameFruitsScore
	                                                       ,gameManager.instance._nowGameComboScore
	                                                       ,gameManager.instance._nowGameExtraBonus
	                                                       ,gameManager.instance._nowGameComboStop
	                                                       ,gameManager.instance._nowGameCombo
	                                                       ,0);
			}
		}

		// Runs after any parsed reply, including the -1 failure code. Only the highest combo
		// threshold reached is unlocked; for example, a combo of 90 unlocks only the 80
		// achievement, and a combo under 25 unlocks none.
		if(gameManager.instance._IDForGoogle != string.Empty)
		{
			//구글 연결일 경우 Game로컬 콤보수치가 특정 수치 이상이면 업적달성 요청
			if(gameManager.instance._nowGameCombo >= 130)
			{
				AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_COMBO_130");
			}
			else if(gameManager.instance._nowGameCombo >= 100)
			{
				AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_COMBO_100");
	        }
			else if(gameManager.instance._nowGameCombo >= 80)
			{
				AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_COMBO_80");
			}
			else if(gameManager.instance._nowGameCombo >= 65)
			{
				AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_COMBO_65");
			}
			else if(gameManager.instance._nowGameCombo >= 50)
			{
				AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_COMBO_50");
			}
			else if(gameManager.instance._nowGameCombo >= 35)
			{
				AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_COMBO_35");
			}
			else if(gameManager.instance._nowGameCombo >= 25)
			{
				AndroidManager.GetInstance().CallJavaFunc("achievementsUnlock", "ACHIEVEMENT_ID_COMBO_25");
			}

		}

		// Per-game counters are zeroed once a reply arrives, whatever it contained, so the next
		// game starts from zero. _nowGameFruitsScore, _nowGameComboScore and _nowGameComboStop are
		// not reset here.
		gameManager.instance._nowGameTotalBonus = 0;
		gameManager.instance._nowGameExtraBonus = 0;
		gameManager.instance._nowGameCombo = 0;
		gameManager.instance._nowGameFruits = 0;
		gameManager.instance._nowGameServing = 0;
		gameManager.instance._nowGameScore = 0;
		gameManager.instance._nowGameServingSpecial = 0;
		gameManager.instance._nowGamwMissionGolden = 0;
		gameManager.instance._nowGameMissionSilver = 0;
		gameManager.instance._nowGameMissionAddBonus = 0;
		gameManager.instance._nowGameServingScore = 0;
		gameManager.instance._nowGameUsedItem = string.Empty;

	}else{
		//연결 실패했을 경우 Local의 정보를 바탕으로 결과 창 작성

		if((gameManager.instance._GameLevel == 7)||(gameManager.instance._GameLevel == 8))
		{
			GameObject objResult = (GameObject)Instantiate(Resources.Load ("Prefabs/ResultPage_Sgl", typeof(GameObject)));
			objResult.GetComponent<Script_Sgl_ResultPage>().SetResultSglScore(gameManager.instance._nowGameTotalBonus
               														,gameManager.instance._nowGameServingScore
               														,gameManager.instance._nowGameFruitsScore
               														,gameManager.instance._nowGamwMissionGolden
               														,gameManager.instance._nowGameExtraBonus
               														,gameManager.instance._nowGameMissionSilver
               														,gameManager.instance._nowGameMissionAddBonus
               														,0);
		}
		else
		{
			GameObject objResult = (GameObject)Instantiate(Resources.Load ("Prefabs/ResultPage_Sgl", typeof(GameObject)));
			objResult.GetComponent<Script_Sgl_ResultPage>().SetResultSglScore(gameManager.instance._nowGameTotalBonus
               														,gameManager.instance._nowGameServingScore
               														,gameManager.instance._nowGameFruitsScore
               														,gameManager.instance._nowGameComboScore
               														,gameManager.instance._nowGameExtraBonus
               														,gameManager.instance._nowGameComboStop
               														,gameManager.instance._nowGameCombo
               														,0);
		}
		
		// The result page has already received its values as arguments above, so zeroing the
		// counters afterwards does not change what it shows.
		gameManager.instance._nowGameTotalBonus = 0;
		gameManager.instance._nowGameExtraBonus = 0;
		gameManager.instance._nowGameCombo = 0;
		gameManager.instance._nowGameFruits = 0;
		gameManager.instance._nowGameServing = 0;
		gameManager.instance._nowGameScore = 0;
		gameManager.instance._nowGameServingSpecial = 0;
		gameManager.instance._nowGamwMissionGolden = 0;
		gameManager.instance._nowGameMissionSilver = 0;
		gameManager.instance._nowGameMissionAddBonus = 0;
		gameManager.instance._nowGameServingScore = 0;
		gameManager.instance._nowGameUsedItem = string.Empty;
	}

}

/// <summary>
/// Requests the global ranking and passes the raw reply text, with mode 1, to Script_WorldRank on
/// the "Popup_Worldrank" object. GameObject.Find returns only active objects, so that popup must be
/// active when the reply arrives.
/// </summary>
System.Collections.IEnumerator ConnGlobalRankView()
{
	isConnGlobalRank = false;

	string url = string.Empty;
	// Same base-address choice as the other requests: an empty url_Main selects the fixed address.
	if(url_Main == string.Empty){
		//리얼웹 베타테스트 주소
		url = "http://203.0.113.10:2004/google/globalranking.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
			+ "&FacebookID=" + gameManager.instance._IDForFacebook+ "&Lang=" + gameManager.instance.m_localeCode;
		
	}else{
		//구글 서버
		url = url_Main + "globalranking.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
			+ "&FacebookID=" + gameManager.instance._IDForFacebook+ "&Lang=" + gameManager.instance.m_localeCode;
	}

	WWW www = new WWW(url);
	yield return www;
	OKConnect();
	
	
	if(www.error == null){
		// The reply is passed through unparsed; Script_WorldRank decides how to read it based on
		// the mode number.
		GameObject.Find("Popup_Worldrank").GetComponent<Script_WorldRank>().PopupWorldRank(www.text, 1);
	}else{
		ProccessingFailedConnect();
	}
}

/// <summary>
/// Same flow as the global ranking request, but it calls scoreranking.php and passes mode 2 to the
/// same popup.
/// </summary>
System.Collections.IEnumerator ConnScoreRankView()
{
	isConnScoreRank = false;

	string url = string.Empty;
	if(url_Main == string.Empty){
		//리얼웹 베타테스트 주소
		url = "http://203.0.113.10:2004/google/scoreranking.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
			+ "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
	}else{
		//구글 서버
		url = url_Main + "scoreranking.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
			+ "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
	}
	
	WWW www = new WWW(url);
	yield return www;
	OKConnect();
	
	
	if(www.error == null){
		GameObject.Find("Popup_Worldrank").GetComponent<Script_WorldRank>().PopupWorldRank(www.text, 2);
	}else{
		ProccessingFailedConnect();
	}
}

/// <summary>
/// Reports the items used when a single game is stopped, updates local item counts from the reply
/// and then moves on to ConnCompetition.
/// </summary>
System.Collections.IEnumerator ConnSingleStop()
{
	isConnStopSingleGame = false;
	string url = string.Empty;
	if(url_Main == string.Empty){
		//리얼웹 베타테스트 주소
		url = "http://203.0.113.10:2004/google/singlestop.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
			+ "&UseItem=" + gameManager.instance._nowGameUsedItem + "&Lang=" + gameManager.instance.m_localeCode;
	}else{
		//구글 서버
		url = url_Main + "singlestop.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
			+ "&UseItem=" + gameManager.instance._nowGameUsedItem + "&Lang=" + gameManager.instance.m_localeCode;
	}

	WWW www = new WWW(url);
	yield return www;
	OKConnect();
	
	
	if(www.error == null){
		// This reply has no header: it is only name:count pairs.
		string[] temp = www.text.Split(':');
		int templength = temp.Length;
		// Integer division drops a trailing unpaired field. For example, a 5-field reply gives 2
		// pairs.
		int cntUsedItem = templength / 2;
		
		for(int i = 0; i < cntUsedItem; i ++)
		{
			// Only Item_1 to Item_5 are recognised here, using the same slot mapping as at game
			// end. Names such as Item_6 are ignored.
			switch(temp[(2 * i)])
			{
				case "Item_1":
					gameManager.instance._MyShopItem[1]._cntItem = System.Convert.ToInt32(temp[(2 * i) + 1]);
				break;
				case "Item_2":
					gameManager.instance._MyShopItem[0]._cntItem = System.Convert.ToInt32(temp[(2 * i) + 1]);
				break;
				case "Item_3":
					gameManager.instance._MyShopItem[2]._cntItem = System.Convert.ToInt32(temp[(2 * i) + 1]);
				break;
				case "Item_4":
					gameManager.instance._MyShopItem[12]._cntItem = System.Convert.ToInt32(temp[(2 * i) + 1]);
				break;
				case "Item_5":
					gameManager.instance._MyShopItem[3]._cntItem = System.Convert.ToInt32(temp[(2 * i) + 1]);
				break;
			}
		}
		
		// Refreshes equipped-slot counts from the updated shop counts, in the same way as at game
		// end.
		for(int i = 0; i < 3; i++)
		{
			if(gameManager.instance._MyEquipItem[i]._bEquip == true)
			{
				for(int j = 0; j < 9; j++)
				{
					if(gameManager.instance._MyEquipItem[i]._nTypeItem == gameManager.instance._MyShopItem[j]._nTypeItem)
					{
						gameManager.instance._MyEquipItem[i]._cntItem = gameManager.instance._MyShopItem[j]._cntItem;
						break;
					}
				}
			}
		}
		
		// The quit flag is cleared and the competition flow starts only on success. On failure,
		// both stay as they were.
		gameManager.instance._isPauseGameForQuit = false;
		ConnCompetition();

	}else{
		ProccessingFailedConnect();
	}
}


/// <summary>
/// Fetches the player's profile and scores, fills gameManager.instance, sums the best and all-time
/// totals, submits the all-time total for Google users, then calls ConnConfirmLevelMission and
/// switches scenes.
/// </summary>
System.Collections.IEnumerator ConnUserScore()
{
	isConnUserScore = false;

	string url = string.Empty;
	if(url_Main == string.Empty){
		//리얼웹 베타테스트 주소
		url = "http://203.0.113.10:2004/google/userscore.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
			+ "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
	}else{
		//구글 서버
		url = url_Main + "userscore.php?AppCenterID=" + gameManager.instance._MyNo + "&GoogleID=" + gameManager.instance._IDForGoogle
			+ "&FacebookID=" + gameManager.instance._IDForFacebook + "&Lang=" + gameManager.instance.m_localeCode;
	}

	WWW www = new WWW(url);
	yield return www;
	OKConnect();
	
	
	if(www.error == null){
		string[] temp = www.text.Split(':');
		int ind = 0;
		// The first field is a six-character time split into three two-character parts, so
		// "093000" becomes "09:30:00". Substring throws if the field is shorter than six
		// characters.
		string resettime = temp[ind];
		// Fields 1 and 2 are skipped, and the level is read from index 3.
		ind += 3;
		gameManager.instance._resetTimeForMedal = resettime.Substring(0,2) + ":";
		gameManager.instance._resetTimeForMedal += resettime.Substring(2,2) + ":";
		gameManager.instance._resetTimeForMedal += resettime.Substring(4,2);
		
		// Every numeric field below follows the same rule: an empty field stores 0, and any other
		// text goes through Convert.ToInt32.
		if(temp[ind] == string.Empty){
			gameManager.instance._MyLv = 0;
		}else{
			gameManager.instance._MyLv = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MyExp = 0;
		}else{
			gameManager.instance._MyExp = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MyGlobalPoint = 0;
		}else{
			gameManager.instance._MyGlobalPoint = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MyWorldRank = 0;
		}else{
			gameManager.instance._MyWorldRank = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MyOldWorldRank = 0;
		}else{
			gameManager.instance._MyOldWorldRank = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MyCountWin = 0;
		}else{
			gameManager.instance._MyCountWin = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MyCountLose = 0;
		}else{
			gameManager.instance._MyCountLose = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		// From index 10, the per-level best scores arrive in slot order 5, 0, 1, 4, 2, 3, filling
		// indexes 10–15.
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglLevelScore[5] = 0;
		}else{
			gameManager.instance._MySglLevelScore[5] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglLevelScore[0] = 0;
		}else{
			gameManager.instance._MySglLevelScore[0] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglLevelScore[1] = 0;
		}else{
			gameManager.instance._MySglLevelScore[1] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglLevelScore[4] = 0;
		}else{
			gameManager.instance._MySglLevelScore[4] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglLevelScore[2] = 0;
		}else{
			gameManager.instance._MySglLevelScore[2] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglLevelScore[3] = 0;
		}else{
			gameManager.instance._MySglLevelScore[3] = System.Convert.ToInt32(temp[ind]);
		}
		// Skips indexes 16 and 17, so slots 6 and 7 come from indexes 18 and 19. The eight
		// all-time totals then come from 20–27, so the reply needs at least 28 fields.
		ind += 3;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglLevelScore[6] = 0;
		}else{
			gameManager.instance._MySglLevelScore[6] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglLevelScore[7] = 0;
		}else{
			gameManager.instance._MySglLevelScore[7] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglTotalScore[0] = 0;
		}else{
			gameManager.instance._MySglTotalScore[0] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglTotalScore[1] = 0;
		}else{
			gameManager.instance._MySglTotalScore[1] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglTotalScore[2] = 0;
		}else{
			gameManager.instance._MySglTotalScore[2] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglTotalScore[3] = 0;
		}else{
			gameManager.instance._MySglTotalScore[3] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglTotalScore[4] = 0;
		}else{
			gameManager.instance._MySglTotalScore[4] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglTotalScore[5] = 0;
		}else{
			gameManager.instance._MySglTotalScore[5] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglTotalScore[6] = 0;
		}else{
			gameManager.instance._MySglTotalScore[6] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		if(temp[ind] == string.Empty){
			gameManager.instance._MySglTotalScore[7] = 0;
		}else{
			gameManager.instance._MySglTotalScore[7] = System.Convert.ToInt32(temp[ind]);
		}
		ind ++;
		
		// The overall best score is the sum of all eight per-level bests, and the all-time figure
		// is the sum of all eight totals.
		gameManager.instance._MySglBestScore = gameManager.instance._MySglLevelScore[0] + gameManager.instance._MySglLevelScore[1]
			+ gameManager.instance._MySglLevelScore[2] + gameManager.instance._MySglLevelScore[3] + gameManager.instance._MySglLevelScore[4]
				+ gameManager.instance._MySglLevelScore[5] + gameManager.instance._MySglLevelScore[6] + gameManager.instance._MySglLevelScore[7];
		gameManager.instance._MySglBestForAllTime = gameManager.instance._MySglTotalScore[0] + gameManager.instance._MySglTotalScore[1]
			+ gameManager.instance._MySglTotalScore[2] + gameManager.instance._MySglTotalScore[3]
				+ gameManager.instance._MySglTotalScore[4] + gameManager.instance._MySglTotalScore[5]
					+ gameManager.instance._MySglTotalScore[6] + gameManager.instance._MySglTotalScore[7];
		
		if(gameManager.instance._IDForGoogle != string.Empty)
		{
			//구글 로그인일 경우에만 기간제 스코어를 리더보드 점수로 등록시킵니다
			string strSubmit = "LEADERBOARD_ID_ALL_TIME" + ":" + gameManager.instance._MySglBestForAllTime.ToString();
			// The score is sent to the Java side as one "LEADERBOARD_ID_ALL_TIME:total" string.
			AndroidManager.GetInstance().CallJavaFunc("submitScore", strSubmit);
		}
        
		// Called before the banner is hidden and before the scene change.
		ConnConfirmLevelMission();

        AndroidManager.GetInstance().CallJavaFunc("hideBanner", string.Empty); //게임 종료전 배너 숨기기
			// Loading SC_GameSelect replaces the current scene, and the coroutine ends after this
			// call.
			Application.LoadLevel("SC_GameSelect");
		
	}else{
		// On failure, waits one second before calling ProccessingFailedConnect. No profile values
		// are changed and the scene stays as it is.
		yield return new WaitForSeconds(1.0f);
		ProccessingFailedConnect();
	}
}
}
