/*
 * Builds an instant self-buff that needs no target: Execute gives the player an INFUSION buff for
 * a fixed 15 seconds, and its amount is the rank-adjusted Value.
 */
using Assets.Scripts.spells;
using UnityEngine;
using DuloGames.UI;
using Random = UnityEngine.Random;

internal class Infusion : Spell
{
    public Infusion(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {

    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Icon_Book_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);

        spell.Description = "Read a book and get a boost of intelligence";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 60f;
        spell.PowerCost = 5;
        spell.Value = 25;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.SpellType = SpellType.TRUE;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Infusion Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Infusion");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        Debug.Log("Infusion Execute called");
        // The length is the literal 15 rather than a Duration field, which this GetSpellInfo does
        // not set; GetValueByRank applies rank without stat scaling.
        Buff buff = new Buff((int) BuffIds.INFUSION, 15f, GetValueByRank(), GetSpell().Icon);
        Locator.GetPlayerCharacterData().AddBuff(buff);
    }
}
