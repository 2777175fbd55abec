using System.Data;
using Microsoft.Data.Sqlite;
using Sessions;
using ErrorMessages = Resources2.ErrorMessages;

namespace Seldevel.Persistence.Sqlite
{
	// The commands a session file runs through Item.GetCommand. Statements are built from the
	// session schema's own table and column names (RecordingSession.TableColumns and
	// TableDefinitions) where the code names every part they need; samples are read and written in
	// the column order of their table, as RecordingSession.ReadSamples reads them. The statements of
	// the other commands are among the hidden texts and not written here, so their text is empty
	// and running them changes and reads nothing.

	/// <summary>
	/// The sample rows of a session from one id to another, in id order, at most Limit of them.
	/// </summary>
	public class SampleRangeSelect : Command
	{
		public SqliteParameter SessionId;
		public SqliteParameter FromId;
		public SqliteParameter ToId;
		public SqliteParameter Limit;

		protected override string GetSql()
		{
			// BETWEEN includes both FromId and ToId, and LIMIT keeps the lowest ids: ids 1 to 100
			// with Limit 10 give ids 1 to 10, where present. In SQLite a negative Limit means no
			// limit.
			return "SELECT * FROM " + ErrorMessages.SamplesTable() + " WHERE " + SessionRoutes.Filter + " AND " + ErrorMessages.IdColumn() + " BETWEEN @FromId AND @ToId ORDER BY " + ErrorMessages.IdColumn() + " LIMIT @Limit";
		}

		protected override void DataAccess()
		{
			SessionId = AddParameter("@SessionId", DbType.Int64);
			FromId = AddParameter("@FromId", DbType.Int64);
			ToId = AddParameter("@ToId", DbType.Int64);
			Limit = AddParameter("@Limit", DbType.Int32);
		}
	}

	/// <summary>
	/// Every sample row of the file in time order.
	/// </summary>
	public class SampleSelectAll : Command
	{
		protected override string GetSql()
		{
			// There is no session filter, so rows of every session in the file come back in one
			// time order.
			return "SELECT * FROM " + ErrorMessages.SamplesTable() + " ORDER BY " + ErrorMessages.SampleTimeColumn();
		}

		protected override void DataAccess()
		{
		}
	}

	/// <summary>
	/// The sample rows of a session from Start to End, with up to Count rows before Start, at most
	/// Index rows in the range (-1: all), in time order.
	/// </summary>
	public class SampleTimeRangeSelect : Command
	{
		public SqliteParameter SessionId;
		public SqliteParameter Start;
		public SqliteParameter End;
		public SqliteParameter Count;
		public SqliteParameter Index;

		protected override string GetSql()
		{
			// This ends with the time column so that each use below appends its own comparison.
			// Both uses share the one @SessionId value.
			string samples = "SELECT * FROM " + ErrorMessages.SamplesTable() + " WHERE " + SessionRoutes.Filter + " AND " + ErrorMessages.SampleTimeColumn();
			// SQLite allows ORDER BY and LIMIT only on a whole compound select, so each half is
			// wrapped in its own subquery. The first half takes the Count newest rows before
			// Start, newest first, and the outer ORDER BY puts them back in ascending order.
			// Example: times 1, 2, 3 and 5 with Start 4, End 5 and Count 2 give 2, 3, 5. A
			// negative Index removes the limit on the second half.
			return "SELECT * FROM (SELECT * FROM (" + samples + " < @Start ORDER BY " + ErrorMessages.SampleTimeColumn() + " DESC LIMIT @Count) UNION ALL SELECT * FROM (" + samples + " BETWEEN @Start AND @End ORDER BY " + ErrorMessages.SampleTimeColumn() + " LIMIT @Index)) ORDER BY " + ErrorMessages.SampleTimeColumn();
		}

