using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.util;
using DuloGames.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One leaderboard stand-in for the whole run.</summary>
public sealed class ServerFixture : IDisposable
{
    public readonly LeaderboardServer Server = new LeaderboardServer();
    public ServerFixture() { Server.Start(); }
    public void Dispose() { Server.Dispose(); }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

/// <summary>
/// Per test: a fresh save folder, a reset engine and databases, a seeded Random, the scenes of the
/// start registered, and the console captured; a test that logged an exception fails.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly LeaderboardServer Board;
    protected readonly string Folder = Directory.CreateTempSubdirectory("idle").FullName;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest(ServerFixture fixture)
    {
        Board = fixture.Server;
        Console.SetOut(log);
        NewProcess();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineHost.Reset();
        Directory.Delete(Folder, true);
        string logged = Array.Find(log.ToString().Split('\n'), l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
        Assert.True(logged == null, logged);
    }

    /// <summary>What a new start of the program on the same save folder begins with.</summary>
    protected void NewProcess()
    {
        EngineHost.Reset();
        EngineHost.DataFolder = Folder;
        UIItemDatabase.Instance.DeleteAll();
        UISpellDatabase.Instance.DeleteAll();
        // The cooldown table is static; a new process starts without any.
        ((System.Collections.IDictionary)typeof(UISlotCooldown).GetField("s_Cooldowns", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        UnityEngine.Random.InitState(1);
        GameScenes.LeaderboardUrl = Board.Url;
        GameScenes.Register();
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }

    protected static void LastLifeSecondsAgo(int seconds)
    {
        PlayerPrefs.SetInt("SaveSlot_1_last_time_life_added", DeviceUtil.GetEpochTimeInSeconds() - seconds);
    }

    /// <summary>Loads the Game scene and runs its first frame: the menu.</summary>
    protected void StartGame()
    {
        EngineHost.LoadScene("Game");
        EngineHost.Step();
    }

    /// <summary>Starts the scene, clicks New game and waits for the HUD (3 s).</summary>
    protected void NewGame()
    {
        StartGame();
        Cmd("new");
        Wait(3.1f);
    }

    /// <summary>Starts the scene, clicks New game and waits until the first enemy stands at its spot.</summary>
    protected CharacterData NewGameToFight()
    {
        StartGame();
        Cmd("new");
        Wait(6);
        return Enemy;
    }

    protected static string Cmd(string line) => Commands.Run(line);

    /// <summary>What a dropped spell gets: a place in the database and the first free bar slot.</summary>
    protected static void AddSpell(string name)
    {
        Assets.Scripts.spells.SpellGenerator.AddSpellToDatabase(Assets.Scripts.spells.SpellGenerator.GenerateNewSpell(name));
        Locator.GetSpellLogic().AssignAllSpellsToSlots();
    }

    /// <summary>Leaves the enemy 1 hp and seeds the rolls of the killing frame, then waits for the kill.</summary>
    protected static void Kill(CharacterData enemy, int seed = 1)
    {
        enemy.hp = 1;
        UnityEngine.Random.InitState(seed);
        Assert.True(WaitUntil(() => !enemy.IsAlive()));
    }

    protected static Assets.HeroEditor.Common.CharacterScripts.Character Look(Component character) =>
        character.GetComponentInChildren<Assets.HeroEditor.Common.CharacterScripts.Character>();
    protected static void Wait(float seconds) => EngineHost.Run(seconds);
    protected static Game Game => Locator.GetGame();
    protected static CharacterData Hero => Locator.GetPlayerCharacterData();
    protected static CharacterData Enemy => Locator.GetEnemy() == null ? null : Locator.GetEnemy().GetComponent<CharacterData>();
    protected static string SlotText(Component slot) => slot.GetComponentInChildren<Text>().text;

    /// <summary>Waits frame by frame (at most the limit) until the condition holds.</summary>
    protected static bool WaitUntil(Func<bool> condition, float limit = 30)
    {
        for (float t = 0; t < limit; t += 0.02f)
        {
            if (condition())
            {
                return true;
            }
            EngineHost.Step();
        }
        return condition();
    }

    /// <summary>The texts of the floating combat texts now showing, which are removed.</summary>
    protected static List<string> TakeCombatTexts()
    {
        List<string> texts = new List<string>();
        GameObject text;
        while ((text = GameObject.Find("ScrollingCombatText(Clone)")) != null)
        {
            texts.Add(text.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            UnityEngine.Object.Destroy(text);
        }
        return texts;
    }

    protected static UIItemInfo Item(UIEquipmentType type, string sprite, int armor = 0, int damage = 0, float speed = 0, float sell = 0)
    {
        return new UIItemInfo { ItemType = (int)type, EquipType = type, Name = sprite, EquipSprite = sprite, Armor = armor, Damage = damage, AttackSpeed = speed, SellValue = sell };
    }
}
