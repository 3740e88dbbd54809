using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Eco.Support
{
	public static class NorviRenEncrypt
	{
		public static string EncryptString(string key, string plainText)
		{
			// Create a new Aes.    
			using (Aes aes = Aes.Create())
			{
				aes.Padding = PaddingMode.PKCS7;

				// DecryptString must build the same key and IV, or decryption fails or returns
				// different text.
				aes.Key = GetValid256BitKey(key);
				aes.IV = new byte[16];

				// Create encryptor    
				ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
				// Create MemoryStream    
				using (MemoryStream ms = new MemoryStream())
				{
					// Create crypto stream using the CryptoStream class. This class is the key to encryption    
					// and encrypts and decrypts data from any given stream. In this case, we will pass a memory stream    
					// to encrypt    
					using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
					{
						// Create StreamWriter and write data to a stream    
						using (StreamWriter sw = new StreamWriter(cs))
							sw.Write(plainText);
						// Read only after the StreamWriter is disposed. Disposing it flushes the
						// CryptoStream and writes the final padded block; reading earlier would
						// miss it.
						return Convert.ToBase64String(ms.ToArray());
					}
				}
			}
		}

		/// <summary>
		/// Only the first 32 UTF-8 bytes of the key are used, and shorter keys are filled with a
		/// fixed byte. A 5-byte key fills bytes 0–4, with 5–31 as filler. Keys with the same first
		/// 32 bytes give the same AES key.
		/// </summary>
		static byte[] GetValid256BitKey(string key)
		{
			byte[] ret = new byte[32];
			byte[] b = System.Text.Encoding.UTF8.GetBytes(key);
			int l = b.Length;
			for (int i = 0; i < 32; i++)
			{
				if (i < l)
					ret[i] = b[i];
				else ret[i] = 77;
			}
			return ret;
		}


		public static string DecryptString(string key, string cipherText)
		{
			// Text that is not valid Base64 throws FormatException here, before any decryption.
			byte[] cipherBytes = Convert.FromBase64String(cipherText);
			// Create Aes    
			using (Aes aes = Aes.Create())
			{
				aes.Padding = PaddingMode.PKCS7;

				aes.Key = GetValid256BitKey(key);
				aes.IV = new byte[16];
				// Create a decryptor    
				ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
				// Create the streams used for decryption.    
				using (MemoryStream ms = new MemoryStream(cipherBytes))
				{
					// Create crypto stream    
					using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
					// Read crypto stream    
					using (StreamReader reader = new StreamReader(cs))
						return reader.ReadToEnd();
				}
			}
		}
	}
}
