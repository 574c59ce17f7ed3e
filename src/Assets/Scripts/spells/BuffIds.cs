namespace Assets.Scripts.spells
{
    /// <summary>
    /// Buff types of the spells here and the boss armour buff; shares one numbering with
    /// Assets.Scripts.spells.skill.BUFF_TYPE (2, 3, 5, 8, 9 and 10 are there).
    /// </summary>
    public enum BuffIds
    {
        BURN = 1,
        FLURRY = 4,
        INFUSION = 6,
        CRIT_ALL_DAY = 7,
        /// <summary>
        /// ArmorAdder's boss buff: multiplies armor by its value.
        /// </summary>
        ARMOR = 11
    }
}
