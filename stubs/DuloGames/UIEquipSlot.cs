// Stand-in for the DuloGames UI kit's equip slot: a character slot that holds one item of its equip type.
using UnityEngine;

namespace DuloGames.UI
{
    public class UIEquipSlot : UISlotCore<UIEquipSlot, UIItemInfo>, IUIItemSlot
    {
        public UIEquipmentType equipType;

        public UIItemInfo GetItemInfo()
        {
            return m_Info;
        }

        /// <summary>
        /// Accepts only an item of this slot's equipType.
        /// </summary>
        public bool Assign(UIItemInfo itemInfo)
        {
            if (itemInfo != null && itemInfo.EquipType != equipType)
            {
                return false;
            }
            return Store(itemInfo);
        }

        public bool Assign(UIItemInfo itemInfo, Object source)
        {
            return Assign(itemInfo);
        }
    }
}
