/*
 * Fixed English texts for the exceptions the ASP.NET membership providers throw. Each text is a
 * static read-only property that returns a literal, so a caller reads one as, for example,
 * ProvidersStringRes.UserNotFound.
 */
using Eco.Globalization;

namespace Eco.Web.Providers
{
	/// <summary>
	/// The messages of the ASP.NET providers' exceptions.
	/// </summary>
	public sealed class ProvidersStringRes : StringResources
	{
		public static string CannotRetrieveHashedPasswords { get { return "Cannot retrieve hashed passwords."; } }
		public static string CannotUnencodeHashedPassword { get { return "Cannot unencode a hashed password."; } }
		public static string IncorrectPasswordAnswer { get { return "Incorrect password answer."; } }
		/// <summary>
		/// Used when a password change is cancelled because the new password failed validation.
		/// </summary>
		public static string NewPasswordValidationFailure { get { return "Change password canceled due to new password validation failure."; } }
		public static string PasswordAnswerRequiredForReset { get { return "Password answer required for password reset."; } }
		public static string PasswordFormatNotSupported { get { return "Password format not supported."; } }
		public static string PasswordResetNotEnabled { get { return "Password reset is not enabled."; } }
		public static string PasswordRetrievalNotEnabled { get { return "Password retrieval is not enabled."; } }
		/// <summary>
		/// Used for a password reset, where NewPasswordValidationFailure covers a password change.
		/// </summary>
		public static string PasswordValidationFailure { get { return "Reset password canceled due to password validation failure."; } }
		public static string UserLockedOut { get { return "The supplied user is locked out."; } }
		public static string UserNotFound { get { return "The supplied user name is not found."; } }
	}
}
