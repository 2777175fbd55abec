using System;
using System.IO;
using Collectors;

namespace A
{
	/// <summary>
	/// Value encodings of the export file: strings, time stamps as OLE dates, latencies as shorts.
	/// </summary>
	internal static class ExportEncoding
	{
		public static void WriteString(BinaryWriter writer, string value)
		{
			writer.Write(value ?? string.Empty);
		}

		public static double ToOleDate(DateTime time)
		{
			return time.ToOADate();
		}

		/// <summary>
		/// Whole milliseconds, truncated and held within the short range.
		/// </summary>
		public static short ToShortLatency(float latency)
		{
			return (short)Math.Clamp(latency, short.MinValue, short.MaxValue);
		}

		internal static class Fillers
		{
			/// <summary>
			/// Filler for sample positions where a host column has no value.
			/// </summary>
			public static readonly short NoValue = ExportEncoding.ToShortLatency(FloatComparer.NoValue);
		}
	}
}
