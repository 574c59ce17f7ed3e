/*
 * Builds an instant self-buff that needs no target: Execute adds a CRIT_ALL_DAY buff to the player
 * that lasts Duration seconds and carries Value as its amount.
 */
using Assets.Scripts.spells;
using UnityEngine;
using DuloGames.UI;
using Random = UnityEngine.Random;

internal class CritAllDay : Spell
{
    public CritAllDay(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {

    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "crit_all_day_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.SpellType = SpellType.TRUE;
        spell.ScaleStat = Stat.AGILITY;

        spell.Description = "Increase your crit chanse";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 60f;
        spell.PowerCost = 5;
        spell.Value = 50;
        spell.Duration = 20f;
        // InstantCast makes SpellLogic skip the cast bar; CastTime is never set here.
        spell.Flags = UISpellInfo_Flags.InstantCast;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("CritAllDay Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Crit All Day");
    }

    /// <summary>
    /// Returning false lets SpellLogic cast it even when no enemy is alive.
    /// </summary>
    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        Debug.Log("CritAllDay Execute called");
        // Uses the raw Value of 50 and the 20 second Duration, with no rank or stat scaling
        // applied.
        Buff buff = new Buff((int) BuffIds.CRIT_ALL_DAY, GetSpell().Duration, GetSpell().Value, GetSpell().Icon);
        Locator.GetPlayerCharacterData().AddBuff(buff);
    }
}
