/*
 * Heal-over-time spell that heals the player three times. GetSpellInfo sets CastTime to 2, and the
 * base constructor copies it. Initiate sets three ticks and shows a matching six-second REJUV icon
 * in the player's BuffUI. Spell.Cast then waits CastTime before each of the three Execute calls,
 * and each call heals by the scaled value.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class Rejuvination : Spell
{
    public Rejuvination(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Icon_Leafs_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.Description = "Heal yourself over time";
        spell.Description += GetScaleText(spell.ScaleStat);
        spell.Cooldown = 8;
        spell.CastTime = 2;
        spell.PowerCost = 5;
        spell.StatMulti = BASE_SCALE_MAGIC;
        spell.Value = 3;
        // With InstantCast and Ticks 3, Spell.Cast heals at 2, 4 and 6 seconds after the cast
        // starts.
        spell.Flags = UISpellInfo_Flags.InstantCast;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Rejuvination execute called");
        // Without this, Ticks would stay 0, and Cast would call Execute once with no wait.
        SetTicks(3);
        Locator.GetPlayerAnimation().SpellAnimation("Rejuvination");
        // The icon lasts CastTime × ticks = 2 × 3 = 6 s, which covers all three heals. The buff
        // goes only into BuffUI and not onto the character, so BuffUI skips UpdateData when the
        // icon expires.
        Buff rejuv = new Buff((int)BUFF_TYPE.REJUV, this.GetCastTime() * this.GetTicks(), 0, GetSpell().Icon);
        Locator.GetPlayerBuffUI().AddBuffToUI(rejuv);
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        // With StatMulti 3.5 and ScaleStat INTELLIGENCE, intelligence 50 gives scaling 4.0. Value
        // 3 at a rank multiplier of 1 then heals 12 per tick. Any other ScaleStat leaves scaling
        // at 1.
        Locator.GetPlayerCharacterData().Heal(GetValueByRankAndScaling());
    }
}
