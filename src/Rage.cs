/*
 * Instant self-buff that gives the player a RAGE buff. GetSpellInfo fills the spell info, with
 * ScaleStat set to STRENGTH so the description names that stat. Initiate plays the animation, and
 * Execute, called once by Spell.Cast, adds a 15-second buff whose amount is Value adjusted by
 * rank.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class Rage : Spell
{
    public Rage(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    /// <summary>
    /// Runs Spell.GetSpellInfo first, then sets the icon, the text and the costs. SpellType ends up
    /// as TRUE.
    /// </summary>
    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Rage_128";
        spell.ScaleStat = Stat.STRENGTH;
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.ScaleStat = Stat.STRENGTH;
        spell.Description = "Get mad and get extra strength";
        spell.Description += GetScaleText(spell.ScaleStat);
        spell.Cooldown = 60;
        spell.PowerCost = 5;
        spell.Value = 25;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.SpellType = Assets.Scripts.spells.SpellType.TRUE;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Infusion Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Rage");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        Debug.Log("Infusion Execute called");
        // The 15-second duration is written here and does not come from spell.Duration, which
        // GetSpellInfo does not set for this spell.
        Buff rage = new Buff((int)BUFF_TYPE.RAGE, 15, GetValueByRank(), GetSpell().Icon);
        Locator.GetPlayerCharacterData().AddBuff(rage);
    }
}
