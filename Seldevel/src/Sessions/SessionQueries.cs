using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using ErrorMessages = Resources2.ErrorMessages;

namespace Sessions
{
	/// <summary>
	/// The time stamp of a session's first sample in the file; its one parameter is the session id.
	/// </summary>
	public class EarliestStartQuery : Command
	{
		private SqliteParameter sessionId;

		protected virtual string Aggregate
		{
			get { return "MIN"; }
		}

		protected override string GetSql()
		{
			return "SELECT " + Aggregate + "(" + ErrorMessages.SampleTimeColumn() + ") FROM " + ErrorMessages.SamplesTable() + " WHERE " + ErrorMessages.RouteIdColumn() + " IN (SELECT " + ErrorMessages.IdColumn() + " FROM " + ErrorMessages.RoutesTable() + " WHERE " + ErrorMessages.RouteSessionColumn() + " = @SessionId)";
		}

		protected override void DataAccess()
		{
			sessionId = AddParameter("@SessionId", DbType.Int64);
		}

		public DbParameter SessionIdParameter()
		{
			return sessionId;
		}
	}

	/// <summary>
	/// The time stamp of a session's last sample in the file.
	/// </summary>
	public class LatestEndQuery : EarliestStartQuery
	{
		protected override string Aggregate
		{
			get { return "MAX"; }
		}
	}

	/// <summary>
	/// The index row of a session and its status value; the parameter is the session name. The
	/// statement is among the hidden texts, so it reads nothing.
	/// </summary>
	public class SessionRecordQuery : Command
	{
		private SqliteParameter sessionName;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			sessionName = AddParameter("@SessionName", DbType.String);
		}

		public DbParameter SessionNameParameter()
		{
			return sessionName;
		}
	}

	/// <summary>
	/// The sessions of the legacy database with their ids. The statement is among the hidden texts,
	/// so it reads nothing.
	/// </summary>
	public class SessionRecordReader : Command
	{
		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
		}
	}
}
