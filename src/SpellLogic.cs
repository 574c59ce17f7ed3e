/*
 * Connects the action bar and spell book UI to the spell database. It fills slots from each
 * spell's SlotPosition, records drag assignments, and checks a click before casting. A cast that
 * passes starts the cast bar for non-instant spells, hands the spell to the game and starts the
 * cooldown on every slot holding it. It also rebuilds spell book rows with rank-up prices, applies
 * rank-ups and resets, shows short notices, and spawns timed effects matched by name prefix.
 */
using Assets.Scripts.spells;
using Assets.Scripts.util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DuloGames.UI;
using Random = UnityEngine.Random;

public class SpellLogic : MonoBehaviour
{
    /// <summary>
    /// Slot IDs are looped up to this count: AssignAllSpellsToSlots covers IDs 0 to 5, while
    /// ClearAllHotKeys, ClearSpells and Reset cover 1 to 6.
    /// </summary>
    public static int TOTAL_SPELLS = 6;

    [SerializeField]
    private UICastBar m_CastBar;

    [SerializeField]
    private Transform[] m_SlotContainers;

    [SerializeField]
    private Transform m_Container;

    public GameObject spellCastingNotification;
    public GameObject spellInSpellBookPrefab;

    /// <summary>
    /// Effect entries searched by GetSpellSFXWithName; each supplies a prefab, delay, offsets,
    /// rotation and lifetime for SpellEffect.
    /// </summary>
    public List<SpellInfo> spellSFX;

    void Start()
    {
        AssignAllSpellsToSlots();

        if (m_SlotContainers.Length > 0)
        {
            for (int i = 0; i < m_SlotContainers.Length; ++i)
            {
                UISpellSlot[] slots = m_SlotContainers[i].GetComponentsInChildren<UISpellSlot>();

                foreach (UISpellSlot slot in slots)
                {
                    slot.onClick.AddListener(delegate (UISpellSlot arg0) { this.OnSpellClick(arg0); });
                    slot.onAssign.AddListener(delegate (UISpellSlot arg0) { this.OnAssign(arg0); });
                }
            }
        }

        // Hides every hotkey marker first; UpdateSlotsInfo then turns it back on only where the
        // Potion sits.
        ClearAllHotKeys();
        HideSpellMessage();
        UpdateSlotsInfo();
    }

    public void AssignAllSpellsToSlots()
    {
        // Every slot with IDs 0 to 5 is emptied first, so a spell moved to another position does
        // not stay in its old slot.
        for (int n = 0; n < TOTAL_SPELLS; n++)
        {
            foreach (UISpellSlot slot in UISpellSlot.GetSlotsWithID(n))
            {
                slot.Unassign();
            }
        }

        foreach (UISpellInfo spell in UISpellDatabase.Instance.spells)
        {
            // A negative SlotPosition means the spell is in the database but not placed; OnAssign
            // uses -1 for this.
            if (spell.SlotPosition >= 0)
            {
                // Every slot sharing that ID, in any container, gets the same spell.
                foreach (UISpellSlot slot in UISpellSlot.GetSlotsWithID(spell.SlotPosition))
                {
                    slot.Assign(spell);
                }
            }
        }
    }

    public void ClearAllHotKeys()
    {
        for (int n = 1; n <= TOTAL_SPELLS; n++)
        {
            foreach (UISpellSlot slot in UISpellSlot.GetSlotsWithID(n))
            {
                GameObject slotObject = slot.gameObject;
                Text hotkeyText = slotObject.GetComponentInChildren<Text>();
                Transform tolltipObject = slot.transform.Find("Hotkey");

                if (tolltipObject != null)
                {
                    Image hotKeyImage = tolltipObject.gameObject.GetComponentInChildren<Image>();
                    // Only slots that have a "Hotkey" child are touched; the marker image and the
                    // text are hidden.
                    hotkeyText.text = "";
                    hotKeyImage.enabled = false;
                    hotkeyText.enabled = false;
                }
            }
        }
    }

    public void UpdateSlotsInfo()
    {
        // Does nothing when the database instance does not exist yet.
        if (UISpellDatabase.Instance != null)
        {
            foreach (UISpellInfo spell in UISpellDatabase.Instance.spells)
            {
                if (spell.SlotPosition >= 0)
                {
                    foreach (UISpellSlot slot in UISpellSlot.GetSlotsWithID(spell.SlotPosition))
                    {
                        UpdateSlotHotkeyText(spell, slot);
                        slot.cooldownComponent.CheckForActiveCooldown();
                    }
                }
            }
        }
    }

