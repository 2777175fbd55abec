using System.Collections.Specialized;
using System.Web;

namespace Utils
{
	/// <summary>
	/// The query parameters of a link.
	/// </summary>
	public enum HttpParam
	{
		MagnetoUrl,
		Username
	}

	public static class HttpParamExtensions
	{
		/// <summary>
		/// The parameter's name in a link's query.
		/// </summary>
		public static string MakeString(this HttpParam param)
		{
			return param.ToString();
		}
	}

	public static class QueryParser
	{
		/// <summary>
		/// The parameters of the link's query (what follows '?'; the whole text when it has none).
		/// </summary>
		public static NameValueCollection Parse(string link)
		{
			int query = link.IndexOf('?');
			return HttpUtility.ParseQueryString(query < 0 ? link : link.Substring(query + 1));
		}
	}
}
