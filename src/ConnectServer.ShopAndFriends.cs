/*
 * Coroutines of the partial ConnectServer class that run the shop and friend exchanges with the
 * game server over HTTP. Each one first clears its own isConn… flag, then builds a URL from
 * url_Main, or from a fixed fallback host when url_Main is empty. It waits on a WWW request, calls
 * OKConnect, splits the reply on ':' and reads the first field as a status or a count. Results go
 * into the shared gameManager.instance singleton and are pushed to scene objects looked up by
 * name, such as Spinner and AppleJewelNum. Most network errors wait one second and call
 * ProccessingFailedConnect; the jewel purchase instead asks the Android side to requery its
 * inventory.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class ConnectServer : MonoBehaviour {

	/// <summary>
	/// Asks the server for the apple regeneration state; the reply is "status:value", and how the
	/// value is read depends on the status.
	/// </summary>
	IEnumerator ConnAppleGen() {
		isConnGenApple = false;
		string url = "";
		// url_Main is joined directly to the script name, so it must carry its own trailing slash
		// for the request path to be valid.
		if(url_Main == "") {
			url = "http://203.0.113.10:2004/google/applegen.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main+"applegen.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		}
		WWW	www = new WWW(url);
		yield return www;
		// OKConnect runs before the error check, so it is called whether or not the request
		// succeeded.
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int		statusGen = -2;
			// TryParse overwrites the -2 start value either way; on failure the whole reply is
			// handed to ProccessingFailedConnect further down.
			bool	resultparse = int.TryParse(temp[0], out statusGen);
			if( resultparse ){
				// Status -1 restarts a 420 timer with receiving off. Status 0 puts the remaining
				// time from field 1 into the timer with receiving on.
				if(statusGen == -1) {
					gameManager.instance._AppleRemainTime = 420;
					gameManager.instance._bRecieveAppleRemain = false;
				} else if(statusGen == 0) {
					gameManager.instance._AppleRemainTime = Convert.ToInt32(temp[1]);
					gameManager.instance._bRecieveAppleRemain = true;
				} else {
					// For any other status, field 1 is the apple count, and an empty field counts
					// as zero.
					if(temp[1] == "") {
						gameManager.instance._MyAppleCnt = 0;
					} else {
						gameManager.instance._MyAppleCnt = Convert.ToInt32(temp[1]);
					}
					// Above five apples the timer is left as is and receiving stops. Example:
					// reply "1:3" gives count 3, timer 420 and receiving on, while "1:6" only
					// turns receiving off.
					if(gameManager.instance._MyAppleCnt > 5) {
						gameManager.instance._bRecieveAppleRemain = false;
					} else {
						gameManager.instance._AppleRemainTime = 420;
						gameManager.instance._bRecieveAppleRemain = true;
					}
					// GameObject.Find returns null when no active object has that name, so scenes
					// without the currency display just skip the refresh.
					if(GameObject.Find("AppleJewelNum") != null) {
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt,gameManager.instance._MyDayTicketGauge,gameManager.instance._MyJewelCnt,gameManager.instance._MyGoldCnt,gameManager.instance._MyAppleCnt);
						GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowEffectEarnMoney(3);
					}
				}
				// Only parsed replies reach this point, and they use the no-popup variant of
				// hiding the spinner.
				if(GameObject.Find("Spinner") != null)
					GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinnerForNoPopup();
			} else {
				// An unreadable status skips the one-second wait used for network errors.
				ProccessingFailedConnect();
			}
		} else {
			yield return new WaitForSeconds(1f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Buys in-game currency of the selected type and count; a successful reply carries the new
	/// totals "ticket:gauge:jewel:coin:apple".
	/// </summary>
	IEnumerator ConnMoneyBuy() {
		isConnBuyMoney = false;
		string url = "";
		if(url_Main == "") {
			url = "http://203.0.113.10:2004/google/moneybuying.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Currency="+gameManager.instance._selectedBuyMoneyType+"&CurrencyNum="+gameManager.instance._selectedBuyMoneyCount.ToString()+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main+"moneybuying.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Currency="+gameManager.instance._selectedBuyMoneyType+"&CurrencyNum="+gameManager.instance._selectedBuyMoneyCount.ToString()+"&Lang="+gameManager.instance.m_localeCode;
		}
		WWW	www = new WWW(url);
		yield return www;
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int		nticket = 0;
			// Empty fields become 0; any other text goes through Convert.ToInt32, which throws
			// FormatException if it is not a number.
			if(temp[0] != "") {
				nticket = Convert.ToInt32(temp[0]);
			}
			// A first field of -1 marks a refused purchase and is handled as a failed connection.
			if(nticket != -1) {
				int		nticketgauge = 0;
				if(temp[1] != "") {
					nticketgauge = Convert.ToInt32(temp[1]);
				}
				int		njewel = 0;
				if(temp[2] != "") {
					njewel = Convert.ToInt32(temp[2]);
				}
				int		ncoin = 0;
				if(temp[3] != "") {
					ncoin = Convert.ToInt32(temp[3]);
				}
				int		napple = 0;
				if(temp[4] != "") {
					napple = Convert.ToInt32(temp[4]);
				}
				// The bought amount is the new total minus the cached one, so it has to be worked
				// out before the cache is overwritten below. Example: type "Jewel", cached 40,
				// reply jewel 100 gives buyMoney 60 and typeMoney 0.
				int		buyMoney = -1;
				int		typeMoney = -1;
				switch(gameManager.instance._selectedBuyMoneyType) {
				case "Jewel":
					buyMoney = njewel - gameManager.instance._MyJewelCnt;
					typeMoney = 0;
					break;
				case "Coin":
					buyMoney = ncoin - gameManager.instance._MyGoldCnt;
					typeMoney = 1;
					break;
				case "Apple":
					buyMoney = napple - gameManager.instance._MyAppleCnt;
					typeMoney = 2;
					break;
				}
				gameManager.instance._MyDayTicketCnt = nticket;
				gameManager.instance._MyDayTicketGauge = nticketgauge;
				gameManager.instance._MyJewelCnt = njewel;
				gameManager.instance._MyGoldCnt = ncoin;
				gameManager.instance._MyAppleCnt = napple;
				// These lookups have no null check, so Spinner and AppleJewelNum must exist in the
				// current scene when a purchase reply arrives.
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(nticket,nticketgauge,njewel,ncoin,napple);
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKBuyConfirm();
				// The purchase message shows only when the type matched one of the three names and
				// the amount is not negative; an unmatched type leaves both values at -1.
				if(typeMoney > -1 && buyMoney > -1)
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowMsgBuyMoney(typeMoney, buyMoney);
			} else {
				ProccessingFailedConnect();
			}
		} else {
			yield return new WaitForSeconds(1f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Posts Android in-app purchase data (product id, transaction id, signature, receipt) to the
	/// server, then tells the Java side to consume the purchase or to requery the inventory,
	/// depending on the reply.
	/// </summary>
	IEnumerator ConnJewelBuy() {
		isConnBuyJewel = false;
		string url = "";
		if(url_Main == "") {
			url = "http://203.0.113.10:2004/google/jewelbuyingandroid.php";
		} else {
			url = url_Main+"jewelbuyingandroid.php";
		}
		// Attaching a WWWForm makes WWW send a POST, which keeps the signature and receipt out of
		// the URL.
		WWWForm		wwwForm = new WWWForm();
		wwwForm.AddField("AppCenterID", gameManager.instance._MyNo);
		wwwForm.AddField("GoogleID", gameManager.instance._IDForGoogle);
		wwwForm.AddField("pid", gameManager.instance._iAPAndroidPid);
		wwwForm.AddField("tid", gameManager.instance._iAPAndroidTid);
		wwwForm.AddField("signature", gameManager.instance._iAPAndroidSignature);
		wwwForm.AddField("receiptdata", gameManager.instance._iAPAndroidReceiptdata);
		wwwForm.AddField("Lang", gameManager.instance.m_localeCode);
		
		WWW	www = new WWW(url, wwwForm);
		yield return www;
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int statusBuy = -2;
			bool	resultparse = int.TryParse(temp[0], out statusBuy);
			// The signature is handed to the Java side on every reply that arrived, before the
			// status is looked at.
			AndroidManager.GetInstance().CallJavaFunc("setSignature", gameManager.instance._iAPAndroidSignature);
			if(resultparse) {
				// A status of 0 or more is the new jewel total, and -4 also leads to a consume but
				// leaves the balance alone. Other negative statuses and unreadable replies go to
				// requestQueryInventory and are not consumed here.
				if(statusBuy >= 0 || statusBuy == -4) {
					// With scene status 0 none of the UI lookups below run, so only the selection
					// reset and the consume request happen.
					if(gameManager.instance.GetStatusScene() != 0) {							//앱이 실행 중일때만 진행하고 끄증인 상태라면 그냥 Consume만 한다.
						if(statusBuy >= 0) {
							// Example: cached jewels 10, status 110 gives buyJewel 100, shown
							// through ShowMsgBuyMoney with type 0, the same jewel code used in
							// ConnMoneyBuy.
							int		buyJewel = statusBuy - gameManager.instance._MyJewelCnt;
							gameManager.instance._MyJewelCnt = statusBuy;
							GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge, statusBuy, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
							GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKBuyConfirm();
							GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowMsgBuyMoney(0, buyJewel);
						}
						GameObject.Find("Spinner").GetComponent<Script_Spinner>().ProcessingSpinner(false);
						GameObject.Find ("AppleJewelNum").GetComponent<Script_CountAppleJewel>().StatusPurchasedJewel(false);
					}
					// The selected purchase is cleared on every path out of this coroutine, so the
					// next purchase starts empty.
					gameManager.instance._selectedBuyMoneyType = "";
					gameManager.instance._selectedBuyMoneyCount = 0;
					// The consume request comes after the balance and UI are updated, using the
					// same receipt data that was posted.
					AndroidManager.GetInstance().CallJavaFunc("requestConsumeAsync", gameManager.instance._iAPAndroidReceiptdata);
				} else if(statusBuy <= -1) {
					//구매로직 처리에 실패한 값일 경우
					gameManager.instance._selectedBuyMoneyType = "";
					gameManager.instance._selectedBuyMoneyCount = 0;
					AndroidManager.GetInstance().CallJavaFunc("requestQueryInventory", gameManager.instance._iAPAndroidReceiptdata);
				}
			} else {
				//에러인경우
				gameManager.instance._selectedBuyMoneyType = "";
				gameManager.instance._selectedBuyMoneyCount = 0;
				AndroidManager.GetInstance().CallJavaFunc("requestQueryInventory", gameManager.instance._iAPAndroidReceiptdata);
			}
		} else {
			// A network error here does not call ProccessingFailedConnect; after the wait it
			// clears the selection and requeries the inventory.
			yield return new WaitForSeconds(1f);
			gameManager.instance._selectedBuyMoneyType = "";
			gameManager.instance._selectedBuyMoneyCount = 0;
			AndroidManager.GetInstance().CallJavaFunc("requestQueryInventory", gameManager.instance._iAPAndroidReceiptdata);
		}
	}
	
	/// <summary>
	/// Sends the player's Google and Facebook friend IDs to the server, rebuilds the lists of
	/// friends who play and of Android Facebook friends who do not, and then loads the
	/// SC_FriendsForApp scene.
	/// </summary>
	IEnumerator ConnMenuFriendBox() {
		isConnFriendBox = false;
		string	friendG = "";
		// Every ID is followed by ':', so two friends give "a:b:" and an empty list gives an empty
		// parameter; the FriendNum values tell the server how many to expect.
		for(int i=0; i<gameManager.instance._friendsGoogle.Count; i++) {
			friendG += gameManager.instance._friendsGoogle[i]._friendID+":";
		}
		string	friendF = "";
		for(int i=0; i<gameManager.instance._friendsFacebook.Count; i++) {
			friendF += gameManager.instance._friendsFacebook[i]._friendID+":";
		}
		string url = "";
		if(url_Main == "") {
			url = "http://203.0.113.10:2004/google/common/friendbox.php?AppCenterID="+gameManager.instance._MyNo+
					"&GoogleID="+gameManager.instance._IDForGoogle+
					"&FacebookID="+gameManager.instance._IDForFacebook+
					"&FriendNum="+gameManager.instance._friendsGoogle.Count.ToString()+
					"&FriendID="+friendG+
					"&FriendNumFacebook="+gameManager.instance._friendsFacebook.Count.ToString()+
					"&FriendIDFacebook="+friendF+
					"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main+"friendbox.php?AppCenterID="+gameManager.instance._MyNo+
					"&GoogleID="+gameManager.instance._IDForGoogle+
					"&FacebookID="+gameManager.instance._IDForFacebook+
					"&FriendNum="+gameManager.instance._friendsGoogle.Count.ToString()+
					"&FriendID="+friendG+
					"&FriendNumFacebook="+gameManager.instance._friendsFacebook.Count.ToString()+
					"&FriendIDFacebook="+friendF+
					"&Lang="+gameManager.instance.m_localeCode;
		}
		WWW	www = new WWW(url);
		yield return www;
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int		statusFriend = -2;
			bool	resultparse = int.TryParse(temp[0], out statusFriend);
			
			if( resultparse ){
				//친구 리스트를 초기화 한다.
				int cntremove = gameManager.instance._friendsApp.Count;
				for(int i=0; i<cntremove; i++) {
					_InfoFriend	tempFriend = new _InfoFriend();
					tempFriend._bFriend = false;
					tempFriend._friendID = "";
					tempFriend._nameFriend = "";
					tempFriend._urlProfile = "";
					tempFriend._txProfile = null;
					tempFriend._statusLoadTxOK = 0;
					tempFriend._sendApple = false;
					tempFriend._sendInvite = false;
					gameManager.instance._friendsApp[i] = tempFriend;
				}
				gameManager.instance._friendsApp.RemoveRange(0, cntremove);
				gameManager.instance._friendsApp.Clear();
				gameManager.instance._friendsApp = new List<_InfoFriend>();
				// The first field is the number of friends who play, and each of them takes four
				// fields. Example: "2:idA:1:0:Google:idB:0:1:Facebook" gives idA with _sendApple
				// false, nothing to receive and the Google flag (false), and idB with _sendApple
				// true, an incoming apple and the flag true.
				for(int i=0; i<statusFriend; i++) {
					_InfoFriend	tempFriend = new _InfoFriend();
					tempFriend._friendID = temp[(4*i)+1];
					
					if(temp[(4*i)+2] == "1") {	//보내는 것이 가능할때
						tempFriend._sendApple = false;
					} else {					//오늘 발렌타인을 보냈을 때
						tempFriend._sendApple = true;
					}
					
					if(temp[(4*i)+3] == "1") {	//받는 발렌타인이 있을 때
						tempFriend._recieveApple = true;
					} else {					//받는 발렌타인이 없을 때
						tempFriend._recieveApple = false;
					}
					
					// Only the exact text "Google" gives false; any other value, including an
					// empty one, is treated as Facebook.
					if(temp[(4*i)+4] == "Google") {
						tempFriend._forGoogleorFacebook = false;
					} else {
						tempFriend._forGoogleorFacebook = true;
					}
					
					// Name and profile URL come from the matching local friend entry. The Facebook
					// loop runs second, so an ID found in both lists ends up with the Facebook
					// values.
					for(int j=0; j<gameManager.instance._friendsGoogle.Count; j++) {
						if(tempFriend._friendID == gameManager.instance._friendsGoogle[j]._friendID) {
							tempFriend._nameFriend = gameManager.instance._friendsGoogle[j]._nameFriend;
							tempFriend._urlProfile = gameManager.instance._friendsGoogle[j]._urlProfile;
							break;
						}
					}
					for(int j=0; j<gameManager.instance._friendsFacebook.Count; j++) {
						if(tempFriend._friendID == gameManager.instance._friendsFacebook[j]._friendID) {
							tempFriend._nameFriend = gameManager.instance._friendsFacebook[j]._nameFriend;
							tempFriend._urlProfile = gameManager.instance._friendsFacebook[j]._urlProfile;
							break;
						}
					}
					
					tempFriend._statusLoadTxOK = 0;
					tempFriend._bFriend = true;
					gameManager.instance._friendsApp.Add(tempFriend);
				}
				
				cntremove = gameManager.instance._friendsFacebookForNotApp.Count;
				for(int i=0; i<cntremove; i++) {
					_InfoFriend	tempFriend = new _InfoFriend();
					tempFriend._bFriend = false;
					tempFriend._friendID = "";
					tempFriend._nameFriend = "";
					tempFriend._urlProfile = "";
					tempFriend._txProfile = null;
					tempFriend._statusLoadTxOK = 0;
					tempFriend._sendApple = false;
					tempFriend._sendInvite = false;
					gameManager.instance._friendsFacebookForNotApp[i] = tempFriend;
				}
				gameManager.instance._friendsFacebookForNotApp.RemoveRange(0, cntremove);
				gameManager.instance._friendsFacebookForNotApp.Clear();
				gameManager.instance._friendsFacebookForNotApp = new List<_InfoFriend>();
				
				//페이스북에서 설치하지 않은 친구 목록을 추가한다.
				for(int i=0; i<gameManager.instance._friendsFacebook.Count; i++) {
					bool	isNotFriend = true;
					for(int j=0; j<gameManager.instance._friendsApp.Count; j++) {
						if(gameManager.instance._friendsFacebook[i]._friendID == gameManager.instance._friendsApp[j]._friendID) {
							isNotFriend = false;
							break;
						}
					}
					if(isNotFriend == true) {
						if(gameManager.instance._friendsFacebook[i]._os == "Android") {
							_InfoFriend tempFriend = new _InfoFriend();
							tempFriend = gameManager.instance._friendsFacebook[i];
							gameManager.instance._friendsFacebookForNotApp.Add(tempFriend);
						}
					}
				}
				// The banner is hidden before the scene load starts, the spinner is hidden right
				// after it starts, and the coroutine then waits until the load finishes.
				AndroidManager.GetInstance().CallJavaFunc("hideBanner", "");
				AsyncOperation	statusload = Application.LoadLevelAsync("SC_FriendsForApp");
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				yield return statusload;
			} else {
				// Unlike ConnAppleGen, an unreadable status here also waits a second before
				// failing.
				yield return new WaitForSeconds(1f);
				ProccessingFailedConnect();
			}
		} else {
			yield return new WaitForSeconds(1f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Fetches the invite count and three invite-reward flags, then loads the SC_Friends scene.
	/// </summary>
	IEnumerator ConnMenuFriend() {
		isConnFriendMenu = false;
		string url = "";
		if(url_Main == "") {
			url = "http://203.0.113.20/developer/friends.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main+"friends.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		}
		WWW	www = new WWW(url);
		yield return www;
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int		templenth = temp.Length;
			int		statusFriend = -2;
			bool	resultparse = int.TryParse(temp[0], out statusFriend);
			if( resultparse ){
				if(statusFriend == -1) {
					//에러 처리
					ProccessingFailedConnect();
				} else {
					// With more than five fields, fields 4, 8 and 12 (every fourth one) are read
					// as the three reward flags, where "1" means true.
					if(templenth > 5) {
						if(temp[4] == "1") {
							gameManager.instance._statusRewardInvite[0] = true;
						} else {
							gameManager.instance._statusRewardInvite[0] = false;
						}
						if(temp[8] == "1") {
							gameManager.instance._statusRewardInvite[1] = true;
						} else {
							gameManager.instance._statusRewardInvite[1] = false;
						}
						if(temp[12] == "1") {
							gameManager.instance._statusRewardInvite[2] = true;
						} else {
							gameManager.instance._statusRewardInvite[2] = false;
						}
					}
		
					// The first field is the number of friends invited so far.
					gameManager.instance._cntInviteFriends = statusFriend;
					AsyncOperation	statusload = Application.LoadLevelAsync("SC_Friends");
					yield return statusload;
					// _nowOnPopup is cleared only after the scene load has completed.
					gameManager.instance._nowOnPopup = false;
				}
			} else {
				//에러처리
				ProccessingFailedConnect();
			}
		} else {
			yield return new WaitForSeconds(1f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Fetches the selected friend's battle profile and shows it in the PopUserInfo popup. The
	/// friend ID goes through SetStringForNick with the named key before it is sent.
	/// </summary>
	IEnumerator ConnInfoFriend() {
		isConnFriendInfo = false;
		string encryptFriend = gameManager.instance.SetStringForNick(gameManager.instance._FriendIDSelectedInvite, "NICK_HASH_KEY");
		string url = "";
		if(url_Main == "") {
			url = "http://203.0.113.20/developer/friendinfo.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&FriendID="+encryptFriend+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main+"friendinfo.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&FriendID="+encryptFriend+"&Lang="+gameManager.instance.m_localeCode;
		}
		WWW	www = new WWW(url);
		yield return www;
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int		statusFriend = -2;
			bool	resultparse = int.TryParse(temp[0], out statusFriend);
			if( resultparse ){
				if(statusFriend == -1) {
					//에러 처리
					ProccessingFailedConnect();
				} else {
					// -2 can only come from the server here, because TryParse replaces the start
					// value; no popup is shown for it.
					if(statusFriend == -2) {
						//배틀 안함.
					} else {
						// Fields 1 to 3 are passed as nlv, ngp and nrk, field 4 is schar and field
						// 5 is lvchar; "0" in field 4 is turned into an empty character name.
						int		nlv = Convert.ToInt32(temp[1]);
						int		ngp = Convert.ToInt32(temp[2]);
						int		nrk = Convert.ToInt32(temp[3]);
						string	schar = temp[4];
						int		lvchar = Convert.ToInt32(temp[5]);
						if(schar == "0") {
							schar = "";
						}
						//배틀 했음.
						GameObject.Find("PopUserInfo").GetComponent<Script_PopUserInfo>().PopUpFriendInfoForChar(gameManager.instance._FriendIDSelectedInvite,nlv,ngp,nrk,schar,lvchar);
					}
				}
			} else {
				// A first field that is not a number takes the same path as a record: fields 1 to
				// 5 are read and the popup is shown.
				int		nlv = Convert.ToInt32(temp[1]);
				int		ngp = Convert.ToInt32(temp[2]);
				int		nrk = Convert.ToInt32(temp[3]);
				string	schar = temp[4];
				int		lvchar = Convert.ToInt32(temp[5]);
				if(schar == "0") {
					schar = "";
				}
				//배틀 했음.
				GameObject.Find("PopUserInfo").GetComponent<Script_PopUserInfo>().PopUpFriendInfoForChar(gameManager.instance._FriendIDSelectedInvite,nlv,ngp,nrk,schar,lvchar);
			}
		} else {
			yield return new WaitForSeconds(1f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Loads up to seven notices into _noticeTok and raises _isTodayNotice when at least one is
	/// present. Errors and unreadable replies change nothing and show no failure.
	/// </summary>
	IEnumerator ConnNoticeView() {
		isConnNotice = false;
		string url = "";
		if(url_Main == "") {
			url = "http://203.0.113.20/developer/notice.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main+"notice.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&Lang="+gameManager.instance.m_localeCode;
		}
		WWW	www = new WWW(url);
		yield return www;
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int		cntPopNotice = -2;
			bool	resultparse = int.TryParse(temp[0], out cntPopNotice);
			if( resultparse ){
				int ind = 0;

				// Old notices are blanked and the list is replaced before the new ones are read.
				if(gameManager.instance._noticeTok.Count > 0) {
					int cntNote = gameManager.instance._noticeTok.Count;
					for(int i=0; i<cntNote; i++) {
						_InfoNotice tempNotice = new _InfoNotice();
						tempNotice._nType = 0;
						tempNotice._strContents = "";
						tempNotice._txNotice = null;
						tempNotice._urlNotice = "";
						gameManager.instance._noticeTok[i] = tempNotice;
					}
					gameManager.instance._noticeTok.RemoveRange(0, cntNote);
					gameManager.instance._noticeTok.Clear();
					gameManager.instance._noticeTok = new List<_InfoNotice>();
				}
				
				// With offset 2, notice i reads fields 4i+3 to 4i+5. Example: i=0 reads fields 3,
				// 4 and 5, and i=1 reads 7, 8 and 9. The loop reaches field 29, so the reply needs
				// at least 30 fields.
				ind = 2;
				
				for (int i=0; i<7; i++) {
					_InfoNotice tempNotice = new _InfoNotice();
					// A type field that is empty or "0" marks an unused slot, and the slot is
					// skipped.
					if(temp[ind + 4 * i + 1] == "" || temp[ind + 4 * i + 1] == "0")
						continue;
					
					tempNotice._nType = Convert.ToInt32(temp[ind + 4 * i + 1]);
					tempNotice._strTitle = temp[ind + 4 * i + 2];
					// The third field is Base64 of UTF-8 text; for type 3 it holds the notice URL,
					// and for other types the notice body.
					if(tempNotice._nType == 3) {
						tempNotice._urlNotice = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(temp[ind + 4 * i + 3]));
					} else {
						tempNotice._strContents = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(temp[ind + 4 * i + 3]));
					}
					gameManager.instance._noticeTok.Add(tempNotice);
					
					//오늘 진행할 공지사항이 있다고 알려줌.
					gameManager.instance._isTodayNotice = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Claims the reward for the number of invited friends in _cntCompFriendNum. A numeric reply is
	/// only a status, while a "Type:total" reply updates one balance.
	/// </summary>
	IEnumerator ConnRewardFriend() {
		isConnFriendReward = false;
		string url = "";
		if(url_Main == "") {
			url = "http://203.0.113.20/developer/friendscomp.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&CompFriendNum="+gameManager.instance._cntCompFriendNum.ToString()+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main+"friendscomp.php?AppCenterID="+gameManager.instance._MyNo+"&GoogleID="+gameManager.instance._IDForGoogle+"&CompFriendNum="+gameManager.instance._cntCompFriendNum.ToString()+"&Lang="+gameManager.instance.m_localeCode;
		}
		WWW	www = new WWW(url);
		yield return www;
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int		statusFriend = -2;
			bool	resultparse = int.TryParse(temp[0], out statusFriend);
			if( resultparse ){
				// With a numeric reply the spinner is hidden and only -1 is treated as a failure.
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				if(statusFriend == -1) {
					//에러 처리
					ProccessingFailedConnect();
				}
			} else {
				// The location code passed to OKEarnReward is Ticket 1, Jewel 2, Coin 3 or Apple
				// 4, and stays 0 for an unknown type. Example: "Coin:1500" sets the gold total to
				// 1500, an absolute total and not an amount to add, with location 3.
				int		location = 0;
				switch(temp[0]) {
				case "Jewel":
					gameManager.instance._MyJewelCnt = Convert.ToInt32(temp[1]);
					location = 2;
					break;
				case "Coin":
					gameManager.instance._MyGoldCnt = Convert.ToInt32(temp[1]);
					location = 3;
					break;
				case "Ticket":
					gameManager.instance._MyDayTicketCnt = Convert.ToInt32(temp[1]);
					location = 1;
					break;
				case "Apple":
					gameManager.instance._MyAppleCnt = Convert.ToInt32(temp[1]);
					location = 4;
					break;
				}
				GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().ShowNowAmont(gameManager.instance._MyDayTicketCnt, gameManager.instance._MyDayTicketGauge, gameManager.instance._MyJewelCnt, gameManager.instance._MyGoldCnt, gameManager.instance._MyAppleCnt);
				GameObject.Find("AppleJewelNum").GetComponent<Script_CountAppleJewel>().OKEarnReward(location);
			}
		} else {
			yield return new WaitForSeconds(1f);
			ProccessingFailedConnect();
		}
	}
	
	/// <summary>
	/// Sends an invite to the friend chosen in _FriendIDSelectedInvite, with the same
	/// SetStringForNick step used in ConnInfoFriend.
	/// </summary>
	IEnumerator ConnFriendInvite() {
		isConnInviteFriend = false;
		string url = "";
		string	encryptHash = gameManager.instance.SetStringForNick(gameManager.instance._FriendIDSelectedInvite, "NICK_HASH_KEY");
		if(url_Main == "") {
			url = "http://203.0.113.10:2004/google/invite.php?AppCenterID="+gameManager.instance._MyNo+"&GooglrID="+gameManager.instance._IDForGoogle+"&HashID="+encryptHash+"&Lang="+gameManager.instance.m_localeCode;
		} else {
			url = url_Main+"invite.php?AppCenterID="+gameManager.instance._MyNo+"&GooglrID="+gameManager.instance._IDForGoogle+"&HashID="+encryptHash+"&Lang="+gameManager.instance.m_localeCode;
		}
		WWW	www = new WWW(url);
		yield return www;
		OKConnect();
		if(www.error == null) {
			string[] temp = www.text.Split(':');
			int		statusInvite = -2;
			bool	resultparse = int.TryParse(temp[0], out statusInvite);
			if( resultparse ){
				// -31 and -30 both open popup (6,9), and -1 does nothing. Any other number,
				// including other negative values, is stored as the new invite count and refreshes
				// the reward status on the friends screen.
				switch(statusInvite) {
				case -31:	//protection period
					GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage(6,9);
					break;
				case -30:	//max invited
					GameObject.Find("PopUpWindow").GetComponent<Script_PopupWindow>().PopUpMessage(6,9);
					break;
				case -1:	//invited already
					break;
				default:
					gameManager.instance._cntInviteFriends = statusInvite;
					GameObject.Find("Camera_Friend").GetComponent<Script_Friends>().InitRewardStatus(true);
					break;
				}
				// The selection is cleared only after a numeric reply; an unreadable reply keeps
				// it.
				gameManager.instance._FriendIDSelectedInvite = "";
			} else {
				//에러처리
				ProccessingFailedConnect();
			}
			// The spinner is hidden after any reply that arrived, parsed or not, but not after a
			// network error.
			GameObject.Find("Spinner").GetComponent<Script_Spinner>().HideSpinner();
		} else {
			yield return new WaitForSeconds(1f);
			ProccessingFailedConnect();
		}
	}
}
