using Infralution.Licensing;

namespace Eco.Licensing
{
	/// <summary>
	/// The licence provider of the framework: reads the licence file named by LicenseHandler.
	/// It adds nothing to EncryptedLicenseProvider, so it finds a licence only where that validates one.
	/// </summary>
	public class EcoLicenseProvider : EncryptedLicenseProvider
	{
	}
}