    public void UpdateSlotHotkeyText(UISpellInfo spell, UISpellSlot slot)
    {
        GameObject slotObject = slot.gameObject;
        Text hotkeyText = slotObject.GetComponentInChildren<Text>();
        Transform tolltipObject = slot.transform.Find("Hotkey");

        if (tolltipObject != null)
        {
            Image hotKeyImage = tolltipObject.gameObject.GetComponentInChildren<Image>();

            // Only a spell named exactly "Potion" shows text, which is its Value: a Value of 3
            // displays "3". Any other spell, or a null spell, hides the marker and the text.
            if (spell != null && spell.Name != null && spell.Name.Equals("Potion"))
            {
                hotkeyText.text = spell.Value + "";
                hotKeyImage.enabled = true;
                hotkeyText.enabled = true;
                return;
            } else
            {
                hotkeyText.text = "";
                hotKeyImage.enabled = false;
                hotkeyText.enabled = false;
            }
        }
    }

    public void UpdateSpellBookSlots()
    {
        UISpellSlot[] slots = m_Container.gameObject.GetComponentsInChildren<UISpellSlot>();
        Demo_Spellbook_SpellRow[] currentSpellRows = m_Container.gameObject.GetComponentsInChildren<Demo_Spellbook_SpellRow>();
        UISpellInfo[] spells = UISpellDatabase.Instance.spells;

        // Nothing is rebuilt when the container currently holds no UISpellSlot or the database is
        // empty, so the old rows stay as they are.
        if (slots.Length > 0 && UISpellDatabase.Instance.spells.Length > 0)
        {
            // Destory old rows
            for (int i = 0; i < currentSpellRows.Length; i++)
            {
                // Destroy takes effect at the end of the frame, so the old rows still exist while
                // the new ones are added.
                Destroy(currentSpellRows[i].gameObject);
            }

            // Add new rows
            for (int i = 0; i < spells.Length; i++)
            {
                if (spells.Length > i && spells[i] != null)
                {
                    GameObject row = Instantiate(spellInSpellBookPrefab);
                    row.transform.SetParent(m_Container.gameObject.transform, false); // Worldpositionstays false makes sure that the UI scailing and position is kept correct
                    row.SetActive(true);
                    row.GetComponentInChildren<UISpellSlot>().Assign(spells[i]);
                    row.GetComponentInChildren<Demo_Spellbook_SpellRow>().SetSpellInfo(spells[i]);
                    Button button = row.GetComponentInChildren<Demo_Spellbook_SpellRow>().GetComponentInChildren<Button>();
                    Text buttonText = button.GetComponentInChildren<Text>();
                    // The cost is rounded before display and comparison; RankUpSpell rounds the
                    // same way, so the amount charged matches the price shown.
                    double rankUpCost = Math.Round(CalculationUtil.GetRankUpCost(spells[i]));
                    buttonText.text = "Rank up\ncost\n" + EquipmentUtil.GetDisplayPrice((float) rankUpCost);

                    Debug.Log("[" + spells[i].Name + "] Can afford [" + Locator.GetPlayerCharacterData().CanAfford(rankUpCost) + "] it where it cost : " + rankUpCost + " and we have gold : " + Locator.GetPlayerCharacterData().gold);
                    // Affordability is checked only during the rebuild, so button states change
                    // only when this method runs again, for example after RankUpSpell.
                    if (!Locator.GetPlayerCharacterData().CanAfford(rankUpCost))
                    {
                        button.interactable = false;
                        buttonText.color = Color.black;
                    } else
                    {
                        button.interactable = true;
                        buttonText.color = Color.white;
                    }
                }

            }
        }
    }

