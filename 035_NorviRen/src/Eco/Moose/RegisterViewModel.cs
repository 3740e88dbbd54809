using System.ComponentModel.DataAnnotations;

namespace Eco.Moose
{
	/// <summary>
	/// What the register form posts to AccountControllerBase.Register; the password is typed twice.
	/// </summary>
	public class RegisterViewModel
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
	}
}
