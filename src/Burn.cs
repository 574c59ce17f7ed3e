/*
 * Builds a damage-over-time spell. Initiate sets three ticks, locks onto the current enemy by
 * instance ID and shows a burn buff on that enemy's BuffUI, and each Execute damages that stored
 * target.
 */
using Assets.Scripts.spells;
using UnityEngine;
using DuloGames.UI;
using Random = UnityEngine.Random;

internal class Burn : Spell
{
    public Burn(UISpellInfo spellInfo) : base(GetSpellInfo(spellInfo))
    {

    }

    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell = Spell.GetSpellInfo(spell);
        spell.IconPath = SPRITES_LOCATION + "Burn_128";
        spell.Icon = Resources.Load<Sprite>(spell.IconPath);

        spell.Description = "Burn your enemy for a while";
        spell.Description += GetScaleText(spell.ScaleStat);

        // Configurations
        spell.Cooldown = 5f;
        spell.CastTime = 2f;
        spell.PowerCost = 5;
        spell.StatMulti = Spell.BASE_SCALE_MAGIC;
        spell.Value = 8;
        // Flagged InstantCast, so SpellLogic starts no cast bar even though CastTime is 2; the
        // cast time instead feeds the buff length in Initiate.
        spell.Flags = UISpellInfo_Flags.InstantCast;
        return spell;
    }

    public override void Initiate()
    {
        Debug.Log("Burn execute called");
        SetTicks(3);

        Locator.GetPlayerAnimation().SpellAnimation("Burn");

        GameObject enemy = Locator.GetEnemy();
        // Storing the ID lets Execute keep hitting this enemy through GetEnemyWithId even if a
        // different enemy becomes the first one.
        SetTargetID(enemy.GetInstanceID());

        BuffUI buffUI = enemy.GetComponent<BuffUI>();
        buffUI.AddBuffToUI(new Buff((int)BuffIds.BURN, this.GetCastTime() * this.GetTicks(), 0, this.GetSpell().Icon));
    }

    public override void Execute() {
        Locator.GetGame().DealDamgeToEnemy(Locator.GetEnemyWithId(GetTargetId()), this.GetValueByRankAndScaling(), IsCrit(), (int)GetSpell().SpellType, 0);
    }
}