    public void RankUpSpell(UISpellSlot spellSlot)
    {
        Debug.Log("User wanted to rank up this spell : " + spellSlot.GetSpellInfo().Name);

        // The cost is taken before Rank is incremented, so the player pays the price shown on the
        // button for the current rank.
        Locator.GetPlayerCharacterData().RemoveGold(Math.Round(CalculationUtil.GetRankUpCost(spellSlot.GetSpellInfo())));
        // Rank is raised on the database entry found by ID, not on the slot's own spell info.
        UISpellDatabase.Instance.GetByID(spellSlot.GetSpellInfo().ID).Rank++;
        Locator.GetPlayerCharacterData().Save(true);
        // The action bar holds copies of the spells, so it is refilled to cast at the new rank.
        AssignAllSpellsToSlots();

        // Rebuilds the rows so prices and affordability reflect the new rank and the reduced gold.
        UpdateSpellBookSlots();
    }

    public UISpellInfo GetSpellByName(string spellName)
    {
        // Looks up IDs 0 to TOTAL_SPELLS inclusive, seven IDs, and returns the first spell whose
        // Name matches exactly, or null if none does.
        for (int i = 0; i <= SpellLogic.TOTAL_SPELLS; ++i)
        {
            UISpellInfo spell = UISpellDatabase.Instance.GetByID(i);

            if (spell != null && spell.Name != null && spell.Name.Equals(spellName))
            {
                return spell;
            }
        }

        return null;
    }

    public void OnAssign(UISpellSlot slot)
    {
        // Any spell already holding this slot ID loses it and gets -1, so a position belongs to at
        // most one database spell.
        foreach (UISpellInfo spell in UISpellDatabase.Instance.spells)
        {
            if (spell.SlotPosition == slot.ID)
            {
                spell.SlotPosition = -1;
            }
        }

        UISpellDatabase.Instance.GetByID(slot.GetSpellInfo().ID).SlotPosition = slot.ID;

        // Save database
        DatabaseStorage storage = new DatabaseStorage();
        storage.Save();

        Invoke("UpdateSlotsInfo", 0.2f);
    }

    public void CastSpellOnPosition(int position)
    {
        foreach (UISpellSlot slot in UISpellSlot.GetSlots())
        {
            // Clicks every slot with that ID that holds a spell; when there are several,
            // OnSpellClick runs once per slot and its checks decide whether the later clicks do
            // anything.
            if (slot.ID == position && slot.GetSpellInfo() != null)
            {
                OnSpellClick(slot);
            }
        }
    }

    public void OnSpellClick(UISpellSlot slot)
    {
        UISpellInfo spell = slot.GetSpellInfo();

        // Checks run in this order: cast bar and assignment, already casting, null spell,
        // cooldown, player alive, then target. Only the already-casting and missing-target cases
        // show the player a message.
        if (m_CastBar == null || !slot.IsAssigned())
            return;

        if (m_CastBar.IsCasting)
        {
            ShowAlreadyCastingMessage();
            return;
        }

        if (spell == null)
            return;

        if (spell.Cooldown > 0.0f && slot.cooldownComponent != null && slot.cooldownComponent.IsOnCooldown)
            return;

        if (!Locator.GetPlayerCharacterData().IsAlive())
        {
            return;
        }

        Spell spellCarrier = CustomInvoker.GetSpell(spell);

        // If CustomInvoker returns no Spell object, the target check is skipped and the cast still
        // goes ahead.
        if (spellCarrier != null && spellCarrier.NeedTarget() && !IsAnyEnemiesAlive())
        {
            ShowNeedsTarget();
            return;
        }

        // If the spell has a casttime, start casting it
        if (!spell.Flags.Has(UISpellInfo_Flags.InstantCast))
        {
            // The third argument is the end time: at Time.time 10 with CastTime 1.9, the bar ends
            // at 11.9.
            m_CastBar.StartCasting(spell, spell.CastTime, Time.time + spell.CastTime);
        }

        Locator.GetGame().Spell(spell);

        // The cooldown starts at click time, not when the cast bar finishes.
        UpdateCoolDownActionbar(spell);
    }

    public void UpdateCoolDownActionbar(UISpellInfo spellInfo)
    {
        foreach (UISpellSlot slot in UISpellSlot.GetSlots())
        {
            if (slot.cooldownComponent != null && slot.IsAssigned() &&
                slot.GetSpellInfo() != null && slot.cooldownComponent != null && slot.GetSpellInfo().ID == spellInfo.ID)
            {
                // Stops coroutines on the cooldown component so an earlier cooldown there cannot
                // keep running alongside the new one.
                slot.cooldownComponent.StopAllCoroutines();
                slot.cooldownComponent.StartCooldown(spellInfo.ID, spellInfo.Cooldown);
            }
        }
    }

