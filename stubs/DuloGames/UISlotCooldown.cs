// Stand-in for the DuloGames UI kit's slot cooldown: the cooldown of the spell in the slot on the same object.
using System.Collections.Generic;
using UnityEngine;

namespace DuloGames.UI
{
    /// <summary>
    /// Cooldowns are kept per spell ID in one table of end times on the scaled Time.time, so a slot
    /// refilled with a spell that is still cooling down shows the rest of it.
    /// </summary>
    public class UISlotCooldown : MonoBehaviour
    {
        private static readonly Dictionary<int, float> s_Cooldowns = new Dictionary<int, float>();

        private int CurrentSpellId
        {
            get
            {
                UISpellSlot slot = GetComponent<UISpellSlot>();
                UISpellInfo spell = slot != null ? slot.GetSpellInfo() : null;
                return spell != null ? spell.ID : -1;
            }
        }

        /// <summary>
        /// Whether the slot's current spell is cooling down.
        /// </summary>
        public bool IsOnCooldown
        {
            get { return Running(CurrentSpellId); }
        }

        public void StartCooldown(int spellId, float duration)
        {
            s_Cooldowns[spellId] = Time.time + duration;
        }

        /// <summary>
        /// Ends the cooldown of the slot's spell at once.
        /// </summary>
        public void InterruptCooldown()
        {
            s_Cooldowns.Remove(CurrentSpellId);
        }

        /// <summary>
        /// The kit shows the rest of a running cooldown here; the stand-in only drops one that ended.
        /// </summary>
        public void CheckForActiveCooldown()
        {
            Running(CurrentSpellId);
        }

        private static bool Running(int spellId)
        {
            float end;
            if (!s_Cooldowns.TryGetValue(spellId, out end))
            {
                return false;
            }
            if (Time.time >= end)
            {
                s_Cooldowns.Remove(spellId);
                return false;
            }
            return true;
        }
    }
}
