/*
 * Integration tests that drive the game through text commands sent with Cmd, advance simulated
 * time with Wait or EngineHost.Step, and then check scene objects, hero and enemy data, UI slots
 * and PlayerPrefs. Most tests begin from StartGame, NewGame or NewGameToFight on the GameTest
 * base. Some tests call NewProcess and then StartGame again, and check what the second start
 * shows. Kill takes a seed, and the expected loot and spells depend on that seed.
 */
using System.Collections.Generic;
using System.Linq;
using DuloGames.UI;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-5: loading, first and later start, a new game, the exchange of blows, a kill.</summary>
[Collection("game")]
public class StartAndFightTests : GameTest
{
    /// <summary>
    /// The shared fixture goes to the base class. Because of the "game" collection, xUnit runs
    /// these tests one at a time instead of in parallel.
    /// </summary>
    public StartAndFightTests(ServerFixture f) : base(f) { }

    [Fact]
    public void LoadingFillsItsBarAndLoadsTheGame()
    {
        EngineHost.LoadScene("Loading");
        Assert.StartsWith("[loading ", Cmd("new"));
        float shown = 0;
        // The loop runs at most ten frames and stops once GameLogic exists. It keeps the highest
        // fill seen, so a bar that fills and is then destroyed with the loading scene still
        // counts.
        for (int i = 0; i < 10 && GameScenes.GameLogic == null; i++)
        {
            shown = System.Math.Max(shown, GameScenes.LoadingBar.fillAmount);
            EngineHost.Step();
        }
        Assert.True(shown > 0);
        Assert.NotNull(GameScenes.GameLogic);
        Assert.True(GameScenes.Menu.enabled);
        Assert.Null(GameObject.Find("Loading"));
    }

    [Fact]
    public void TheStatusLineShowsOpenWindowsTextsGoldMusicBuffsAndTheOverlay()
    {
        NewGame();
        AddSpell("Rage");
        Cmd("3");
        string status = Cmd("stats");
        // Hp is rounded for display, while maxHp and strength are expected as they stand.
        Assert.Contains("{CharacterStats open: hp " + System.Math.Round(Hero.hp) + " / " + Hero.maxHp + " stamina 0 strength " + Hero.strength + " ", status);
        Assert.Contains("{gold/silver/copper: 0 0 0} {music Fight", status);
        Assert.Contains(", button: Music: On} {hero buffs: Rage_128 15} {debug: FamilySword [-1] PeasantClothing [-1]}", status);
    }

    [Fact]
    public void FirstStartResetsTheDataAndALaterStartLoadsIt()
    {
        StartGame();
        Assert.Equal("FamilySword", GameScenes.EquipSlots[UIEquipmentType.Weapon].GetItemInfo().Name);
        Assert.Equal("PeasantClothing", GameScenes.EquipSlots[UIEquipmentType.Armor].GetItemInfo().Name);
        Assert.Equal("FamilySword", Look(Hero).Weapon.name);
        Assert.Equal("Potion", GameScenes.BarSlots[1].GetSpellInfo().Name);
        Assert.Equal("3", SlotText(GameScenes.BarSlots[1]));
        Assert.Equal("Blast", GameScenes.BarSlots[2].GetSpellInfo().Name);
        // A short wait lets the start sequence settle before lives and the menu state are checked.
        Wait(1.5f);
        Assert.Equal(3, Hero.lives);
        Assert.True(GameScenes.Menu.enabled);
        Assert.False(GameScenes.Hud.enabled);
        Assert.False(GameScenes.ContinueButton.gameObject.activeSelf);

        // A new game is started and its armor is moved into bag slot 4. After the restart, the
        // armor must show in that bag slot, the armor equip slot must be empty, and the hero's
        // armor value must be 0.
        Cmd("new");
        Cmd("drag armor bag4");
        NewProcess();
        StartGame();
        // The continue button must now be visible, unlike on the first start.
        Assert.True(GameScenes.ContinueButton.gameObject.activeSelf);
        Assert.Equal("PeasantClothing", GameScenes.BagSlots[4].GetItemInfo().Name);
        Assert.False(GameScenes.EquipSlots[UIEquipmentType.Armor].IsAssigned());
        Assert.Equal(0, Hero.armor);
        Assert.Equal("Blast", GameScenes.BarSlots[2].GetSpellInfo().Name);
        // After continue and another restart, lives drop from 3 to 2.
        Cmd("continue");
        NewProcess();
        StartGame();
        Assert.Equal(2, Hero.lives);
    }

