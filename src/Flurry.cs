/*
 * Builds an instant agility self-buff that needs no target: Execute gives the player a FLURRY buff
 * lasting Duration seconds, and its amount is the rank- and stat-scaled Value.
 */
using Assets.Scripts.spells;
using UnityEngine;
using DuloGames.UI;

internal class Flurry : Spell
{
    public Flurry(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {
        
    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Flurry_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.ScaleStat = Stat.AGILITY;

        spell.Description = "You attack with the speed of light";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 30f;
        spell.PowerCost = 5;
        spell.Value = 25;
        spell.Duration = 8;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.SpellType = SpellType.TRUE;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Flurry Initiate called");
        // Reuses the "Crit All Day" animation clip.
        Locator.GetPlayerAnimation().SpellAnimation("Crit All Day");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        Debug.Log("Flurry Execute called");
        // Unlike CritAllDay, the buff amount is scaled here, so it grows with rank and agility.
        Buff buff = new Buff((int) BuffIds.FLURRY, GetSpell().Duration, GetValueByRankAndScaling(), GetSpell().Icon);
        Locator.GetPlayerCharacterData().AddBuff(buff);
        
    }
}
