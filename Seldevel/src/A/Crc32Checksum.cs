using ICSharpCode.SharpZipLib.Checksum;

namespace A
{
	/// <summary>
	/// CRC-32 of the export checksum text.
	/// </summary>
	internal static class Crc32Checksum
	{
		public static uint Compute(byte[] data)
		{
			Crc32 crc = new Crc32();
			crc.Update(data);
			return (uint)crc.Value;
		}
	}
}
