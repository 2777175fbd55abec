/*
 * Holds the values given to an alert template, two of them marked with TemplateField. The computed
 * properties store nothing and read the collector or the clock on every access.
 */
using System;
using Reporting;
using Seldevel.Controller;
using Seldevel.Model;

namespace Seldevel.Alerts
{
	public class AlertTemplateDataSource
	{
		public IHost Host { get; set; }

		[TemplateField]
		public ICollector Collector { get; set; }
		public string AlertName { get; set; }

		[TemplateField]
		public AlertAction AlertAction { get; set; }
		public int ConditionFailedCount { get; set; }

		/// <summary>
		/// With no collector set, DestinationHost is null and ConfigName is an empty string.
		/// </summary>
		public IHost DestinationHost => Collector?.TargetHost;
		public string ConfigName => Collector?.GetConfigurationName() ?? string.Empty;
		public DateTime Now => global::Utils.Clock.Now;
		public DateTime UtcNow => global::Utils.Clock.UtcNow;

		public string HistoryData { get; set; }

		public string AgentName { get; set; }
	}
}
