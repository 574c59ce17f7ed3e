/*
 * Shows one item at a time in a tooltip window and acts on it. ShowItem stores the item as
 * currentItem, opens the window and rebuilds the text through PrepareTooltip. PrepareTooltip
 * appends lines to description and compares each stat with the item of the same equip type that
 * the inventory reports as equipped. SellItem and EquipItem act on the stored currentItem, so
 * ShowItem must have run first. Stat lines use rich-text color tags: green for gains, red for
 * losses and white for values.
 */
using UnityEngine;
using UnityEngine.UI;
using DuloGames.UI;

public class TooltipManager : MonoBehaviour
{
    public UIWindow window;

    public Text title;

    public Text description;

    public UIItemInfo currentItem;

    public void ShowItem(UIItemInfo item){
        currentItem = item;
        window.Show();
        // This plain name is replaced by the colored title when PrepareTooltip runs.
        title.text = item.Name;
        // Every Add helper appends to description, so it must be emptied here or the previous
        // item's lines would remain.
        description.text = "";
        this.PrepareTooltip();
    }

    public void HideToolTip(){
        window.Hide();
        this.title.text = "";
        this.description.text = "";
    }

    public void SellItem(){
        Debug.Log("Tooltip- Selling item "+currentItem.Name);
        // The slots are rebuilt after the sale so they reflect whatever Sell changed in the
        // database.
        Locator.GetGame().Sell(currentItem);
        // Update inventory
        Locator.GetInventory().UpdateInventoryWithNewItems();
    }

    /// <summary>
    /// Any equipped item of the same equip type first moves to the lowest free bag slot, or is sold
    /// when there is none; then the shown item is marked equipped. If that free slot comes after
    /// the slot the new item left, the old item takes the vacated slot instead. For example,
    /// equipping from slot 2 when 5 is the first free slot puts the old item in 2. Equipping from
    /// slot 7 when 3 is free leaves it in 3.
    /// </summary>
    public void EquipItem(){
        Debug.Log("ToolTip Equipping item: "+currentItem.Name);
        int position = -1;
        // Read before EquipItem sets the new item's Position to -1, which would lose its former
        // bag slot.
        int positionOldItem = currentItem.Position;
        UIItemInfo equippedItem = GetCurrentItem(currentItem);
        if(equippedItem != null){
            position = Locator.GetInventory().MoveItemToInventory(equippedItem);
        }
        Locator.GetInventory().EquipItem(currentItem);
        // A position of -1 from MoveItemToInventory means the old item was sold, so nothing is
        // repositioned.
        if(position > 0 && positionOldItem < position){ // We have to update item position to new item
            Debug.Log("Position at better position bacome free with this move, set that as position instead");
            if(equippedItem != null){
                equippedItem.Position = positionOldItem;
                // equippedItem is the database entry itself, which the slots also hold, so both
                // writes reach the same item and the refresh below reads this position.
                UIItemDatabase.Instance.GetByID(equippedItem.ID).Position = positionOldItem;
            }
        }
        // The slots are redrawn once, after all position changes.
        Locator.GetInventory().UpdateInventoryWithNewItems();
    }

