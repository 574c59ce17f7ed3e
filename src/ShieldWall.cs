/*
 * Instant self-buff that gives the player a SHIELD_WALL buff lasting Duration, 10 seconds.
 * Initiate plays the animation. Execute, called once by Spell.Cast, builds the buff from the
 * rank-adjusted Value and adds it to the player's CharacterData. ScaleStat STAMINA only changes
 * the description.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class ShieldWall : Spell
{
    public ShieldWall(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    /// <summary>
    /// Runs Spell.GetSpellInfo first for its defaults, then sets the values for this spell and
    /// replaces the MAGIC type with TRUE.
    /// </summary>
    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "ShieldWall_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.ScaleStat = Stat.STAMINA;
        spell.Description = "Increase your block chance";
        spell.Description += GetScaleText(spell.ScaleStat);
        spell.Cooldown = 60;
        spell.PowerCost = 5;
        // Value 30 is the buff amount before the rank multiplier, so a Rank/10 term of 0.5 gives
        // 45.
        spell.Value = 30;
        spell.Duration = 10;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.SpellType = Assets.Scripts.spells.SpellType.TRUE;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("ShieldWall Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Shield Wall");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        Debug.Log("ShieldWall Execute called");
        Buff shieldWall = new Buff((int)BUFF_TYPE.SHIELD_WALL, GetSpell().Duration, GetValueByRank(), GetSpell().Icon);
        Locator.GetPlayerCharacterData().AddBuff(shieldWall);
    }
}
