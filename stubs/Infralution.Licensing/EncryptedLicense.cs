// Stand-in for Infralution.Licensing.EncryptedLicense (commercial assembly, not served here): the type of
// a validated licence. The stand-in provider validates no key, so no instance of it is ever made.
using System.ComponentModel;

namespace Infralution.Licensing
{
    /// <summary>
    /// A licence read from a licence file and validated against the licence parameters.
    /// </summary>
    public sealed class EncryptedLicense : License
    {
        private readonly string licenseKey;
        private readonly string productInfo;

        private EncryptedLicense(string licenseKey, string productInfo)
        {
            this.licenseKey = licenseKey;
            this.productInfo = productInfo;
        }

        /// <summary>The licence key.</summary>
        public override string LicenseKey
        {
            get { return licenseKey; }
        }

        /// <summary>The product information that the licence key carries.</summary>
        public string ProductInfo
        {
            get { return productInfo; }
        }

        public override void Dispose()
        {
        }
    }
}
