/*
 * Tells whether a magazine is removable or integral. Removable is the default, value 0.
 */
namespace Assets.MilitaryHeroes.Scripts.Enums
{
    public enum MagazineType
    {
        Removable,
        Integral
    }
}
