using System.Collections.Generic;
using Jint;

namespace Sessions
{
	/// <summary>
	/// Renders a bundle template as a script template literal: ${...} parts are evaluated with the
	/// template data as globals.
	/// </summary>
	public class TemplateEngine
	{
		private readonly bool strict;

		public TemplateEngine(bool strict)
		{
			this.strict = strict;
		}

		public string Render(string path, string text, Dictionary<string, object> data, BundleLoader loader)
		{
			Engine engine = new Engine(options => options.Strict(strict));
			foreach (KeyValuePair<string, object> pair in data)
			{
				engine.SetValue(pair.Key, pair.Value);
			}
			string literal = "`" + text.Replace("\\", "\\\\").Replace("`", "\\`") + "`";
			return engine.Evaluate(literal, path).AsString();
		}
	}
}
