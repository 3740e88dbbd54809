using System.ComponentModel.DataAnnotations;

namespace Eco.Moose
{
	/// <summary>
	/// The email a password reset token is asked for.
	/// </summary>
	public class ForgotPasswordViewModel
	{
		[Required]
		[EmailAddress]
		public string Email { get; set; }
	}
}
