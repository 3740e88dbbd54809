using System;
using System.Threading;

namespace Eco.Ocl.Support
{
    /// <summary>
    /// The user and domain the running code acts for. A web server serves many users in one
    /// process, so each request (each async flow) sets its own; where none is set, the user of the
    /// process.
    /// </summary>
    public static class EcoEnvironment
    {
        private static readonly AsyncLocal<Tuple<string, string>> _override = new AsyncLocal<Tuple<string, string>>();

        public static void OverrideCurrentUserAndDomainSetting(string user, string domain)
        {
            _override.Value = Tuple.Create(user, domain);
        }

        public static string CurrentUserName
        {
            get { return _override.Value != null ? _override.Value.Item1 : Environment.UserName; }
        }

        public static string CurrentDomainName
        {
            get { return _override.Value != null ? _override.Value.Item2 : Environment.UserDomainName; }
        }
    }
}
