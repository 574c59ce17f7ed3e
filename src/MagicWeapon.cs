/*
 * Instant self-buff spell that puts a MAGIC_WEAPON buff on the player for Duration seconds.
 * GetSpellInfo fills the UISpellInfo before it reaches the base constructor. Initiate plays the
 * animation, and Execute, called once by Spell.Cast, builds the buff from the rank-adjusted Value
 * and adds it to the player's CharacterData.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class MagicWeapon : Spell
{
    public MagicWeapon(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    /// <summary>
    /// Calls the base version first for its MAGIC type, then replaces it with TRUE and sets the
    /// costs and timings.
    /// </summary>
    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "magic_weapon_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.Description = "Imbue you weapon with magic";
        spell.Description += GetScaleText(spell.ScaleStat);
        spell.Cooldown = 60;
        spell.PowerCost = 5;
        // Value 5 is the buff amount before the rank multiplier 1 + Rank/10 is applied.
        spell.Value = 5;
        spell.Duration = 15;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.StatMulti = BASE_SCALE_MAGIC;
        spell.SpellType = Assets.Scripts.spells.SpellType.TRUE;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("MagicShield Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Magic Weapon");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        Debug.Log("MagicWeapon Execute called");
        Buff magicWeapon = new Buff((int)BUFF_TYPE.MAGIC_WEAPON, GetSpell().Duration, GetValueByRank(), GetSpell().Icon);
        Locator.GetPlayerCharacterData().AddBuff(magicWeapon);
    }
}
