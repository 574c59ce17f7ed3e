/*
 * Keeps the bag and character equipment slots in step with UIItemDatabase. An item's Position of
 * -1 means equipped, and 1 to INVENTORY_SLOTS means a bag slot. Start caches the slots, fills them
 * from the database and then subscribes to their assign and click events. Those handlers write the
 * new Position back, refresh the player's CharacterData and save it. New loot and unequipped items
 * take the lowest free position; when the bag is full they are sold through the game instead.
 */
using System;
using UnityEngine;
using DuloGames.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events; 
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public int INVENTORY_SLOTS = 24;

    public GameObject character;

    public GameObject inventory;

    // All these are for the gold in your inventory
    public Text copparText;
    public Text silverText;
    public Text goldText;


    private UIEquipSlot[] characterSlots;
    private UIItemSlot[] inventorySlots;

    // Start is called before the first frame update
    public void Start()
    {
        characterSlots = character.GetComponentsInChildren<UIEquipSlot>();
        inventorySlots = inventory.GetComponentsInChildren<UIItemSlot>();
        // Filling runs before the listeners below are added, so these first Assign calls cannot
        // reach OnSlotAssign.
        UpdateInventoryWithNewItems();

        foreach(UIEquipSlot equipSlot in characterSlots){
            equipSlot.onAssign.AddListener(OnSlotAssign);
            equipSlot.onClick.AddListener(OnSlotClick);
        }

        foreach(UIItemSlot itemSlot in inventorySlots){
            itemSlot.onAssign.AddListener(OnSlotAssign);
            itemSlot.onClick.AddListener(OnSlotClick);
        }
    }

    // Update the character and inventory
    public void UpdateInventoryWithNewItems(){
        // For some strange reason we will only allow reloading of the slots here!
        if(inventorySlots != null && characterSlots != null){
            // The null checks cover calls that arrive before Start has cached the slots. In that
            // case nothing is cleared, and the bag branch below skips assignment.
            foreach(var slot in inventorySlots){
                slot.Unassign();
            }

            foreach(var slot2 in characterSlots){
                slot2.Unassign();
            }
        }
        
        // Each database item lands in at most one place. A negative Position goes to the first
        // usable equip slot of its EquipType, and any other value goes to bag slot Position-1.
        foreach(var item in UIItemDatabase.Instance.items){
            // Check equipped items first!
            if(item.Position < 0){ // Should be equipped, check equipment slots
                // If no enabled, active slot of that type exists, the item is left unshown; it is
                // not moved to the bag.
                UIEquipSlot unassignedSlot = GetSlotByType(item.EquipType);
                if(unassignedSlot != null){
                    unassignedSlot.Assign(item);
                    if(item.EquipSprite != null){ // There are some items that do not have an avatar
                        Locator.GetPlayerCharacterData().Equip(item.EquipSprite, item.EquipType);
                    }
                }
            }else {
                // Use the inventory!
                if(inventorySlots != null && inventorySlots.Length > item.Position-1){
                    // Positions are 1-based. With 24 slots, Position 1 maps to index 0 and
                    // Position 24 to index 23, while Position 25 fails the Length check and is
                    // skipped.
                    inventorySlots[item.Position-1].Assign(item);
                }
                
            }        
        }
    }

    /// <summary>
    /// Returns the first database item of that equip type whose Position is exactly -1, or null
    /// when nothing of that type is equipped.
    /// </summary>
    public UIItemInfo GetCurrentItem(int equipType){
        foreach(var item in UIItemDatabase.Instance.items){
            if((int)item.EquipType == equipType && item.Position == -1){ 
                return item;
            }        
        }
        return null;
    }

    public void AddItemToLoot(UIItemInfo item){
        // GetFreePosition returns -1 when the bag is full, so the > 0 test separates the two
        // cases. On success the item gets a new ID from the persisted counter, is stored at its
        // position, and the slots are rebuilt.
        int position = this.GetFreePosition();
        // Inventory is not full and we can place loot correctly
        if(position > 0){
            item.Position = position;
            item.ID = GetFirstFreeID();
            UIItemDatabase.Instance.Set(position, item);
            this.UpdateInventoryWithNewItems();
        }else {
            Debug.Log("We could not find a free position in inventory, selling item");
            // When the bag is full, the item goes to the game's Sell and is never stored in the
            // database here.
            Locator.GetGame().Sell(item);
            // Sell item for gold instead
        }
    }

    /// <summary>
    /// Returns the bag position the equipped item moved to, or -1 when the bag was full and it was
    /// sold instead. TooltipManager.EquipItem uses this value to decide where the old item ends up.
    /// </summary>
    public int MoveItemToInventory(UIItemInfo equippedItemToMove){
        // Add item to inventory first and then update slot 
        int position = GetFreePosition();
        
        if(position > 0 ){ // We have room in our inventory, add it here
            equippedItemToMove.Position = position;
            // UnEquip the character of the equipment
            Locator.GetPlayerCharacterData().Equip(null, equippedItemToMove.EquipType);
            // Update base data
            UIItemDatabase.Instance.GetByID(equippedItemToMove.ID).Position = position;
            // Both the passed object and the database entry with the same ID get the new position
            // before the stats are recomputed and saved. After this, a lookup for Position -1 no
            // longer finds the item.
            Locator.GetPlayerCharacterData().UpdateData();
            Locator.GetPlayerCharacterData().Save(true);
        }else {
           Debug.Log("We could not find a free position in inventory, selling item");
           Locator.GetGame().Sell(equippedItemToMove);
        }
        return position;
    }

    /// <summary>
    /// Increments a counter stored in PlayerPrefs under ITEM_ID_INC and returns it. The first ID
    /// handed out is 1, and later IDs keep rising across sessions without checking the database.
    /// </summary>
    private static int GetFirstFreeID(){
        int inc = PlayerPrefs.GetInt("ITEM_ID_INC", 0);
        inc++;
        PlayerPrefs.SetInt("ITEM_ID_INC", inc); 
        return inc;           
    }

    /// <summary>
    /// Scans positions 1 to INVENTORY_SLOTS and returns the lowest one no database item holds, or
    /// -1 if all are taken. Each step loops over every item. For example, with items at 1, 2 and 4,
    /// the result is 3.
    /// </summary>
    private int GetFreePosition(){
        UIItemDatabase itemDatabase = UIItemDatabase.Instance;
        for(int position = 1; position <= INVENTORY_SLOTS; position++){
            bool freePosition = true;
            foreach(var item in itemDatabase.items){
                if(item.Position == position){
                    freePosition = false;
                }
            }
            if(freePosition){
                return position;
            }
        }
        return -1;
    }

    /// <summary>
    /// Splits the total at 1000 per gold and 100 per silver, with the rest as coppar. For example,
    /// 12345 gives 12 gold, 3 silver and 45 coppar. The int cast drops any fraction, so 345.7 left
    /// over still shows 45.
    /// </summary>
    public void UpdateGoldInInventory(){
        float gold = Locator.GetPlayerCharacterData().gold;

        int gold_gold = (int) Math.Floor(gold/1000f);
        float countTowardsSilver = gold - (gold_gold * 1000);

        int gold_silver = (int) Math.Floor(countTowardsSilver/100f);
        int gold_coppar = (int) (countTowardsSilver - (gold_silver * 100));
        goldText.text = ""+gold_gold;
        silverText.text = ""+gold_silver;
        copparText.text = ""+gold_coppar;
    }

    public void OnSlotAssign(UIEquipSlot slot)
	{	
        EquipItem(slot.GetItemInfo());
	}

    /// <summary>
    /// Setting Position to -1 on the database entry found by ID is what marks the item equipped for
    /// GetCurrentItem and the loader. Stats are refreshed and saved before the avatar sprite
    /// changes. Callers that replace an item move the old one out first, as
    /// TooltipManager.EquipItem does.
    /// </summary>
    public void EquipItem(UIItemInfo item){
        UIItemDatabase.Instance.GetByID(item.ID).Position = -1;
        Locator.GetPlayerCharacterData().UpdateData();
        Locator.GetPlayerCharacterData().Save(true);
        Locator.GetPlayerCharacterData().Equip(item.EquipSprite, item.EquipType); 
    }

    /// <summary>
    /// If the item arriving in a bag slot was equipped, its avatar sprite is cleared first. Its
    /// Position then becomes the slot's ID, so slot IDs must use the same 1-based numbering as
    /// Position.
    /// </summary>
    public void OnSlotAssign(UIItemSlot slot)
	{	
        if(UIItemDatabase.Instance.GetByID(slot.GetItemInfo().ID).Position == -1){
            Locator.GetPlayerCharacterData().Equip(null, slot.GetItemInfo().EquipType);
        }
        UIItemDatabase.Instance.GetByID(slot.GetItemInfo().ID).Position = slot.ID;
        Locator.GetPlayerCharacterData().UpdateData();;
        Locator.GetPlayerCharacterData().Save(true);
	}

    public void DeleteItem(UIItemSlot slot)
	{	
        UIItemDatabase.Instance.Delete(slot.GetItemInfo());
	}

    public void DeleteItem(UIItemInfo item)
	{	
        UIItemDatabase.Instance.Delete(item);
	}

    /// <summary>
    /// Both click handlers open the shared tooltip on the slot's item, which TooltipManager keeps
    /// as currentItem for its SellItem and EquipItem.
    /// </summary>
    public void OnSlotClick(UIItemSlot slot)
	{
        Locator.GetTooltip().ShowItem(slot.GetItemInfo());
    }

    public void OnSlotClick(UIEquipSlot slot)
	{		
		Debug.Log("Character slot clicked : "+slot.name+ " item : "+slot.GetItemInfo().Name);
        Locator.GetTooltip().ShowItem(slot.GetItemInfo());
    }

    /// <summary>
    /// Searches the character's children anew on each call, not the cached array. Returns the first
    /// enabled slot on an active object whose equipType matches, or null if there is none.
    /// </summary>
    public UIEquipSlot GetSlotByType(UIEquipmentType type)
	{
		foreach (UIEquipSlot slot in character.GetComponentsInChildren<UIEquipSlot>()) 
		{
			if (slot.enabled && slot.gameObject.activeSelf && slot.equipType == type)
				return slot;
		}

		return null;
	}

    private void ResetEquipment(){
        Locator.GetPlayerCharacterData().ResetEquipment();
    }

    /// <summary>
    /// The database is wiped first, so the refresh below clears every slot and finds nothing to
    /// assign. Gold and the character's equipment are reset after that.
    /// </summary>
    public void ClearInventory(){
        UIItemDatabase.Instance.DeleteAll();
        UpdateInventoryWithNewItems();
        UpdateGoldInInventory();
        ResetEquipment();
    }

    /// <summary>
    /// Empties the database, then generates a FamilySword of type 1 and PeasantClothing of type 4.
    /// Their attack speed 1.6, damage 8 and armor 5 are fixed here, while their other rolled stats
    /// stay. Both are added to the bag and then equipped, which turns their Position into -1 before
    /// the slots are rebuilt.
    /// </summary>
    public void Reset(){
        UIItemDatabase.Instance.DeleteAll();
        UIItemInfo sword = LootTable.GenerateNewItemOfTypeAndName(1, "FamilySword");
        sword.AttackSpeed = 1.6f;
        sword.Damage = 8;
        UIItemInfo armor = LootTable.GenerateNewItemOfTypeAndName(4, "PeasantClothing");
        armor.Armor = 5;
        AddItemToLoot(sword);
        AddItemToLoot(armor);
        ResetEquipment();
        // EquipItem looks items up by ID, which AddItemToLoot assigns, so both items must be added
        // before they are equipped.
        EquipItem(sword);
        EquipItem(armor);
        UpdateInventoryWithNewItems();
        UpdateGoldInInventory();
    }

}
