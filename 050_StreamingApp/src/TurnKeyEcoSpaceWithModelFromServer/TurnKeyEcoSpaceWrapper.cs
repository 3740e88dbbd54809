using System;
using Eco.ObjectRepresentation;

namespace TurnKeyEcoSpaceWithModelFromServer
{
    /// <summary>
    /// The hooks the app installs at start (StreamingAppGenericAPIAndControllers.ImplementationOfPasswordHashing):
    /// how a password of a user object is hashed, and how a hash is checked (the result is a
    /// PasswordVerificationResult as int: 0 failed, 1 success, 2 success but rehash needed).
    /// </summary>
    public static class TurnKeyEcoSpaceWrapper
    {
        public static Func<IObject, string, string> ImplementationOfPasswordHashing_HashPassword;

        public static Func<IObject, string, string, int> ImplementationOfPasswordHashing_VerifyHashedPassword;
    }
}
