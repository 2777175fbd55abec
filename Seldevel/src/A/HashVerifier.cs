using System;
using System.Security.Cryptography;
using System.Text;

namespace A
{
	/// <summary>
	/// Keyed file hashes (HMAC-SHA256) for signature files; a null key counts as empty.
	/// </summary>
	internal static class HashVerifier
	{
		public static string ComputeHash(byte[] data, string key)
		{
			return Convert.ToBase64String(Compute(data, key));
		}

		public static bool Verify(byte[] data, byte[] expectedHash, string key)
		{
			return CryptographicOperations.FixedTimeEquals(Compute(data, key), expectedHash);
		}

		private static byte[] Compute(byte[] data, string key)
		{
			return HMACSHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty), data);
		}
	}
}
