// Stand-in for the DuloGames UI kit's spell slot: an action-bar or spellbook slot holding a spell.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace DuloGames.UI
{
    public class UISpellSlot : UISlotCore<UISpellSlot, UISpellInfo>, IUISpellSlot, IUISlotHasCooldown
    {
        public int ID;

        /// <summary>
        /// A spellbook slot keeps its spell when dragged from and takes no drops.
        /// </summary>
        public bool isSpellbookSlot;

        private static readonly MethodInfo s_Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private UISlotCooldown m_Cooldown;

        /// <summary>
        /// The UISlotCooldown on the same object unless one was set.
        /// </summary>
        public UISlotCooldown cooldownComponent
        {
            get
            {
                if (m_Cooldown == null)
                {
                    m_Cooldown = GetComponent<UISlotCooldown>();
                }
                return m_Cooldown;
            }
        }

        public void SetCooldownComponent(UISlotCooldown cooldown)
        {
            m_Cooldown = cooldown;
        }

        public static List<UISpellSlot> GetSlotsWithID(int id)
        {
            return GetSlots().FindAll(s => s.ID == id);
        }

        public UISpellInfo GetSpellInfo()
        {
            return m_Info;
        }

        /// <summary>
        /// Keeps a copy: a cast sets up the info it is handed (Potion sets its Value to 3), and
        /// that must not reach the spell database, whose entry the game changes by ID.
        /// </summary>
        public bool Assign(UISpellInfo spellInfo)
        {
            return Store(spellInfo == null ? null : (UISpellInfo)s_Clone.Invoke(spellInfo, null));
        }

        /// <summary>
        /// Host entry: the player drags source's spell onto target. From the spellbook the
        /// spell is copied; between other slots the two swap. Each slot that receives a spell
        /// raises onAssign, the source first.
        /// </summary>
        public static void Drop(UISpellSlot source, UISpellSlot target)
        {
            if (source == null || target == null || source == target || !source.IsAssigned() || target.isSpellbookSlot)
            {
                return;
            }

            UISpellInfo dragged = source.GetSpellInfo();
            if (source.isSpellbookSlot)
            {
                target.Assign(dragged);
                target.RaiseAssign();
                return;
            }

            UISpellInfo replaced = target.GetSpellInfo();
            if (replaced != null)
            {
                source.Assign(replaced);
            }
            else
            {
                source.Unassign();
            }
            target.Assign(dragged);

            if (replaced != null)
            {
                source.RaiseAssign();
            }
            target.RaiseAssign();
        }
    }
}
