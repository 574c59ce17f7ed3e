/*
 * Builds a magic-scaled damage spell with a 0.6 second cast and a flat Value of 12. Initiate plays
 * the "Blast" animation, and Execute deals the rank- and stat-scaled value, possibly critical, to
 * the first enemy.
 */
using Assets.Scripts.spells;
using UnityEngine;
using DuloGames.UI;
using Random = UnityEngine.Random;

internal class Blast : Spell
{
    public Blast(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {

    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "blast_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);

        spell.Description = "Blast your enemy.";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 3.2f;
        // It has no InstantCast flag, so clicking it in SpellLogic starts the cast bar for this
        // 0.6 seconds.
        spell.CastTime = 0.6f;
        spell.PowerCost = 5;
        spell.StatMulti = Spell.BASE_SCALE_MAGIC;
        spell.Value = 12;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Blast Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Blast");
    }

    public override void Execute()
    {
        Debug.Log("Blast Execute called");
        Locator.GetGame().DealDamgeToFirstEnemy(this.GetValueByRankAndScaling(), IsCrit(), (int) GetSpell().SpellType, 0);
    }
}
