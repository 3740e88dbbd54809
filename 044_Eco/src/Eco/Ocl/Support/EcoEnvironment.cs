using System;

namespace Eco.Ocl.Support
{
    /// <summary>
    /// The user and domain the running code acts for. A server acting for a signed-in user
    /// overrides the process's own (Environment.UserName / UserDomainName) for the current thread.
    /// </summary>
    public static class EcoEnvironment
    {
        [ThreadStatic] private static string overriddenUser;
        [ThreadStatic] private static string overriddenDomain;

        public static string CurrentUser { get { return overriddenUser ?? Environment.UserName; } }
        public static string CurrentDomain { get { return overriddenDomain ?? Environment.UserDomainName; } }

        public static void OverrideCurrentUserAndDomainSetting(string user, string domain)
        {
            overriddenUser = user;
            overriddenDomain = domain;
        }
    }
}
