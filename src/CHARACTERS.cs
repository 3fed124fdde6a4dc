/// <summary>
/// Values are kept in data and prefs: 1..10 are the men, and numbers above 11 are never a man.
/// </summary>
public enum CHARACTERS
{
	HEROINE = 0,
	WOOBIN = 1,
	HAEJIN = 2,
	DOWON = 3,
	TAEHEE = 4,
	PARANG = 5,
	HAYAN = 11,
	MOM = 12,
	FRIEND = 13,
	NPC_1 = 21,
	NPC_2,
	NPC_3,
	NPC_4,
	NPC_5,
	NPC_6,
	NPC_7,
	NPC_8,
	NPC_9,
	NPC_10,
	NPC_11,
	NPC_12,
	NPC_13,
	NPC_14,
	EMPTY = 99
}
