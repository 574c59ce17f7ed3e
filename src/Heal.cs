/*
 * Builds a magic-scaled self-heal with a 1.4 second cast that needs no target: Execute restores
 * the rank- and stat-scaled value to the player and logs the amount.
 */
using Assets.Scripts.spells;
using UnityEngine;
using DuloGames.UI;
using Random = UnityEngine.Random;

internal class Heal : Spell
{
    public Heal(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {

    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Heal_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);

        spell.Description = "Heal yourself";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 2.3f;
        // It has no InstantCast flag, so the cast bar runs for these 1.4 seconds.
        spell.CastTime = 1.4f;
        spell.PowerCost = 5;
        spell.StatMulti = Spell.BASE_SCALE_MAGIC;
        spell.Value = 10;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Heal Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Heal");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        float heal = GetValueByRankAndScaling();
        Debug.Log("Heal Execute called " + heal);
        Locator.GetPlayerCharacterData().Heal(heal);
    }
}
