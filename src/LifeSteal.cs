/*
 * Builds a magic-scaled drain with a 1.4 second cast. Execute damages the first enemy with the
 * rank- and stat-scaled value and heals the player by the damage that call returns.
 */
using Assets.Scripts.spells;
using UnityEngine;
using DuloGames.UI;
using Random = UnityEngine.Random;

internal class LifeSteal : Spell
{
    public LifeSteal(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {

    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Icon_Deathkiss_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);

        spell.Description = "Steal your enemies health";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 3f;
        spell.CastTime = 1.4f;
        spell.PowerCost = 5;
        spell.StatMulti = Spell.BASE_SCALE_MAGIC;
        spell.Value = 8;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("LifeSteal execute called");
        Locator.GetPlayerAnimation().SpellAnimation("Life Steal");
    }

    public override void Execute() {
        float damage = Locator.GetGame().DealDamgeToFirstEnemy(GetValueByRankAndScaling(), IsCrit(), (int)GetSpell().SpellType, 0);
        // The heal uses the amount DealDamgeToFirstEnemy reports, not the requested value, so it
        // follows whatever the damage call produced.
        Locator.GetPlayerCharacterData().Heal(damage);
    }
}
