/*
 * Boss behaviour that, after firstTime and then every timeBetween seconds, spawns a fire floor
 * while the player lives and sets the floor's damage from the boss's autoDamage. Update stops the
 * spawning once the boss's own CharacterData is no longer alive.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class FireFloorSpawner : MonoBehaviour
{
    public GameObject prefabFireFloor;
    public Vector3 spawnPosition;

    public float timeBetween = 5f;
    public float firstTime = 5f;
    public float damage = 0.8f;

    /// <summary>
    /// Holds only the most recently spawned floor, so only that one is destroyed when the boss
    /// dies.
    /// </summary>
    GameObject fireFloorObject;
    CharacterData self;

    public void Start()
    {
        // Repeats until the boss dies; each spawn still checks that the player is alive.
        InvokeRepeating("SpawnFireFloor", firstTime, timeBetween);
        self = gameObject.GetComponent<CharacterData>();
        Locator.GetUIHandler().SetUpBossUI(1);
    }

    public void Update()
    {
        if (!self.IsAlive())
        {
            Destroy(fireFloorObject);
            CancelInvoke("SpawnFireFloor");
        }
    }

    public void ButtonPressed()
    {
        Locator.GetPlayerCharacterMovement().Jump();
    }

    public void SpawnFireFloor()
    {
        if (Locator.GetPlayerCharacterData().IsAlive())
        {
            fireFloorObject = Instantiate(prefabFireFloor, spawnPosition, Quaternion.identity);
            // With autoDamage 10 and damage 0.8 the floor's damage is 8, which FireFloor then
            // multiplies by the player's maxHp.
            fireFloorObject.GetComponent<FireFloor>().damage = self.autoDamage * damage;
            self.GetComponent<CharacterAnimation>().SpellAnimation(this.GetType().Name);
            gameObject.GetComponent<CharacterAudio>().PlayAudioWithName(this.GetType().Name);
        }
    }
}
