/*
 * A serializable choice of text alignment override, with No as value 0.
 */
using System;

namespace DuloGames.UI
{
	[Serializable]
	public enum OverrideTextAlignment
	{
		No = 0,
		Left,
		Center,
		Right
	}
}
