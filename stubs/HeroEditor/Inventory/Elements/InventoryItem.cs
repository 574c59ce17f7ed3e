// Stand-in for the inventory kit's item element: the click handlers shared by every item shown.
using System;
using Assets.InventoryAssets.Inventory.Scripts.Data;

namespace Assets.InventoryAssets.Inventory.Scripts.Interface.Elements
{
    /// <summary>
    /// A workspace sets the handlers; the host calls them with the item the player clicks.
    /// </summary>
    public static class InventoryItem
    {
        public static Action<Item> OnLeftClick;
        public static Action<Item> OnRightClick;
        public static Action<Item> OnDoubleClick;
    }
}
