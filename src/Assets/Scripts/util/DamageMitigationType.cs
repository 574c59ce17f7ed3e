namespace Assets.Scripts.util
{
    /// <summary>
    /// Damage type numbers beside SpellType's. PHYSICAL is the reflected thorns hit (type 8 in
    /// CharacterData.TakeDamage), mitigated by armour like a physical hit.
    /// </summary>
    public enum DamageMitigationType
    {
        PHYSICAL = 8
    }
}
