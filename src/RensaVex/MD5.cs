/*
 * Computes the MD5 digest of a string's UTF-8 bytes and returns it as lowercase hexadecimal, two
 * zero-padded digits per byte, giving 32 characters for the 16-byte digest.
 */
using System;
using System.Text;
using System.Security.Cryptography;
namespace RensaVex
{
	public class MD5
	{
		public MD5 ()
		{
		}

		public static string Md5Sum(string strToEncrypt)
		{
			UTF8Encoding ue = new UTF8Encoding();
			byte[] bytes = ue.GetBytes(strToEncrypt);
			
			// hash bytes
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] hashBytes = md5.ComputeHash(bytes);
			
			// Convert the hash bytes to a string (base 16)
			string hashString = string.Empty;
			
			for (int i = 0; i < hashBytes.Length; i++)
			{
				hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
			}
			
			return hashString.PadLeft(32, '0');
		}

	}
}
