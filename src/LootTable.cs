/*
 * Static loot generation for a defeated character. GenerateLoot may add a potion charge, then
 * rolls for an item and, only if no item dropped, for a spell. It collects the names in the static
 * loot string that is shown to the player. New items get a type, quality, name, sell value and
 * stats. Stat rolls scale with player level and quality through ItemUtil.GetMin and GetMax, using
 * the per-stat base, multiplier and spread values below.
 */
using Assets.Scripts.spells;
using DuloGames.UI;
using UnityEngine;
using Assets.Scripts.util;
using Assets.Scripts.ui;

class LootTable
{
    // Items always gain the stats in the same order
    // 1. Damage
    // 2. Attack speed
    // 3. Armor
    // 4. Block chance
    // 5. Stamina
    // 6. Strength
    // 7. Intelligence
    // 8. Attack damage
    // 9. Crit chance
    // 10. HP per hit
    // 11. Thorns is last

    static float ItemMinMaxDifference = 1.5f;

    static float AttackSpeedItemMinMaxDifference = 0.8f;

    static float CritDamageMinMaxDifference = 0.8f;

    static float PercentageMinMaxDifference = 0.3f;

    static float GenericBase = 1;

    static float GenericMultiplier = 1.1f;

    static float DamageBase = 5;

    static float DamageMultiplier = 1;

    static float ArmorBase = 1;

    static float ArmorMultiplier = 1.1f;

    /// <summary>
    /// GenerateStat passes the level negated for this stat, and GenerateStats divides the rolled
    /// integer by 100. A roll of 180 therefore becomes an attack speed of 1.8.
    /// </summary>
    static float AttackSpeedBase = 250;

    static float AttackSpeedMultiplier = 0.8f;

    static float CritDamageBase = 0.01f;

    static float CritDamageMultiplier = 0.01f;

    static float PercentageBase = 0.2f;

    static float PercentageMultiplier = 0.2f;

    static float ThornsBase = 0.2f;

    static float ThornsMultiplier = 0.1f;

    static float BlockBase = 0.03f;

    static float BlockMultiplier = 0.01f;

    /// <summary>
    /// Upper limit for Block rolls. GenerateStat caps max at this value and lowers min to match.
    /// </summary>
    static int BlockMaxRoof = 50;

    static float SellValueBase = 1f;

    static float SellValueMultiplier = 2f;

    static float SellValueMinMaxDifference = 1.2f;

    /// <summary>
    /// Accumulates looted names during one GenerateLoot call. Concatenating null in C# yields an
    /// empty string, so the first append gives just a newline and the name.
    /// </summary>
    static string loot = null;

    public static void GenerateLoot(CharacterData enemyData){
        
        // Reset after each loot run through, so a kill without a drop shows no loot text
        loot = null;

        // The int Random.Range excludes its upper bound, so 0 to 99 with >= 70 is a 30% chance.
        // The roll only counts while the Potion spell's Value is under 10; at 9, one more charge
        // makes 10 and further potion drops stop.
        if(Random.Range(0,100) >= 70 && Locator.GetSpellLogic().GetSpellByName("Potion").Value < 10f){
            Locator.GetSpellLogic().GetSpellByName("Potion").Value += 1;
            loot = "\nPotion";
            Locator.GetPlayerCharacterData().Save(true);
        }

        // Items and spells exclude each other per call: the spell roll only happens when the item
        // roll failed.
        if(!ItemDropped()){SpellDropped();}

        Locator.GetSpellLogic().UpdateSlotsInfo();
        // Show result text on screen
        if(loot != null){
            Locator.GetUIHandler().SetLootText("You looted"+loot);
        }
    }

