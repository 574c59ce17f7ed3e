/*
 * Base class for spells. Each subclass passes its filled UISpellInfo to the constructor, which
 * keeps it and copies its CastTime into a field the instance can change. Cast is a coroutine that
 * starts the visual effect, waits according to Flags, CastTime and Ticks, and calls the virtual
 * Execute. The GetValue helpers turn the spell's Value into a rank-adjusted amount, and optionally
 * a stat-scaled one, for the living player.
 */
using Assets.Scripts.spells;
using Assets.Scripts.util;
using DuloGames.UI;
using System.Collections;
using UnityEngine;

public class Spell
{
    /// <summary>
    /// Folder under Resources that the subclasses join with an icon name for Resources.Load.
    /// </summary>
    public static string SPRITES_LOCATION = "Sprites/Spells/";

    /// <summary>
    /// Hex colors returned by GetScaleColor and used to color the stat name in descriptions.
    /// </summary>
    public static string STR_SCALED_SPELL_COLOR = "#800201";
    public static string INT_SCALED_SPELL_COLOR = "#06B3CC";
    public static string AGI_SCALED_SPELL_COLOR = "#E4E71A";
    public static string STA_SCALED_SPELL_COLOR = "#FFFFFF";
    public static string ARMOR_SCALED_SPELL_COLOR = "#935A30";

    /// <summary>
    /// When Ticks is 0, Execute runs once. When it is greater than 0, Execute runs that many times,
    /// each after a CastTime wait. The value stays on the instance until SetTicks is called again.
    /// </summary>
    private int Ticks;
    private UISpellInfo spell;
    /// <summary>
    /// Starts as the spell info's CastTime. SetCastTime changes only this copy and leaves
    /// UISpellInfo as it is.
    /// </summary>
    private float CastTime;
    private int targetId;
    private int sourceId;

    public static float BASE_SCALE_MAGIC = 3.5f;

    public Spell(UISpellInfo spellInfo)
    {
        this.spell = spellInfo;
        SetCastTime(this.GetSpell().CastTime);
    }

    /// <summary>
    /// Default only sets SpellType to MAGIC. Subclass versions call this first and then overwrite
    /// fields.
    /// </summary>
    public static UISpellInfo GetSpellInfo(UISpellInfo spell)
    {
        spell.SpellType = Assets.Scripts.spells.SpellType.MAGIC;
        return spell;
    }

    public IEnumerator Cast()
    {
        Locator.GetSpellLogic().SpellEffect(GetSpell().Name, GetSpellEffectOrigin());

        // Flags are compared with ==, so the instant branch is taken only when InstantCast is the
        // only flag set.
        if (this.GetSpell().Flags == UISpellInfo_Flags.InstantCast)
        {
            PlaySound();
            if (Ticks > 0)
            {
                // For example, with Ticks 3 and CastTime 2 the sound plays at once and Execute
                // runs at 2, 4 and 6 s.
                for (int i = 0; i < Ticks; i++)
                {
                    yield return new WaitForSeconds(this.GetCastTime());
                    this.Execute();
                }
            }
            else
            {
                this.Execute();
            }
        }
        else
        {
            // The non-instant path waits one CastTime before the sound. With ticks, each Execute
            // then waits a further CastTime: CastTime 1 and Ticks 3 run Execute at 2, 3 and 4 s.
            yield return new WaitForSeconds(this.GetCastTime());
            PlaySound();

            if (Ticks > 0)
            {
                if (Ticks > 0)
                {
                    for (int i = 0; i < Ticks; i++)
                    {
                        yield return new WaitForSeconds(this.GetCastTime());
                        this.Execute();
                    }
                }
                else
                {
                    this.Execute();
                }
            }
            else
            {
                this.Execute();
            }
        }
    }

    public GameObject GetSpellEffectOrigin()
    {
        return Locator.GetPlayer();
    }

    /// <summary>
    /// Builds a new line reading "Scales with" followed by the stat name in the stat's color. Both
    /// helpers return null for a stat other than the five handled.
    /// </summary>
    public static string GetScaleText(int spellType)
    {
        return "\nScales with " + GraphicUtil.ColorText(GetSpellTypeStatText(spellType), GetScaleColor(spellType));
    }

