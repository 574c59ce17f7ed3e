using Assets.Scripts.spells;
using Assets.Scripts.spells.skill;
using UnityEngine;

/// <summary>
/// A timed effect on a character. BuffUI times it out; while it is in the character's list,
/// Execute adds its effect each time CharacterData.UpdateData rebuilds the stats.
/// </summary>
public class Buff
{
    /// <summary>
    /// One numbering shared by BuffIds and BUFF_TYPE.
    /// </summary>
    public int buffType;
    public float duration;
    /// <summary>
    /// Strength of the effect; for the magic shield, the damage it still absorbs.
    /// </summary>
    public float value;
    public Sprite image;

    public Buff(int type, float duration, float value, Sprite image)
    {
        this.buffType = type;
        this.duration = duration;
        this.value = value;
        this.image = image;
    }

    public int getType()
    {
        return buffType;
    }

    public void Run()
    {
        Debug.Log("Buff of type " + buffType + " started for " + duration + " seconds with value " + value);
    }

    /// <summary>
    /// Runs after the base stats and items, so it works on the full values. Burn, Rejuvination
    /// and the magic shield change no stat.
    /// </summary>
    public void Execute(CharacterData character)
    {
        switch (buffType)
        {
            case (int)BUFF_TYPE.RAGE:
                character.strength += value;
                break;
            case (int)BuffIds.FLURRY:
                // attack_speed is seconds between swings, so 25 makes swings 25% faster.
                character.attack_speed = character.attack_speed / (1 + value / 100f);
                break;
            case (int)BuffIds.INFUSION:
                character.intelligence += value;
                break;
            case (int)BuffIds.CRIT_ALL_DAY:
                character.critChance += value;
                break;
            case (int)BUFF_TYPE.MAGIC_WEAPON:
                character.extraDamage += value;
                break;
            case (int)BUFF_TYPE.RETALLIATION:
                character.thorns += value;
                break;
            case (int)BUFF_TYPE.SHIELD_WALL:
                character.blockChance += value;
                break;
            case (int)BuffIds.ARMOR:
                // An armor of -1 means immune and stays so.
                if (character.armor > 0)
                {
                    character.armor *= value;
                }
                break;
        }
    }
}
