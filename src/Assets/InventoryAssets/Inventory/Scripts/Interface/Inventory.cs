/*
 * Builds the inventory screen's contents and drives equipping between a bag and an equipment
 * panel. Initialize fills the bag with one copy of each generated item and the equipment with a
 * fixed starting set. Start then routes item clicks to selection and to equip or remove. Selecting
 * an item looks up its parameters in ItemCollection.Instance, so that instance must already exist.
 * Equip first frees a slot of the same type, resolves clashes between two-handed weapons and
 * shields, and only then moves the item from Bag to Equipment.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.InventoryAssets.Inventory.Scripts.Data;
using Assets.InventoryAssets.Inventory.Scripts.Enums;
using Assets.InventoryAssets.Inventory.Scripts.Interface.Elements;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.InventoryAssets.Inventory.Scripts.Interface
{
    /// <summary>
    /// Allows to show inventory and equipment.
    /// </summary>
    public class Inventory : ItemWorkspace
    {
        public ItemCollection ItemCollection;
        public Equipment Equipment;
        public ScrollInventory Bag;
        public Button EquipButton;
        public Button RemoveButton;
        public AudioSource AudioSource;
        public AudioClip EquipSound;

        public void Initialize()
        {
            // Each generated item becomes a bag entry with count 1, whatever its stack size
            // elsewhere.
            List<Item> bag = ItemCollection.GeneratedItems.Select(i => new Item(i.Id, 1)).ToList();
            
            List<Item> equipment = new List<Item>
            {
                new Item("HawkHelm (Type=Helmet, Collection=Basic)", 1),
                new Item("BanditLightArmor [Paint] (Type=Armor, Collection=Basic)", 1),
                new Item("BanditLightArmor [Paint] (Type=Gloves, Collection=Basic)", 1),
                new Item("BanditLightArmor [Paint] (Type=Boots, Collection=Basic)", 1),
                new Item("ShortIronKatana [Paint] (Type=Weapon, Collection=Basic, Tags=Sword&1H)", 1)
            };

            Bag.Initialize(ref bag);
            Equipment.Initialize(ref equipment);
        }

        protected void Start()
        {
            Initialize();
            Reset();

            EquipButton.interactable = RemoveButton.interactable = false;
            // These callbacks are assigned through the type name, so every InventoryItem shares
            // them.
            InventoryItem.OnLeftClick = SelectItem;
            InventoryItem.OnRightClick = InventoryItem.OnDoubleClick = (item) =>
            {
                SelectItem(item);
                // Right or double click on an item with no fitting slot only selects it.
                if (!CanEquip()) { return; }
                    
                // The item's current container decides the action: bag items are equipped and
                // anything else is removed.
                if (Bag.Items.Contains(item)) { Equip(); }
                else { Remove(); }
            };
        }
        
        public void SelectItem(Item item)
        {
            SelectItem(item.Id);
        }

        public void SelectItem(string itemId)
        {
            SelectedItem = itemId;
            // The indexer throws KeyNotFoundException when the id is not in the collection.
            SelectedItemParams = ItemCollection.Instance.Dict[itemId];
            ItemInfo.Initialize(SelectedItem, SelectedItemParams, false);
            Refresh();
        }

        public void Equip()
        {
            var last = Equipment.Items.LastOrDefault(i => i.Params.Type == SelectedItemParams.Type);

            if (last != null)
            {
                // The type's slot count is passed as the limit, so an item is pushed out only when
                // those slots are full.
                AutoRemove(SelectedItemParams.Type, Equipment.Slots.Count(i => i.ItemType == SelectedItemParams.Type));
            }

            if (SelectedItemParams.Tags.Contains(ItemTag.TwoHanded))
            {
                // SingleOrDefault throws if more than one shield is equipped.
                var shield = Equipment.Items.SingleOrDefault(i => i.Params.Type == ItemType.Shield);

                if (shield != null)
                {
                    MoveItem(shield, Equipment, Bag);
                }
            }
            else if (SelectedItemParams.Type == ItemType.Shield)
            {
                // A shield sends an equipped two-handed weapon back to the bag, just as a
                // two-handed weapon sends a shield back.
                var weapon = Equipment.Items.SingleOrDefault(i => i.Params.Tags.Contains(ItemTag.TwoHanded));

                if (weapon != null)
                {
                    MoveItem(weapon, Equipment, Bag);
                }
            }

            MoveItem(SelectedItem, Bag, Equipment);
            AudioSource.PlayOneShot(EquipSound);
        }

        public void Remove()
        {
            MoveItem(SelectedItem, Equipment, Bag);
            // Reselects a remaining equipped copy with the same id if there is one, otherwise the
            // bag copy; Single throws unless the bag holds exactly one item with that id.
            SelectItem(Equipment.Items.FirstOrDefault(i => i.Id == SelectedItem) ?? Bag.Items.Single(i => i.Id == SelectedItem));
            AudioSource.PlayOneShot(EquipSound);
        }

        public override void Refresh()
        {
            if (SelectedItem == null)
            {
                ItemInfo.Reset();
                EquipButton.interactable = RemoveButton.interactable = false;
            }
            else if (CanEquip())
            {
                // Equip stays enabled only while a bag copy exists and free slots remain; with two
                // slots of the type and one copy equipped, 2 > 1 enables it.
                EquipButton.interactable = Bag.Items.Any(i => i.Id == SelectedItem) && Equipment.Slots.Count(i => i.ItemType == SelectedItemParams.Type) > Equipment.Items.Count(i => i.Id == SelectedItem);
                RemoveButton.interactable = Equipment.Items.Any(i => i.Id == SelectedItem);
                ItemInfo.Price.enabled = !SelectedItemParams.Tags.Contains(ItemTag.NotForSale);
            }
            else
            {
                EquipButton.interactable = RemoveButton.interactable = false;
            }
        }

        private bool CanEquip()
        {
            // A slot fits when its type matches and the item carries every tag the slot requires,
            // so a slot with no tags takes any item of that type.
            return Equipment.Slots.Any(i => i.ItemType == SelectedItemParams.Type && i.ItemTags.All(j => SelectedItemParams.Tags.Contains(j)));
        }

        private void AutoRemove(ItemType itemType, int max)
        {
            var items = Equipment.Items.Where(i => i.Params.Type == itemType).ToList();
            var sum = 0L;

            foreach (var item in items)
            {
                // Counts are summed as long, so stacked items use up several slots.
                sum += item.Count;
            }

            if (sum == max)
            {
                // Prefers evicting an item with a different id; with only copies of the selected
                // item, the last one is evicted.
                MoveItem(items.LastOrDefault(i => i.Id != SelectedItem) ?? items.Last(), Equipment, Bag);
            }
        }
    }
}
