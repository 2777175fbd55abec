using System;

namespace Seldevel.Settings
{
	/// <summary>
	/// How a trace or summary is shown: the focus period of its graphs, the latency levels (ms)
	/// drawn as warning and critical, and the latency scale (ms; 0 scales to the data).
	/// </summary>
	public class DisplaySettings : SettingsBase
	{
		[Setting]
		public TimeSpan FocusPeriod { get; set; }

		[Setting(200)]
		public int LatencyLevelWarn { get; set; }

		[Setting(500)]
		public int LatencyLevelCritical { get; set; }

		[Setting(0)]
		public int ScaleSampleTimesMS { get; set; }

		public DisplaySettings()
		{
			FocusPeriod = TimeSpan.FromMinutes(10);
		}

		public static DisplaySettings GetDefaults()
		{
			return new DisplaySettings();
		}
	}
}
