/*
 * Wraps ASP.NET Identity's PasswordHasher to hash a password and to check one against a stored
 * hash, returning the verification outcome as an integer.
 */
using Eco.ObjectRepresentation;
using Microsoft.AspNet.Identity;

namespace NorviRen.ASPNETIdentity
{
	public static class ImplementationOfPasswordHashing
	{
		public static string HashPassword(IObject io, string pwd)
		{
			PasswordHasher ph= new PasswordHasher();
			return ph.HashPassword(pwd);
		}

		public static int VerifyHashedPassword(IObject io, string hash, string pwd)
		{
			PasswordHasher ph = new PasswordHasher();
			PasswordVerificationResult pvr = ph.VerifyHashedPassword(hash, pwd);
			return (int)pvr;
		}
	}
}
