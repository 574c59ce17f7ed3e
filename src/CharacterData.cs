/*
 * Holds one combatant's stats, health, experience, gold and buffs, and resolves damage, healing
 * and death for the player hero and for enemies. UpdateData rebuilds the stats: SetBaseStats
 * resets them from the base fields, the hero's items and every active buff then add to them, and
 * maxHp and autoDamage are derived last. An incoming hit passes through thorns, a block roll,
 * armor or magic resistance and the first shield buff before hp drops. A kill hands the enemy's xp
 * to the player, rolls loot and tells the game. Progress goes to PlayerPrefs under a per-slot
 * prefix, and the Equip methods swap sprites on the child Character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.util;
using HeroEditor.Common;
using HeroEditor.Common.Data;
using UnityEngine;
using Character = Assets.HeroEditor.Common.CharacterScripts.Character;

public class CharacterData : MonoBehaviour
{
    /// <summary>
    /// Selects the PlayerPrefs key prefix, so 1 gives keys such as SaveSlot_1_level.
    /// </summary>
    public int savePosition = 1;
    
    /// <summary>
    /// SetBaseStats copies these into the working stats on every UpdateData, so a lasting change
    /// has to be made here rather than in the working fields.
    /// </summary>
    public float baseStamina;
    public float baseStrength;
    public float baseAgility;
    public float baseIntelligence;
    public float baseAttackSpeed;
    public float baseBlockChance;
    public float baseLifeSteal;
    public float baseThorns;
    public float baseArmor;
    public float baseMagicResist;

    /// <summary>
    /// Per-level growth: maxHp gains hpLevelMultiplier per level, autoDamage gains
    /// damageLevelMultiplier and the xp needed for a level grows by xpPerLevelMultiplier.
    /// </summary>
    public float hpLevelMultiplier = 2;
    public float damageLevelMultiplier = 0.5f;
    public float xpPerLevelMultiplier = 10;
    public float critFromAgiMulti = 0.3f;
    public float critDamageMultiplier = 1.25f;

    public float baseHp = 5;
    public float baseDamage = 1f;
    public float baseCritDamageMultiplier = 1.25f;
    public float baseXp = 100;
    public float xpForLevel = 100;
    public float maxHp = 10;

    /// <summary>
    /// Working stats are overwritten by SetBaseStats and then raised by items and buffs, so
    /// anything written here directly lasts only until the next UpdateData.
    /// </summary>
    public float stamina;
    public float strength;
    public float agility;
    public float intelligence;
    public float armor;
    public float magicResistance;
    public float attack_speed;
    public float damageMin;
    public float critChance; //Per agi
    public float blockChance;
    public float lifeSteal;
    public float thorns;

    public float extraDamage;
    /// <summary>
    /// For the hero this is progress toward xpForLevel; for an enemy CalculateXp sets it to the
    /// reward the player gets when it dies.
    /// </summary>
    public float xp;

    public float hp;
    public int level = 1;
    public float autoDamage = 1;
    
    public float gold;
    public int lives = 3;
    
    /// <summary>
    /// Mirrors buffs.Count after adds and removals.
    /// </summary>
    public int buffCount;
    /// <summary>
    /// Chooses the player path: items count toward stats, xp levels up, and death reports
    /// PlayerDied instead of dropping loot and destroying the object.
    /// </summary>
    public bool hero;
    bool isCasting;
    private List<Buff> buffs = new List<Buff>();
    /// <summary>
    /// Only handed out by GetDeBuffs here; nothing in this class adds to it or applies it.
    /// </summary>
    private List<Buff> deBuffs = new List<Buff>();

    /// <summary>
    /// Set by CharacterMovement when the character reaches its target.
    /// </summary>
    public bool isInPosition;

    void Start()
    {
        // Enemies take the current game level before xp and stats are derived, since both depend
        // on level.
        if (!hero)
        {
            level = Locator.GetGame().level;
        }
        buffs = new List<Buff>();
        deBuffs = new List<Buff>();
        CalculateXp();
        UpdateData();
        // Starts at full health; this must follow UpdateData so that maxHp already includes level
        // and stamina.
        hp = maxHp;
    }

    public void UpdateData()
    {
        // Resetting first makes items and buffs add onto base values rather than onto the previous
        // totals.
        SetBaseStats();
        if (hero)
        {
            foreach (var item in DuloGames.UI.UIItemDatabase.Instance.items)
            {
                item.Stats(this);
            }
        }

        foreach (var buff in buffs)
        {
            buff.Execute(this);
        }
        // Example: baseHp 5, level 3, hpLevelMultiplier 2 and stamina 4 give 5 + 6 + 4 = 15.
        maxHp = baseHp + (level * hpLevelMultiplier) + stamina;
        // Example: baseDamage 1, level 3 and multiplier 0.5 with no extraDamage give 1 + 1.5 =
        // 2.5.
        autoDamage = baseDamage + (level * damageLevelMultiplier) + extraDamage;
    }

    public void ClearBuffsAndStats()
    {
        // Drops every buff and every spell cooldown, rebuilds stats without buffs and refills hp.
        buffs.Clear();
        Locator.GetSpellLogic().ClearAllCooldowns();
        UpdateData();
        hp = maxHp;
    }

    public void SetBaseStats()
    {
        extraDamage = 0;
        armor = baseArmor;
        magicResistance = baseMagicResist;
        strength = baseStrength;
        stamina = baseStamina;
        attack_speed = baseAttackSpeed;
        intelligence = baseIntelligence;
        agility = baseAgility;
        blockChance = baseBlockChance;
        lifeSteal = baseLifeSteal;
        thorns = baseThorns;
        critDamageMultiplier = baseCritDamageMultiplier;
        // Uses the agility just set above, so agility 10 with the default multiplier gives 10 *
        // 0.3 = 3.
        critChance = agility * critFromAgiMulti;
    }

    public void AddXp(float xpToAdd)
    {
        xp += xpToAdd;
        CalculateXp();
    }

    public void CalculateXp()
    {
        if (hero)
        {
            // Example: baseXp 100 at level 3 needs 100 + 30 = 130; holding 150 moves to level 4
            // with 20 left over, and the next threshold is 140.
            xpForLevel = baseXp + (level * xpPerLevelMultiplier);
            
            if (xp >= xpForLevel)
            {
                level++;
                xp = xp - xpForLevel;
                // The recursive call handles a gain large enough for several levels, and each
                // level gained runs LevelUpEffect once.
                CalculateXp();
                LevelUpEffect();
                return;
            }
        }
        else
        {
            // For an enemy xp is its kill reward rather than progress, e.g. level 5 gives 100 + 50
            // = 150.
            xp = baseXp + (level * xpPerLevelMultiplier);
        }
    }

    private void LevelUpEffect()
    {
        // Recomputes stats so maxHp and autoDamage reflect the new level; hp itself is not
        // refilled.
        UpdateData();
        Locator.GetPlayerAudio().PlayLevelUpAudio();
        Locator.GetUIHandler().SetLevelUpText("You leveled up!");
    }

    /// <summary>
    /// The buff shows in this character's own grid and its stats are refreshed at once, so a boss
    /// buff lands on the boss and runs out there.
    /// </summary>
    public void AddBuff(Buff buff)
    {
        GetComponent<BuffUI>().AddBuffToUI(buff);
        buffs.Add(buff);
        // The buff is in the list before UpdateData runs, so its Execute is already part of the
        // recomputed stats.
        buff.Run();
        buffCount = buffs.Count;
        UpdateData();
    }

    public void RemoveBuff(Buff buff)
    {
        Debug.Log("Removing buff of type : "+buff.getType());
        // Unlike AddBuff this neither touches the buff grid nor recomputes stats, so the buff's
        // effect stays until UpdateData next runs.
        buffs.Remove(buff);
        buffCount = buffs.Count;
    }

    public void RemoveBuff(int buffType)
    {
        Debug.Log("Removing buff of type : "+buffType+" by index");
        int index = -1;
        // The scan does not stop at a match, so when several buffs share the type the last one is
        // removed; a type with no match leaves the list unchanged.
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].getType() == buffType)
            {
                Debug.Log("Found buff to remove at position : "+i);
                index = i;
            }
        }
        
        if (index >= 0)
        {
            buffs.RemoveAt(index);
        }
        buffCount = buffs.Count;
    }

    public List<Buff> GetBuffs()
    {
        return buffs;
    }
    public List<Buff> GetDeBuffs()
    {
        return deBuffs;
    }

    public bool HasBuffActive(int buffType)
    {
        foreach (var buff in buffs)
        {
            if (buff.buffType == buffType)
            {
                return true;
            }
        }

        buffCount = buffs.Count;
        return false;
    }

    public float TakeDamage(float damage, bool crit, int damageType, float penetration, GameObject source)
    {
        if (IsAlive())
        {
            // Reflected damage carries type 8, which never reflects again, so two thorns
            // characters do not bounce damage back and forth; e.g. 20 damage against thorns 15
            // sends 3 back. This happens before the block roll, so a blocked hit still reflects.
            if (thorns > 0 && damageType != 8)
            {
                float thornsDamage = damage * (thorns / 100);
                source.GetComponent<CharacterData>().TakeDamage(thornsDamage, false, 8, 0, this.gameObject);
            }

            // A roll of 0 to 99 under blockChance blocks, so 10 blocks one hit in ten and 0 none.
            if (CalculationUtil.GetRandomInt(0, 100) < blockChance)
            {
                CreateScrollingCombatText("Blocked");
                return 0f;
            }
            
            float damageAfterResistance;
            
            // Types 2 and 8 are reduced by armor, type 4 by magic resistance, and any other type
            // passes through the reduction with zero resistance and zero penetration.
            if (damageType == 2 || damageType == 8)
            {
                // A resistance of exactly -1 marks immunity to that damage type.
                if (armor == -1f)
                {
                    CreateScrollingCombatText("Immune");
                    return 0f;
                }
                damageAfterResistance = CalculationUtil.CalculateDamageAfterReduction(armor, penetration, damage);
            } else if (damageType == 4)
            {
                if (magicResistance == -1f)
                {
                    CreateScrollingCombatText("Immune");
                    return 0f;
                }
                damageAfterResistance = CalculationUtil.CalculateDamageAfterReduction(magicResistance, penetration, damage);
            }
            else
            {
                damageAfterResistance = CalculationUtil.CalculateDamageAfterReduction(0, 0, damage);
            }

            // Shields absorb what is left after resistance, not the raw hit.
            float damageAfterShield = GetDamageAfterShield(damageAfterResistance);
            
            hp -= damageAfterShield;

            var realDamage = damageAfterShield;
            // realDamage counts only the hp actually lost: at 5 hp an 8-point hit leaves hp at -3
            // and reports 8 + (-3) = 5.
            if (hp <= 0)
            {
                realDamage = damageAfterShield + hp;
            }

            // The floating text shows the full post-shield damage, not the capped realDamage.
            CreateScrollingCombatText(damageAfterShield, damageType, crit);

            if (!IsAlive())
            {
                CharacterDied();
            }
            
            return realDamage;

        }

        // A dead character takes nothing, reflects nothing and reports 0.
        return 0f;
    }

    private void CharacterDied()
    {
        if (hero)
        {
            Locator.GetGame().PlayerDied();
        }
        else
        {
            // The enemy's xp field holds the reward that CalculateXp set from its level.
            Locator.GetPlayerCharacterData().AddXp(xp);
            LootTable.GenerateLoot(this);
            Locator.GetGame().EnemyDied(this);
        }

        this.gameObject.GetComponent<CharacterAudio>().PlayDeathAudio();
        this.gameObject.GetComponent<CharacterAnimation>().DieAnimation();
        if(this.gameObject != null && this.gameObject.GetComponent<HealthBar>() != null) this.gameObject.GetComponent<HealthBar>().HideHealthBar();
        this.gameObject.GetComponent<BuffUI>().RemoveAllFromUI();
        if (!hero)
        {
            // The enemy object stays for 1.25 seconds before DestroyObject removes it; the hero's
            // object is kept.
            Invoke("DestroyObject", 1.25f);
        }
    }

    /// <summary>
    /// Only the first type 5 buff absorbs damage; its value is the remaining shield pool. A shield
    /// that is spent leaves this character's grid, which also takes it off the buff list.
    /// </summary>
    private float GetDamageAfterShield(float damageAfterArmor)
    {
        float returnFloat = damageAfterArmor;
        foreach (var buff in GetBuffs())
        {
            if (buff.buffType == 5)
            {
                // Example: a shield of 10 hit for 4 keeps 6 and lets nothing through; hit for 12
                // it lets 2 through and is removed. A hit of exactly 10 also removes it and lets 0
                // through.
                if (buff.value - damageAfterArmor > 0)
                {
                    buff.value = buff.value - damageAfterArmor;
                    return 0;
                }
                else
                {
                    Debug.Log("Shield could not block any more damage, removing buff");
                    GetComponent<BuffUI>().RemoveBuffFromUI(buff);
                    return damageAfterArmor - buff.value;
                }
            }
        }
        return returnFloat;
    }

    private void CreateScrollingCombatText(string text) {
        GameObject ps = Instantiate(Locator.GetUIHandler().GetScrollingTextPrefab(), transform.position, Quaternion.identity);
        ps.GetComponent<ScrollingCombatText>().SetValue(text);
    }
    
    private void CreateScrollingCombatText(float amount, int type, bool crit) {
        GameObject ps = Instantiate(Locator.GetUIHandler().GetScrollingTextPrefab(), transform.position, Quaternion.identity);
        ps.GetComponent<ScrollingCombatText>().SetValue(amount, type, crit);
    }

    public bool CanAfford(double cost)
    {
        if (gold >= cost)
        {
            return true;
        }

        return false;
    }

    public void DestroyObject()
    {
        Destroy(gameObject);
    }

    public void Heal(float amount)
    {
        if (IsAlive())
        {
            float realHeal = amount;
            // The missing health is measured before hp changes, so the shown amount can be capped
            // to it.
            float remaining = (maxHp - hp);
            
            hp += amount;
            if (hp > maxHp)
            {
                hp = maxHp;
            }

            // Example: maxHp 20, hp 15, heal 8 leaves hp at 20 and shows 5.
            if (Math.Abs(realHeal) > remaining)
            {
                realHeal = remaining;
            }

            if (realHeal > 0)
            {
                // The amount is passed negated with type 4, and nothing is shown when the
                // character is already at full health.
                CreateScrollingCombatText(-realHeal, 4, false);
            }
        }
    }

    public float GetDamageAuto(bool crit)
    {
        // The roll lies between autoDamage scaled by 0.8 and by 1.2, each rounded to an int;
        // autoDamage 2.5 gives bounds 2 and 3. Math.Round defaults to banker's rounding, so a
        // scaled value of 2.5 becomes 2.
        float returnValue = CalculationUtil.GetRandomInt((int)System.Math.Round(autoDamage * 0.8), (int)System.Math.Round(autoDamage * 1.2));

        if (crit)
        {
            // Example: a roll of 2 with the default 1.25 multiplier gives 2.5.
            returnValue = returnValue * critDamageMultiplier;
        }

        return returnValue;
    }

    public bool IsAlive()
    {
        if (hp > 0)
            return true;

        return false;
    }

    public void SetCasting(bool casting)
    {
        isCasting = casting;
    }

    public bool IsCasting()
    {
        return isCasting;
    }

    public void RemoveGold(double cost)
    {
        // Save(false) writes only the PlayerPrefs fields, not the database, and the inventory's
        // gold display is refreshed afterwards.
        gold -= (float) cost;
        Save(false);
        Locator.GetInventory().UpdateGoldInInventory();
    }
    
    public void AddGold(float sellValue)
    {
        gold += sellValue;
        Save(false);
        Locator.GetInventory().UpdateGoldInInventory();
    }

    public void Reset()
    {
        // Only the in-memory values change; nothing is persisted until Save is called.
        level = 1;
        xp = 0;
        gold = 0;
        lives = 3;
    }

    public void ResetEquipment()
    {
        Character characterComp = gameObject.GetComponentInChildren<Assets.HeroEditor.Common.CharacterScripts.Character>();
        characterComp.ResetEquipment();
        // Upper and lower armor both come from the Underpants2 set; First throws if no armor has
        // that name.
        characterComp.EquipUpperArmor(SpriteCollection.Instance.Armor.First(i => i.Name == "Underpants2").Sprites);
        characterComp.EquipLowerArmor(SpriteCollection.Instance.Armor.First(i => i.Name == "Underpants2").Sprites);
    }
    
    /// <summary>
    /// These three overloads ignore position and always fill the helmet slot.
    /// </summary>
    public void Equip(Sprite item, int position)
    {
        Character characterComp = gameObject.GetComponentInChildren<Assets.HeroEditor.Common.CharacterScripts.Character>();
        characterComp.EquipHelmet(item);
    }
    public void Equip(string itemName, string collection, int position)
    {
        Character characterComp = gameObject.GetComponentInChildren<Assets.HeroEditor.Common.CharacterScripts.Character>();
        // Single throws unless exactly one helmet matches both name and collection.
        characterComp.EquipHelmet(SpriteCollection.Instance.Helmet.Single(i => i.Name == itemName && i.Collection == collection).Sprite);
    }
    
    public void Equip(string itemName, int position)
    {
        Character characterComp = gameObject.GetComponentInChildren<Assets.HeroEditor.Common.CharacterScripts.Character>();
        characterComp.EquipHelmet(SpriteCollection.Instance.Helmet.Single(i => i.Name == itemName).Sprite);
    }

    public void Equip(string equipSprite, DuloGames.UI.UIEquipmentType equipType)
    {
        Character characterComp = gameObject.GetComponentInChildren<Assets.HeroEditor.Common.CharacterScripts.Character>();

        // A null sprite name empties the slot for that equipment type instead of equipping.
        if (equipSprite != null)
        {
            switch (equipType)
            {
                case DuloGames.UI.UIEquipmentType.Armor:
                {
                    characterComp.EquipUpperArmor(SpriteCollection.Instance.Armor.First(i => i.Name == equipSprite).Sprites);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Weapon:
                {
                    // The weapon and its trail are looked up by the same name in two collections,
                    // so both must contain it.
                    characterComp.EquipMeleeWeapon(SpriteCollection.Instance.MeleeWeapon1H.First(i => i.Name == equipSprite).Sprite, SpriteCollection.Instance.MeleeWeaponTrail1H.First(i => i.Name == equipSprite).Sprite);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Shield:
                {
                    characterComp.EquipShield(SpriteCollection.Instance.Shield.First(i => i.Name == equipSprite).Sprite);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Helm:
                {
                    characterComp.EquipHelmet(SpriteCollection.Instance.Helmet.First(i => i.Name == equipSprite).Sprite);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Cloak:
                {
                    characterComp.Cape = SpriteCollection.Instance.Cape.First(i => i.Name == equipSprite).Sprite;
                    // The cape is assigned as a property, so Initialize is needed to rebuild the
                    // character with it.
                    characterComp.Initialize();
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Gloves:
                {
                    // Gloves come from a full armor set, filtered down to the hand parts.
                    characterComp.EquipGloves(GetGlovesSprites(SpriteCollection.Instance.Armor.First(i => i.Name == equipSprite).Sprites));
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Leg:
                {
                    characterComp.EquipLowerArmor(GetLowerArmorprites(SpriteCollection.Instance.Armor.First(i => i.Name == equipSprite).Sprites));
                    break;
                }
            }
        }
        else
        {
            switch (equipType)
            {
                case DuloGames.UI.UIEquipmentType.Armor:
                {
                    characterComp.EquipUpperArmor(null);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Weapon:
                {
                    characterComp.EquipMeleeWeapon(null, null);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Shield:
                {
                    characterComp.EquipShield(null);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Helm:
                {
                    characterComp.EquipHelmet(null);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Cloak:
                {
                    characterComp.Cape = null;
                    characterComp.Initialize();
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Gloves:
                {
                    characterComp.EquipGloves(null);
                    break;
                }
                case DuloGames.UI.UIEquipmentType.Leg:
                {
                    characterComp.EquipLowerArmor(null);
                    // Emptying the leg slot puts the PeasantClothing lower parts back on rather
                    // than leaving legs bare.
                    characterComp.EquipLowerArmor(GetLowerArmorprites(SpriteCollection.Instance.Armor.First(i => i.Name == "PeasantClothing").Sprites));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Keeps only sprites named HandL, HandR, SleeveR or Finger, in their original order.
    /// </summary>
    private List<Sprite> GetGlovesSprites(List<Sprite> sprites)
    {
        var returnList = new List<Sprite>();
        foreach (Sprite sprite in sprites)
        {
            if (sprite.name == "HandL" || sprite.name == "HandR" || sprite.name == "SleeveR" || sprite.name == "Finger")
            {
                returnList.Add(sprite);
            }
        }

        return returnList;
    }
    
    /// <summary>
    /// Keeps only the Leg, Pelvis and Shin sprites of an armor set.
    /// </summary>
    private List<Sprite> GetLowerArmorprites(List<Sprite> sprites)
    {
        var returnList = new List<Sprite>();
        foreach (Sprite sprite in sprites)
        {
            if (sprite.name == "Leg" || sprite.name == "Pelvis" || sprite.name == "Shin")
            {
                returnList.Add(sprite);
            }
        }

        return returnList;
    }
    
    public void Save(bool saveDatabase)
    {
        // Level, xp, gold and lives are always written; the database is saved only when
        // saveDatabase is true.
        PlayerPrefs.SetInt(GetSaveSlot()+ "_level", level);
        PlayerPrefs.SetFloat(GetSaveSlot()+"_xp", xp);
        PlayerPrefs.SetFloat(GetSaveSlot()+"_gold", gold);
        PlayerPrefs.SetInt(GetSaveSlot()+"_lives", lives);
        
        if (saveDatabase)
        {
            //Save database
            DatabaseStorage db = new DatabaseStorage();
            db.Save();
        }
    }

    public void Load(bool loadDatabase)
    {
        // Missing keys give level 1, lives 3, and xp and gold 0, the default of
        // PlayerPrefs.GetFloat.
        level = PlayerPrefs.GetInt(GetSaveSlot()+"_level", 1);
        xp = PlayerPrefs.GetFloat(GetSaveSlot()+"_xp");
        gold = PlayerPrefs.GetFloat(GetSaveSlot()+"_gold");
        lives = PlayerPrefs.GetInt(GetSaveSlot()+"_lives", 3);
        
        if (loadDatabase)
        {
            //Load database
            DatabaseStorage db = new DatabaseStorage();
            db.Load();
        }
    }

    public String GetSaveSlot()
    {
        return "SaveSlot_" + savePosition;
    }
}
