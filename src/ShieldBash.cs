/*
 * Physical attack spell whose damage comes from the player's armor and max health. Initiate works
 * out Value from those stats and plays the animation. The spell is not InstantCast, so Spell.Cast
 * waits CastTime (0.8 s), plays the sound and then calls Execute once. Execute deals the
 * rank-adjusted Value to the first enemy.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class ShieldBash : Spell
{
    public ShieldBash(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "shield_bash_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.ScaleStat = Stat.ARMOR;
        spell.Description = "Bash your enemy with a shield";
        spell.Description += GetScaleText(spell.ScaleStat);
        spell.Cooldown = 4;
        spell.CastTime = 0.8f;
        spell.PowerCost = 5;
        spell.SpellType = Assets.Scripts.spells.SpellType.PHYSICAL;
        // Value is not set here. Initiate has to run before Execute, or the damage uses whatever
        // Value the spell info already held.
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("ShieldBash Initiate called");
        CharacterData player = Locator.GetPlayerCharacterData();
        // For example, armor 50 and maxHp 200 give 10 + 40 = 50. GetValueByRank then multiplies
        // that by 1 + Rank/10.
        GetSpell().Value = player.armor * 0.2f + player.maxHp * 0.2f;
        Locator.GetPlayerAnimation().SpellAnimation("Blast");
    }

    public override void Execute()
    {
        Debug.Log("ShieldBash Execute called");
        // IsCrit always returns false in Spell, so this hit never counts as a crit.
        Locator.GetGame().DealDamgeToFirstEnemy(GetValueByRank(), IsCrit(), (int)GetSpell().SpellType, 0);
    }
}
