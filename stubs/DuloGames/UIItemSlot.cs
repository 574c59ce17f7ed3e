// Stand-in for the DuloGames UI kit's item slot: a bag slot holding an item.
using System.Collections.Generic;
using UnityEngine;

namespace DuloGames.UI
{
    public class UIItemSlot : UISlotCore<UIItemSlot, UIItemInfo>, IUIItemSlot
    {
        /// <summary>
        /// The bag position, 1 to 24.
        /// </summary>
        public int ID;

        public static List<UIItemSlot> GetSlotsWithID(int id)
        {
            return GetSlots().FindAll(s => s.ID == id);
        }

        public UIItemInfo GetItemInfo()
        {
            return m_Info;
        }

        public bool Assign(UIItemInfo itemInfo)
        {
            return Store(itemInfo);
        }

        public bool Assign(UIItemInfo itemInfo, Object source)
        {
            return Assign(itemInfo);
        }

        /// <summary>
        /// Host entry: the player drags source's item onto target; each is a UIItemSlot or a
        /// UIEquipSlot. The two swap; an equip slot takes only its equipType, else nothing
        /// happens. Each slot that receives an item raises onAssign, a bag slot before an equip slot.
        /// </summary>
        public static void Drop(Component source, Component target)
        {
            IUIItemSlot from = source as IUIItemSlot;
            IUIItemSlot to = target as IUIItemSlot;
            if (from == null || to == null || source == target || from.GetItemInfo() == null)
            {
                return;
            }

            UIItemInfo dragged = from.GetItemInfo();
            UIItemInfo replaced = to.GetItemInfo();
            if (!Accepts(target, dragged) || (replaced != null && !Accepts(source, replaced)))
            {
                return;
            }

            if (replaced != null)
            {
                from.Assign(replaced, target);
            }
            else
            {
                from.Unassign();
            }
            to.Assign(dragged, source);

            // The bag side is raised first, so the item moved out of an equip slot is taken off the
            // character before the one moved in is put on.
            if (replaced != null && !(source is UIEquipSlot))
            {
                RaiseAssign(source);
            }
            RaiseAssign(target);
            if (replaced != null && source is UIEquipSlot)
            {
                RaiseAssign(source);
            }
        }

        private static bool Accepts(Component slot, UIItemInfo item)
        {
            UIEquipSlot equip = slot as UIEquipSlot;
            return equip == null || equip.equipType == item.EquipType;
        }

        private static void RaiseAssign(Component slot)
        {
            UIEquipSlot equip = slot as UIEquipSlot;
            if (equip != null)
            {
                equip.onAssign.Invoke(equip);
            }
            else
            {
                UIItemSlot item = (UIItemSlot)slot;
                item.onAssign.Invoke(item);
            }
        }
    }
}
