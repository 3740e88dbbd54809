/*
 * Hashes and verifies passwords with ASP.NET Core Identity's PasswordHasher. It builds a
 * SysUserAdaptor from the model object's UserName and Email properties and passes it as the user
 * argument.
 */
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using NorviRen.ASPNETIdentity;
using NorviRen.ASPNETIdentity.core;
using Microsoft.AspNetCore.Identity;

namespace NorviRen.ASPNETIdentity
{
    public static class ImplementationOfPasswordHashing
    {
        /// <summary>
        /// Each call creates a new hasher and adaptor, so nothing is kept between calls.
        /// </summary>
        public static string HashPassword(IObject io,string pwd)
        {
            var hasher = new PasswordHasher<SysUserAdaptor>();
            var user = new SysUserAdaptor() { UserName = (string)io.Properties["UserName"].AsObject, Email = (string)io.Properties["Email"].AsObject };
            string hashedPassword = hasher.HashPassword(user, pwd);
            return hashedPassword;
        }

        public static int VerifyHashedPassword(IObject io, string hash, string pwd)
        {
            var hasher = new PasswordHasher<SysUserAdaptor>();
            var user = new SysUserAdaptor() { UserName = (string)io.Properties["UserName"].AsObject, Email = (string)io.Properties["Email"].AsObject };
            PasswordVerificationResult res = hasher.VerifyHashedPassword(user, hash, pwd);
            // The cast gives the enum's numeric value: 0 Failed, 1 Success, 2 SuccessRehashNeeded.
            return (int)res;
        }
    }
}
