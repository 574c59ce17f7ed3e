using System;
using System.Collections.Generic;
using DuloGames.UI;
using HeroEditor.Common;

namespace Assets.Scripts.ui
{
    /// <summary>
    /// Helpers LootTable uses to roll an item: its slot, quality, look and stat ranges.
    /// </summary>
    public static class ItemUtil
    {
        /// <summary>
        /// Chance out of 100 of each quality, Poor first: mostly Poor and Common, Legendary 1 in 100.
        /// </summary>
        private static int[] qualityWeights = { 30, 35, 20, 10, 4, 1 };

        /// <summary>
        /// ItemType 1 to 7 is the UIEquipmentType value.
        /// </summary>
        public static UIEquipmentType ConvertToEquipType(UIItemInfo item)
        {
            return (UIEquipmentType)item.ItemType;
        }

        public static UIItemQuality GenerateQuality()
        {
            int total = 0;
            foreach (int weight in qualityWeights)
            {
                total += weight;
            }

            int roll = UnityEngine.Random.Range(0, total);
            for (int i = 0; i < qualityWeights.Length; i++)
            {
                if (roll < qualityWeights[i])
                {
                    return (UIItemQuality)i;
                }
                roll -= qualityWeights[i];
            }
            return UIItemQuality.Poor;
        }

        /// <summary>
        /// Name of a random sprite that fits the item's equip type, or null when there is none.
        /// </summary>
        public static string GenerateEquipSprite(UIItemInfo item)
        {
            SpriteCollection collection = SpriteCollection.Instance;
            if (collection == null)
            {
                return null;
            }

            List<SpriteGroupEntry> entries = null;
            switch (item.EquipType)
            {
                case UIEquipmentType.Weapon:
                    entries = collection.MeleeWeapon1H;
                    break;
                case UIEquipmentType.Shield:
                    entries = collection.Shield;
                    break;
                case UIEquipmentType.Helm:
                    entries = collection.Helmet;
                    break;
                case UIEquipmentType.Armor:
                case UIEquipmentType.Gloves:
                case UIEquipmentType.Leg:
                    entries = collection.Armor;
                    break;
                case UIEquipmentType.Cloak:
                    entries = collection.Cape;
                    break;
            }

            if (entries == null || entries.Count == 0)
            {
                return null;
            }
            return entries[UnityEngine.Random.Range(0, entries.Count)].Name;
        }

        /// <summary>
        /// The icon type of an equip type is its name, e.g. "Weapon".
        /// </summary>
        public static string GetIconTypeByItemType(string equipTypeName)
        {
            return equipTypeName;
        }

        /// <summary>
        /// Lowest roll: (minBase + level * linearModifier), 10% more per quality step. A negative
        /// level marks a stat where lower is better (attack speed), which quality then lowers.
        /// </summary>
        public static int GetMin(float minBase, int level, float linearModifier, UIItemQuality quality)
        {
            return (int)Math.Round(GetScaledMin(minBase, level, linearModifier, quality));
        }

        /// <summary>
        /// Highest roll: the unrounded minimum times diff. diff below 1 (attack speed) gives a max
        /// under the min, which Random.Range accepts.
        /// </summary>
        public static int GetMax(float minBase, int level, float linearModifier, float diff, UIItemQuality quality)
        {
            return (int)Math.Round(GetScaledMin(minBase, level, linearModifier, quality) * diff);
        }

        private static double GetScaledMin(float minBase, int level, float linearModifier, UIItemQuality quality)
        {
            double qualityFactor = 1 + 0.1 * (int)quality;
            double value = minBase + level * linearModifier;
            return level < 0 ? value / qualityFactor : value * qualityFactor;
        }
    }
}
