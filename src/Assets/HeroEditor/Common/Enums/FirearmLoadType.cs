/*
 * Lists three firearm load kinds, numbered 0 to 2 in declared order.
 */
namespace Assets.HeroEditor.Common.Enums
{
    public enum FirearmLoadType
    {
        Bolt,
        Drum,
        Lamp
    }
}
