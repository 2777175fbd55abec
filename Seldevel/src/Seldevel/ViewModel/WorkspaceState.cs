/*
 * Saves and finds the workspace layout of a squad as JSON files in a workspace directory. Save
 * writes one file per squad, named from SquadGuid. FromJson reads a file leniently: member errors
 * are skipped, and a document with no Layout property is taken as the layout itself. FindForSquad
 * and CopyWorkspaceForSquadToCorrupted match files by the SquadGuid inside them, not by file name,
 * and use the first match.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using Seldevel.Persistence;

namespace Seldevel.ViewModel
{
	public class WorkspaceState
	{
		public string SquadGuid { get; set; }
		public string SquadDescription { get; set; }
		public JObject Layout { get; set; }

		/// <summary>
		/// Marking each error handled makes Json.NET skip the bad member and go on reading, instead
		/// of throwing.
		/// </summary>
		private static void DeserializationErrorHandler(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs args)
		{
			args.ErrorContext.Handled = true;
		}

		public static WorkspaceState FromJson(string json)
		{
			var settings = new JsonSerializerSettings
			{
				Error = DeserializationErrorHandler
			};

			// The result can be null, for example when the JSON text is null.
			WorkspaceState state = JsonConvert.DeserializeObject<WorkspaceState>(json, settings);
			// If no Layout property was read, the whole document is parsed as the layout, so a
			// file that is just a layout object still loads.
			if (state != null && state.Layout == null)
			{
				try
				{
					// A root that is not a JSON object makes JObject.Parse throw; the error is
					// swallowed and Layout stays null.
					state.Layout = JObject.Parse(json);
				}
				catch
				{
				}
			}
			return state;
		}

		public string ToJson() => JsonConvert.SerializeObject(this, Formatting.Indented);

		public static WorkspaceState Create(ISquad squad, JObject layout)
		{
			return new WorkspaceState
			{
				SquadGuid = squad.Guid.ToString(),
				SquadDescription = squad.Description,
				Layout = layout
			};
		}

		public static WorkspaceState FindForSquad(ISquad squad, string workspaceDirectory, Action<Exception> exHandler)
		{
			// Returns null, rather than throwing, when the directory is missing or no squad is
			// given.
			if (!Directory.Exists(workspaceDirectory) || squad == null)
			{
				return null;
			}

			// GetFiles has no set order, so if several files hold the same SquadGuid, which one is
			// returned is not defined.
			foreach (string file in Directory.GetFiles(workspaceDirectory))
			{
				try
				{
					string workspaceJson = File.ReadAllText(file);
					var workspaceState = FromJson(workspaceJson);
					if (workspaceState?.SquadGuid == squad.Guid.ToString())
					{
						return workspaceState;
					}
				}
				catch (Exception ex)
				{
					// A file that cannot be read or parsed goes to exHandler and the scan moves
					// on; exHandler must not be null.
					exHandler(ex);
				}
			}

			return null;
		}

		/// <summary>
		/// Copies the first matching workspace file, the one FindForSquad reads, to corruptDirectory.
		/// Every error, including an existing target file, is swallowed.
		/// </summary>
		public static void CopyWorkspaceForSquadToCorrupted(ISquad squad, string workspaceDirectory, string corruptDirectory)
		{
			try
			{
				if (squad == null)
				{
					return;
				}

				if (!Directory.Exists(corruptDirectory))
				{
					Directory.CreateDirectory(corruptDirectory);
				}

				// A missing workspace directory throws here, and the outer catch swallows it.
				string[] files = Directory.GetFiles(workspaceDirectory);
				string workspaceJsonFile = string.Empty;
				foreach (string file in files)
				{
					// Unlike FindForSquad, one unreadable file ends the whole copy silently
					// instead of being skipped.
					string workspaceJson = File.ReadAllText(file);
					var workspaceState = FromJson(workspaceJson);
					if (workspaceState?.SquadGuid == squad.Guid.ToString())
					{
						workspaceJsonFile = file;
						break;
					}
				}

				if (string.IsNullOrEmpty(workspaceJsonFile))
				{
					return;
				}

				File.Copy(workspaceJsonFile, Path.Combine(corruptDirectory, Path.GetFileName(workspaceJsonFile)));
			}
			catch
			{
			}
		}

		public void Save(string workspaceDirectory)
		{
			string json = ToJson();
			// The name is SquadGuid plus a resource suffix, so saving the same squad again
			// overwrites its file.
			string path = Path.Combine(workspaceDirectory, $"{SquadGuid}{Resources2.ErrorMessages.BW()}");

			// Does nothing if the directory already exists.
			Directory.CreateDirectory(workspaceDirectory);
			File.WriteAllText(path, json);
		}
	}
}
