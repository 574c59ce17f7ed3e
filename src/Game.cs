/*
 * Drives the session flow: first-launch setup or loading of saved data, the menu, the move into a
 * fight, level-by-level enemy spawning, death and retry, and pausing. STATE (TOWN, FIGHT or BOSS)
 * is also read by BackgroundAudio to choose music. Progress persists in PlayerPrefs under the key
 * fields below. GoToFight starts a timed sequence with Invoke: the HUD and the first spawn come
 * after 3 s and the level label after 4 s. Each enemy death then schedules the next spawn after
 * spawnEnemyTimer, and SpawnEnemy raises the level each time.
 */
using DuloGames.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.util;

public class Game : MonoBehaviour
{
    public UIWindow retryDialog;
    public UIWindow noLivesLeftDialog;

    public GameObject spawnLocation;
    public GameObject fightLocation;
    public GameObject enemyFightLocation;

    public Canvas hud;
    public Canvas gameMenu;

    public Camera mainCamera;

    public bool paused = false;

    private static string HIGHEST_LEVEL = "highest_level";
    private static string FIRST_TIME = "FIRST_TIME";
    public static string TUTORIAL_SPELL = "tutorial_spell";

    public static string PLAYER_NAME = "player_name";

    public int level;

    public GameObject[] EnemyPrefabList;
    public GameObject[] BossPrefabList;

    public float spawnEnemyTimer = 2;
    private int lastBoss = -1;

    /// <summary>
    /// These are static fields rather than constants, and STATE is compared against them by value.
    /// </summary>
    public static int TOWN = 0;
    public static int FIGHT = 1;
    public static int BOSS = 2;

    public int STATE = Game.TOWN;

    public GameObject testEnemy;

    public GameObject highscore;

    // Start is called before the first frame update
    public void Start()
    {

        // A missing key reads as 1, so a fresh install counts as a first launch until GoToFight
        // stores 0.
        if (PlayerPrefs.GetInt(Game.FIRST_TIME, 1) == 1)
        {
            ResetData();
        }
        else
        {
            Locator.GetPlayerCharacterData().Load(true);
            Locator.GetInventory().UpdateGoldInInventory();
        }

        Locator.GetInventory().UpdateInventoryWithNewItems();
        Locator.GetSpellLogic().UpdateSlotsInfo();
        Locator.GetSpellLogic().AssignAllSpellsToSlots();

        ShowMenu();

        // The flag is still 1 on a first launch here, because only GoToFight clears it.
        Locator.GetUIHandler().FirstTime(PlayerPrefs.GetInt(Game.FIRST_TIME, 1) == 1);

        // Time.timeScale survives a scene load, so a reload made during a pause would otherwise
        // stay frozen.
        ResumeGame();
    }

    public void ShowMenu()
    {
        //We are in the menu, disable other stuff
        this.hud.enabled = false;
        this.gameMenu.enabled = true;
    }

    public void NewGame()
    {
        ResetData();

        Locator.GetInventory().UpdateInventoryWithNewItems();

        GoToFight();

        Locator.GetUIHandler().FirstTime(false);
    }

    public void ResetData()
    {
        //Reset all the data
        Locator.GetPlayerCharacterData().Reset();
        Locator.GetInventory().Reset();
        Locator.GetSpellLogic().Reset();

        Locator.GetSpellLogic().UpdateSlotsInfo();
        Locator.GetSpellLogic().AssignAllSpellsToSlots();

        // The current value of level becomes the stored highest level, and GoToFight later reads
        // it back as the starting point.
        PlayerPrefs.SetInt(Game.HIGHEST_LEVEL, level);
        PlayerPrefs.SetInt(Game.TUTORIAL_SPELL, 0);
        // A reset game has its three lives; the regrowth timer starts now.
        Locator.GetLifeLogic().SetLastTimeLifeWasAdded(DeviceUtil.GetEpochTimeInSeconds());
        Locator.GetPlayerCharacterData().UpdateData();

        // This is set after UpdateData, so the player starts at whatever maxHp that call leaves.
        Locator.GetPlayerCharacterData().hp = Locator.GetPlayerCharacterData().maxHp;

        DatabaseStorage database = new DatabaseStorage();
        database.Save();
    }

    public void Continue()
    {
        // Each continue spends one life; with none left the player is offered the ad dialog
        // instead.
        if (Locator.GetLifeLogic().TakeLife())
        {
            GoToFight();
        }
        else
        {
            Debug.Log("You have no lives left, show dialog to play ad");
            noLivesLeftDialog.Show();
        }
    }

    public void GoToFight()
    {
        STATE = Game.FIGHT;
        Locator.GetBackgroundAudio().PlayNewTrack();

        Locator.GetInventory().UpdateInventoryWithNewItems();
        Locator.GetSpellLogic().UpdateSlotsInfo();
        Locator.GetSpellLogic().AssignAllSpellsToSlots();

        Locator.GetPlayerCharacterData().ClearBuffsAndStats();

        ResumeGame();

        //We have reached fight, no more first time.
        PlayerPrefs.SetInt(Game.FIRST_TIME, 0);

        this.gameMenu.enabled = false;

        Invoke("EnableHud", 3.0f);

        Locator.GetPlayerCharacterMovement().SetTargetPosition(fightLocation);
        mainCamera.GetComponent<Animator>().SetTrigger("GoToFight");
        // SpawnEnemy increments level before each enemy, so the first enemy appears at the stored
        // level, as RoundDown returns it, plus one.
        level = CalculationUtil.RoundDown(PlayerPrefs.GetInt(HIGHEST_LEVEL, 0));

        Invoke("SpawnEnemy", 3.0f);
        Invoke("ShowLevel", 4.0f);

    }

