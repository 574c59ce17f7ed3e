using System;
using UnityEngine;

namespace DuloGames.UI
{
	[Serializable]
	public enum UIEquipmentType
	{
		/// <summary>
		/// Values are explicit so saved slots keep their meaning if members are reordered.
		/// </summary>
		None			= 0,
		Weapon_MainHand = 1,
		Weapon_OffHand 	= 2,
		Head			= 3,
		Chest			= 4,
		Back			= 5,
		Gloves			= 6,
		Boots			= 7,
		Finger			= 8
	}
}