    [Fact]
    public void NewGameShowsTheHudWalksToTheSpotAndSpawnsTheFirstLevel()
    {
        StartGame();
        Cmd("new");
        // The HUD and the first enemy must appear between 2.9 and 3.1 seconds after "new".
        Wait(2.9f);
        Assert.False(GameScenes.Hud.enabled);
        Assert.Null(Enemy);
        Wait(0.2f);
        Assert.True(GameScenes.Hud.enabled);
        Assert.Equal(1, Game.level);
        Assert.Equal(1, Enemy.level);
        // The level text is still empty when the HUD appears and only reads "Level 1" a second
        // later.
        Assert.Equal("", GameScenes.LevelText.text);
        Wait(1);
        Assert.True(GameScenes.LevelText.gameObject.activeSelf);
        Assert.Equal("Level 1", GameScenes.LevelText.text);
        Assert.True(Hero.isInPosition);
        Assert.InRange(Hero.transform.position.x, -3f, -1f);
        Assert.Contains("GoToFight", Game.mainCamera.GetComponent<Animator>().Triggers);
        Wait(1.5f);
        Assert.True(Enemy.isInPosition);
    }

    [Theory]
    [InlineData(37, 31)]
    [InlineData(40, 41)]
    public void ContinueFightsOnFromTheLastTenthLevel(int highest, int first)
    {
        StartGame();
        Cmd("new");
        NewProcess();
        PlayerPrefs.SetInt("highest_level", highest);
        StartGame();
        Cmd("continue");
        Wait(3.1f);
        Assert.Equal(first, Enemy.level);
    }

    [Fact]
    public void HeroAndEnemyTradeBlowsWithCombatTextAndHealthBars()
    {
        CharacterData enemy = NewGameToFight();
        TakeCombatTexts();
        float heroHp = Hero.hp, enemyHp = enemy.hp;
        Wait(2);
        // These ranges bound the damage each side takes in two seconds of fighting.
        Assert.InRange(enemyHp - enemy.hp, 1, 15);
        Assert.InRange(heroHp - Hero.hp, 1, 6);
        // A crit shows as <b>*n*</b>.
        List<string> texts = TakeCombatTexts().ConvertAll(t => t.Replace("<b>*", "").Replace("*</b>", ""));
        Assert.Contains(texts, t => t.EndsWith(">" + System.Math.Round(enemyHp - enemy.hp) + "</color>"));
        Assert.Contains(texts, t => t.EndsWith(">" + System.Math.Round(heroHp - Hero.hp) + "</color>"));
        foreach (CharacterData c in new[] { Hero, enemy })
        {
            // The bar fill must match hp / maxHp to three decimal places.
            Assert.Equal(c.hp / c.maxHp, c.GetComponent<HealthBar>().healthBar.GetComponent<UIProgressBar>().fillAmount, 3);
            Assert.Contains("Attack", c.GetComponent<Animator>().Triggers);
        }
    }

    [Theory]
    [InlineData(1, "You looted\nPotion\n <color=#ffffff>Leather Armor</color>", "4", "LeatherArmor")]
    [InlineData(2, "You looted\nPotion", "4", null)]
    [InlineData(3, "", "3", null)]
    public void AKillGivesXpLootASaveARecordAndTheNextEnemy(int seed, string loot, string potions, string item)
    {
        CharacterData enemy = NewGameToFight();
        Cmd("name Tester");
        // Xp starts one short of the threshold, so the kill must level the hero up.
        Hero.xp = Hero.xpForLevel - 1;
        Kill(enemy, seed);
        Assert.Equal(2, Hero.level);
        Assert.Equal(69, Hero.xp);
        Assert.Equal("You leveled up!", GameScenes.LevelUpText.text);
        Assert.Equal(loot, GameScenes.LootText.text);
        Assert.Equal(potions, SlotText(GameScenes.BarSlots[1]));
        Assert.Equal(item, GameScenes.BagSlots[1].GetItemInfo()?.Name);
        Assert.Equal(item != null, GameScenes.ItemWindow.IsOpen);
        Assert.Equal(2, PlayerPrefs.GetInt("SaveSlot_1_level"));
        // The save stores hero level 2, while highest_level and the board entry record the level
        // of the fight won, which is 1.
        Assert.Equal(1, PlayerPrefs.GetInt("highest_level"));
        Assert.Contains(new KeyValuePair<string, int>("Tester", 1), Board.Entries);
        // After 2.1 seconds a different enemy, at level 2, has replaced the dead one.
        Wait(2.1f);
        Assert.NotEqual(enemy, Enemy);
        Assert.Equal(2, Enemy.level);
        Assert.Equal("Level 2", GameScenes.LevelText.text);
    }

    [Fact]
    public void TheFirstSpellFoundPausesTheGameForTheTutorial()
    {
        // With seed 5, the kill yields Big Swing.
        Kill(NewGameToFight(), 5);
        Assert.True(Game.paused);
        Assert.True(GameScenes.TutorialWindow.IsOpen);
        Assert.StartsWith("Big Swing\n", GameScenes.TutorialWindow.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("Big Swing", GameScenes.BarSlots[3].GetSpellInfo().Name);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_spell"));
        // The "pause" command resumes the game and closes the tutorial window.
        Cmd("pause");
        Assert.False(Game.paused);
        Assert.False(GameScenes.TutorialWindow.IsOpen);
    }
}
