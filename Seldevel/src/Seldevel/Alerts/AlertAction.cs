using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.RuntimeInterface;
using Seldevel.Settings;

namespace Seldevel.Alerts
{
	/// <summary>
	/// Base of the actions an alert runs when its condition reports a state; an action's own
	/// settings are its Setting properties.
	/// </summary>
	public abstract class AlertAction : SettingsBase
	{
		private static readonly Regex templateField = new Regex(@"\{\{\s*([\w.]+)\s*\}\}");

		public abstract string TypeID { get; }

		public abstract string TypeName { get; }

		public abstract bool ClientSide { get; }

		public int ID { get; set; }

		public ConditionStateTrigger StateTrigger { get; set; }

		public Alert Alert { get; set; }

		public string LastPerformResultDescription { get; set; }

		public abstract void PerformAction(ConditionState state, bool didChange, ITraceEventArgs traceEventArgs);

		public abstract void StubPerformAction(ConditionState state, bool didChange, ITraceEventArgs traceEventArgs);

		public abstract string PerformTestAlert();

		protected abstract void PerformStart();

		protected abstract void PerformStop();

		/// <summary>
		/// Replaces each {{Path.To.Value}} in the template with that value of an
		/// AlertTemplateDataSource built from the arguments and this action; a path that leads to
		/// nothing gives empty text.
		/// </summary>
		protected string RenderTemplate(string template, ICollector collector, IHost host, bool htmlEncode)
		{
			var data = new AlertTemplateDataSource { Collector = collector, Host = host, AlertName = Alert?.Name, AlertAction = this };
			return templateField.Replace(template ?? string.Empty, match =>
			{
				object value = data;
				foreach (string name in match.Groups[1].Value.Split('.'))
				{
					PropertyInfo prop = value?.GetType().GetProperty(name);
					value = prop?.GetValue(value);
				}
				string text = value?.ToString() ?? string.Empty;
				return htmlEncode ? WebUtility.HtmlEncode(text) : text;
			});
		}
	}
}