    public void EnableHud()
    {
        this.hud.enabled = true;
    }

    public void EnemyDied(CharacterData enemyData)
    {
        if (Locator.GetPlayerCharacterData() != null)
        {
            Locator.GetPlayerCharacterData().Save(false);

            // A missing key reads as 0, and a score is uploaded only when the level beats the
            // stored best.
            if (PlayerPrefs.GetInt(HIGHEST_LEVEL) < level)
            {
                Debug.Log("Highest level this player has reached " + level + " Checking if we can send highscore : " + PlayerPrefs.GetString(PLAYER_NAME));
                PlayerPrefs.SetInt(HIGHEST_LEVEL, level);
                highscore.GetComponent<HighScoreQue>().UploadScore(level);
            }

            Invoke("SpawnEnemy", spawnEnemyTimer);
        }
    }

    public void PlayerDied()
    {
        retryDialog.Show();
    }

    public void Retry()
    {
        // If the player survived and the dialog is open, only the dialog closes; otherwise the
        // whole scene reloads.
        if (Locator.GetPlayerCharacterData().IsAlive() && retryDialog.IsOpen)
        {
            retryDialog.Hide();
        }
        else
        {
            // The listener is removed first so the ad service does not keep this scene's AdLogic
            // after the reload destroys it.
            Locator.GetAdLogic().RemoveListener();
            SceneManager.LoadScene("Game");
        }
    }

    private void ShowLevel()
    {
        Locator.GetUIHandler().SetLevelVisible(true);
    }

    private void SpawnEnemy()
    {
        // The guard means extra pending SpawnEnemy calls add no enemy while one is still alive.
        if (Locator.GetEnemies().Length == 0 && Locator.GetPlayerCharacterData().IsAlive())
        {
            level++;
            // Every tenth level is a boss; for example level 20 gives BOSS and level 21 gives
            // FIGHT.
            int state = level % 10 == 0 ? Game.BOSS : Game.FIGHT;
            if (state != STATE)
            {
                STATE = state;
                // Music changes only on a switch between fight and boss, not on every spawn.
                Locator.GetBackgroundAudio().PlayNewTrack();
            }
            GameObject spawnedEnemy = Instantiate(GetRandomEnemyPrefab(), spawnLocation.transform.position, Quaternion.identity);
            spawnedEnemy.GetComponent<CharacterMovement>().SetTargetPosition(enemyFightLocation);
        }
    }

    private GameObject GetRandomEnemyPrefab()
    {
        // When set, testEnemy overrides every pick, bosses included.
        if (testEnemy != null)
        {
            return testEnemy;
        }

        if (level % 10 == 0)
        {
            return BossPrefabList[GetBossPrefabPos()];
        }

        Locator.GetUIHandler().SetUpBossUI(0);
        return EnemyPrefabList[CalculationUtil.GetRandomInt(0, EnemyPrefabList.Length)];
    }

    private int GetBossPrefabPos()
    {
        int randomInt = CalculationUtil.GetRandomInt(0, BossPrefabList.Length);
        // The loop rerolls until the pick differs from the previous boss; with a single boss
        // prefab it is skipped.
        while (randomInt == lastBoss && BossPrefabList.Length > 1)
        {
            randomInt = CalculationUtil.GetRandomInt(0, BossPrefabList.Length);
        }
        lastBoss = randomInt;
        return lastBoss;
    }

    public void Spell(UISpellInfo spellInfo)
    {
        Locator.GetInvoker().CastSpell(spellInfo);
    }

    public float DealDamgeToFirstEnemy(float amount, bool crit, int damageType, float penetration)
    {
        // Locator.GetEnemy returns the last element of the tagged-enemy search, and that is the
        // target here.
        GameObject enemyGameObject = Locator.GetEnemy();
        return DealDamgeToEnemy(enemyGameObject, amount, crit, damageType, penetration);
    }

    public float DealDamgeToEnemy(GameObject enemy, float amount, bool crit, int damageType, float penetration)
    {
        if (enemy != null)
        {
            return enemy.GetComponent<CharacterData>().TakeDamage(amount, crit, damageType, penetration, Locator.GetPlayer());
        }
        else
        {
            Debug.Log("Could not find any enemy");
            // With no enemy present nothing is hit and 0 damage is reported.
            return 0f;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void TestButton()
    {

    }

    public void TestButton2()
    {
        UIItemInfo testItem = LootTable.GenerateNewItem();

        Locator.GetInventory().AddItemToLoot(testItem);
        Locator.GetInventory().UpdateInventoryWithNewItems();

        Locator.GetTooltip().ShowItem(testItem);
    }

    public void Sell(UIItemInfo m_ItemInfo)
    {
        Debug.Log("Selling item : " + m_ItemInfo.Name);
        // Gold is added before the item is deleted, and the save then stores both changes.
        Locator.GetPlayerCharacterData().AddGold(m_ItemInfo.SellValue);
        Locator.GetInventory().DeleteItem(m_ItemInfo);
        Locator.GetPlayerCharacterData().Save(true);
    }

    public void SavePlayerName(string name)
    {
        PlayerPrefs.SetString(PLAYER_NAME, name);
    }

    public void PauseGame()
    {
        paused = true;
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        paused = false;
        Time.timeScale = 1f;
    }

    public void TogglePause()
    {

        // Any time scale other than exactly 1 is treated as paused, so this resumes.
        if (Time.timeScale == 1.0f)
        {
            PauseGame();
        }
        else
        {
            ResumeGame();
        }
    }
} // class Game
