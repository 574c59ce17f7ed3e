// Stand-in for the inventory kit's item container: the list of item stacks a bag or equipment holds.
using System.Collections.Generic;
using Assets.InventoryAssets.Inventory.Scripts.Data;
using Assets.InventoryAssets.Inventory.Scripts.Enums;
using UnityEngine;

namespace Assets.InventoryAssets.Inventory.Scripts.Interface.Elements
{
    public abstract class ItemContainer : MonoBehaviour
    {
        public List<Item> Items = new List<Item>();

        /// <summary>
        /// Whether items with the same id share one stack here.
        /// </summary>
        public abstract bool Stacks { get; }

        /// <summary>
        /// The container works on the caller's list itself.
        /// </summary>
        public void Initialize(ref List<Item> items)
        {
            Items = items;
        }
    }

    /// <summary>
    /// The bag: one stack per item id.
    /// </summary>
    public class ScrollInventory : ItemContainer
    {
        public override bool Stacks
        {
            get { return true; }
        }
    }

    /// <summary>
    /// What is worn: one entry per item, in the slots the scene lists.
    /// </summary>
    public class Equipment : ItemContainer
    {
        public List<ItemSlot> Slots = new List<ItemSlot>();

        public override bool Stacks
        {
            get { return false; }
        }
    }

    /// <summary>
    /// An equipment slot takes items of its type that carry all of its tags.
    /// </summary>
    public class ItemSlot
    {
        public ItemType ItemType;
        public List<ItemTag> ItemTags;

        public ItemSlot(ItemType itemType, params ItemTag[] itemTags)
        {
            ItemType = itemType;
            ItemTags = new List<ItemTag>(itemTags);
        }
    }
}
