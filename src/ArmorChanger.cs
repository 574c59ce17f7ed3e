/*
 * Alternates this object's equipment between mrArmor and physArmor on a repeating timer. Each
 * switch applies the item's sprite, armor and magic resistance to the CharacterData on the same
 * object. itemEquipped remembers which item was applied last.
 */
using Assets.Scripts.util;
using DuloGames.UI;
using UnityEngine;

public class ArmorChanger : MonoBehaviour
{   
    public float firstTime = 0;
  
    [SerializeField] public float timeBetween = 5;

    public UIItemInfo physArmor;

    public UIItemInfo mrArmor;

    private int itemEquipped;

    private void Start(){
        itemEquipped = CalculationUtil.GetRandomInt(1, 2);
        InvokeRepeating("ChangeArmor", firstTime, timeBetween);
    }

    private void ChangeArmor()
    {
        // 0 is treated like 1, so even the field's default value starts the cycle with mrArmor.
        // Any value other than 0, 1 or 2 equips nothing.
        if(itemEquipped == 1 || itemEquipped == 0){
            itemEquipped = 2;
            Equip(mrArmor);
        }else if(itemEquipped == 2){
            itemEquipped = 1;
            Equip(physArmor);
        }
        
    }

    private void Equip(UIItemInfo item){
        this.gameObject.GetComponent<CharacterData>().Equip(item.EquipSprite, item.EquipType);
        // Also set the armor
        this.gameObject.GetComponent<CharacterData>().armor = item.Armor;
        this.gameObject.GetComponent<CharacterData>().magicResistance = item.MagicResistance;
    }
}
