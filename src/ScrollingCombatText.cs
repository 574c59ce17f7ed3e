/*
 * Floating combat number that rises and then removes itself. Start schedules destruction after 3
 * seconds. Update moves it up 3 units per second, about 9 units over its life. The two SetValue
 * overloads write colored rich text into the child TextMeshProUGUI, one for plain text and one for
 * a number colored by damage type.
 */
using System;
using UnityEngine;
using TMPro;

using Assets.Scripts.util;

internal class ScrollingCombatText : MonoBehaviour
{
    public Color physicalDamage;
    public Color magicalDamage;
    public Color trueDamage;
    public Color baseColor;
    public Color heal;
    public bool showZeroHeal;

    public float fontSize = 2f;
    public float fontSizeCrit = 2.8f;

    // Start is called before the first frame update
    void Start()
    {
        // The 3-second lifetime and the 3.0 rise speed in Update together decide how far the text
        // travels before it disappears.
        Destroy(gameObject, 3);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(0, (3.0f), 0) * Time.deltaTime);
    }

    public void SetValue(string value)
    {
        // Plain text always uses baseColor at the normal font size.
        string colorString = ColorUtility.ToHtmlStringRGB(baseColor);
        var text1 = gameObject.GetComponentInChildren<TextMeshProUGUI>();
        text1.fontSize = fontSize;
        string valueToUse = "<color=#" + colorString + ">" + value + "</color>";
        text1.text = valueToUse;
    }

    //Type 
    //1 = TRUE
    //2 = PHYSCIAL
    //4 = MAGICAL
    public void SetValue(float value, int type, bool crit)
    {
        string colorString = ColorUtility.ToHtmlStringRGB(baseColor);
        // A type code matching either the spell PHYSICAL value or the mitigation PHYSICAL value
        // gets the physical color.
        if (type == (int)Assets.Scripts.spells.SpellType.PHYSICAL
            || type == (int)DamageMitigationType.PHYSICAL)
        {
            colorString = ColorUtility.ToHtmlStringRGB(physicalDamage);
        }
        else if (type == (int)Assets.Scripts.spells.SpellType.MAGIC)
        {
            // For MAGIC, a positive value counts as damage and a negative one as healing. Zero
            // gets the heal color only when showZeroHeal is set and otherwise keeps baseColor.
            // Types that match no branch also keep baseColor.
            if (value > 0)
            {
                colorString = ColorUtility.ToHtmlStringRGB(magicalDamage);
            }
            else if (value < 0 || (value == 0 && showZeroHeal))
            {
                colorString = ColorUtility.ToHtmlStringRGB(heal);
            }
        }
        else if (type == (int)Assets.Scripts.spells.SpellType.TRUE)
        {
            colorString = ColorUtility.ToHtmlStringRGB(trueDamage);
        }

        var text1 = gameObject.GetComponentInChildren<TextMeshProUGUI>();
        text1.fontSize = fontSize;
        // The sign is dropped after rounding, so -12.6 is shown as "13". Math.Round rounds
        // midpoints to even, so 2.5 is shown as "2".
        string valueToUse = Math.Abs(Math.Round(value)).ToString();
        if (crit)
        {
            // A crit is shown as bold text between asterisks at fontSizeCrit, 2.8 against the
            // normal 2.
            valueToUse = "<b>*" + valueToUse + "*</b>";
            text1.fontSize = fontSizeCrit;
            Debug.Log("Critted, new value is [" + valueToUse + "] from damage before : " + Math.Abs(Math.Round(value)).ToString());
        }
        string toShow = "<color=#" + colorString + ">" + valueToUse + "</color>";
        text1.text = toShow;
    }
}
