/*
 * Reads resources out of encrypted, signed zip containers that are named by a container id. A
 * subclass supplies the raw bytes for each id through LoadBytes. GetBundleName reduces a path to a
 * lower-case id, GetArchive opens a SignedZipPackage once per id and caches it, and ReadEntry
 * first lets ResourceRequested handlers supply the data before reading a verified entry. ReadText,
 * RenderTemplate and ReadTraceCounts all build on ReadEntry. The events are private, so
 * subscribers go through the Add and Remove methods.
 */
using App.Archive;
using System;
using System.Collections.Generic;
using System.IO;

namespace Sessions
{
	/// <summary>
	/// Plain data describing one trace segment; no code here checks or relates its fields.
	/// </summary>
	public class TraceSegment
	{
		public int Index;
		public int Count;
		public int Offset;
		public int Length;
		public TraceKind Kind;
		public string Label;
		public int Level;
	}

  public class SegmentsEventArgs : EventArgs
	{
		public string Name;
		public List<TraceSegment> Segments;
		public string Source;
	}

	public class ResourceEventArgs : EventArgs
	{
		public string Name;
		public byte[] Data;
	}

	public class ResourceRequestEventArgs : EventArgs
	{
		public string Path;
		public byte[] Data;
		public bool Handled;
	}

	public abstract class BundleLoader
	{
		public const string ExtensionScheme = "extension://";
		public const string BundleScheme = "BUNDLE://";
		public const string DataImagePrefix = "data:image/png;base64,";

		/// <summary>
		/// These are private, so outside code can only subscribe through the Add and Remove methods
		/// below; this class raises them.
		/// </summary>
		private event EventHandler<SegmentsEventArgs> SegmentsReady;
		private event EventHandler<ResourceEventArgs> ResourceLoaded;
		private event EventHandler<ResourceRequestEventArgs> ResourceRequested;

		public abstract byte[] LoadBytes ( string containerName );

		public void AddSegmentsReadyHandler(EventHandler<SegmentsEventArgs> handler)
		{
			SegmentsReady += handler;
		}

		public void RemoveSegmentsReadyHandler(EventHandler<SegmentsEventArgs> handler)
		{
			SegmentsReady -= handler;
		}

		public void AddResourceLoadedHandler(EventHandler<ResourceEventArgs> handler)
		{
			ResourceLoaded += handler;
		}

		public void RemoveResourceLoadedHandler(EventHandler<ResourceEventArgs> handler)
		{
			ResourceLoaded -= handler;
		}

		public void AddResourceRequestedHandler(EventHandler<ResourceRequestEventArgs> handler)
		{
			ResourceRequested += handler;
		}

		public void RemoveResourceRequestedHandler(EventHandler<ResourceRequestEventArgs> handler)
		{
			ResourceRequested -= handler;
		}

		public virtual void RaiseSegmentsReady(string containerID, List<TraceSegment> allCache,
		                                               string metaData)
		{
			// The local copy keeps the null check and the call on the same delegate, even if a
			// handler is removed in between.
			EventHandler<SegmentsEventArgs> handler = SegmentsReady;
			if (handler != null)
			{
				handler(this, new SegmentsEventArgs
				{
					Name = containerID,
  					Segments = allCache,
					Source = metaData
				});
			}
		}

