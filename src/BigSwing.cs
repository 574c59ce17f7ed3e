/*
 * Builds a strength-scaled physical attack whose base Value is baseDamge plus half the player's
 * autoDamage, rounded. GetSpellInfo fills the shared spell info, Initiate refreshes that Value and
 * plays the animation, and Execute hits the first enemy.
 */
using Assets.Scripts.spells;
using System;
using UnityEngine;
using DuloGames.UI;
using Random = UnityEngine.Random;

internal class BigSwing : Spell
{
    private static float baseDamge = 10f;

    public BigSwing(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {

    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Weapon_21";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);

        spell.SpellType = SpellType.PHYSICAL;
        spell.ScaleStat = Stat.STRENGTH;

        spell.Description = "Swing your big axe against your enemy.";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 8f;
        spell.CastTime = 0.5f;
        spell.PowerCost = 5;
        // Math.Round rounds halves to even: with autoDamage 15, 7.5 becomes 8 and Value is 18;
        // with autoDamage 13, 6.5 becomes 6 and Value is 16.
        spell.Value = (float) (BigSwing.baseDamge + Math.Round(Locator.GetPlayerCharacterData().autoDamage * 0.5));
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("BigSwing execute called");
        // Recomputed here so the Value follows autoDamage at cast time rather than when the spell
        // info was built.
        GetSpell().Value = (float) (BigSwing.baseDamge + Math.Round(Locator.GetPlayerCharacterData().autoDamage * 0.5));
        Locator.GetPlayerAnimation().SpellAnimation("Big Swing");
    }

    public override void Execute()
    {
        Locator.GetGame().DealDamgeToFirstEnemy(this.GetValueByRankAndScaling(), IsCrit(), (int) GetSpell().SpellType, 0);
    }
}