    /// <summary>
    /// Appends in a fixed order with blank lines between groups. The quality, type and price line
    /// comes first. Next come damage, speed and DPS for weapons, or armor, magic resistance and
    /// block for other items. The extra stats, the required level and the description follow.
    /// </summary>
    public void PrepareTooltip(){
        // With no item, only the title and empty description set by ShowItem remain.
        if( currentItem == null){
            return;
        }

        AddTitle("<color=#"+UIItemQualityColor.GetHexColor(currentItem.Quality)+">"+currentItem.GetDisplayName()+"</color>");

        string quality = "<color=#"+UIItemQualityColor.GetHexColor(currentItem.Quality)+">"+EquipmentUtil.getDescriptiveQuality(currentItem.Quality)+"</color>";
        string itemType = EquipmentUtil.getDescriptiveItemType(currentItem.EquipType);
        // The price is always drawn in the Legendary quality color, whatever the item's own
        // quality.
        string sellValue = "     <color=#"+UIItemQualityColor.GetHexColor(UIItemQuality.Legendary)+"> Sells for "+EquipmentUtil.GetEquipmentDisplayPrice(currentItem)+"</color>";
        AddLineColumn(quality+" "+itemType+" "+sellValue, "ItemAttribute");

        AddSpacer();

        // May be null when nothing of this equip type is equipped; AddStat1 then compares against
        // 0.
        UIItemInfo equippedItem = GetCurrentItem(currentItem);

        // Set Damage and Speed
        if(currentItem.ItemType == 1){ // Is a weapon
            // Damage and attack speed are printed without comparison; only DPS is compared.
            AddLineColumn(currentItem.Damage +" Damage", "ItemAttribute");
            // TwoDecimal rounds first, then the 0.0 format shows one decimal, so 1.57 is displayed
            // as 1.6.
            AddLineColumn(TwoDecimal(currentItem.AttackSpeed).ToString("0.0")+ " Attack speed", "ItemAttribute");
            AddStat1(currentItem, equippedItem, 13); // DPS
            // DPS= (Dmg/speed)
        }else {
            AddStat1(currentItem, equippedItem, 2); // Armor
            AddStat1(currentItem, equippedItem, 12); // Magic resistance
            AddStat1(currentItem,equippedItem, 3); // Block
        }

        AddSpacer();



        // All item stats!
        AddStat1(currentItem, equippedItem, 4); //Stamina
        AddStat1(currentItem, equippedItem, 5); // Strength
        AddStat1(currentItem, equippedItem, 6); // Intelligence
        AddStat1(currentItem, equippedItem, 7); // Agility
        AddStat1(currentItem, equippedItem, 10); // Life Steal
        AddStat1(currentItem, equippedItem, 11); // Thorns
        AddStat1(currentItem, equippedItem, 9); // Melee damage
        AddStat1(currentItem, equippedItem, 8); // Crit damage

        AddSpacer();

        // Addational requirement
        if(currentItem.RequiredLevel > 0){
            AddLine("Requires Level "+currentItem.RequiredLevel, "ItemAttribute");
        }

        // Item description
        if(!string.IsNullOrEmpty(currentItem.Description))
		{
			AddSpacer();
			AddLine(currentItem.Description, "ItemDescription");
		}
    }

    /// <summary>
    /// Compares one stat of newItem with the equipped item and appends at most one line; the
    /// parameter currentItem shadows the field here. Later checks overwrite earlier ones. Higher
    /// than equipped shows the value with a green plus difference, lower shows a red minus
    /// difference, equal and positive shows just the value, and both zero shows nothing. For
    /// example, armor 12 against 8 gives 12 Armor (+4), and 5 against 8 gives 5 Armor (-3).
    /// </summary>
    private void AddStat1(UIItemInfo newItem, UIItemInfo currentItem, int type){
        string showStat = null;
        string nameOfAttribute = "";
        string attackSymbol = "";
        float newAttributeVariabel = 0; 
        float currentAttributeVariabel = 0;

        switch(type)
        {
            case(2): //Armor
                newAttributeVariabel = newItem.Armor;
                currentAttributeVariabel = currentItem!=null? currentItem.Armor : 0;
                nameOfAttribute = " Armor";
                break;
            case(12): //Magic resistance
                newAttributeVariabel = newItem.MagicResistance;
                currentAttributeVariabel = currentItem!=null? currentItem.MagicResistance : 0;
                nameOfAttribute = " Magic resistance";
                break;
            case(3):
                newAttributeVariabel = newItem.Block;
                currentAttributeVariabel = currentItem!=null? currentItem.Block : 0;
                nameOfAttribute = "% Block";
                break;
            case(4):
                newAttributeVariabel = newItem.Stamina;
                currentAttributeVariabel = currentItem!=null? currentItem.Stamina : 0;
                nameOfAttribute = " Stamina";
                break;
            case(5):
                newAttributeVariabel = newItem.Strength;
                currentAttributeVariabel = currentItem!=null? currentItem.Strength : 0;
                nameOfAttribute = " Strength";
                break;
            case(6):
                newAttributeVariabel = newItem.Intelligence;
                currentAttributeVariabel = currentItem!=null? currentItem.Intelligence : 0;
                nameOfAttribute = " Intelligence";
                break;
            case(7):
                newAttributeVariabel = newItem.Agility;
                currentAttributeVariabel = currentItem!=null? currentItem.Agility : 0;
                nameOfAttribute = " Agility";
                break;
            case(8): // Crit damage
                newAttributeVariabel = newItem.CritDamage;
                currentAttributeVariabel = currentItem!=null? currentItem.CritDamage : 0;
                nameOfAttribute = "% Crit damage";
                attackSymbol = "%";
                break;
            case(10): // Life Steal
                newAttributeVariabel = newItem.LifeSteal;
                currentAttributeVariabel = currentItem!=null? currentItem.LifeSteal : 0;
                nameOfAttribute = "% Lifesteal";
                attackSymbol = "%";
                break;
             case(11): // Thorns
                newAttributeVariabel = newItem.Thorns;
                currentAttributeVariabel = currentItem!=null? currentItem.Thorns : 0;
                nameOfAttribute = "% Thorns";
                attackSymbol = "%";
                break;
            case(13): // DPS
                // DPS is damage divided by attack speed, rounded to two decimals; damage 8 at
                // speed 1.6 gives 5.
                newAttributeVariabel = TwoDecimal((newItem.Damage/newItem.AttackSpeed));
                currentAttributeVariabel = currentItem!=null? TwoDecimal((currentItem.Damage/currentItem.AttackSpeed)) : 0;
                nameOfAttribute = " Dps";
                break;
        }

        if(newAttributeVariabel > 0 && currentAttributeVariabel == 0){
            showStat = ColorGreen(Positive(newAttributeVariabel))+Desc(nameOfAttribute);
        }

        if(newAttributeVariabel == 0 && currentAttributeVariabel > 0){
            showStat = ColorWhite(Negative(newAttributeVariabel))+nameOfAttribute;
        }
            
        

        // Gains are rounded with TwoDecimal. For losses, only DPS is rounded, in the branch below.
        if(newAttributeVariabel > 0 && newAttributeVariabel > currentAttributeVariabel){
            showStat = ColorWhite(Neutral(newAttributeVariabel))+Desc(nameOfAttribute)+ColorGreen(Brackets(Positive(TwoDecimal(newAttributeVariabel - currentAttributeVariabel)) + attackSymbol));
        }else if(currentAttributeVariabel > 0 && newAttributeVariabel < currentAttributeVariabel){
            if(type == 13){
                showStat = ColorWhite(Neutral(newAttributeVariabel))+Desc(nameOfAttribute)+ColorRed(Brackets(Negative(TwoDecimal(currentAttributeVariabel - newAttributeVariabel))+attackSymbol));
            }else {
                showStat = ColorWhite(Neutral(newAttributeVariabel))+Desc(nameOfAttribute)+ColorRed(Brackets(Negative(currentAttributeVariabel - newAttributeVariabel) + attackSymbol));
            }
        }else if( newAttributeVariabel > 0 && newAttributeVariabel == currentAttributeVariabel){
             showStat = ColorWhite(Neutral(newAttributeVariabel))+Desc(nameOfAttribute);
        }

        if(showStat != null){
            AddLine(showStat, "ItemStat");
        }
    }

