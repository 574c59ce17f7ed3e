// Stand-in for the inventory kit's item: a stack of one item id in a container.
namespace Assets.InventoryAssets.Inventory.Scripts.Data
{
    public class Item
    {
        public string Id;
        public int Count;

        /// <summary>
        /// The item's values from the scene's ItemCollection.
        /// </summary>
        public ItemParams Params
        {
            get { return ItemCollection.Instance.Dict[Id]; }
        }

        public Item(string id, int count)
        {
            Id = id;
            Count = count;
        }
    }
}
