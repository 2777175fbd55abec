// Stand-in for the Certes ACME client library: only the certificate signing request's fields.
namespace Certes
{
	public class CsrInfo
	{
		public string CountryName { get; set; }
		public string State { get; set; }
		public string Locality { get; set; }
		public string Organization { get; set; }
		public string OrganizationUnit { get; set; }
	}
}
