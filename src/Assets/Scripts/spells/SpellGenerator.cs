using System;
using System.Collections.Generic;
using Assets.Scripts.util;
using DuloGames.UI;

namespace Assets.Scripts.spells
{
    /// <summary>
    /// Makes new spells for the player and adds them to the spell database.
    /// </summary>
    public static class SpellGenerator
    {
        /// <summary>
        /// A rank 0 spell of that name, off the action bar, with the next free ID, configured by its
        /// Spell class. The name must be one CustomInvoker knows.
        /// </summary>
        public static UISpellInfo GenerateNewSpell(string name)
        {
            UISpellInfo spell = new UISpellInfo();
            spell.ID = GetNextID();
            spell.Name = name;
            spell.SlotPosition = -1;
            spell.Rank = 0;
            return CustomInvoker.GetSpellInfo(spell);
        }

        /// <summary>
        /// A random spell the player does not have yet, or null when they have them all.
        /// </summary>
        public static UISpellInfo GenerateNewSpell()
        {
            List<string> missing = new List<string>();
            foreach (string name in CustomInvoker.possibleSpells)
            {
                if (!HasSpell(name))
                {
                    missing.Add(name);
                }
            }

            if (missing.Count == 0)
            {
                return null;
            }
            return GenerateNewSpell(missing[CalculationUtil.GetRandomInt(0, missing.Count)]);
        }

        /// <summary>
        /// Puts the spell on the first free action-bar slot 1 to 6 (-1 when all are taken) and
        /// appends it to the database.
        /// </summary>
        public static void AddSpellToDatabase(UISpellInfo spell)
        {
            UISpellInfo[] spells = UISpellDatabase.Instance.spells;
            spell.SlotPosition = -1;
            for (int position = 1; position <= SpellLogic.TOTAL_SPELLS; position++)
            {
                if (Array.Find(spells, s => s != null && s.SlotPosition == position) == null)
                {
                    spell.SlotPosition = position;
                    break;
                }
            }

            UISpellInfo[] newSpells = new UISpellInfo[spells.Length + 1];
            Array.Copy(spells, newSpells, spells.Length);
            newSpells[spells.Length] = spell;
            UISpellDatabase.Instance.spells = newSpells;
        }

        /// <summary>
        /// IDs run from 0, so this is the spell count unless IDs have gaps.
        /// </summary>
        private static int GetNextID()
        {
            int next = 0;
            foreach (UISpellInfo spell in UISpellDatabase.Instance.spells)
            {
                if (spell != null && spell.ID >= next)
                {
                    next = spell.ID + 1;
                }
            }
            return next;
        }

        private static bool HasSpell(string name)
        {
            foreach (UISpellInfo spell in UISpellDatabase.Instance.spells)
            {
                if (spell != null && name.Equals(spell.Name))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
