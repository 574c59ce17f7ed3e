/*
 * Spawns a minion prefab at spawnPosition after firstTime and then every timeBetween seconds while
 * the player is alive. Each minion is sent toward the player, this spawner's audio plays, and the
 * player's auto-attack target is reset.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MinionSpawner : MonoBehaviour
{
    public GameObject minionPrefab;
    public Vector3 spawnPosition;

    public float timeBetween = 5f;
    public float firstTime = 5f;
    CharacterData self;

    public void Start()
    {
        // Nothing here cancels the repeat; each call does nothing while the player is dead.
        InvokeRepeating("SpawnMinion", firstTime, timeBetween);
        self = gameObject.GetComponent<CharacterData>();
    }

    public void Update()
    {
    }

    public void SpawnMinion()
    {

        if (Locator.GetPlayerCharacterData().IsAlive())
        {
            GameObject minion = Instantiate(minionPrefab, spawnPosition, Quaternion.identity);
            CharacterMovement movement = minion.GetComponent<CharacterMovement>();

            movement.SetTargetPosition(Locator.GetPlayer());
            gameObject.GetComponent<CharacterAudio>().PlayAudioWithName(this.GetType().Name);
            Locator.GetPlayer().GetComponent<AutoAttack>().ResetTarget();
        }
    }
}
