/*
 * Builds a magic-scaled damage spell with a 1.9 second cast and a flat Value of 30. Initiate plays
 * the "Fireball" animation, and Execute deals the rank- and stat-scaled value, possibly critical,
 * to the first enemy.
 */
using Assets.Scripts.spells;
using UnityEngine;
using DuloGames.UI;

internal class Fireball : Spell
{
    public Fireball(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {
        
    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Icon_Fireball_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);

        spell.Description = "Hurl a flaming fireball against your enemies";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 5f;
        // It has no InstantCast flag, so SpellLogic shows the cast bar for this duration.
        spell.CastTime = 1.9f;
        spell.PowerCost = 5;
        spell.StatMulti = Spell.BASE_SCALE_MAGIC;
        spell.Value = 30;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Fireball Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Fireball");
    }

    public override void Execute()
    {
        Debug.Log("Fireball Execute called");
        float damage = Locator.GetGame().DealDamgeToFirstEnemy(this.GetValueByRankAndScaling(), IsCrit(), (int) GetSpell().SpellType, 0);
    }
}
