using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// This is a mutable struct. Reading one out of a list or array gives a copy, so edits must be
/// written back to take effect.
/// </summary>
public struct _InfoCharacter		//0522 ball info for save
{
	public	string	_type;
	public	bool	_have;
	public	bool	_using;
	public	int		_level;
	public	float	_expPercent;
	
	public	int		_currentHP;		//0523 setting & return function each data edit
	public	int		_fullHP;		//0523 setting & return function each data edit
	public	float	_remainHPTime;	//0820 add for revoer HP

	//0902 temp unknown char
	public	Vector2	_uvChar;		//0829 for change tex after posess char
	
	public  bool _active;

	//0425 box remake
	public	int		_combotime;     // How long Combo is going to last
	public	int		_combobonus;    // Original Combo points for ball
	public	int		_burntime;      // How long Ball is going to stay after burning
	public	int		_bombcount;     // How many Bombers will spawn
	public	int		_exp;           // Exp to be discharge

}

/// <summary>
/// Array fields are null in a default instance. Copying this struct shares the same arrays rather
/// than duplicating them.
/// </summary>
public struct _InfoEachChar			//0522 ball info for load
{
	public	string	_type;
	public	string	_explain;
	public	int		_level;

	//0612
	public	int[]	_combotime;     // How long Combo is going to last
	public	int[]	_combobonus;    // Original Combo points for ball
	public	int[]	_burntime;      // How long Ball is going to stay after burning
	public	int[]	_bombcount;     // How many Bombers will spawn
	public	int[]	_exp;           // Exp to be discharge
	public	int[]	_hp;			//0523 max hp = real hp at first

	public	string[]	_caption;

	public	Vector2[]	_uv;			//0523 each tex of box on tex atlas

	public	bool	_have;			//0428 input by DCC
	public	bool	_using;			//0428 input by DCC
}

/// <summary>
/// _txNotice is a reference, so copies of a notice share one texture object.
/// </summary>
public struct _InfoNotice		//0611 notice info
{
	public	int		_nType;
	public	string	_strTitle;
	public	string	_strContents;
	public	Texture	_txNotice;
	public	string	_urlNotice;//0919 add
}

public struct _InfoHello		//0626 Hello info
{
	public	int		_No;
	public	string	_strPath;
	public	int		_status;
	public	Texture	_txSrc;
}
//	0516 _uShopItemInfo
public struct _InfoItem
{
	public	string	_IDItem;
	public	int		_nTypeMoney;
	public	int		_nPrice;
	public	int		_cntItem;
	public	int		_nTypeItem;
	public	bool	_bEquip;
}


//0712 spended item
public struct _UsedItem
{
	public	string	_itemID;
	public	int		_cntUsed;
}

	//0421 gift info
public struct _InfoGift
{
	public	string	_strSender;
	public	string	_strItemType;
	public	int		_cntItem;
}

//0421 add
public struct _InfoEarnLucky
{
	public	string	_earnType;
	public	int		_cntEarn;
	public	string	_msgEarn;
}

//0423 add
public struct _InfoMoney
{
	public string	_typeMoney;

	//0710 iap add
	public string	_iAPCode;
	public bool		_isSale;
	
	public int		_cntMoney;
	public float	_costMoney;
	public float	_costMoneyForSale;
	public string	_typeDescp1;
}

//0821 achieve
public struct _InfoAchieve
{
	public string	_title;
	public string	_descript;
	public string	_rewardType;
	public int		_cntReward;
	public int		_statusComplete;
	
	//0920 new
	public int		_no;
	public int		_cntBallForPass;
}

public struct _InfoDayCheck
{
	public int		_nTypeItem;
	public int		_nCountItem;
	public bool		_isCheckDay;
}

/// <summary>
/// Strings and _txProfile are references that start null in a default instance. Copying the struct
/// shares them.
/// </summary>
public struct _InfoFriend 
{
	public	string	_friendID;
	public	string	_nameFriend;
	public	int		_scoreSgl;
	public	bool	_bFriend;
	public	bool	_sendInvite;
	public	int		_RankNow;

	//0918 add
	public	bool	_recieveApple;
	public	bool	_sendApple;
	public	int		_sendAppleStat;

	public	int		_statusHelp;
	public	bool	_blockMsgHelp;

	public	string	_urlProfile;
	public	Texture	_txProfile;
	public	int		_statusLoadTxOK;

	public bool _forGoogleorFacebook;	//false : google, true : facebook

	public string _os;
}

/// <summary>
/// Both lists are null in a default helpPage and must be created before anything is added.
/// </summary>
public struct helpPage
{
	public	string	_Title;
	public	List<string>	_subTitle;
	public	List<string>	_Descript;
	
}

//temp
internal struct ListAcieve
{
	public	int 	_No;
	public	int		_Series;
	public	string	_title;
	public	string	_contents;
	public	string	_typeMoney;
	public	int		_cntReward;
	public	int		_typeReward;
	public	int		_statusCompl;
}

//0731 upgrade element
internal struct UpElement
{
	public  int     _level;
	public  string  _title;
	public	string	_titleLvMission;//0903 add 
	public  Vector2 _uv;
}

//0830 listRank
internal struct _InfoMember
{
	public	string	_nameFriend;
	public	int		_grobalPoint;
	public	int		_haveAvatar;
	public	int		_haveHello;
	
	public	int		_nWin;
	public	bool	_isIn;

	
}
