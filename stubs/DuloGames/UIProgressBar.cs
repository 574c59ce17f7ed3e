// Stand-in for the DuloGames UI kit's progress bar: a fill value from 0 to 1 (nothing drawn).
using System;
using UnityEngine;

namespace DuloGames.UI
{
    public class UIProgressBar : MonoBehaviour, IUIProgressBar
    {
        private float m_FillAmount;

        /// <summary>
        /// Clamped to 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Math.Clamp(value, 0f, 1f); }
        }
    }
}
