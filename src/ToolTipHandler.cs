/*
 * Builds an item tooltip through the static UITooltip API and toggles a tooltip GameObject on and
 * off. SetItem stores the item, fills the tooltip through PrepareTooltip, then activates the
 * object. PrepareTooltip adds the title, sell price, weapon or armor attributes, stat lines
 * compared with the item equipped in the same slot, required level and description, in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using DuloGames.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;

/// <summary>
/// Tooltip manager.
/// </summary>
/// 
public class ToolTipHandler : MonoBehaviour
	{
	public GameObject tooltip;
	/// <summary>
	/// Last item passed to SetItem; UpdateItemInfo reads it.
	/// </summary>
	private UIItemInfo itemSelected;

	// Use this for initialization
	void Start()
	{

	}

	void Update()
	{

	}

	public void SetItem(UIItemInfo item)
	{
		itemSelected = item;
		// Prepare the tooltip.
		UpdateItemInfo();
		// Content is added before the tooltip object is activated.
		ShowToolTip();
	}

	public void HideToolTip()
	{
		tooltip.SetActive(false);
	}

	public void ShowToolTip()
	{
		tooltip.SetActive(true);
	}

	private void UpdateItemInfo()
	{
		PrepareTooltip(itemSelected);
	}

	/// <summary>
	/// Prepares the item tooltip.
	/// </summary>
	/// <param name="itemInfo">Item information.</param>
	public static void PrepareTooltip(UIItemInfo itemInfo)
	{
		// A null item adds nothing, yet SetItem still shows the tooltip.
		if (itemInfo == null) return;

		// Replace the width.
		if (UITooltipManager.Instance != null)
			UITooltip.SetWidth(UITooltipManager.Instance.itemTooltipWidth);

		// Add the title.
		UITooltip.AddTitle("<color=#" + UIItemQualityColor.GetHexColor(itemInfo.Quality) + ">" + itemInfo.Name + "</color>");

		// Add sell price
		UITooltip.AddLine("<color=#" + UIItemQualityColor.GetHexColor(UIItemQuality.Legendary) + ">" + itemInfo.SellValue.ToString() + " sells for </color>", "ItemStat");
		UITooltip.AddSpacer();

		UITooltip.AddLineColumn(itemInfo.Type + "[TYPE]?", "ItemAttribute");
		// ItemType 1 gets weapon lines; any other value gets armor lines.
		if(itemInfo.ItemType == 1)
		{
			UITooltip.AddLineColumn(itemInfo.Damage.ToString() + " Damage", "ItemAttribute");
			UITooltip.AddLineColumn(itemInfo.AttackSpeed.ToString("0.0") + " Attack speed", "ItemAttribute");
			// Damage per second is Damage divided by AttackSpeed, e.g. 12 and 2 print "(6.0 damage
			// per second)".
			UITooltip.AddLine("(" + (itemInfo.Damage / itemInfo.AttackSpeed).ToString("0.0") + " damage per second)", "ItemAttribute");
		}
		else
		{
			UITooltip.AddLineColumn(itemInfo.Armor.ToString() + " Armor", "ItemAttribute");
			UITooltip.AddLineColumn(itemInfo.MagicResistance.ToString() + " Magic resistance", "ItemAttribute");
			UITooltip.AddLineColumn(itemInfo.Block.ToString() + "% Block", "ItemAttribute");

		}

		UITooltip.AddSpacer();

		//Add stats; 
		UIItemInfo currentItem = GetCurrentItem(itemInfo);
		// Each stat is compared with the same stat of the equipped item, or with 0 when that slot
		// is empty.
		AddStat(itemInfo.Stamina, "Stamina", (currentItem != null? currentItem.Stamina : 0));
		AddStat(itemInfo.Strength, "Strength", (currentItem != null? currentItem.Strength : 0));
		AddStat(itemInfo.Intelligence, "Intelligence", (currentItem != null? currentItem.Intelligence : 0));
		AddStat(itemInfo.Agility, "Agility", (currentItem != null? currentItem.Agility : 0));
		AddStat(itemInfo.LifeSteal, "% Lifesteal", (currentItem != null? currentItem.LifeSteal : 0));
		AddStat(itemInfo.Thorns, "% Thorns", (currentItem != null? currentItem.Thorns : 0));
		AddStat(itemInfo.CritChance, "% Crit chance", (currentItem != null? currentItem.CritChance : 0));

		UITooltip.AddSpacer();

		// A level of 0 or less adds no requirement line.
		if (itemInfo.RequiredLevel > 0)
		{
			UITooltip.AddLine("Requires Level " + itemInfo.RequiredLevel, "ItemAttribute");
		}

		if (!String.IsNullOrEmpty(itemInfo.Description)){
			UITooltip.AddSpacer();
			UITooltip.AddLine(itemInfo.Description, "ItemDescription");
		}
	}

	private static UIItemInfo GetCurrentItem(UIItemInfo itemInfo)
	{
		// The slot index is EquipType cast to int.
		return Locator.GetInventory().GetCurrentItem((int)itemInfo.EquipType);
	}

	private static void AddStat(int stat, string statDesc, int currentStat)
	{
		string origColour = "<color=#009e47>";
		string replColour = "<color=#c40c31>";
		string neutColour = "<color=#d9d7d7>";
		string endColour = "</color>";

		// A higher stat shows green with (+difference), a lower one red with (-difference), an
		// equal one neutral; e.g. 5 against 8 prints red "5 Stamina" and neutral " (-3)".
		if(stat > 0)
		{
			string label = (stat).ToString();

			if (stat > currentStat)
				label = origColour + label + " " + statDesc + endColour + neutColour + " (+" + (stat - currentStat) + ")" + endColour;
			else if (stat < currentStat)
				label = replColour + label + " " + statDesc + endColour + neutColour + " (-" + (currentStat - stat) + ")" + endColour;
			else
				label = neutColour + label + " " + statDesc + endColour;


			UITooltip.AddLine(label, "ItemStat");
			return;

		}
		else if (currentStat > 0)
		{
			// The item lacks the stat but the equipped one has it, so the loss shows in red, e.g.
			// "- 4 Strength"; if both are zero or less, nothing is added.
			UITooltip.AddLine(replColour + "- " + currentStat + " " + statDesc + endColour, "ItemStat");
		}
	}
	}
