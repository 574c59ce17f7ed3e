/*
 * Instant self-heal that restores the player's full health. Execute reads maxHp when it runs and
 * passes it to Heal, so the spell's Value of 0 and its rank play no part in the amount.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class Rebirth : Spell
{
    public Rebirth(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Rebirth_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.Description = "Instantly restores all your lost health";
        // The scale text uses whatever ScaleStat the incoming spell info already carries, because
        // this method does not set ScaleStat.
        spell.Description += GetScaleText(spell.ScaleStat);
        spell.Cooldown = 60;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.SpellType = global::Assets.Scripts.spells.SpellType.TRUE;
        spell.PowerCost = 5;
        spell.Value = 0;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Rebirth Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Rebirth");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        // Heal receives the whole of maxHp, so the amount is the same whatever health the player
        // has left.
        float value = Locator.GetPlayerCharacterData().maxHp;
        Debug.Log("Rebirth Execute called " + value);
        Locator.GetPlayerCharacterData().Heal(value);
    }
}
