namespace DuloGames.UI
{
	/// <summary>
	/// Provides standard function declarations for items slot components
	/// </summary>
	public interface IUIItemSlot
	{
		UIItemInfo GetItemInfo ();
		/// <summary>
		/// Returns whether the item was accepted; source is the object it came from.
		/// </summary>
		bool Assign (UIItemInfo itemInfo, UnityEngine.Object source);
		void Unassign ();
	}
}
