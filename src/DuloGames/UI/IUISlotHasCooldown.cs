namespace DuloGames.UI
{
	/// <summary>
	/// Provides standard function declarations for slots that has cooldown
	/// </summary>
	public interface IUISlotHasCooldown
	{
		UISpellInfo GetSpellInfo();
		/// <summary>
		/// Slots expose the cooldown they drive and accept one through SetCooldownComponent.
		/// </summary>
		UISlotCooldown cooldownComponent { get; }
		void SetCooldownComponent(UISlotCooldown cooldown);
	}
}
