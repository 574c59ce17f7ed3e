// Stand-in for the inventory kit's item workspace: the selection and moving items between containers.
using System.Linq;
using Assets.InventoryAssets.Inventory.Scripts.Data;
using UnityEngine;

namespace Assets.InventoryAssets.Inventory.Scripts.Interface.Elements
{
    public abstract class ItemWorkspace : MonoBehaviour
    {
        public ItemInfo ItemInfo;
        public string SelectedItem;
        public ItemParams SelectedItemParams;

        public abstract void Refresh();

        /// <summary>
        /// Drops the selection.
        /// </summary>
        public void Reset()
        {
            SelectedItem = null;
            SelectedItemParams = null;
            Refresh();
        }

        /// <summary>
        /// Moves one of the item's stack from one container to the other, then refreshes.
        /// </summary>
        public void MoveItem(Item item, ItemContainer from, ItemContainer to)
        {
            if (item.Count > 1)
            {
                item.Count--;
            }
            else
            {
                from.Items.Remove(item);
            }

            Item stack = to.Stacks ? to.Items.FirstOrDefault(i => i.Id == item.Id) : null;
            if (stack != null)
            {
                stack.Count++;
            }
            else
            {
                to.Items.Add(new Item(item.Id, 1));
            }

            Refresh();
        }

        public void MoveItem(string id, ItemContainer from, ItemContainer to)
        {
            MoveItem(from.Items.Last(i => i.Id == id), from, to);
        }
    }
}
