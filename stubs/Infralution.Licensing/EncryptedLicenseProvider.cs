// Stand-in for Infralution.Licensing.EncryptedLicenseProvider (commercial assembly, not served here): it
// finds no licence, always. No key validates: every GetLicense returns null, so the licence check stays in force.
using System;
using System.ComponentModel;

namespace Infralution.Licensing
{
    /// <summary>
    /// Reads and validates encrypted licences. This stand-in has no key validation and returns no licence.
    /// </summary>
    public class EncryptedLicenseProvider : LicenseProvider
    {
        private static string defaultParameters;

        /// <summary>Sets the licence parameters used when the LicenseManager asks this provider.</summary>
        public static void SetParameters(string licenseParameters)
        {
            defaultParameters = licenseParameters;
        }

        /// <summary>
        /// Returns the licence stored in <paramref name="licenseFile"/> if it validates against
        /// <paramref name="licenseParameters"/>; the stand-in validates no key and returns null.
        /// </summary>
        public virtual EncryptedLicense GetLicense(string licenseParameters, string licenseFile)
        {
            return null;
        }

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return GetLicense(defaultParameters, null);
        }
    }
}
