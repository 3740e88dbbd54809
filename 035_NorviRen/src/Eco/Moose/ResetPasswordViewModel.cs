using System.ComponentModel.DataAnnotations;

namespace Eco.Moose
{
	/// <summary>
	/// A new password, with the reset token (Code) that ForgotPassword gave for the email.
	/// </summary>
	public class ResetPasswordViewModel
	{
		[Required]
		[EmailAddress]
		public string Email { get; set; }

		[Required]
		[DataType(DataType.Password)]
		public string Password { get; set; }

		[DataType(DataType.Password)]
		[Compare("Password")]
		public string ConfirmPassword { get; set; }

		public string Code { get; set; }
	}
}
