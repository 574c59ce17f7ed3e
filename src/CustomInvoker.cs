/*
 * Maps a spell's display name to its Spell subclass and runs it. CastSpell builds the Spell
 * through GetSpell, calls Initiate, and then starts the coroutine returned by Cast on this
 * MonoBehaviour. The coroutine therefore stops if this component's GameObject is deactivated or
 * destroyed. GetSpell switches on UISpellInfo.Name against the string constants below, so stored
 * spell names must match them exactly.
 */
using Assets.Scripts;
using DuloGames.UI;
using UnityEngine;
using UnityEngine.EventSystems;  
using System.Linq;            
using UnityEngine.UI;
using Assets.Scripts.spells;
 
public class CustomInvoker : MonoBehaviour{

    //Spells
    public const string BIG_SWING = "Big Swing";
    public const string BLAST = "Blast";
    public const string BURN = "Burn";
    public const string CRIT_ALL_DAY = "Crit All Day";
    public const string FIREBALL = "Fireball";
    public const string FLURRY = "Flurry";
    public const string HEAL = "Heal";
    public const string INFUSION = "Infusion";
    public const string LIFE_STEAL = "Life Steal";
    public const string MAGIC_SHIELD = "Magic Shield";
    public const string MAGIC_WEAPON = "Magic Weapon";
    public const string POTION = "Potion";
    public const string RAGE = "Rage";
    public const string REBIRTH = "Rebirth";
    public const string RETALLIATION = "Retalliation";
    public const string REJUVINATION = "Rejuvination";
    public const string SHIELD_BASH = "Shield Bash";
    public const string SHIELD_WALL = "Shield Wall";

    /// <summary>
    /// Holds each of the eighteen name constants once, and GetSpell has one case for each. A new
    /// spell needs a constant, an entry here and a case in that switch.
    /// </summary>
    public static string[] possibleSpells = {POTION,
    FIREBALL,
    HEAL,
    BIG_SWING,
    LIFE_STEAL,
    BURN,
    INFUSION,
    RAGE,
    MAGIC_SHIELD,
    MAGIC_WEAPON,
    BLAST,
    CRIT_ALL_DAY,
    FLURRY,
    REBIRTH,
    RETALLIATION,
    REJUVINATION,
    SHIELD_BASH,
    SHIELD_WALL
    }; // Add new when new scipts added

    public void CastSpell(UISpellInfo spellInfo){
        Spell spell = GetSpell(spellInfo);
        // GetSpell returns null when the name matches no case, so an unknown or misspelled name
        // only logs a message and nothing is cast.
        if(spell != null){
             spell.Initiate();
             StartCoroutine(spell.Cast());
        }else{
            Debug.Log("Spell is null! Why, this should not happen");
        }
    }



    public static Spell GetSpell(UISpellInfo spellInfo){
        Spell spell = null;
        // A string switch compares exactly and case-sensitively, so a name such as fireball in
        // lower case matches no case and null is returned.
        switch(spellInfo.Name){
            case(BIG_SWING):
                spell = new BigSwing(spellInfo);
            break;
            case(BLAST):
                spell = new Blast(spellInfo);
            break;
            case(BURN):
                spell = new Burn(spellInfo);
            break;
            case(CRIT_ALL_DAY):
                spell = new CritAllDay(spellInfo);
            break;
            case(FIREBALL):
                spell = new Fireball(spellInfo);
            break;
            case(FLURRY):
                spell = new Flurry(spellInfo);
            break;
            case(HEAL):
                spell = new Heal(spellInfo);
            break;
            case(INFUSION):
                spell = new Infusion(spellInfo);
            break;
            case(LIFE_STEAL):
                spell = new LifeSteal(spellInfo);
            break;
            case(MAGIC_SHIELD):
                spell = new MagicShield(spellInfo);
            break;
            case(MAGIC_WEAPON):
                spell = new MagicWeapon(spellInfo);
            break;
            case(POTION): 
                spell = new Potion(spellInfo);
            break;
            case(RAGE):
                spell = new Rage(spellInfo);
            break;
            case(REBIRTH):
                spell = new Rebirth(spellInfo);
            break;
            case(RETALLIATION):
                spell = new Retalliation(spellInfo);
            break;
            case(REJUVINATION):
                spell = new Rejuvination(spellInfo);
            break;
            case(SHIELD_BASH):
                spell = new ShieldBash(spellInfo);
            break;
            case(SHIELD_WALL):
                spell = new ShieldWall(spellInfo);
            break;
        }
        return spell;
    }

    /// <summary>
    /// Builds a Spell only to read back its UISpellInfo. Callers must pass a name that matches one
    /// of the constants, because a null from GetSpell is dereferenced here without a check.
    /// </summary>
    public static UISpellInfo GetSpellInfo(UISpellInfo spell){
        return GetSpell(spell).GetSpell();
    }
}
