namespace DuloGames.UI
{
	/// <summary>
	/// Provides standard function declarations for spell slot components
	/// </summary>
	public interface IUISpellSlot
	{
		UISpellInfo GetSpellInfo();
		/// <summary>
		/// Returns whether the spell was accepted into the slot.
		/// </summary>
		bool Assign(UISpellInfo spellInfo);
		void Unassign();
	}
}
