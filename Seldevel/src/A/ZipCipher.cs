using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace A
{
	/// <summary>
	/// Encrypts bundle containers with AES-GCM under a key derived from a text key. Layout:
	/// nonce, tag, cipher text.
	/// </summary>
	internal static class ZipCipher
	{
		private const int NonceSize = 12;
		private const int TagSize = 16;

		public static void EncryptFile(string sourceFile, string destinationFile, string key)
		{
			File.WriteAllBytes(destinationFile, Encrypt(File.ReadAllBytes(sourceFile), key));
		}

		public static byte[] Encrypt(byte[] data, string key)
		{
			byte[] result = new byte[NonceSize + TagSize + data.Length];
			Span<byte> nonce = result.AsSpan(0, NonceSize);
			RandomNumberGenerator.Fill(nonce);
			using (AesGcm aes = new AesGcm(DeriveKey(key), TagSize))
			{
				aes.Encrypt(nonce, data, result.AsSpan(NonceSize + TagSize), result.AsSpan(NonceSize, TagSize));
			}
			return result;
		}

		/// <summary>
		/// Returns null when the data is too short, was changed or was encrypted under another key.
		/// </summary>
		public static byte[] Decrypt(byte[] data, string key)
		{
			if (data == null || data.Length < NonceSize + TagSize)
			{
				return null;
			}
			byte[] plain = new byte[data.Length - NonceSize - TagSize];
			try
			{
				using (AesGcm aes = new AesGcm(DeriveKey(key), TagSize))
				{
					aes.Decrypt(data.AsSpan(0, NonceSize), data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize), plain);
				}
			}
			catch (CryptographicException)
			{
				return null;
			}
			return plain;
		}

		private static byte[] DeriveKey(string key)
		{
			return SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
		}
	}
}
