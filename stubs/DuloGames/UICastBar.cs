// Stand-in for the DuloGames UI kit's cast bar: tracks the spell being cast (nothing drawn).
using UnityEngine;

namespace DuloGames.UI
{
    public class UICastBar : MonoBehaviour
    {
        private UISpellInfo m_Spell;
        private float m_EndTime;

        /// <summary>
        /// True from StartCasting until the scaled Time.time reaches the end time.
        /// </summary>
        public bool IsCasting
        {
            get { return m_Spell != null && Time.time < m_EndTime; }
        }

        public void StartCasting(UISpellInfo spell, float duration, float endTime)
        {
            m_Spell = spell;
            m_EndTime = endTime;
        }
    }
}
