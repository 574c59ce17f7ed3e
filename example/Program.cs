using System;
using System.IO;
using System.Text;
using DuloGames.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, starts the leaderboard stand-in, loads "Loading" and then
/// reads one command a line from standard input, printing a status line after each.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        EngineHost.DataFolder = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
        using (LeaderboardServer leaderboard = new LeaderboardServer())
        {
            leaderboard.Start();
            GameScenes.LeaderboardUrl = leaderboard.Url;
            GameScenes.Register();
            EngineHost.LoadScene("Loading");
            Console.WriteLine(Commands.Status());
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    Console.WriteLine(Commands.Run(line));
                }
                catch (Exception e)
                {
                    // As in the engine, a failing handler is logged and the game goes on.
                    Debug.LogException(e);
                }
            }
        }
        return 0;
    }
}

/// <summary>
/// The buttons and keys of the scenes, one command each; every command acts through the game's own
/// handlers (button listeners, slot events, keys).
/// </summary>
public static class Commands
{
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
                return Status();
            case "new": Click(GameScenes.NewGameButton); break;
            case "continue": Click(GameScenes.ContinueButton); break;
            case "retry": Click(GameScenes.RetryButton); break;
            case "jump": Click(GameScenes.JumpButton); break;
            case "sell": Click(GameScenes.SellButton); break;
            case "equip": Click(GameScenes.EquipButton); break;
            case "book": Click(GameScenes.BookButton); break;
            case "stats": Click(GameScenes.StatsButton); break;
            case "music": Click(GameScenes.MusicButton); break;
            case "pause": Click(GameScenes.PauseButton); break;
            case "next": Click(GameScenes.NextButton); break;
            case "testitem": Click(GameScenes.TestItemButton); break;
            case "quit": Click(GameScenes.QuitButton); break;
            case "name": Locator.GetGame().SavePlayerName(argument); break;
            case "1": case "2": case "3": case "4": case "5": case "6":
                EngineHost.PressKey(KeyCode.Alpha1 + (int.Parse(words[0]) - 1));
                break;
            case "click": GameScenes.BarSlots[int.Parse(argument)].Click(); break;
            case "bag": GameScenes.BagSlots[int.Parse(argument)].Click(); break;
            case "rankup":
                Click(BookRows()[int.Parse(argument) - 1].GetComponentInChildren<Button>());
                break;
            case "drag":
                string[] slots = argument.Split(' ');
                Drag(FindSlot(slots[0]), FindSlot(slots[1]));
                break;
            default:
                return "unknown command: " + words[0];
        }
        EngineHost.Step();
        return Status();
    }

    /// <summary>
    /// Clicks a button that a player could click now: shown, interactable, and not inside a
    /// closed window or a disabled canvas.
    /// </summary>
    static void Click(Button button)
    {
        for (Transform parent = button.transform; parent != null; parent = parent.parent)
        {
            UIWindow window = parent.GetComponent<UIWindow>();
            Canvas canvas = parent.GetComponent<Canvas>();
            if ((window != null && !window.IsOpen) || (canvas != null && !canvas.enabled))
            {
                button = null;
                break;
            }
        }
        if (button == null || !button.gameObject.activeInHierarchy || !button.interactable)
        {
            Console.WriteLine("(that button is not there now)");
            return;
        }
        button.onClick.Invoke();
    }

    public static Demo_Spellbook_SpellRow[] BookRows()
    {
        return GameScenes.BookContainer.GetComponentsInChildren<Demo_Spellbook_SpellRow>();
    }

    static Component FindSlot(string name)
    {
        int number;
        if (name.StartsWith("bag") && int.TryParse(name.Substring(3), out number))
        {
            return GameScenes.BagSlots[number];
        }
        if (name.StartsWith("bar") && int.TryParse(name.Substring(3), out number))
        {
            return GameScenes.BarSlots[number];
        }
        if (name.StartsWith("book") && int.TryParse(name.Substring(4), out number))
        {
            return BookRows()[number - 1].GetComponentInChildren<UISpellSlot>();
        }
        UIEquipmentType type;
        if (Enum.TryParse(name, true, out type))
        {
            return GameScenes.EquipSlots[type];
        }
        throw new ArgumentException("no slot named " + name);
    }

    static void Drag(Component source, Component target)
    {
        if (source is UISpellSlot && target is UISpellSlot)
        {
            UISpellSlot.Drop((UISpellSlot)source, (UISpellSlot)target);
        }
        else
        {
            UIItemSlot.Drop(source, target);
        }
    }

    /// <summary>
    /// One line: level, hp, the enemy, gold, lives, xp, then the texts and windows showing.
    /// </summary>
    public static string Status()
    {
        if (GameScenes.GameLogic == null)
        {
            return "[loading " + Math.Round(GameScenes.LoadingBar.fillAmount * 100) + "%]";
        }
        CharacterData player = Locator.GetPlayerCharacterData();
        StringBuilder status = new StringBuilder();
        status.Append("[t=" + Time.time.ToString("0.0") + " level " + Locator.GetGame().level);
        status.Append(" | hero lvl " + player.level + " hp " + Math.Round(player.hp) + "/" + Math.Round(player.maxHp));
        GameObject enemy = Locator.GetEnemy();
        if (enemy != null)
        {
            CharacterData enemyData = enemy.GetComponent<CharacterData>();
            status.Append(" | " + enemy.name.Replace("(Clone)", "") + " hp " + Math.Round(enemyData.hp) + "/" + Math.Round(enemyData.maxHp));
        }
        status.Append(" | gold " + player.gold + " | lives " + player.lives + " | xp " + player.xp + "/" + player.xpForLevel + "]");
        Show(status, "menu", GameScenes.Menu.enabled);
        Show(status, "hud", GameScenes.Hud.enabled);
        Show(status, "paused", Locator.GetGame().paused);
        Show(status, GameScenes.LevelText);
        Show(status, GameScenes.LootText);
        Show(status, GameScenes.LevelUpText);
        Show(status, GameScenes.SpellMessage);
        Show(status, "casting", GameScenes.CastBar.IsCasting);
        Show(status, "jump button", GameScenes.JumpButton.gameObject.activeSelf);
        Show(status, "dialog: " + GameScenes.DialogText.text, GameScenes.Dialog.activeSelf);
        foreach (UIWindow window in new[] { GameScenes.ItemWindow, GameScenes.SpellWindow, GameScenes.StatsWindow, GameScenes.RetryWindow, GameScenes.NoLivesWindow, GameScenes.BookWindow, GameScenes.TutorialWindow })
        {
            Show(status, window.name + " open", window.IsOpen);
        }
        return status.ToString();
    }

    static void Show(StringBuilder status, string what, bool showing)
    {
        if (showing)
        {
            status.Append(" {" + what + "}");
        }
    }

    static void Show(StringBuilder status, Text text)
    {
        Show(status, text.name + ": " + text.text.Replace("\n", " "), text.gameObject.activeInHierarchy && text.enabled && !string.IsNullOrEmpty(text.text));
    }
}
