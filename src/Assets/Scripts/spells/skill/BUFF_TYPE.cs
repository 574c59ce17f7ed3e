namespace Assets.Scripts.spells.skill
{
    /// <summary>
    /// Buff types of the skill spells; shares one numbering with Assets.Scripts.spells.BuffIds
    /// (1, 4, 6, 7 and 11 are there).
    /// </summary>
    public enum BUFF_TYPE
    {
        REJUV = 2,
        RAGE = 3,
        MAGIC_SHIELD = 5,
        MAGIC_WEAPON = 8,
        RETALLIATION = 9,
        SHIELD_WALL = 10
    }
}
