// Stand-in for the DuloGames UI kit's tooltip manager: the scene's tooltip settings.
using UnityEngine;

namespace DuloGames.UI
{
    public class UITooltipManager : MonoBehaviour
    {
        public static UITooltipManager Instance;

        public float itemTooltipWidth;

        protected void Awake()
        {
            Instance = this;
        }
    }
}
