/*
 * Maps number keys 1 to 6, on the top row or the keypad, to casting the spell in the slot with the
 * same number through SpellLogic.
 */
using UnityEngine;

public class InputLogic : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // The checks run in order and return on the first hit, so at most one spell is cast per
        // frame; pressing 1 and 2 together casts only slot 1.
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            Locator.GetSpellLogic().CastSpellOnPosition(1);
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            Locator.GetSpellLogic().CastSpellOnPosition(2);
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            Locator.GetSpellLogic().CastSpellOnPosition(3);
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            Locator.GetSpellLogic().CastSpellOnPosition(4);
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
        {
            Locator.GetSpellLogic().CastSpellOnPosition(5);
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
        {
            Locator.GetSpellLogic().CastSpellOnPosition(6);
        }
    }
}
