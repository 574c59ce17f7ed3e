/*
 * Instant self-buff spell that puts a MAGIC_SHIELD buff on the player. The constructor runs
 * GetSpellInfo first, so the base class gets the fully filled UISpellInfo. Initiate only plays the
 * animation. Spell.Cast calls Execute once, because the flags are InstantCast and no ticks are
 * set, and Execute builds the buff from Duration, the rank-adjusted Value and the icon.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class MagicShield : Spell
{
    public MagicShield(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    /// <summary>
    /// Hides Spell.GetSpellInfo. It calls that method first, which sets SpellType to MAGIC, and
    /// then overwrites the type with TRUE further down.
    /// </summary>
    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "magic_shield_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.Description = "Creates a magic shield around you";
        spell.Description += GetScaleText(spell.ScaleStat);
        spell.Cooldown = 60;
        spell.PowerCost = 5;
        // Value is the buff strength before GetValueByRank multiplies it by 1 + Rank/10. For
        // example, a Rank/10 term of 1 turns 30 into 60.
        spell.Value = 30;
        spell.Duration = 15;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.StatMulti = BASE_SCALE_MAGIC + 2.5f;
        spell.SpellType = Assets.Scripts.spells.SpellType.TRUE;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("MagicShield Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Magic Shield");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        Debug.Log("MagicShield Execute called");
        Buff magicShield = new Buff((int)BUFF_TYPE.MAGIC_SHIELD, GetSpell().Duration, GetValueByRank(), GetSpell().Icon);
        Locator.GetPlayerCharacterData().AddBuff(magicShield);
    }
}
