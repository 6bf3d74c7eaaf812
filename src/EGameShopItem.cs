// Index of gameManager._MyShopItem for each item ID.
public enum EGameShopItem
{
	TELESCOPE = 0,		// Item_2
	GOLD_TREE = 1,		// Item_1
	GOLD_TREE2 = 2,		// Item_3
	ANIMAL_GROWTH = 3,	// Item_5
	BUDDY_SARANG = 4,	// MyBuddy
	TOUGH_MIXER = 5,	// Item_6
	TOUGH_MIXER2 = 6,	// Item_7
	BUDDY_HOUSE = 7,	// Item_8
	BUDDY2_HOUSE = 8,	// Item_9
	BUDDY3_HOUSE = 9,	// Item_10
	DRINK = 10,			// Dew
	SILVER_TREE3 = 12,	// Item_4
}
