namespace DuloGames.UI
{
	/// <summary>
	/// Provides standard function declarations for progress bar components
	/// </summary>
	public interface IUIProgressBar
	{
		/// <summary>
		/// Fill value for the bar, set from the outside.
		/// </summary>
		float fillAmount { get; set; }
	}
}
