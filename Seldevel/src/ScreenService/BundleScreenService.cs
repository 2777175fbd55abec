using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Sessions;

namespace ScreenService
{
	/// <summary>
	/// Serves screens from the bundles embedded in this assembly: a page is the bundle template at
	/// the screen path, rendered with the request's parameters as its globals. When the screen
	/// can't be made, the response's HTML is an error page holding the failure's message.
	/// </summary>
	public class BundleScreenService : BundleLoader, IScreenService
	{
		/// <summary>
		/// Null when the assembly holds no such bundle; GetArchive handles that.
		/// </summary>
		public override byte[] LoadBytes(string containerName)
		{
			using (Stream stream = typeof(BundleScreenService).Assembly.GetManifestResourceStream(containerName))
			{
				if (stream == null)
				{
					return null;
				}
				MemoryStream data = new MemoryStream();
				stream.CopyTo(data);
				return data.ToArray();
			}
		}

		public IScreenResponse GetPage(IScreenRequest request)
		{
			ScreenResponse response = new ScreenResponse { EditableSettings = request.EditableSettings, WorkingStateData = request.WorkingStateData };
			try
			{
				string path = request.Page;
				response.HTML = RenderTemplate(path, new Dictionary<string, object>(request.RequestParams));
			}
			catch (Exception ex)
			{
				response.HTML = WebUtility.HtmlEncode(ex.Message);
			}
			return response;
		}

		/// <summary>
		/// Nothing invokes page actions.
		/// </summary>
		public IScreenResponse DoAction(IScreenRequest request)
		{
			throw new NotSupportedException();
		}

		public byte[] GetBinaryResource(string resourceName)
		{
			return ReadEntry(resourceName);
		}

		public string GetStringResource(string resourceName)
		{
			return ReadText(resourceName);
		}
	}
}