    public
    static string GetScaleColor(int statType)
    {
        if (statType == Stat.INTELLIGENCE)
        {
            return INT_SCALED_SPELL_COLOR;
        }
        else if (statType == Stat.STRENGTH)
        {
            return STR_SCALED_SPELL_COLOR;
        }
        else if (statType == Stat.STAMINA)
        {
            return STA_SCALED_SPELL_COLOR;
        }
        else if (statType == Stat.AGILITY)
        {
            return AGI_SCALED_SPELL_COLOR;
        }
        else if (statType == Stat.ARMOR)
        {
            return ARMOR_SCALED_SPELL_COLOR;
        }
        return null;
    }

    private static string GetSpellTypeStatText(int statType)
    {
        if (statType == Stat.INTELLIGENCE)
        {
            return "Intelligence";
        }
        else if (statType == Stat.STRENGTH)
        {
            return "Strength";
        }
        else if (statType == Stat.STAMINA)
        {
            return "Stamina";
        }
        else if (statType == Stat.AGILITY)
        {
            return "Agility";
        }
        else if (statType == Stat.ARMOR)
        {
            return "Armor";
        }
        return null;
    }

    public void PlaySound()
    {
        // The spell's Name is used as the audio key, so a sound must be registered under that
        // exact name.
        Locator.GetPlayerAudio().PlayAudioWithName(this.spell.Name);
    }

    public virtual void Initiate()
    {

    }

    public virtual void Execute()
    {
        Debug.Log("Spell Execute is called, this is wrong. Execute in spell is not yet implemented");
    }

    /// <summary>
    /// Spells that target only the player, such as the self-buffs, override this to return false.
    /// </summary>
    public virtual bool NeedTarget()
    {
        return true;
    }

    public UISpellInfo GetSpell()
    {
        return spell;
    }

    public void SetCastTime(float time)
    {
        this.CastTime = time;
    }

    public void SetTicks(int amount)
    {
        this.Ticks = amount;
    }

    public int GetTicks()
    {
        return this.Ticks;
    }

    public float GetCastTime()
    {
        return this.CastTime;
    }

    public void SetTargetID(int tId)
    {
        this.targetId = tId;
    }

    public int GetTargetId()
    {
        return this.targetId;
    }

    public int GetSourceID()
    {
        return sourceId;
    }

    public void SetSourceId(int sId)
    {
        sourceId = sId;
    }

    /// <summary>
    /// Compares only against the stored targetId, which SetTargetID sets and which is 0 before
    /// that.
    /// </summary>
    public bool CheckSameTarget(int target)
    {
        return target == targetId;
    }

    public bool IsCrit()
    {
        return false;
    }

    public float GetValueByRankAndScaling()
    {
        // A dead player gets 0, whatever the spell's stats are.
        if (!Locator.GetPlayerCharacterData().IsAlive())
        {
            return 0;
        }

        // Scaling stays 1 unless ScaleStat is STRENGTH or INTELLIGENCE. In those cases it is
        // StatMulti plus the stat divided by 100: StatMulti 3.5 and strength 40 give 3.9.
        float scaling = 1.0f;
        if (GetSpell().ScaleStat == Stat.STRENGTH)
        {
            scaling = GetSpell().StatMulti + (Locator.GetPlayerCharacterData().strength / 100.0f);
        }
        else if (GetSpell().ScaleStat == Stat.INTELLIGENCE)
        {
            scaling = GetSpell().StatMulti + (Locator.GetPlayerCharacterData().intelligence / 100.0f);
        }
        return GetValueByRank() * scaling;
    }

    public float GetValueByRank()
    {
        if (!Locator.GetPlayerCharacterData().IsAlive())
        {
            return 0;
        }

        // The result is Value × (1 + Rank/10). For example, a Rank/10 term of 1 doubles Value.
        float allStatsIncrease = 1f + (GetSpell().Rank / 10);
        return GetSpell().Value * allStatsIncrease;
    }
}