		protected override void DataAccess()
		{
			SessionId = AddParameter("@SessionId", DbType.Int64);
			Start = AddParameter("@Start", DbType.Int64);
			End = AddParameter("@End", DbType.Int64);
			Count = AddParameter("@Count", DbType.Int32);
			Index = AddParameter("@Index", DbType.Int32);
		}
	}

	/// <summary>
	/// The route id of the session's last sample at or before Time.
	/// </summary>
	public class RouteAtTimeSelect : Command
	{
		public SqliteParameter SessionId;
		public SqliteParameter Time;

		protected override string GetSql()
		{
			// If no sample lies at or before Time, the result has no row at all rather than a NULL
			// route.
			return "SELECT " + ErrorMessages.RouteIdColumn() + " FROM " + ErrorMessages.SamplesTable() + " WHERE " + SessionRoutes.Filter + " AND " + ErrorMessages.SampleTimeColumn() + " <= @Time ORDER BY " + ErrorMessages.SampleTimeColumn() + " DESC LIMIT 1";
		}

		protected override void DataAccess()
		{
			SessionId = AddParameter("@SessionId", DbType.Int64);
			Time = AddParameter("@Time", DbType.Int64);
		}
	}

	/// <summary>
	/// Adds a sample row: its route, time stamp and latency blob.
	/// </summary>
	public class SampleSetInsert : Command
	{
		public SqliteParameter RoundTripFk;
		public SqliteParameter RoundTripFkTimestamp;
		public SqliteParameter RoundTripVolatility;

		protected override string GetSql()
		{
			// Without a column list, the four values fill the table's columns in their declared
			// order. Any change to those columns must change this list too.
			return "INSERT INTO " + ErrorMessages.SamplesTable() + " VALUES (NULL, @RoundTripFk, @RoundTripFkTimestamp, @RoundTripVolatility)";
		}

		protected override void DataAccess()
		{
			RoundTripFk = AddParameter("@RoundTripFk", DbType.Int64);
			RoundTripFkTimestamp = AddParameter("@RoundTripFkTimestamp", DbType.Int64);
			RoundTripVolatility = AddParameter("@RoundTripVolatility", DbType.Binary);
		}
	}

	public class ExceptionSelect : Command
	{
		protected override string GetSql()
		{
			return "SELECT * FROM " + ErrorMessages.ExceptionsTable();
		}

		protected override void DataAccess()
		{
		}
	}

	public class ExceptionClear : Command
	{
		protected override string GetSql()
		{
			return "DELETE FROM " + ErrorMessages.ExceptionsTable();
		}

		protected override void DataAccess()
		{
		}
	}

