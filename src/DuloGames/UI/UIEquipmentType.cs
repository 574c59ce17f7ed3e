/*
 * Serializable equipment slot kinds with explicit values 0 to 8, where None is 0.
 */
using System;
using UnityEngine;

namespace DuloGames.UI
{
	[Serializable]
	public enum UIEquipmentType
	{
		None			= 0,
		Weapon			= 1,
		Shield			= 2,
		Helm			= 3,
		Armor			= 4,
		Cloak			= 5,
		Gloves			= 6,
		Leg				= 7,
		Finger			= 8
	}
}
