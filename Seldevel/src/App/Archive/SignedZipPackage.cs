using A;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace App.Archive
{
  /// <summary>
  /// Reads an encrypted zip bundle and checks each entry against a per-file hash list stored inside
  /// the archive.
  /// </summary>
  public class SignedZipPackage
  {
    public Dictionary<string, MemoryStream> EntryStreams;
    public bool IsLoaded;
    public string ArchiveName;
	  private readonly Dictionary<string, string> mHashes = new Dictionary<string, string>();
    
	  public string HashKey = ZipPackager.DefaultHashKey;
	  private ZipFile mZipFile = null;
    private bool mbValidationEnabled = true;

    public SignedZipPackage()
    {
    }

    /// <summary>
    /// Decrypts and opens at once; with validationEnabled false, no hash list is loaded and reads
    /// are not verified.
    /// </summary>
    public SignedZipPackage(string containerName, byte[] rawContainerData, bool validationEnabled = true)
    {
      mbValidationEnabled = validationEnabled;
      this.Open(containerName, rawContainerData);
    }

    /// <summary>
    /// Open the archive from raw encrypted data.
    /// </summary>
    /// <param name="containerName">Archive name.</param>
    /// <param name="rawContainerData">Raw archive data.</param>
    public void Open(string containerName, byte[] rawContainerData)
	  {
		  try
		  {
			  ArchiveName = containerName;
			  // Decryption returns null on failure, which is turned into an exception naming the
			  // archive.
			  byte[] containerData = ZipCipher.Decrypt(rawContainerData, Resources2.ErrorMessages.Bw());

			  if (containerData == null)
			  {
				  throw new Exception(Resources2.ErrorMessages.BX() + ArchiveName);
			  }
        
			  MemoryStream dataStream = new MemoryStream(containerData);
			  // Entry names are read as UTF-8 to match how ZipPackager writes them; this setting
			  // is process-wide in SharpZipLib.
			  ZipConstants.DefaultCodePage = Encoding.UTF8.CodePage;
			  mZipFile = new ZipFile(dataStream);
        // Hashes load only after mZipFile is set, because LoadHashesFromContainer reads the
        // signature entry through it.
        if (mbValidationEnabled)
          LoadHashesFromContainer();
        IsLoaded = true;
		  }
		  catch (Exception e)
		  {
			  // Every failure is rewrapped with the archive name; the original stays as
			  // InnerException.
			  throw new Exception(Resources2.ErrorMessages.Bx() + ArchiveName + Resources2.ErrorMessages.k() + e.Message, e);
		  }
	  }

    /// <summary>
    /// Use an existing ZipFile as the archive.
    /// </summary>
    /// <param name="zipFile">Zip file.</param>
    public void UseZipFile(ZipFile zipFile)
	  {
		  mZipFile = zipFile;
      if (mbValidationEnabled)
        LoadHashesFromContainer();
	    IsLoaded = true;
	  }

    /// <summary>
    /// Open the archive from an existing stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    public void OpenStream(Stream stream, bool validationEnabled = true)
	  {
      mbValidationEnabled = validationEnabled;
		  ZipConstants.DefaultCodePage = Encoding.UTF8.CodePage;
		  mZipFile = new ZipFile(stream);
      if (mbValidationEnabled)
        LoadHashesFromContainer();
	    IsLoaded = true;
    }

    /// <summary>
    /// Validates that every entry of the archive matches its recorded hash
    /// and that no recorded entry is missing.
    /// </summary>
    /// <returns>Returns true if the archive is valid.</returns>
    public bool VerifyEntries()
	  {
		  // Works on a copy so the removals do not empty mHashes for later ReadVerifiedEntry
		  // calls.
		  Dictionary<string, string> hashesCopy = new Dictionary<string, string>(mHashes);
		  for (int ii = 0; ii < mZipFile.Count; ii++)
		  {
			  ZipEntry entry = mZipFile[ii];
			  if (!entry.Name.Equals(Resources2.ErrorMessages.BY()))
			  {
				  if (hashesCopy.Remove(entry.Name) == false)
				  {
					  return false;
				  }
				  using (MemoryStream memStream = new MemoryStream())
				  {
					  Stream inStream = mZipFile.GetInputStream(ii);
					  inStream.CopyTo(memStream);
					  byte[] fileData = memStream.ToArray();
					  if (!VerifyEntry(entry.Name, fileData))
					  {
						  return false;
					  }
				  }
			  }
		  }

		  // Leftover names mean files were listed in the signature but absent from the archive.
		  return hashesCopy.Count == 0;
	  }

    /// <summary>
    /// Load the hashes of each file in the archive.
    /// </summary>
    private void LoadHashesFromContainer()
	  {
		  mHashes.Clear();
		  using (StreamReader hashReader = new StreamReader(OpenEntryStream(Resources2.ErrorMessages.BY())))
		  {
			  string line;
			  while ((line = hashReader.ReadLine()) != null)
			  {
				  // Splits at the first '=', so trailing base64 padding stays in the value.
				  int idx = line.IndexOf('=');
				  if (idx > 0)
				  {
					  string key = line.Substring(0, idx);
					  string value = line.Substring(idx+1);
					  mHashes.Add(key, value);
				  }
			  }
		  }
	  }

    /// <summary>
    /// Verify the hash of a file with a known hash.
    /// </summary>
    /// <returns><c>true</c>, if the hash matches, <c>false</c> otherwise.</returns>
    /// <param name="fileName">File name.</param>
    /// <param name="fileData">File data.</param>
    private bool VerifyEntry(string fileName, byte[] fileData)
	  {
		  string hash;
		  if (mHashes.TryGetValue(fileName, out hash))
		  {
			  byte[] hashConv = Convert.FromBase64String(hash);
			  return HashVerifier.Verify(fileData, hashConv, HashKey);
		  }
		  return false;
	  }

    /// <summary>
    /// Closes the underlying zip file.
    /// </summary>
    public void Close()
	  {
		  if (mZipFile != null)
		  {
			  mZipFile.Close();
			  mZipFile = null;
		  }
		  IsLoaded = false;
	  }

    /// <summary>
    /// Get file entry data.
    /// </summary>
    /// <returns>The file entry data.</returns>
    /// <param name="entryName">The (full) entry name.</param>
    public byte[] ReadVerifiedEntry(string entryName)
	  {
		  string entryNameUC = entryName.ToUpper();

		  string webPrefix = Resources2.ErrorMessages.By() + ArchiveName.ToUpper() + Resources2.ErrorMessages.BZ();
		  if (entryNameUC.StartsWith(webPrefix))
		  {
				entryName = entryName.Substring (webPrefix.Length);
		  }

			using (Stream s = OpenEntryStream (entryName))
			using (MemoryStream data = new MemoryStream ()) 
			{
				// Rewinds when possible so the hash covers the whole entry even if the stream was
				// read before.
				if (s.CanSeek)
					s.Position = 0;
				s.CopyTo (data);
				byte[] rawData = data.ToArray ();
				// With validation disabled, bytes are returned unchecked.
				if (mbValidationEnabled && !VerifyEntry (entryName, rawData))
					throw new ArchiveException (Resources2.ErrorMessages.Bz() + entryName);
				return rawData;
			}
	  }

    /// <summary>
    /// Gets the entry stream.
    /// </summary>
    /// <returns>The entry stream.</returns>
    /// <param name="entryName">Entry name.</param>
    public Stream OpenEntryStream(string entryName)
	  {
		  if (mZipFile == null)
		  {
			  throw new Exception(Resources2.ErrorMessages.bA());
		  }

		  ZipEntry entry = mZipFile.GetEntry(entryName);
		  if (entry == null)
		  {
			  throw new Exception(Resources2.ErrorMessages.ba() + entryName);
		  }

		  return mZipFile.GetInputStream(entry);
	  }
  }
}
