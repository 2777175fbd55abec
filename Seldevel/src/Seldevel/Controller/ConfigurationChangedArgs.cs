/*
 * Names a configuration for a collector by three strings: the collector id, the configuration id
 * and the configuration name. Values are stored as given, with no checks, and stay null until set.
 */
using System;

namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class ConfigurationChangedArgs : IConfigurationChangedArgs
	{
		private string collectorId;

		private string configurationId;

		private string configurationName;

		public string CollectorID
		{
			get
			{
				return this.collectorId;
			}
			set
			{
				this.collectorId = value;
			}
		}

		public string ConfigurationID
		{
			get
			{
				return this.configurationId;
			}
			set
			{
				this.configurationId = value;
			}
		}

		public string ConfigurationName
		{
			get
			{
				return this.configurationName;
			}
			set
			{
				this.configurationName = value;
			}
		}
	}
}
