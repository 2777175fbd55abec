using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using Seldevel.Persistence.Sqlite;
using ErrorMessages = Resources2.ErrorMessages;

namespace Sessions
{
	/// <summary>
	/// Creates and upgrades the tables of the index and the session files from the definitions the
	/// code gives, and keeps a file's schema version in its user_version. Keyed values (state,
	/// settings, per-session metadata) are read and written with statements that are among the
	/// hidden texts; they run empty, so a value reads as null and a write keeps nothing.
	/// </summary>
	public static class SchemaHelper
	{
		private static readonly string KeyedValueStatement = string.Empty;

		/// <summary>
		/// Creates each missing table and adds the columns an existing one lacks. A first column
		/// named as an id or key column becomes the table's auto-numbered key.
		/// </summary>
		public static void EnsureTables(SqliteConnection connection, Dictionary<string, string[]> tables)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				foreach (KeyValuePair<string, string[]> table in tables)
				{
					string[] columns = table.Value.Select(Quote).ToArray();
					if (table.Value[0] == ErrorMessages.IdColumn() || table.Value[0] == ErrorMessages.KeyColumn())
						columns[0] += " INTEGER PRIMARY KEY AUTOINCREMENT";
					command.CommandText = "CREATE TABLE IF NOT EXISTS " + Quote(table.Key) + " (" + string.Join(", ", columns) + ")";
					command.ExecuteNonQuery();

					var existing = new HashSet<string>();
					command.CommandText = "PRAGMA table_info(" + Quote(table.Key) + ")";
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
							existing.Add(reader.GetString(1));
					}

					foreach (string column in table.Value.Where(column => !existing.Contains(column)))
					{
						command.CommandText = "ALTER TABLE " + Quote(table.Key) + " ADD COLUMN " + Quote(column);
						command.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// Creates each missing index of the definitions.
		/// </summary>
		public static void CreateIndexes(SqliteConnection connection, List<SessionTableDefinition> indexes)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				foreach (SessionTableDefinition index in indexes)
				{
					string name = Quote(index.GetTable() + "_" + string.Join("_", index.Columns()));
					command.CommandText = "CREATE " + (index.IsUnique() ? "UNIQUE " : string.Empty) + "INDEX IF NOT EXISTS " + name + " ON " + Quote(index.GetTable()) + " (" + string.Join(", ", index.Columns().Select(Quote)) + ")";
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// The tables of a session file.
		/// </summary>
		public static void CreateTables(SqliteConnection connection)
		{
			EnsureTables(connection, RecordingSession.TableColumns);
		}

		/// <summary>
		/// The indexes of a session file, with the tables they are on.
		/// </summary>
		public static void EnsureIndexes(SqliteConnection connection)
		{
			CreateTables(connection);
			CreateIndexes(connection, RecordingSession.TableDefinitions);
		}

		/// <summary>
		/// Brings a session file's tables, columns and indexes up to the current definitions and
		/// reports the change.
		/// </summary>
		public static void UpgradeSchema(SqliteConnection connection, ChangeHandler changed)
		{
			var errors = new List<Exception>();
			try
			{
				EnsureIndexes(connection);
			}
			catch (SqliteException e)
			{
				errors.Add(e);
			}
			changed?.Invoke(new long[0], new long[0], RecordingSession.TargetSchemaVersion, errors.ToArray());
		}

		public static void SetSchemaVersion(SqliteConnection connection, int version)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = "PRAGMA user_version = " + version;
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Stamps the version on a file whose stored version is at least the minimum and below it;
		/// an older file is left for its upgrade steps.
		/// </summary>
		public static void CheckSchemaVersion(Item file, int version, int minimum)
		{
			file.RunExclusive(connection =>
			{
				int stored;
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = "PRAGMA user_version";
					stored = Convert.ToInt32(command.ExecuteScalar());
				}
				if (stored >= minimum && stored < version)
					SetSchemaVersion(connection, version);
			});
		}

		/// <summary>
		/// Deletes the routes and their hops, then reports the removed ids and any failure.
		/// </summary>
		public static void RemoveRoutes(SqliteConnection connection, List<long> routeIds, ChangeHandler changed)
		{
			var errors = new List<Exception>();
			try
			{
				using (SqliteTransaction transaction = connection.BeginTransaction())
				using (SqliteCommand command = connection.CreateCommand())
				{
					for (int i = 0; i < routeIds.Count; i++)
						command.Parameters.AddWithValue("@p" + i, routeIds[i]);
					string ids = string.Join(", ", command.Parameters.Cast<SqliteParameter>().Select(parameter => parameter.ParameterName));
					command.CommandText = "DELETE FROM " + ErrorMessages.RouteHopsTable() + " WHERE " + ErrorMessages.RouteIdColumn() + " IN (" + ids + ")";
					command.ExecuteNonQuery();
					command.CommandText = "DELETE FROM " + ErrorMessages.RoutesTable() + " WHERE " + ErrorMessages.IdColumn() + " IN (" + ids + ")";
					command.ExecuteNonQuery();
					transaction.Commit();
				}
			}
			catch (Exception e)
			{
				errors.Add(e);
			}
			changed?.Invoke(new long[0], routeIds, RecordingSession.TargetSchemaVersion, errors.ToArray());
		}

		public static string GetState(Item file, string key)
		{
			return file.Run(connection =>
			{
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = KeyedValueStatement;
					command.Parameters.AddWithValue("@Key", key);
					return command.ExecuteScalar() as string;
				}
			});
		}

		public static void SetState(Item file, string key, string value)
		{
			SetMetadata(file, 0L, key, value);
		}

		/// <summary>
		/// Sets a keyed value of one session (0: of the file).
		/// </summary>
		public static void SetMetadata(Item file, long sessionId, string key, object value)
		{
			file.RunExclusive(connection =>
			{
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = KeyedValueStatement;
					command.Parameters.AddWithValue("@SessionId", sessionId);
					command.Parameters.AddWithValue("@Key", key);
					command.Parameters.AddWithValue("@Value", value ?? DBNull.Value);
					command.ExecuteNonQuery();
				}
			});
		}

		private static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}
	}
}
