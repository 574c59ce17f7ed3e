using DuloGames.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's labels, buttons and popups that game code reaches through Locator. Sits on the
/// GameLogic object; other scripts may call it before its own Start has run.
/// </summary>
public class UIHandler : MonoBehaviour
{
    public Text levelText;
    public GameObject jumpButton;
    public GameObject scrollingTextPrefab;
    public Text levelUpText;
    public Text lootText;
    public GameObject continueButton;
    public UIWindow tutorialWindow;
    public Text tutorialText;
    public Text musicButtonText;
    public Color spellColor;
    public bool bgmOn = true;
    public float textTime = 3f;

    private bool levelVisible;

    void Awake()
    {
        // Awake runs before any Start, so BackgroundAudio already sees the saved music setting.
        bgmOn = PlayerPrefs.GetInt("BGM", 1) == 1;
        SetSBGMText();
    }

    void Update()
    {
        if (levelVisible)
        {
            ShowLevel();
        }
    }

    /// <summary>
    /// With no saved game there is nothing to continue, so the menu's continue button is hidden.
    /// </summary>
    public void FirstTime(bool firstTime)
    {
        continueButton.SetActive(!firstTime);
    }

    public void SetLevelVisible(bool visible)
    {
        levelVisible = visible;
        levelText.gameObject.SetActive(visible);
        if (visible)
        {
            ShowLevel();
        }
    }

    private void ShowLevel()
    {
        levelText.text = "Level " + Locator.GetGame().level;
    }

    /// <summary>
    /// 0 is a normal fight; 1 is the fire-floor boss, whose floor the player has to jump over.
    /// </summary>
    public void SetUpBossUI(int bossType)
    {
        jumpButton.SetActive(bossType == 1);
    }

    public GameObject GetScrollingTextPrefab()
    {
        return scrollingTextPrefab;
    }

    /// <summary>
    /// Cleared after textTime seconds of game time; a newer text starts the wait again.
    /// </summary>
    public void SetLevelUpText(string text)
    {
        levelUpText.text = text;
        CancelInvoke("ClearLevelUpText");
        Invoke("ClearLevelUpText", textTime);
    }

    public void SetLootText(string text)
    {
        lootText.text = text;
        CancelInvoke("ClearLootText");
        Invoke("ClearLootText", textTime);
    }

    private void ClearLevelUpText()
    {
        levelUpText.text = "";
    }

    private void ClearLootText()
    {
        lootText.text = "";
    }

    public void ShowItem(UIItemInfo item)
    {
        Locator.GetTooltip().ShowItem(item);
    }

    public void ShowSpell(UISpellInfo spell)
    {
        Locator.GetSpellTooltip().ShowSpell(spell);
    }

    /// <summary>
    /// Opens the first-spell tutorial; the caller has already paused the game.
    /// </summary>
    public void ShowTutorialSpell()
    {
        tutorialWindow.Show();
    }

    /// <summary>
    /// Puts the found spell into the tutorial and marks the tutorial as seen, so it shows once.
    /// </summary>
    public void SetSpellToShow(UISpellInfo spell)
    {
        tutorialText.text = spell.Name + "\n" + spell.Description;
        PlayerPrefs.SetInt(Game.TUTORIAL_SPELL, 1);
    }

    public void SetSBGMText()
    {
        if (musicButtonText != null)
        {
            musicButtonText.text = bgmOn ? "Music: On" : "Music: Off";
        }
    }

    public bool IsStartCanvasShowing()
    {
        return Locator.GetGame().gameMenu.enabled;
    }

    public void HideRetryDialog()
    {
        Locator.GetGame().retryDialog.Hide();
        Locator.GetGame().noLivesLeftDialog.Hide();
    }
}
