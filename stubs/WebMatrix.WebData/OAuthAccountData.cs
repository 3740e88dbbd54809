// Stand-in for WebMatrix.WebData.OAuthAccountData, which no registry here serves.
namespace WebMatrix.WebData
{
    /// <summary>
    /// One OAuth account of a user: the provider's name and the user's id at that provider.
    /// </summary>
    public class OAuthAccountData
    {
        public OAuthAccountData(string provider, string providerUserId)
        {
            Provider = provider;
            ProviderUserId = providerUserId;
        }
        public string Provider { get; private set; }
        public string ProviderUserId { get; private set; }
    }
}
