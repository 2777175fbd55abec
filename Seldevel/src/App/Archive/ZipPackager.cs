/*
 * Builds signed zip containers from a directory in two ways. PackSignedDirectory always signs the
 * files, zips them to a temporary file with System.IO.Compression, and encrypts that file into the
 * final path with ZipCipher. ZipDirectory signs only when SigningKey is set, zips the directory in
 * memory with SharpZipLib, deletes the signature file and, if asked, encrypts the bytes. SignFiles
 * writes one line per file, holding the relative path and its keyed hash. SignedZipPackage later
 * reads these lines, splitting each at the first '='.
 */
using A;
using System;
using System.Collections.Generic;
using System.IO;

namespace App.Archive
{
	public class ZipPackager
	{
		public const string StormMessage = "Maybe it was a lighting storm, static from the rug, or just too late at night to be working.";
		public const string SignatureFileName = "Signature.txt";

	    public static string DefaultHashKey = Resources2.ErrorMessages.bf();
		/// <summary>
		/// Shared static setting: when it is null, ZipDirectory skips signing and SignFiles hashes
		/// with DefaultHashKey instead.
		/// </summary>
		public static string SigningKey = null;


		public static void PackSignedDirectory (string directory, string finalContainerPath)
		{
		 	SignFiles (directory);

			// Clears any earlier container first; File.Delete does nothing when the file is
			// absent.
			File.Delete (finalContainerPath);

			string tempFile = Path.Combine (Path.GetTempPath(), Guid.NewGuid().ToString() + Resources2.ErrorMessages.bb());

			try
			{
      // Runs after SignFiles, so the signature file is zipped with the rest; with
      // includeBaseDirectory false, entry names are relative to the directory.
      System.IO.Compression.ZipFile.CreateFromDirectory(directory, tempFile, System.IO.Compression.CompressionLevel.Optimal, false, new NormalizedUtf8Encoding());
      
				ZipCipher.EncryptFile(tempFile, finalContainerPath, Resources2.ErrorMessages.Bw());
			}
			finally
			{
				// Removes the unencrypted temporary zip even when encryption throws.
				File.Delete(tempFile);
			}
		}

	public static byte[] ZipDirectory(string directory, bool prefix = true)
	{
		if (SigningKey != null)
		{
			SignFiles(directory);
		}

		MemoryStream stream = new MemoryStream();
		
		// Sets a process-wide SharpZipLib default that SignedZipPackage also sets before it reads.
		ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = System.Text.Encoding.UTF8.CodePage;
		// Recurses into subdirectories; null file and directory filters include everything.
		new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(stream, directory, true, null, null);

		byte[] unprefixedData = stream.ToArray();

		// The signature file is removed from the source directory after zipping, and this also
		// runs when nothing was signed.
		File.Delete(Path.Combine(directory, Resources2.ErrorMessages.BY()));
		if (prefix)
			return ZipCipher.Encrypt(unprefixedData, Resources2.ErrorMessages.Bw());
		return unprefixedData;
	}

		/// <summary>
		/// Signs all files.
		/// Calculates the hash of every file in a directory and writes them to the signature file.
		/// </summary>
		/// <param name="directory">Directory.</param>
		private static void SignFiles(string directory)
    {
			// The trailing separator makes MakeRelativeUri treat the base as a folder. For
			// example, base C:\data\ and file C:\data\sub\a.txt give "sub/a.txt"; without it the
			// folder's own name would lead the result.
			Uri basePath = new Uri(directory + Path.DirectorySeparatorChar, UriKind.Absolute);
      string signaturePath = Path.Combine(directory, Resources2.ErrorMessages.BY());

      // Clear previous run.
      File.Delete(signaturePath);

      // Go through each file in the directory, calculate file hash.
      IEnumerable<string> files = Directory.EnumerateFiles (directory, Resources2.ErrorMessages.bC(), SearchOption.AllDirectories);
      List<string> hashObjects = new List<string> ();
      foreach (var file in files) 
      {
				Uri filePath = new Uri(file, UriKind.Absolute);
				// Unescaping turns characters such as spaces, which Uri writes as %20, back into
				// the real file name.
				string relativeRef = Uri.UnescapeDataString(basePath.MakeRelativeUri(filePath).ToString());

        // SignedZipPackage checks with its HashKey, which defaults to DefaultHashKey, so files
        // signed with a custom SigningKey only pass if that HashKey is set to match.
        string hash = HashVerifier.ComputeHash(File.ReadAllBytes(file), SigningKey ?? DefaultHashKey);
        hashObjects.Add(relativeRef + Resources2.ErrorMessages.bF() + hash);
      }

      // Write out the signature file.
      File.WriteAllLines(signaturePath, hashObjects.ToArray());
    }
  }
}
