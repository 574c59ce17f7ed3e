/*
 * Lets a UI element hold the scheme shade it uses and receive a color for it through Apply.
 */
namespace DuloGames.UI
{
	public enum ColorSchemeShade
	{
		Primary = 0,
		Secondary,
		Light,
		Dark,
		Effect,
		BordersPrimary,
		BordersSecondary,
		Button,
		WindowHeader
	}

	public interface IColorSchemeElement
	{
		ColorSchemeShade shade {
			get;
			set;
		}

		void Apply(UnityEngine.Color color);
	}
}