		protected virtual void RaiseResourceLoaded(ResourceEventArgs e)
		{
			EventHandler<ResourceEventArgs> handler = ResourceLoaded;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void RaiseResourceRequested(ResourceRequestEventArgs e)
		{
			ResourceRequested?.Invoke(this, e);
		}

		public void ClearCache()
		{
			ArchiveCache.Clear();
		}

		public string GetBundleName(string path)
		{
			
			string containerID = string.Empty;
			// The path is upper-cased, so the scheme test ignores case. The id is the text up to
			// the first '/': "core/img/a.png" gives "core". A leading '/' (idx 0) keeps the whole
			// rest.
			if (path.ToUpper().StartsWith(Resources2.ErrorMessages.By()))
			{
				path = path.Substring(Resources2.ErrorMessages.By().Length);
				int idx = path.IndexOf('/');
				if (idx > 0)
				{
					containerID = path.Substring(0, idx);
				}
				else
				{
					containerID = path;
				}
			}
			else if (File.Exists(path))
			{
				containerID = Path.GetFileNameWithoutExtension(path);
			}

			// Lower-casing makes cache keys and LoadBytes ids the same whatever case the path
			// used.
			return containerID.ToLower();
		}

    public SignedZipPackage GetArchive(string containerPath)

    {
      string containerID = GetBundleName(containerPath);
      SignedZipPackage container = null;

      if (!ArchiveCache.TryGetValue(containerID, out container))
			{
				byte[] data = LoadBytes(containerID);
				if (data == null)
				{
					return ArchiveCache[containerID];
				}

        // The constructor decrypts and, with validation on, loads the hashes. If it throws,
        // nothing is cached, so a later call tries again.
        container = new SignedZipPackage(containerID, data, mbValidationEnabled);
				ArchiveCache.Add(containerID, container);
			}

			return container;
  }

    public byte[] ReadEntryBytes(string containerFilePath)
		{
			// The full path is passed on; ReadVerifiedEntry strips the scheme and archive-name
			// prefix itself.
			byte[] data = GetArchive(containerFilePath).ReadVerifiedEntry(containerFilePath);
			// An empty entry counts as a failure here, just like a missing one.
			if (data == null || data.Length == 0)
			{
				throw new ArchiveException (Resources2.ErrorMessages.bG() + containerFilePath);
			}
			return data;
		}

		public virtual byte[] ReadEntry(string containerFilePath)
		{
			if (ResourceRequested != null)
			{
				ResourceRequestEventArgs args = new ResourceRequestEventArgs();
				args.Path = containerFilePath;
				args.Handled = false;
				ResourceRequested(this, args);
				// A handler that sets Handled wins, and its Data is returned as is, even null,
				// without opening any archive.
				if (args.Handled)
				{
					return args.Data;
				}
			}

			return ReadEntryBytes(containerFilePath);
		}

		public string ReadText(string containerFilePath)
		{
			byte[] data = ReadEntry(containerFilePath);
			if (data == null)
			{
				throw new ArchiveException (Resources2.ErrorMessages.bG() + containerFilePath);
			}
			// Trim removes byte-order marks and zero-width spaces from both ends, so a UTF-8 BOM
			// never reaches callers.
			string fileText = System.Text.Encoding.UTF8.GetString(data).Trim (new char[] { '\uFEFF', '\u200B' });
			return fileText;
		}

		public string RenderTemplate(string containerFilePath, System.Collections.Generic.Dictionary<string, object> templateData) 
		{
			string templateFileData = ReadText (containerFilePath);
			TemplateEngine templateEngine = new TemplateEngine (false);
			return templateEngine.Render(containerFilePath, templateFileData, templateData, this);
		}

    public void ReadTraceCounts(string containerID, out int width, out int height)
    {
      // Lines are split on '\n' alone. A trailing '\r' still parses, because int.TryParse accepts
      // trailing whitespace. If a key appears more than once, the last line wins, and a missing
      // key leaves 0.
      string[] lines = ReadText(Resources2.ErrorMessages.bg() + containerID + Resources2.ErrorMessages.bH()).Split('\n');
      width = 0;
      height = 0;
      foreach (string line in lines)
      {
        if (line.StartsWith(Resources2.ErrorMessages.bh()))
        {
          width = ParseIntegerFromLine(line);
        }
        else if (line.StartsWith(Resources2.ErrorMessages.bI()))
        {
          height = ParseIntegerFromLine(line);
        }
      }
    }

    /// <summary>
    /// Parses the text after the first '='. "w=12" gives 12, while "w=abc" or a line with no '='
    /// gives 0, because TryParse sets 0 on failure.
    /// </summary>
    private int ParseIntegerFromLine(string line)
    {
      int value = 0;
      int idx = line.IndexOf('=');

      if (idx >= 0)
      {
        int.TryParse(line.Substring(idx + 1), out value);
      }
      return value;
    }

    /// <summary>
    /// Keyed by lower-case container id and shared by every read; entries leave it only through
    /// ClearCache.
    /// </summary>
    protected Dictionary<string, SignedZipPackage> ArchiveCache = new Dictionary<string, SignedZipPackage>();
    private bool mbValidationEnabled = true;

	}
  /// <summary>
  /// Event payload carrying one message string.
  /// </summary>
  public class MessageEventArgs : EventArgs
  {
    public string Message;
  }

}
