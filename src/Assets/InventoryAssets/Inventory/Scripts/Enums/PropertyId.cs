/*
 * Names item properties for damage, defense and health or mana restoration.
 */
namespace Assets.InventoryAssets.Inventory.Scripts.Enums
{
    public enum PropertyId
    {
        PhysicDamage,
        MagicDamage,
        PhysicDefense,
        MagicDefense,
        RestoreHealth,
        RestoreMana
    }
}
