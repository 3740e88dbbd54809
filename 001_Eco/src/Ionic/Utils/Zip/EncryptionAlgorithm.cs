namespace Eco.Ionic.Utils.Zip
{
	/// <summary>
	/// None is 0, so an unassigned field selects it.
	/// </summary>
	public enum EncryptionAlgorithm
	{
        None,            // No encryption
		PkzipWeak		// traditional or "weak" encryption
	}
}
