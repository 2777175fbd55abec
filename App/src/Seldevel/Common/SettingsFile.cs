using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Seldevel.Common
{
	/// <summary>
	/// A section of a settings file; its public properties are what is saved.
	/// </summary>
	public abstract class SerializableSettings
	{
	}

	/// <summary>
	/// One JSON file holding several settings sections, each under its type's name. Load fills the
	/// sections in place; a section that fails to parse keeps its defaults and its error is raised
	/// through ParsingExceptionsOccured.
	/// </summary>
	public class SettingsFile
	{
		public const string DefaultFileName = nameof(SettingsFile);

		private readonly string path;
		private readonly SerializableSettings[] sections;

		public SettingsFile(string directory, string fileName, SerializableSettings[] sections)
		{
			path = Path.Combine(directory, fileName);
			this.sections = sections;
		}

		public event EventHandler<Exception[]> ParsingExceptionsOccured;

		public void Load()
		{
			if (!File.Exists(path))
			{
				return;
			}

			var errors = new List<Exception>();
			JObject root = null;
			try
			{
				root = JObject.Parse(File.ReadAllText(path));
			}
			catch (Exception ex)
			{
				errors.Add(ex);
			}

			if (root != null)
			{
				foreach (SerializableSettings section in sections)
				{
					try
					{
						JToken token = root[section.GetType().Name];
						if (token != null)
						{
							JsonConvert.PopulateObject(token.ToString(), section, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
						}
					}
					catch (Exception ex)
					{
						errors.Add(ex);
					}
				}
			}

			if (errors.Count > 0)
			{
				ParsingExceptionsOccured?.Invoke(this, errors.ToArray());
			}
		}

		public void Save()
		{
			var root = new JObject();
			foreach (SerializableSettings section in sections)
			{
				root[section.GetType().Name] = JObject.FromObject(section);
			}

			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, root.ToString());
		}
	}
}
