/*
 * Fills the value labels of the character window from the player's CharacterData every frame while
 * that window is visible, turning each number into text.
 */
using DuloGames.UI;
using UnityEngine;
using UnityEngine.UI;

public class CharacterStatsUpdater : MonoBehaviour
{
    public UIWindow characterWindow;
    
    public GameObject hp;
    public GameObject stamina;
    public GameObject strength;
    public GameObject agility;
    public GameObject intelligence;
    public GameObject armor;
    public GameObject magicResist;
    public GameObject block;
    public GameObject attack_speed;
    public GameObject damageMin;
    public GameObject critChanse;
    public GameObject critDamage;
    public GameObject lifeSteal;
    public GameObject thorns;
    public GameObject xp;
    public GameObject level;
    CharacterData playerData;
    // Start is called before the first frame update
    void Start()
    {
        // The player data is looked up once; if it is null at Start, Update never fills the
        // labels.
        playerData = Locator.GetPlayerCharacterData();
    }

    // Update is called once per frame
    void Update()
    {
        if (characterWindow.IsVisible && playerData != null)
        {
            // Health is rounded to whole numbers for display, e.g. 14.6 / 20 shows as 15 / 20.
            SetText(hp, System.Math.Round(playerData.hp)+" / "+System.Math.Round(playerData.maxHp));
            SetText(stamina, playerData.stamina);
            SetText(strength, playerData.strength);
            SetText(agility, playerData.agility);
            SetText(intelligence, playerData.intelligence);
            SetText(armor, playerData.armor);
            SetText(magicResist, playerData.magicResistance);
            SetText(block, playerData.blockChance);
            SetText(attack_speed, playerData.attack_speed);
            SetText(damageMin, playerData.autoDamage);
            SetText(critChanse, playerData.critChance+" %");
            // Shows the sum of both multipliers as a percentage, so the defaults 1.25 + 1.25 show
            // as 250 %.
            SetText(critDamage, ((playerData.critDamageMultiplier+playerData.baseCritDamageMultiplier) *100)+" %");
            SetText(lifeSteal, playerData.lifeSteal+" %");
            SetText(thorns, playerData.thorns+" %");
            SetText(xp, playerData.xp+" / "+playerData.xpForLevel);
            SetText(level, playerData.level);
        }
    }

    void SetText(GameObject textHolder, float value)
    {
        SetText(textHolder, value+"");
    }
    void SetText(GameObject textHolder, string textToSet)
    {
        // Writes to the second Text found in the holder's hierarchy, so every holder needs at
        // least two Text components.
        textHolder.GetComponentsInChildren<Text>()[1].text = textToSet;
    }
}
