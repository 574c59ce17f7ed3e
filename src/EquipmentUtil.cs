using System;
using System.Collections.Generic;
using DuloGames.UI;

/// <summary>
/// Display text for prices, qualities and equip types.
/// </summary>
public static class EquipmentUtil
{
    /// <summary>
    /// Splits copper as the inventory does (1000 per gold, 100 per silver) and leaves out zero
    /// parts: 12345 gives "12g 3s 45c", 2000 gives "2g", 0 gives "0c".
    /// </summary>
    public static string GetDisplayPrice(float copper)
    {
        int gold = (int)Math.Floor(copper / 1000f);
        float towardsSilver = copper - (gold * 1000);
        int silver = (int)Math.Floor(towardsSilver / 100f);
        int rest = (int)(towardsSilver - (silver * 100));

        List<string> parts = new List<string>();
        if (gold != 0)
        {
            parts.Add(gold + "g");
        }
        if (silver != 0)
        {
            parts.Add(silver + "s");
        }
        if (rest != 0 || parts.Count == 0)
        {
            parts.Add(rest + "c");
        }
        return string.Join(" ", parts);
    }

    public static string GetEquipmentDisplayPrice(UIItemInfo item)
    {
        return GetDisplayPrice(item.SellValue);
    }

    public static string getDescriptiveQuality(UIItemQuality quality)
    {
        return quality.ToString();
    }

    public static string getDescriptiveItemType(UIEquipmentType type)
    {
        return type.ToString();
    }
}