    public void ClearAllCooldowns()
    {
        foreach (UISpellSlot slot in UISpellSlot.GetSlots())
        {
            if (slot.cooldownComponent != null && slot.IsAssigned() && slot.GetSpellInfo() != null &&
                slot.cooldownComponent != null)
            {
                slot.cooldownComponent.InterruptCooldown();
            }
        }
    }

    public void ClearSpells()
    {
        // Database entries are removed before slots with IDs 1 to 6 are emptied and the UI is
        // refreshed.
        UISpellDatabase.Instance.DeleteAll();

        for (int n = 1; n <= TOTAL_SPELLS; n++)
        {
            foreach (UISpellSlot slot in UISpellSlot.GetSlotsWithID(n))
            {
                slot.Unassign();
            }
        }

        UpdateSlotsInfo();
        UpdateSpellBookSlots();
    }

    public void Reset()
    {
        UISpellDatabase.Instance.DeleteAll();

        for (int n = 1; n <= TOTAL_SPELLS; n++)
        {
            foreach (UISpellSlot slot in UISpellSlot.GetSlotsWithID(n))
            {
                slot.Unassign();
            }
        }

        // The starting set is the Potion and Blast, and the slots are reassigned after each one is
        // added.
        SpellGenerator.AddSpellToDatabase(SpellGenerator.GenerateNewSpell("Potion"));
        AssignAllSpellsToSlots();
        SpellGenerator.AddSpellToDatabase(SpellGenerator.GenerateNewSpell("Blast"));
        AssignAllSpellsToSlots();

        UpdateSlotsInfo();
        UpdateSpellBookSlots();
    }

    public void SpellEffect(string spellNamePrefab, GameObject location)
    {

        foreach(SpellInfo spell in GetSpellSFXWithName(spellNamePrefab))
        {

            // Each matching effect waits spell.delay through DeviceUtil.Timeout and only then
            // reads the location's position, so the effect appears where the object is at that
            // moment.
            StartCoroutine(DeviceUtil.Timeout(() => {
                Vector3 playerPosition = location.transform.position;
                playerPosition.y += spell.heighOffset;
                // For example, a location at (2, 1, 0) with heighOffset 0.5 and locationOffset 1
                // gives a spawn point of (3, 1.5, 0).
                playerPosition.x += spell.locationOffset;
                Quaternion spellRotation = Quaternion.Euler(new Vector3(0, 0, spell.rotation));

                if (spell.effect != null)
                {

                    GameObject trail = Instantiate(spell.effect, playerPosition, spellRotation);

                    // The instance is destroyed spell.duration seconds after it is created; an
                    // entry with no effect prefab spawns nothing.
                    Destroy(trail, spell.duration);
                }
            }, spell.delay));
        }

    }

    private bool IsAnyEnemiesAlive()
    {
        GameObject[] enemies = Locator.GetEnemies();

        // An empty enemy array, or one where no enemy's CharacterData is alive, returns false.
        if(enemies.Length > 0)
        {
            foreach(GameObject enemy in enemies)
            {
                if(enemy.GetComponent<CharacterData>().IsAlive())
                {
                    return true;
                }
            }
        }

        return false;
    }

    private void ShowAlreadyCastingMessage()
    {
        spellCastingNotification.SetActive(true);

        Text text = spellCastingNotification.GetComponent<Text>();
        text.text = "Already casting";

        Invoke("HideSpellMessage", 1);
    }

    private void ShowNeedsTarget()
    {
        spellCastingNotification.SetActive(true);

        Text text = spellCastingNotification.GetComponent<Text>();
        text.text = "Need target";

        Invoke("HideSpellMessage", 1);
    }

    private void HideSpellMessage()
    {
        if(spellCastingNotification != null)
        {
            spellCastingNotification.SetActive(false);
        }
    }

    public List<SpellInfo> GetSpellSFXWithName(string spellName)
    {
        List<SpellInfo> spellInfos = new List<SpellInfo>();

        foreach (SpellInfo sfx in spellSFX)
        {
            // Matching is by prefix: an entry named "Fire" is returned for "Fireball", and several
            // entries can match one name.
            if (spellName.StartsWith(sfx.name))
            {
                spellInfos.Add(sfx);
            }
        }

        return spellInfos;
    }
}
