/*
 * Instant self-buff that gives the player a RETALLIATION buff for Duration seconds, 6 here.
 * Initiate plays the animation. Execute, called once by Spell.Cast, builds the buff from the
 * rank-adjusted Value and adds it to the player's CharacterData. ScaleStat STRENGTH feeds the
 * description text only.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class Retalliation : Spell
{
    public Retalliation(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    /// <summary>
    /// Calls Spell.GetSpellInfo first, then sets the retaliation values. SpellType is replaced with
    /// TRUE.
    /// </summary>
    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Retalliation_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.ScaleStat = Stat.STRENGTH;
        spell.Description = "Return damage when someone attacks you";
        spell.Description += GetScaleText(spell.ScaleStat);
        spell.Cooldown = 15;
        spell.PowerCost = 5;
        // Value 25 goes through GetValueByRank, so a Rank/10 term of 1 gives a buff amount of 50.
        spell.Value = 25;
        spell.Duration = 6;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.SpellType = Assets.Scripts.spells.SpellType.TRUE;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Flurry Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Retalliation");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        Debug.Log("Retalliation Execute called");
        Buff retalli = new Buff((int)BUFF_TYPE.RETALLIATION, GetSpell().Duration, GetValueByRank(), GetSpell().Icon);
        Locator.GetPlayerCharacterData().AddBuff(retalli);
    }
}
