/*
 * Spell damage kinds as bit flags, so PHYSICAL | MAGIC gives 6.
 */
using System;

namespace Assets.Scripts.spells
{
    [Flags]
    public enum SpellType
    {
        TRUE = 1, PHYSICAL = 2, MAGIC = 4, THORNS = 8
    }
}
