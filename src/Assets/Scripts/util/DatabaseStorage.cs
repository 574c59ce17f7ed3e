/*
 * Save writes each database as a JSON string under its own PlayerPrefs key, and Load reads each
 * key back on its own, so one database can be restored without the other. The live database
 * objects are read from and written to directly.
 */
using System;
using System.Collections.Generic;
using Assets.InventoryAssets.Inventory.Scripts;
using Assets.Scripts.ui;
using DuloGames.UI;
using UnityEngine;

namespace Assets.Scripts.util
{
    /// <summary>
    /// Saves the item and spell databases to PlayerPrefs as JSON and reads them back.
    /// </summary>
    public class DatabaseStorage
    {
        public static string ITEM_DATABASE = "ITEM_DATABASE";
        public static string SPELL_DATABASE = "SPELL_DATABASE";

        /// <summary>
        /// The wrappers are needed because JsonUtility serializes an object at the top level, not a
        /// bare List or array; their field names become the JSON keys "items" and "spells".
        /// </summary>
        [Serializable]
        private class ItemList
        {
            public List<UIItemInfo> items;
        }

        [Serializable]
        private class SpellList
        {
            public UISpellInfo[] spells;
        }

        public void Save()
        {
            ItemList itemList = new ItemList();
            // The wrapper holds the database's own list, so the JSON captures its contents at the
            // moment of saving.
            itemList.items = UIItemDatabase.Instance.items;
            PlayerPrefs.SetString(ITEM_DATABASE, JsonUtility.ToJson(itemList));

            SpellList spellList = new SpellList();
            spellList.spells = UISpellDatabase.Instance.spells;
            PlayerPrefs.SetString(SPELL_DATABASE, JsonUtility.ToJson(spellList));
        }

        /// <summary>
        /// Replaces the database contents with what was saved; a database never saved is left as
        /// it is. Icons are not saved, so they are loaded again from their names.
        /// </summary>
        public void Load()
        {
            string itemJson = PlayerPrefs.GetString(ITEM_DATABASE, "");
            if (!string.IsNullOrEmpty(itemJson))
            {
                ItemList itemList = JsonUtility.FromJson<ItemList>(itemJson);
                // Saved JSON that parses to null or lacks the field becomes an empty list, so the
                // database is still cleared.
                List<UIItemInfo> items = itemList != null && itemList.items != null ? itemList.items : new List<UIItemInfo>();
                foreach (UIItemInfo item in items)
                {
                    if (item.EquipSprite != null && IconCollection.Instance != null)
                    {
                        // The icon type is the equip type's enum name, e.g. Weapon gives "Weapon".
                        item.Icon = IconCollection.Instance.GetIcon(item.EquipSprite, ItemUtil.GetIconTypeByItemType(item.EquipType.ToString()));
                    }
                }
                UIItemDatabase.Instance.items = items;
            }

            string spellJson = PlayerPrefs.GetString(SPELL_DATABASE, "");
            if (!string.IsNullOrEmpty(spellJson))
            {
                SpellList spellList = JsonUtility.FromJson<SpellList>(spellJson);
                UISpellInfo[] spells = spellList != null && spellList.spells != null ? spellList.spells : new UISpellInfo[0];
                foreach (UISpellInfo spell in spells)
                {
                    if (spell.IconPath != null)
                    {
                        // Resources.Load gives null when no sprite sits at that path.
                        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
                    }
                }
                // This replaces the whole array, so spells added before Load are dropped.
                UISpellDatabase.Instance.spells = spells;
            }
        }
    }
}
