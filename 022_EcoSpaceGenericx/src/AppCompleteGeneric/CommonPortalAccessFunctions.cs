/*
 * Checks that a setting string carries a valid RSA PKCS#1 v1.5 signature made with SHA-1, using a
 * public key embedded as XML.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Eco.Framework;
using AppCompleteGeneric;
using AppCompleteGenericCommon;
using Eco.Services;

namespace AppCompleteGeneric
{
    public static class CommonPortalAccessFunctions
    {
        /// <summary>
        /// RSA public key in XML form; it can only check signatures, not make them.
        /// </summary>
        private static string _publicKey = "<RSAKeyValue><Modulus>xcLzdfbeYsgWlGWq1tb+3FSXjVzfiXScJdMP21YZZrWZ3V1KxH1Q84LO9qcvlYglZN/Qy/3Glxtl2vDuS5Rc+n71k7th3d6bxhjKzjgllizjpcWabXmwA6FYEeyAfSIMEMCeFLcgxgySL99uSESglTYDRz8OWxC+Gqxu6+SJz4c=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";


        public static bool Verify(string setting, string signature)
        {
            var key = new RSACryptoServiceProvider();
            key.FromXmlString(_publicKey);
            RSAPKCS1SignatureDeformatter formatter = new RSAPKCS1SignatureDeformatter(key);

            // Specify a hash algorithm.
            formatter.SetHashAlgorithm("SHA1");

            // Verify the signature with the hash.
            SHA1 sha = SHA1.Create();

            // The setting is hashed as UTF-16 little-endian bytes, so the signer must hash the
            // same encoding. A signature that is not valid base64 throws FormatException instead
            // of returning false.
            if (formatter.VerifySignature(sha.ComputeHash(new UnicodeEncoding().GetBytes(setting)), Convert.FromBase64String(signature)))
            {
                // The signature was verified
                return true;
            }
            else
            {
                // The signature could not be verified
                return false;
            }

        }

    }
}
