// Stand-in for WebMatrix.WebData.ExtendedMembershipProvider (SimpleMembership), which no registry here serves.
using System;
using System.Collections.Generic;
using System.Web.Security;

namespace WebMatrix.WebData
{
    /// <summary>
    /// A membership provider with local accounts (confirmation and password-reset tokens) and OAuth
    /// accounts beside the MembershipProvider API. The short overloads hand on to the full ones.
    /// </summary>
    public abstract class ExtendedMembershipProvider : MembershipProvider
    {
        public abstract bool ConfirmAccount(string accountConfirmationToken);
        public abstract bool ConfirmAccount(string userName, string accountConfirmationToken);
        public abstract string CreateAccount(string userName, string password, bool requireConfirmationToken);
        public virtual string CreateAccount(string userName, string password)
        {
            return CreateAccount(userName, password, false);
        }
        public abstract void CreateOrUpdateOAuthAccount(string provider, string providerUserId, string userName);
        public abstract string CreateUserAndAccount(string userName, string password, bool requireConfirmation, IDictionary<string, object> values);
        public abstract bool DeleteAccount(string userName);
        public abstract void DeleteOAuthAccount(string provider, string providerUserId);
        public abstract string GeneratePasswordResetToken(string userName, int tokenExpirationInMinutesFromNow);
        public virtual string GeneratePasswordResetToken(string userName)
        {
            // a token lives a day unless the caller says otherwise
            return GeneratePasswordResetToken(userName, 1440);
        }
        public abstract ICollection<OAuthAccountData> GetAccountsForUser(string userName);
        public abstract DateTime GetCreateDate(string userName);
        public abstract DateTime GetLastPasswordFailureDate(string userName);
        public abstract DateTime GetPasswordChangedDate(string userName);
        public abstract int GetPasswordFailuresSinceLastSuccess(string userName);
        public abstract int GetUserIdFromPasswordResetToken(string token);
        public abstract bool IsConfirmed(string userName);
        public abstract bool ResetPasswordWithToken(string token, string newPassword);
        public virtual string GetUserNameFromId(int userId)
        {
            throw new NotSupportedException();
        }
        public virtual int GetUserIdFromOAuth(string provider, string providerUserId)
        {
            throw new NotSupportedException();
        }
        public virtual bool HasLocalAccount(int userId)
        {
            throw new NotSupportedException();
        }
    }
}
