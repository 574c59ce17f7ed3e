/*
 * Fills and shows a spell tooltip. ShowSpell stores the spell, opens the window and clears the
 * description; PrepareTooltip then sets the title and appends description lines separated by blank
 * spacer lines. HideToolTip closes the window and clears both texts. The helpers below format
 * numbers with signs or brackets and wrap text in rich-text color tags.
 */
using DuloGames.UI;
using UnityEngine;
using UnityEngine.UI;

public class SpellTooltipManager : MonoBehaviour
{
    public UIWindow window;
    public Text title;
    public Text description;

    public UISpellInfo currentSpell;

    private string GREEN_COLOR = "<color=#009e47>";
    private string RED_COLOR = "<color=#c40c31>";
    private string WHITE_COLOR = "<color=#d9d7d7>";
    private string END_COLOR_TAG = "</color>";

    public void ShowSpell(UISpellInfo spell)
    {
        currentSpell = spell;
        window.Show();

        title.text = currentSpell.Name;
        // The Add methods append to the existing text, so without this clear each call would stack
        // onto the last tooltip.
        description.text = "";

        PrepareTooltip();
    }

    public void HideToolTip()
    {
        window.Hide();
        title.text = "";
        description.text = "";
    }

    public void PrepareTooltip()
    {
        // Without a current spell, nothing is written.
        if (currentSpell == null)
        {
            return;
        }

        AddTitle(currentSpell.Name);
        AddLineColumn(currentSpell.Description, "ItemAttribute");
        AddSpacer();
        AddLineColumn("Equip this spell by opening the spellbook and dragging it out to the actionbar. In the spellbook you can also upgrade it.", "ItemAttribute");
        AddSpacer();
    }


    void AddTitle(string text)
    {
        title.text = text;
    }

    void AddSpacer()
    {
        description.text = description.text + "\n";
    }

    /// <summary>
    /// The type argument is ignored, so this behaves like AddLine(text).
    /// </summary>
    void AddLine(string text, string type)
    {
        AddLine(text);
    }

    void AddLine(string text)
    {
        description.text = description.text + text + "\n";
    }

    void AddLineColumn(string text, string type)
    {
        // The type argument is ignored here too, and each call adds the text plus a newline.
        description.text = description.text + text + "\n";
    }

    string Negative(float stat)
    {
        return "-" + stat.ToString();
    }

    string Desc(string description)
    {
        return description;
    }

    string Positive(float stat)
    {
        // For example, 3.5 becomes "+3.5".
        return "+" + stat.ToString();
    }

    string Brackets(string stat)
    {
        // For example, "12" becomes " (12)", with a leading space.
        return " (" + stat + ")";
    }

    string Neutral(float stat)
    {
        return stat.ToString();
    }

    string ColorGreen(string text)
    {
        // The result only renders in color where the Text component has rich text enabled.
        return GREEN_COLOR + text + END_COLOR_TAG;
    }

    string ColorWhite(string text)
    {
        return WHITE_COLOR + text + END_COLOR_TAG;
    }

    string ColorRed(string text)
    {
        return RED_COLOR + text + END_COLOR_TAG;
    }

}