    private static bool ItemDropped(){
        // The roll is Random.Range(0, itemModifier) >= 80, with itemModifier = 130 - level floored
        // at 100. Level 1 gives 129 values of which 49 hit, about 38%. Level 30 and above give 100
        // values of which 20 hit, which is 20%.
        int itemModifier = 130 - Locator.GetPlayerCharacterData().level;
        if(itemModifier < 100){
            itemModifier = 100;
        }

        // Modify so that higher level gives higher drop rate
        if(Random.Range(0,itemModifier) >= 80) {
            UIItemInfo newItem = GenerateNewItem();
            Debug.Log("Got item in loot : "+newItem.Name+" of quality : "+EquipmentUtil.getDescriptiveQuality(newItem.Quality)); 
            loot = loot+"\n <color=#"+UIItemQualityColor.GetHexColor(newItem.Quality)+">"+newItem.GetDisplayName()+"</color>"; 
            // AddItemToLoot sells the item when the bag is full, but it is still listed in the
            // loot text and shown to the player.
            Locator.GetInventory().AddItemToLoot(newItem);
            Locator.GetPlayerCharacterData().Save(true);
            // New item, show to player
            Locator.GetUIHandler().ShowItem(newItem);
            return true;
        }
        return false;
    }

    private static bool SpellDropped(){
        // Increase the drop rate of spells too
        if(Random.Range(0, 100) >= 80) { // Now we add a new spell
            UISpellInfo newSpell = Assets.Scripts.spells.SpellGenerator.GenerateNewSpell();
            if(newSpell != null){
                // While the TUTORIAL_SPELL pref reads 0, a dropped spell pauses the game and goes
                // through the tutorial screen instead of the normal spell popup.
                if(PlayerPrefs.GetInt(Game.TUTORIAL_SPELL, 0) == 0){ // Show the tutorial!
                    Locator.GetGame().PauseGame(); // Pause game!
                    Locator.GetUIHandler().ShowTutorialSpell();
                    Locator.GetUIHandler().SetSpellToShow(newSpell);
                }else{
                   Locator.GetUIHandler().ShowSpell(newSpell); // Show it!
                }
                // The spell is stored before the slots are reassigned and refreshed, so those
                // calls include it.
                Assets.Scripts.spells.SpellGenerator.AddSpellToDatabase(newSpell);
                Debug.Log("Got spell in loot : "+newSpell.Name); 
                Locator.GetSpellLogic().AssignAllSpellsToSlots();
                Locator.GetSpellLogic().UpdateSlotsInfo();
                loot = loot+"\n <color=#"+ColorUtility.ToHtmlStringRGB(Locator.GetUIHandler().spellColor) + ">"+newSpell.Name+"</color>";
                Locator.GetPlayerCharacterData().Save(true);
                return true;
            }
        }
        return false;
    }

    public static UIItemInfo GenerateNewItem(){
        // The int Random.Range(1, 8) yields item types 1 to 7.
        return GenerateNewItemOfTypeAndName(Random.Range(1, 8), null);
    }

    public static UIItemInfo GenerateNewItemOfType(int itemType){
        return GenerateNewItemOfTypeAndName(itemType, null);
    }

    /// <summary>
    /// Order matters. EquipType is derived from ItemType, and the sprite name comes from the given
    /// name or the item. Sell value and stats then use quality and player level. The icon lookup
    /// comes last and needs both the sprite name and EquipType. Name is set equal to the sprite
    /// name.
    /// </summary>
    public static UIItemInfo GenerateNewItemOfTypeAndName(int itemType, string name){
        UIItemInfo item = new UIItemInfo();
        item.ItemType = itemType;
        item.EquipType = ItemUtil.ConvertToEquipType(item);
        item.Quality = ItemUtil.GenerateQuality();
        item.EquipSprite = GenerateItemName(name, item);
        item.Name = item.EquipSprite;
        item.SellValue = GenerateSellValue(item); 
        item = GenerateStats(item);
        // load icon
        item.Icon = Locator.GetIconCollection().GetIcon(item.EquipSprite, ItemUtil.GetIconTypeByItemType(item.EquipType.ToString()));
        return item;
    } 

    private static string GenerateItemName(string name, UIItemInfo item){
        if(name != null){
            return name;
        }
        return ItemUtil.GenerateEquipSprite(item);
    }

