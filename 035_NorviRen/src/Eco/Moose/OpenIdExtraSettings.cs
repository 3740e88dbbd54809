namespace Eco.Moose
{
	/// <summary>
	/// Application-wide choices for external (OpenId) logins; the host sets them at start.
	/// </summary>
	public static class OpenIdExtraSettings
	{
		/// <summary>True: an external login makes its account at once, without the confirmation view.</summary>
		public static bool SkipExternalAccountConfirmationScreen { get; set; }

		/// <summary>True: the confirmation view lets the user change the email the provider gave.</summary>
		public static bool AllowUserToChooseSocialLoginEmail { get; set; }
	}
}
