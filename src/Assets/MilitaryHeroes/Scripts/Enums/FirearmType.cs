/*
 * Classifies firearms by kind. Unknown is value 0, so it is the default for unset fields.
 */
namespace Assets.MilitaryHeroes.Scripts.Enums
{
    public enum FirearmType
    {
        Unknown,
        Revolver,
        AutomaticPistol,
        UZI,
        SMG,
        Rifle,
        AssaultRifle,
        SniperRifle,
        Shotgun,
        RocketLauncher
    }
}
