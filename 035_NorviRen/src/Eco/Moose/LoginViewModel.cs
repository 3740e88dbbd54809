using System.ComponentModel.DataAnnotations;

namespace Eco.Moose
{
	/// <summary>
	/// What the login form posts to AccountControllerBase.Login.
	/// </summary>
	public class LoginViewModel
	{
		[Required]
		[EmailAddress]
		public string Email { get; set; }

		[Required]
		[DataType(DataType.Password)]
		public string Password { get; set; }

		public bool RememberMe { get; set; }
	}
}
