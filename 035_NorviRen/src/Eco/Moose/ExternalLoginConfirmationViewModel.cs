namespace Eco.Moose
{
	/// <summary>
	/// Shown before an account is made for an external login: the email the provider gave, and
	/// whether the user may type another.
	/// </summary>
	public class ExternalLoginConfirmationViewModel
	{
		public string Email { get; set; }

		public bool AllowUserToChooseSocialLoginEmail { get; set; }
	}
}
