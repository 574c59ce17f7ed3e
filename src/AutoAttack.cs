using Assets.Scripts.spells;
using UnityEngine;

/// <summary>
/// The melee exchange: once its character is alive and in position, it hits its target every
/// attack_speed seconds of game time. The hero hits the newest enemy that is in position; an
/// enemy hits the player.
/// </summary>
public class AutoAttack : MonoBehaviour
{
    private CharacterData self;
    private CharacterData target;
    private float lastSwingTime;

    void Start()
    {
        self = GetComponent<CharacterData>();
    }

    void Update()
    {
        // attack_speed is read each frame so haste buffs take effect at once.
        if (!self.IsAlive() || !self.isInPosition || Time.time - lastSwingTime < self.attack_speed)
        {
            return;
        }

        // The target is picked at the swing; a destroyed one compares equal to null.
        if (target == null || !target.IsAlive())
        {
            target = FindTarget();
        }

        if (target != null)
        {
            lastSwingTime = Time.time;
            Swing();
        }
    }

    /// <summary>
    /// Forgets the target, so the next swing picks again (a boss calls it when a minion appears).
    /// </summary>
    public void ResetTarget()
    {
        target = null;
    }

    private void Swing()
    {
        // critChance is a percentage: 3 crits on rolls 0, 1 and 2 of 0 to 99.
        bool crit = Random.Range(0, 100) < self.critChance;
        float damage = target.TakeDamage(self.GetDamageAuto(crit), crit, (int)SpellType.PHYSICAL, 0, gameObject);

        // Life steal is a percentage of the damage that actually landed.
        if (self.lifeSteal > 0 && damage > 0)
        {
            self.Heal(damage * (self.lifeSteal / 100));
        }

        GetComponent<CharacterAudio>().PlayAttackAudio();
        GetComponent<CharacterAnimation>().SpellAnimation("Attack");
    }

    private CharacterData FindTarget()
    {
        if (!self.hero)
        {
            CharacterData player = Locator.GetPlayerCharacterData();
            return player != null && player.IsAlive() ? player : null;
        }

        // Newest first: GetEnemies lists enemies in the order they were spawned.
        GameObject[] enemies = Locator.GetEnemies();
        for (int i = enemies.Length - 1; i >= 0; i--)
        {
            CharacterData enemy = enemies[i].GetComponent<CharacterData>();
            if (enemy != null && enemy.IsAlive() && enemy.isInPosition)
            {
                return enemy;
            }
        }
        return null;
    }
}