    private static UIItemInfo GenerateStats(UIItemInfo item){
        
        int playerLevel = Locator.GetPlayerCharacterData().level;
        if(item.IsWeapon()){
            item.AttackSpeed = GenerateStat(playerLevel, item, 1)/100.0f; // Set attack Speed first!
            item.Damage = GenerateStat(playerLevel, item, 0);
        }else {
            item.Armor = GenerateStat(playerLevel, item, 2);
        }

        // Generate stats based on quality
        int nbrOfExtraStats = (int)item.Quality;
        for(int i = 0; i < nbrOfExtraStats; i++){ 
            // There is no case for 9, so a roll of 9 adds no stat.
            switch(CalculationUtil.GetRandomInt(3, 12)){ // 12 is last index
                case(3): // Block only on non specific weapon gear
                    item.Block = GenerateStat(playerLevel, item, 3);
                break;
                case(4): // Stamina
                    item.Stamina = GenerateStat(playerLevel, item, 4);
                break;
                case(5): // Strength
                    item.Strength = GenerateStat(playerLevel, item, 5);
                break;
                case(6): // Intelligence
                    item.Intelligence = GenerateStat(playerLevel, item, 6);
                break;
                case(7): // Agility
                    item.Agility = GenerateStat(playerLevel, item, 7);
                break;
                case(8): // Crit Damage
                    item.CritDamage = GenerateStat(playerLevel, item, 8);
                break;
                case(10): // Hp per hit  
                    item.LifeSteal = GenerateStat(playerLevel, item, 10);
                break;
                case(11): // Thorns
                    item.Thorns = GenerateStat(playerLevel, item, 11);
                break;
                case(12): // Magic resistance
                   item.MagicResistance = GenerateStat(playerLevel, item, 12);
                break;
            }
        }

        return item;
    }

    /// <summary>
    /// Starts from the generic base, multiplier and 1.5 spread and overrides them per stat type.
    /// Types 4 to 7 and 12 keep all the generic values. Thorns and block change only their base and
    /// multiplier, keeping the generic spread.
    /// </summary>
    public static int GenerateStat(int level, UIItemInfo item, int statType){
        
        float minBase = GenericBase;
        float linearModifier = GenericMultiplier; 
        float diff = ItemMinMaxDifference;

        if(statType == 0){ // Damage
            minBase = DamageBase;
            linearModifier = DamageMultiplier;
        }else if(statType == 2){ // Armor
            minBase = ArmorBase;
            linearModifier = ArmorMultiplier;
        }else if(statType == 1){ // Attack speed
            minBase = AttackSpeedBase; 
            linearModifier = AttackSpeedMultiplier;
            diff = AttackSpeedItemMinMaxDifference;
            level = - level;// Attack speed gets LOWER with level!
        }else if(statType == 8){ // Crit Damage
            minBase = CritDamageBase;
            linearModifier = CritDamageMultiplier;
            diff = CritDamageMinMaxDifference;
        }else if(statType == 10){ // LIFE STEAL HAS 30pp lower then each of the other stats on same level
            minBase = PercentageBase;
            linearModifier = PercentageMultiplier;
            diff = PercentageMinMaxDifference;
        }else if(statType == 11){ // Thorns
            minBase = ThornsBase;
            linearModifier = ThornsMultiplier;
        }else if(statType == 3){ // Block Chancee
            minBase = BlockBase;
            linearModifier = BlockMultiplier;
        }

        int min = ItemUtil.GetMin(minBase, level, linearModifier, item.Quality);
        int max = ItemUtil.GetMax(minBase, level, linearModifier, diff, item.Quality);

        if(statType == 3){ // We have to bound block between 0 and 50!
            if(max >= BlockMaxRoof){
                max = BlockMaxRoof;
            }
            // Example: min 55 and max 60 become min 50 and max 50.
            if(min >= max){
                min = max;
            }
        }
        // The int Random.Range excludes max, so results lie from min to max - 1. When min equals
        // max, as after the block clamp, Unity returns min.
        return Random.Range(min, max);
    }

    /// <summary>
    /// Uses the same GetMin/GetMax curve with base 1, multiplier 2 and spread 1.2. The result is a
    /// float that always holds a whole number, because it comes from the int Random.Range.
    /// </summary>
    private static float GenerateSellValue(UIItemInfo item){
        int playerLevel = Locator.GetPlayerCharacterData().level;

        int min = ItemUtil.GetMin(SellValueBase, playerLevel, SellValueMultiplier, item.Quality);
        int max = ItemUtil.GetMax(SellValueBase, playerLevel, SellValueMultiplier, SellValueMinMaxDifference, item.Quality);

        return Random.Range(min, max);
    }
}
