/*
 * Derives a 16-byte key from a string by hashing its UTF-8 bytes with SHA-1 and keeping the first
 * 16 of the 20 digest bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class EncryptionKey
{
	
	public static byte[] encryptionKey(string source)
	{
		byte[] bytes = new UTF8Encoding().GetBytes(source);
		SHA1 sha1 = new SHA1Managed();
		byte[] encryptionKey = sha1.ComputeHash(bytes);
		byte[] result = new byte[16];
		Buffer.BlockCopy(encryptionKey, 0, result, 0, 16);
		return result;
	}
}
