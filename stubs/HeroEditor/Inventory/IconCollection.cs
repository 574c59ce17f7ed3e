// Stand-in for the inventory kit's icon collection: item icons by name and type, filled by the scene.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.InventoryAssets.Inventory.Scripts
{
    public class IconCollection : MonoBehaviour
    {
        /// <summary>
        /// Type is an equip type name: "Weapon", "Shield", "Helm", "Armor", "Cloak", "Gloves", "Leg".
        /// </summary>
        public class Icon
        {
            public string Name;
            public string Type;
            public Sprite Sprite;
        }

        public static IconCollection Instance;

        public List<Icon> Icons = new List<Icon>();

        protected void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The sprite of the entry with this name and type, or null.
        /// </summary>
        public Sprite GetIcon(string name, string type)
        {
            Icon icon = Icons.Find(i => i.Name == name && i.Type == type);
            return icon != null ? icon.Sprite : null;
        }
    }
}
