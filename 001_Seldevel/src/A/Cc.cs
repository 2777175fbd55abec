using System;
using System.IO;
using Collectors;

namespace A
{
	/// <summary>
	/// Value encodings of the export file: strings, time stamps as OLE dates, latencies as shorts.
	/// </summary>
	internal static class Cc
	{
		public static void A(BinaryWriter writer, string value)
		{
			writer.Write(value ?? string.Empty);
		}

		public static double A(DateTime time)
		{
			return time.ToOADate();
		}

		/// <summary>
		/// Whole milliseconds, truncated and held within the short range.
		/// </summary>
		public static short A(float latency)
		{
			return (short)Math.Clamp(latency, short.MinValue, short.MaxValue);
		}

		internal static class azh
		{
			/// <summary>
			/// Filler for sample positions where a host column has no value.
			/// </summary>
			public static readonly short xn = Cc.A(FloatComparer.NoValue);
		}
	}
}
