/*
 * Declares ItemTag, for descriptive labels such as handedness and weapon kind, and ItemType, for
 * an item's category.
 */
namespace Assets.InventoryAssets.Inventory.Scripts.Enums
{
    public enum ItemTag
    {
        /// <summary>
        /// Undefined is value 0, so it is the default for unset fields.
        /// </summary>
        Undefined,
        NotForSale,
        OneHanded,
        TwoHanded,
        Sword,
        Axe,
        Hammer,
        Dagger,
        Spear,
        Wand,
        Bow
    }

    public enum ItemType
    {
        Undefined,
        Currency,
        Loot,
        Potion,
        Scroll,
        Helmet,
        Armor,
        Gloves,
        Boots,
        Ring,
        Necklace,
        Shield,
        Weapon,
        Supplies
    }
}
