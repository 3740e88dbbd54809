using Eco.Handles;
using Eco.ModelLayer;
using Eco.Services;
using TurnKeyEcoSpaceWithModelFromServer;

namespace StreamingAppGenericAPIAndControllers
{
    ///<summary>
    /// Datatype: ImplementationOfPasswordHashing (Static class) Container to hook up Things we need to hook up 
    ///</summary>
	public static class ImplementationOfPasswordHashing
	{
		/// <summary>
		/// The static constructor runs once, the first time this class is touched, so calling the
		/// empty Init is enough to install both delegates.
		/// </summary>
		static ImplementationOfPasswordHashing()
		{
			
            TurnKeyEcoSpaceWrapper.ImplementationOfPasswordHashing_HashPassword = (io, pwd) => {
				// Each call creates a new PasswordHasher, which salts every hash, so equal
				// passwords get different hashes.
				var asp1 = new Microsoft.AspNet.Identity.PasswordHasher();
				return asp1.HashPassword(pwd);
				};
			
            TurnKeyEcoSpaceWrapper.ImplementationOfPasswordHashing_VerifyHashedPassword = (io, hash, pwd) => {
				var asp1 = new Microsoft.AspNet.Identity.PasswordHasher();
				var res = asp1.VerifyHashedPassword(hash,pwd);
                // Casts the Identity PasswordVerificationResult enum to int; its members are
                // Failed, Success and SuccessRehashNeeded, so callers must compare against those
                // numeric values.
                return (int)res;
            };
		}
        ///<summary>Does nothing but make sure that init is run as part of static init, no need to call.</summary>
        public static void Init()
        {
        }
		
	}
}
