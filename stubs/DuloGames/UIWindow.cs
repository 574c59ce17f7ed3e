// Stand-in for the DuloGames UI kit's window: a panel that is shown and hidden (no fading, nothing drawn).
using UnityEngine;

namespace DuloGames.UI
{
    /// <summary>
    /// A window is open and visible together; hiding it keeps its object active, so its scripts
    /// keep running. A window starts hidden until something shows it.
    /// </summary>
    public class UIWindow : MonoBehaviour
    {
        private bool m_Open;

        public bool IsOpen
        {
            get { return m_Open; }
        }

        public bool IsVisible
        {
            get { return m_Open; }
        }

        public void Show()
        {
            m_Open = true;
        }

        public void Hide()
        {
            m_Open = false;
        }
    }
}
