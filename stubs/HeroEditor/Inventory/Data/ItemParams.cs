// Stand-in for the inventory kit's item parameters: an item id's type, tags and price.
using System.Collections.Generic;
using Assets.InventoryAssets.Inventory.Scripts.Enums;

namespace Assets.InventoryAssets.Inventory.Scripts.Data
{
    /// <summary>
    /// Two entries with the same Id are equal, so ItemCollection's Union keeps one of them.
    /// </summary>
    public class ItemParams
    {
        public string Id;
        public ItemType Type;
        public List<ItemTag> Tags = new List<ItemTag>();
        public int Price;

        public override bool Equals(object obj)
        {
            ItemParams other = obj as ItemParams;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }
    }
}