	public class ExceptionInsert : Command
	{
		public SqliteParameter ExceptionData;
		public SqliteParameter ExceptionDate;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			ExceptionData = AddParameter("@ExceptionData", DbType.String);
			ExceptionDate = AddParameter("@ExceptionDate", DbType.Int64);
		}
	}

	public class ExceptionDelete : Command
	{
		public SqliteParameter Before;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			Before = AddParameter("@Before", DbType.Int64);
		}
	}

	public class CommentSelect : Command
	{
		public SqliteParameter Start;
		public SqliteParameter End;
		public SqliteParameter SessionId;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			Start = AddParameter("@Start", DbType.Int64);
			End = AddParameter("@End", DbType.Int64);
			SessionId = AddParameter("@SessionId", DbType.Int64);
		}
	}

	public class CommentRouteUpdate : Command
	{
		public SqliteParameter CommentId;
		public SqliteParameter RouteId;
		public SqliteParameter SampleId;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			CommentId = AddParameter("@CommentId", DbType.Int64);
			RouteId = AddParameter("@RouteId", DbType.Int64);
			SampleId = AddParameter("@SampleId", DbType.Int64);
		}
	}

	public class CommentUpdate : Command
	{
		public SqliteParameter CommentId;
		public SqliteParameter Date;
		public SqliteParameter Text;
		public SqliteParameter RouteId;
		public SqliteParameter SampleId;
		public SqliteParameter IsGlobal;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			CommentId = AddParameter("@CommentId", DbType.Int64);
			Date = AddParameter("@Date", DbType.Int64);
			Text = AddParameter("@Text", DbType.String);
			RouteId = AddParameter("@RouteId", DbType.Int64);
			SampleId = AddParameter("@SampleId", DbType.Int64);
			IsGlobal = AddParameter("@IsGlobal", DbType.Int32);
		}
	}

	public class CommentInsert : Command
	{
		public SqliteParameter Date;
		public SqliteParameter SessionId;
		public SqliteParameter Text;
		public SqliteParameter RouteId;
		public SqliteParameter SampleId;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			Date = AddParameter("@Date", DbType.Int64);
			SessionId = AddParameter("@SessionId", DbType.Int64);
			Text = AddParameter("@Text", DbType.String);
			RouteId = AddParameter("@RouteId", DbType.Int64);
			SampleId = AddParameter("@SampleId", DbType.Int64);
		}
	}

	public class HostInsert : Command
	{
		public SqliteParameter HostIpAddress;
		public SqliteParameter HostName;
		public SqliteParameter HostMacAddress;
		public SqliteParameter HostTypeID;
		public SqliteParameter HostNicVendor;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			HostIpAddress = AddParameter("@HostIpAddress", DbType.String);
			HostName = AddParameter("@HostName", DbType.String);
			HostMacAddress = AddParameter("@HostMacAddress", DbType.Int64);
			HostTypeID = AddParameter("@HostTypeID", DbType.Int32);
			HostNicVendor = AddParameter("@HostNicVendor", DbType.String);
		}
	}

	/// <summary>
	/// This keeps HostInsert's statement text. The parameters are the host's five, with
	/// HostVersionIDPk added after them.
	/// </summary>
	public class HostUpdate : HostInsert
	{
		public SqliteParameter HostVersionIDPk;

		protected override void DataAccess()
		{
			base.DataAccess();
			HostVersionIDPk = AddParameter("@HostVersionIDPk", DbType.Int64);
		}
	}

	public class RouteInsert : Command
	{
		public SqliteParameter RouteHash;
		public SqliteParameter RouteSignificantData;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			RouteHash = AddParameter("@RouteHash", DbType.Int64);
			RouteSignificantData = AddParameter("@RouteSignificantData", DbType.Int64);
		}
	}

	public class RouteHostInsert : Command
	{
		public SqliteParameter RoundTripFk;
		public SqliteParameter HostVersion;
		public SqliteParameter RouteHop;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			RoundTripFk = AddParameter("@RoundTripFk", DbType.Int64);
			HostVersion = AddParameter("@HostVersion", DbType.Int64);
			RouteHop = AddParameter("@RouteHop", DbType.Int32);
		}
	}

	public class RouteUpdate : Command
	{
		public SqliteParameter RoundTripID;
		public SqliteParameter RoundTripKey;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			RoundTripID = AddParameter("@RoundTripID", DbType.Int64);
			RoundTripKey = AddParameter("@RoundTripKey", DbType.Int64);
		}
	}

	public class RouteInfoInsert : Command
	{
		public SqliteParameter RouteId;
		public SqliteParameter Timestamp;

		protected override string GetSql()
		{
			return string.Empty;
		}

		protected override void DataAccess()
		{
			RouteId = AddParameter("@RouteId", DbType.Int64);
			Timestamp = AddParameter("@Timestamp", DbType.Int64);
		}
	}

	internal static class SessionRoutes
	{
		/// <summary>
		/// Keeps the rows of samples on the session's routes; a file can hold several sessions.
		/// </summary>
		internal static string Filter
		{
			// A session with no routes makes the IN list empty, so the command returns no rows
			// rather than every row.
			get { return ErrorMessages.RouteIdColumn() + " IN (SELECT " + ErrorMessages.IdColumn() + " FROM " + ErrorMessages.RoutesTable() + " WHERE " + ErrorMessages.RouteSessionColumn() + " = @SessionId)"; }
		}
	}
}
