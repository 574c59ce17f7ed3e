/*
 * Instant self-heal that works as a consumable. Each Execute heals the player by a fixed 200 and
 * lowers by one the Value of the spell database entry that has this spell's ID. It then saves the
 * player data and refreshes the spell slots.
 */
using Assets.Scripts.spells.skill;
using DuloGames.UI;
using UnityEngine;

internal class Potion : Spell
{
    public Potion(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    { }

    public static new UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "hp";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);
        spell.Description = "Drink a potion to restore health";
        spell.Cooldown = 10;
        spell.Flags = UISpellInfo_Flags.InstantCast;
        spell.SpellType = Assets.Scripts.spells.SpellType.TRUE;
        spell.PowerCost = 5;
        // Here Value is not a heal amount, because Execute uses a fixed 200. It is the field that
        // Execute decrements on the database entry.
        spell.Value = 3;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Potion Initiate called");
        Locator.GetPlayerAnimation().SpellAnimation("Potion");
    }

    public override bool NeedTarget()
    {
        return false;
    }

    public override void Execute()
    {
        float value = 200;
        Locator.GetPlayerCharacterData().Heal(value);

        // Reads the entry from UISpellDatabase by ID instead of using GetSpell(), so the change
        // lands on the database record that Save and UpdateSlotsInfo then use.
        UISpellDatabase.Instance.GetByID(GetSpell().ID).Value--;
        Locator.GetPlayerCharacterData().Save(true);
        Locator.GetSpellLogic().UpdateSlotsInfo();
    }
}
