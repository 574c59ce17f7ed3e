using System;
using UnityEngine;

namespace DuloGames.UI
{
    [Flags]
    public enum UISpellInfo_Flags
    {
        None = 0,
        InstantCast = 1
    }

    public static class UISpellInfo_FlagsExtensions
    {
        /// <summary>
        /// True when every bit of flag is set in flags.
        /// </summary>
        public static bool Has(this UISpellInfo_Flags flags, UISpellInfo_Flags flag)
        {
            return (flags & flag) == flag;
        }
    }

    /// <summary>
    /// One spell the player owns. The Spell classes fill in everything but ID, Name, SlotPosition
    /// and Rank; the Icon is rebuilt from IconPath on load.
    /// </summary>
    [Serializable]
    public class UISpellInfo
    {
        public int ID;
        public string Name;
        public string Description;
        public Sprite Icon;
        /// <summary>
        /// Resources path of the icon.
        /// </summary>
        public string IconPath;
        public float Cooldown;
        public float CastTime;
        public float PowerCost;
        /// <summary>
        /// Base of the stat scaling in Spell.GetValueByRankAndScaling; 1 leaves the value as it is.
        /// </summary>
        public float StatMulti = 1f;
        /// <summary>
        /// Base effect; for the Potion it is the number of potions left.
        /// </summary>
        public float Value;
        public float Duration;
        public UISpellInfo_Flags Flags;
        public Assets.Scripts.spells.SpellType SpellType;
        /// <summary>
        /// A Stat constant; 0 is Intelligence.
        /// </summary>
        public int ScaleStat;
        /// <summary>
        /// Action-bar slot ID, -1 when the spell is only in the spellbook.
        /// </summary>
        public int SlotPosition = -1;
        public int Rank;
    }
}
