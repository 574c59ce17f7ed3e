// Stand-in for the DuloGames UI kit's slot base: what the spell, item and equip slots share.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DuloGames.UI
{
    /// <summary>
    /// Holds the info it is given, raises onClick when clicked, and keeps a list of the slots of
    /// its kind that are in the scene. onAssign is raised by the drop entries only.
    /// </summary>
    public abstract class UISlotCore<TSlot, TInfo> : MonoBehaviour
        where TSlot : UISlotCore<TSlot, TInfo>
        where TInfo : class
    {
        private static readonly List<TSlot> s_Slots = new List<TSlot>();

        [System.Serializable]
        public class SlotEvent : UnityEvent<TSlot> { }

        public SlotEvent onClick = new SlotEvent();
        public SlotEvent onAssign = new SlotEvent();

        protected TInfo m_Info;

        protected void Awake()
        {
            if (!s_Slots.Contains((TSlot)this))
            {
                s_Slots.Add((TSlot)this);
            }
        }

        /// <summary>
        /// The slots in the scene; destroyed ones (equal to null) are dropped.
        /// </summary>
        public static List<TSlot> GetSlots()
        {
            s_Slots.RemoveAll(s => s == null);
            return new List<TSlot>(s_Slots);
        }

        public bool IsAssigned()
        {
            return m_Info != null;
        }

        /// <summary>
        /// Stores info itself, so the slot shows what the game later changes in it; null empties
        /// the slot.
        /// </summary>
        protected bool Store(TInfo info)
        {
            m_Info = info;
            return info != null;
        }

        public void Unassign()
        {
            m_Info = null;
        }

        /// <summary>
        /// Host entry: the player clicks the slot. Raises onClick when something is assigned.
        /// </summary>
        public void Click()
        {
            if (IsAssigned())
            {
                onClick.Invoke((TSlot)this);
            }
        }

        protected void RaiseAssign()
        {
            onAssign.Invoke((TSlot)this);
        }
    }
}
