/*
 * Holds the item parameter lists set in the inspector and merges the user-defined and generated
 * lists into Items on Awake. It also publishes itself as the static Instance and offers lookup by
 * id. FindSpriteGroupEntry maps an item's type to a sprite list in SpriteCollection and matches it
 * by equipment and collection name.
 */
using System.Linq;
using Assets.InventoryAssets.Inventory.Scripts.Data;
using Assets.InventoryAssets.Inventory.Scripts.Enums;
using HeroEditor.Common;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.InventoryAssets.Inventory.Scripts
{
    /// <summary>
    /// A collection of item parameters (values).
    /// </summary>
    public class ItemCollection : MonoBehaviour
    {
        [Header("Required")]
        public IconCollection IconCollection;
        public SpriteCollection SpriteCollection;
        public System.Collections.Generic.List<ItemParams> UserDefinedItems;
        public System.Collections.Generic.List<ItemParams> GeneratedItems;
        
        [HideInInspector]
        public System.Collections.Generic.List<ItemParams> Items;
        
        /// <summary>
        /// Built once on first access, so later edits to Items are not seen; ToDictionary throws on
        /// duplicate ids.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, ItemParams> Dict => _dict ?? (_dict = Items.ToDictionary(i => i.Id, i => i));
        private System.Collections.Generic.Dictionary<string, ItemParams> _dict;

        /// <summary>
        /// Each Awake overwrites this, so the last collection to wake wins.
        /// </summary>
        public static ItemCollection Instance;

        public void Awake()
        {
            Instance = this;
            // Union keeps first occurrences and drops entries that compare equal under ItemParams'
            // equality.
            Items = UserDefinedItems.Union(GeneratedItems).ToList();
        }

        public SpriteGroupEntry FindSpriteGroupEntry(ItemParams item, string equipmentName, string collectionName)
        {
            switch (item.Type)
            {
                // Types without a case, such as those with no sprite group here, return null.
                default:
                    return null;
                case ItemType.Helmet:
                    Debug.Log(equipmentName + "/" + collectionName);
                    return SpriteCollection.Helmet.FirstOrDefault(i => i.Name == equipmentName && i.Collection == collectionName);
                case ItemType.Armor:
                // Gloves and boots share the armor sprite list.
                case ItemType.Gloves:
                case ItemType.Boots:
                    return SpriteCollection.Armor.FirstOrDefault(i => i.Name == equipmentName && i.Collection == collectionName);
                case ItemType.Shield:
                    return SpriteCollection.Shield.FirstOrDefault(i => i.Name == equipmentName && i.Collection == collectionName);
                case ItemType.Weapon:
                    // Only weapons tagged OneHanded search the one-handed list; any other weapon,
                    // including an untagged one, searches the two-handed list.
                    return (item.Tags.Contains(ItemTag.OneHanded)
                        ? SpriteCollection.MeleeWeapon1H
                        : SpriteCollection.MeleeWeapon2H).FirstOrDefault(i => i.Name == equipmentName && i.Collection == collectionName);
            }
        }
    }
}
