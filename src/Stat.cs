/// <summary>
/// Stat ids a spell can scale with (UISpellInfo.ScaleStat); 0 is the default, Intelligence.
/// </summary>
public static class Stat
{
    public const int INTELLIGENCE = 0;
    public const int STRENGTH = 1;
    public const int STAMINA = 2;
    public const int AGILITY = 3;
    public const int ARMOR = 4;
}
