/*
 * Drives a hazard that slides left at movementSpeed units per second and removes itself after ttl
 * seconds. It damages the first Player-tagged object it touches, once, by a fraction of the
 * player's maxHp.
 */
using Assets.Scripts.spells;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

internal class FireFloor : MonoBehaviour
{
    public float movementSpeed = 5f;
    public float damage = 0f;
    public float ttl = 10f;
    public bool hasDoneDamage = false;

    public void Start()
    {
        Invoke("RemoveFloor", ttl);
    }

    public void Update()
    {
        transform.position += Vector3.left * Time.deltaTime * movementSpeed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !hasDoneDamage)
        {
            HitPlayer();
        }
    }

    public void RemoveFloor()
    {
        Destroy(gameObject);
    }

    public void HitPlayer()
    {
        // Set before the damage is dealt, so later trigger contacts from the same floor do
        // nothing.
        hasDoneDamage = true;
        // damage acts as a multiplier on maxHp: with maxHp 200 and damage 0.1 the hit is 20.
        float damagePercentage = Locator.GetPlayerCharacterData().maxHp * this.damage;
        Locator.GetPlayerCharacterData().TakeDamage(damagePercentage, false, (int)SpellType.MAGIC, 0, Locator.GetFirstEnemy());
        Debug.Log("FIREFLOR HIT!!! Taking damage");
    }
}
