/*
 * Army types. Values 1 to 15 use the same numbers as eJobType's members, some under other names,
 * and Tororo adds 16.
 */
using UnityEngine;

namespace GameDefine
{
	// Army of Devil Maker

	public enum eArmyType
	{
		SkullWarrior	= 1,
		Mummy   		= 2,
		FrozenCorpse	= 3,

		Dragon			= 4,
		Golem			= 5,
		Dracula			= 6,

		NineFox			= 7,
		Succubus		= 8,
		DarkKnight		= 9,

		WolfMan			= 10,
		Minotaurus		= 11,
		Ghost			= 12,
		
		Witch			= 13,
		DevilMerchant	= 14,
		MushroomBoy		= 15,

		Tororo			= 16
	}
}