    /// <summary>
    /// Scales by 100, rounds with Mathf.Round and scales back, so 5.126 becomes 5.13. Mathf.Round
    /// sends exact halves to the even number, so 0.125 becomes 0.12.
    /// </summary>
    private float TwoDecimal(float value){
        return ((float)Mathf.Round(value * 100)/100);
    }

    /// <summary>
    /// The type argument is ignored, so ItemAttribute, ItemStat and ItemDescription lines all look
    /// the same; AddLineColumn likewise ignores its type.
    /// </summary>
    private void AddLine(string text, string type){
        AddLine(text);
    }

    private void AddLineColumn(string text, string type){
        this.description.text = this.description.text + text+"\n";
    }

    private void AddTitle(string text){
        this.title.text = text;
    }
    private void AddSpacer(){
        this.description.text = this.description.text + "\n";
    }

    private void AddLine(string text){
        this.description.text = this.description.text + text + "\n";
    }
    
    private string Negative(float stat){
        return "-"+stat;
    }

    private string Desc(string description){
        return description;
    }

    private string Positive(float stat){
        return "+"+stat;
    }

    private string Brackets(string stat){
        return " ("+stat+")";
    }

    private string Neutral(float stat){
        return ""+stat;
    }

    /// <summary>
    /// Opening rich-text color tags. Each Color helper wraps its text between one of these and
    /// END_COLOR_TAG.
    /// </summary>
    private string GREEN_COLOR = "<color=#009e47>";

    private string RED_COLOR = "<color=#c40c31>";

    private string WHITE_COLOR = "<color=#d9d7d7>";

    private string END_COLOR_TAG = "</color>"; 

    private string ColorGreen(string text){
        return GREEN_COLOR+text+END_COLOR_TAG;
    }

    private string ColorWhite(string text){
        return WHITE_COLOR+text+END_COLOR_TAG;
    }

    private string ColorRed(string text){
        return RED_COLOR+text+END_COLOR_TAG;
    }

    /// <summary>
    /// The lookup goes by the given item's equip type, so the result is the given item itself when
    /// that item is the equipped one, and the tooltip then compares it with itself.
    /// </summary>
    private UIItemInfo GetCurrentItem(UIItemInfo itemInfo){
        return Locator.GetInventory().GetCurrentItem((int)itemInfo.EquipType);
    }
}
