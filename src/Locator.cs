/*
 * Static service lookup for the scene. Most getters find a component on the GameLogic- or
 * Player-tagged object, keep it in a static field and return that cache afterward. Unity's
 * overloaded null check treats destroyed objects as null, so after a scene reload the stale caches
 * are looked up again. The enemy getters search the Enemy tag on every call, and several player
 * getters (movement, audio, buff UI) also fetch their component each time.
 */
using UnityEngine;
using Assets.InventoryAssets.Inventory.Scripts;
using System.Diagnostics.CodeAnalysis;

public class Locator : MonoBehaviour
{
    static private GameObject player;
    static private GameObject gameLogic;
    static private Game game;
    static private SpellLogic spellLogic;
    static private Inventory inventory;
    static private UIHandler uIHandler;
    static private LifeLogic lifeLogic;
    static private TooltipManager tooltipManager;
    static private SpellTooltipManager SpellTooltipManager;
    static private CustomInvoker customInvoker;
    static private IconCollection iconCollection;
    static private CharacterAnimation characterAnimation;
    static private BackgroundAudio backgroundAudio;
    static private AdLogic adLogic;

    static public Game GetGame()
    {
        if (game == null)
        {
            game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<Game>();
        }
        return game;
    }

    static public SpellLogic GetSpellLogic()
    {
        if (spellLogic == null)
        {
            spellLogic = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<SpellLogic>();
        }

        return spellLogic;
    }

    static public CustomInvoker GetInvoker()
    {
        if (customInvoker == null)
        {
            customInvoker = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<CustomInvoker>();
        }

        return customInvoker;
    }

    static public Inventory GetInventory()
    {
        if (inventory == null)
        {
            inventory = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<Inventory>();
        }

        return inventory;
    }

    static public UIHandler GetUIHandler()
    {
        if (uIHandler == null)
        {
            // Unlike the getters above, this goes through the cached GameLogic object instead of
            // searching by tag again.
            uIHandler = GetGameLogic().GetComponent<UIHandler>();
        }
        return uIHandler;
    }

    static public LifeLogic GetLifeLogic()
    {
        if (lifeLogic == null)
        {
            lifeLogic = GetGameLogic().GetComponent<LifeLogic>();
        }
        return lifeLogic;
    }

    static public TooltipManager GetTooltip()
    {
        if (tooltipManager == null)
        {
            tooltipManager = GetGameLogic().GetComponent<TooltipManager>();
        }
        return tooltipManager;
    }

    static public SpellTooltipManager GetSpellTooltip()
    {
        if (SpellTooltipManager == null)
        {
            SpellTooltipManager = GetGameLogic().GetComponent<SpellTooltipManager>();
        }

        return SpellTooltipManager;
    }

    static public GameObject GetGameLogic()
    {
        if (gameLogic == null)
        {
            gameLogic = GameObject.FindGameObjectWithTag("GameLogic");
        }
        return gameLogic;
    }

    static public IconCollection GetIconCollection()
    {
        if (iconCollection == null)
        {
            // This comes from IconCollection's own static Instance rather than from a tag search.
            iconCollection = IconCollection.Instance;
        }

        return iconCollection;
    }

    static public GameObject[] GetEnemies()
    {
        // An empty array comes back when no enemy exists, which is why callers test Length.
        return GameObject.FindGameObjectsWithTag("Enemy");
    }

    static public GameObject GetFirstEnemy()
    { 
        GameObject[] enemies = Locator.GetEnemies();
        if (enemies != null && enemies.Length != 0)
        {
            // The first element is returned here, while GetEnemy returns the last; the order is
            // whatever Unity's tag search gives.
            return enemies[0];
        }

        return null;
    }

    public static GameObject GetEnemy()
    {
        GameObject[] enemies = Locator.GetEnemies();
        if (enemies != null && enemies.Length != 0)
        {
            return enemies[enemies.Length - 1];
        }
        return null;
    }

    public static GameObject GetEnemyWithId(int id)
    {
        GameObject[] enemies = GetEnemies();

        foreach (GameObject enemy in enemies)
        {
            // Instance IDs identify an object only within the current run, so the ids passed in
            // must come from live objects.
            if (enemy.GetInstanceID() == id)
            {
                return enemy;
            }
        }

        return null;
    }

    static public GameObject GetPlayer()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        return player;
    }


    static public CharacterMovement GetPlayerCharacterMovement()
    {
        return GetPlayer().GetComponent<CharacterMovement>();
    }

    static public CharacterAnimation GetPlayerAnimation()
    {
        if (characterAnimation == null)
        {
            characterAnimation = GetPlayer().GetComponent<CharacterAnimation>();
        }
        return characterAnimation;
    }

    static public CharacterAudio GetPlayerAudio()
    {
        return GetPlayer().GetComponent<CharacterAudio>();
    }

    static public BuffUI GetPlayerBuffUI()
    {
        return GetPlayer().GetComponent<BuffUI>();
    }

    static public CharacterData GetPlayerCharacterData()
    {
        // This returns null with no Player-tagged object present, a case Game.EnemyDied checks
        // for.
        if (GetPlayer() != null)
        {
            return GetPlayer().GetComponent<CharacterData>();
        }

        return null;
    }

    static public BackgroundAudio GetBackgroundAudio()
    {
        if (backgroundAudio == null)
        {
            backgroundAudio = GetGameLogic().GetComponent<BackgroundAudio>();
        }
        return backgroundAudio;
    }

    static public AdLogic GetAdLogic()
    {
        if (adLogic == null)
        {
            adLogic = GetGameLogic().GetComponent<AdLogic>();
        }
        return adLogic;
    }
}
