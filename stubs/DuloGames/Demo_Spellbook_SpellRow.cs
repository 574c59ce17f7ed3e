// Stand-in for the DuloGames UI kit's spellbook demo row: shows one spell's name, description and rank.
using UnityEngine;
using UnityEngine.UI;

namespace DuloGames.UI
{
    /// <summary>
    /// Any of the texts may be left unset.
    /// </summary>
    public class Demo_Spellbook_SpellRow : MonoBehaviour
    {
        public Text nameText;
        public Text descriptionText;
        public Text rankText;

        public void SetSpellInfo(UISpellInfo spellInfo)
        {
            if (nameText != null)
            {
                nameText.text = spellInfo != null ? spellInfo.Name : "";
            }
            if (descriptionText != null)
            {
                descriptionText.text = spellInfo != null ? spellInfo.Description : "";
            }
            if (rankText != null)
            {
                rankText.text = spellInfo != null ? "Rank " + spellInfo.Rank : "";
            }
        }
    }
}
