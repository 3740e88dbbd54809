/*
 * Internal two-value enum choosing between encrypting and decrypting.
 */
namespace Eco.Ionic.Utils.Zip
{
	internal enum CryptoMode
	{
        Encrypt,
        Decrypt
	}
}
