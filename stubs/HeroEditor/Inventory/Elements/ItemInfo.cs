// Stand-in for the inventory kit's item info panel: the selected item's name and price.
using Assets.InventoryAssets.Inventory.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.InventoryAssets.Inventory.Scripts.Interface.Elements
{
    /// <summary>
    /// Either text may be left unset, except Price where a workspace hides it.
    /// </summary>
    public class ItemInfo : MonoBehaviour
    {
        public Text Name;
        public Text Price;

        public void Initialize(string id, ItemParams itemParams, bool shop)
        {
            if (Name != null)
            {
                Name.text = id;
            }
            if (Price != null)
            {
                Price.text = itemParams.Price.ToString();
            }
        }

        public void Reset()
        {
            if (Name != null)
            {
                Name.text = "";
            }
            if (Price != null)
            {
                Price.text = "";
            }
        }
    }
}
