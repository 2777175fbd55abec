/*
 * UTF-8 encoding that swaps one resource-defined substring for another before encoding, used by
 * ZipPackager for zip entry names.
 */
using System.Text;

namespace App.Archive
{
	internal class NormalizedUtf8Encoding : UTF8Encoding
	{
	public NormalizedUtf8Encoding ()
		{
		}

		public override byte[] 	GetBytes (string s)
		{
			s = s.Replace (Resources2.ErrorMessages.bB(), Resources2.ErrorMessages.BZ());
			return base.GetBytes (s);
		}
	}
}
