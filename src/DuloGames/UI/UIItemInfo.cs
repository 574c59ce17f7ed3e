using System;
using System.Text;
using UnityEngine;

namespace DuloGames.UI
{
    /// <summary>
    /// One item of the player's. Position -1 means equipped, 1 to 24 is a bag slot. Public fields so
    /// JsonUtility saves it; the Icon is rebuilt from EquipSprite on load.
    /// </summary>
    [Serializable]
    public class UIItemInfo
    {
        public int ID;
        public string Name;
        public string Description;
        public string Type;
        /// <summary>
        /// 1 to 7, the UIEquipmentType value of the item.
        /// </summary>
        public int ItemType;
        public UIEquipmentType EquipType;
        public UIItemQuality Quality;
        public Sprite Icon;
        /// <summary>
        /// Name of the sprite the character wears, also the item name and icon key.
        /// </summary>
        public string EquipSprite;
        public int Position;
        /// <summary>
        /// In copper: 1000 per gold, 100 per silver.
        /// </summary>
        public float SellValue;

        public int Damage;
        /// <summary>
        /// Seconds between swings; only weapons have it.
        /// </summary>
        public float AttackSpeed;
        public int Armor;
        public int MagicResistance;
        public int Block;
        public int Stamina;
        public int Strength;
        public int Intelligence;
        public int Agility;
        public int CritChance;
        /// <summary>
        /// Percentage added to the crit damage multiplier, so 25 turns 1.25 into 1.5.
        /// </summary>
        public int CritDamage;
        public int LifeSteal;
        public int Thorns;
        public int RequiredLevel;

        /// <summary>
        /// The name with spaces between its words, e.g. "FamilySword" gives "Family Sword".
        /// </summary>
        public string GetDisplayName()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return Name;
            }

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < Name.Length; i++)
            {
                char c = Name[i];
                if (i > 0 && char.IsUpper(c) && char.IsLower(Name[i - 1]))
                {
                    builder.Append(' ');
                }
                builder.Append(c);
            }
            return builder.ToString();
        }

        public bool IsWeapon()
        {
            return EquipType == UIEquipmentType.Weapon;
        }

        /// <summary>
        /// Adds the stats of an equipped item to the character; a bag item adds nothing. Runs in
        /// CharacterData.UpdateData after the base stats are reset. A weapon's attack speed replaces
        /// the character's swing time instead of adding to it.
        /// </summary>
        public void Stats(CharacterData character)
        {
            if (Position != -1)
            {
                return;
            }

            character.extraDamage += Damage;
            if (AttackSpeed > 0)
            {
                character.attack_speed = AttackSpeed;
            }
            character.armor += Armor;
            character.magicResistance += MagicResistance;
            character.blockChance += Block;
            character.stamina += Stamina;
            character.strength += Strength;
            character.intelligence += Intelligence;
            character.agility += Agility;
            character.critChance += CritChance;
            character.critDamageMultiplier += CritDamage / 100f;
            character.lifeSteal += LifeSteal;
            character.thorns += Thorns;
        }
    }
}
