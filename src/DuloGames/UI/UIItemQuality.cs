using System;

namespace DuloGames.UI
{
    /// <summary>
    /// Item quality; the number is also how many extra stats LootTable rolls, so Poor gets none and
    /// Legendary five.
    /// </summary>
    [Serializable]
    public enum UIItemQuality
    {
        Poor = 0,
        Common = 1,
        Uncommon = 2,
        Rare = 3,
        Epic = 4,
        Legendary = 5
    }

    /// <summary>
    /// Text colour of each quality, as six hex digits without '#', ready for a rich-text color tag.
    /// </summary>
    public static class UIItemQualityColor
    {
        public static string GetHexColor(UIItemQuality quality)
        {
            switch (quality)
            {
                case UIItemQuality.Poor:
                    return "9d9d9d";
                case UIItemQuality.Uncommon:
                    return "1eff00";
                case UIItemQuality.Rare:
                    return "0070dd";
                case UIItemQuality.Epic:
                    return "a335ee";
                case UIItemQuality.Legendary:
                    return "ff8000";
                default:
                    return "ffffff";
            }
        }
    }
}
