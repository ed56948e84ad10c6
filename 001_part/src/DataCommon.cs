/*
 * Declares shared enumerations for asset kinds, avatar parts, colors and animations, shop slots,
 * bike buttons, boss attacks, application states, activation conditions, equipment slots,
 * character properties, effect IDs and challenge types.
 */
using UnityEngine;

public enum eAssetType
{
	/// <summary>
	/// Starts at 0, so NUM equals the number of asset kinds, which is 12.
	/// </summary>
	SKINNEDMESH = 0,
	MESH,
	MATERIAL,
	TEXTURE,
	SKELETON,
	ANIMATION,
	ACCESSORY,
	PARTICLE,
	MUSIC,
	SOUND,
	TEXT,
	BIKE,
	NUM,
}

public enum eAvatarColorType
{
	SKIN = 0,
	HAIR,
	NUM,
}

public enum eAvatarAnimation
{
	idle = 0,	
	ride,	
	LeftB,	
	LeftA,	
	MiddleA,	
	RightB,
	RightA,
	MiddleB,
	Winner,			
	Loser,
	RIDE_RIGHT,	
	RIDE_LEFT,
	ATTACK,
	HELLO_RIGHT,
	HELLO_LEFT,
	DressUp_G,
	DressUp_B,
	Change_Hair,
	Change_Face,
	Rank_1,
	Rank_2,
	Rank_3,
	NUM,
}

public enum eAvatarPart 
{
	HAIR = 0,
	FACE,
	UBODY,
	LBODY,
	A_BACK,
	A_HAND,
	A_HEAD,
	
	NUM,
}

public enum eClothShopType 
{
	/// <summary>
	/// Starts at 1, so NUM is 8 even though there are seven slots.
	/// </summary>
	HEAD = 1,
	UBODY,		
	LBODY,		
	FACE_ACC,	
	BACK_ACC,		
	HAND_ACC,		
	SUITE,		
	
	NUM,
}

public enum eBikeButton
{
	STEM = 0,
	WHEEL,
	L_BREAK,
	R_BREAK,
	BAR,
	L_LEFT,
	L_UP,
	L_DOWN,
	L_RIGHT,
	R_LEFT,
	R_UP,
	R_DOWN,
	R_RIGHT,
	
	NUM,
}

public enum eBossAttackType
{
	BITE,
	CLAW,
}

public enum eApplicationState
{
	START = 0,
	ACTIVATED,
	LOADING,
	BREAK_LOADING,
	IN_GAME,
	DEACTIVATED
}

public enum eActiveConditionType
{
	START = 0,
	PASS_CHECK,
	EAT,
	NO_HP,
	CLICK,
}

public enum eEquipPosiEnum
{
	SKILL = 0,
	EQUIP
}

public enum eCharProp
{
	/// <summary>
	/// Explicit values stop at 12, and ServerDist and the members after it continue from 13 upward.
	/// </summary>
	GoldProp = 1,
	HPProp = 2,
	IndexProp = 3,
	StarProp = 4,
	MaxHPProp = 5,
	MaxSpeedProp = 6,
	SpeedProp = 7,
	AccProp = 8,
	CharRateProp = 9,
	HurtRateProp = 10,
	ThinFlagProp = 11,
	GameGoldProp = 12,
	ServerDist,
	InviteNum,
	OffInviteNum,
	GameTime,
	KCalToday,
	MATCH_SEC,
	Score,
}

public enum eEftID
{
	/// <summary>
	/// Values are explicit and not contiguous; NUM is set to 74, one past the highest listed ID.
	/// </summary>
	BAD_GOD = 6,
	GOOD_GOD = 7,
	GOLD_GOD = 8,
	NO_HP = 22,
	NO_HP_END = 72,
	BLACK_HEART = 23,
	BLACK_HEART_END = 73,
	NUM = 74,
}

public enum eAchieveType
{
	NONE = 0,	// 沒有任何挑戰
	EASY = 1,	// 讓某項體能的數值，到達某提標
	EASY_INVITE = 2,	// 選取好友,讓某項體能的數值，到達某提標
	PROP = 3,	//  使用某種道具完成 某體能 target 
	SPEED_ONLY = 4, 	// 速度型 (煙灰生存)
	PACMAN = 5,	//( 小精靈 )
	BOSS = 6,	//( 血拼 )
	SINGLE_GOLD = 7,	// 搜集指定顆數的金幣	金幣雨
	NUM,
}
