using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Collectors;
using Microsoft.Data.Sqlite;
using Seldevel.Alerts;
using Sessions;
using Xunit;

namespace Seldevel.Tests
{
    // The session store's own jobs (open, create, record, load, delete) stop before they run: the
    // table names of the index and of the session files are hidden strings, so the static table
    // definitions of Sessions.SessionStore and RecordingSession cannot be built. These tests cover
    // the storage rules beneath those jobs.
    public class SessionStoreTests
    {
        /// <summary>
        /// A fixed insert with no parameters, so it can be executed as is.
        /// </summary>
        private class Insert : Command
        {
            protected override string GetSql() { return "INSERT INTO t (a) VALUES (1)"; }
            protected override void DataAccess() { }
        }

        private static Item NewFile()
        {
            // DataFolder is static. Every file made by a test lands in that test's fresh folder,
            // and the provider is set before any connection opens.
            Seldevel.Persistence.Sqlite.SessionStore.DataFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Seldevel.Persistence.Sqlite.SessionStore.SetSqliteProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());
            return new Item("index", string.Empty, true, SessionStatus.Catalog, string.Empty);
        }

        private static long Count(Item file)
        {
            // Throws when table t does not exist; the failed-call test relies on this.
            return file.Run(connection =>
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT COUNT(*) FROM t";
                    return (long)command.ExecuteScalar();
                }
            });
        }

        [Fact]
        public void CommandMadeBeforeATransactionWritesInIt()
        {
            Item file = NewFile();
            file.RunExclusive(connection => SchemaHelper.EnsureTables(connection, new Dictionary<string, string[]> { { "t", new[] { "a" } } }));
            // Fetches the command before any transaction exists. Inside the transaction the same
            // call must return a command enlisted in it, or the rollback would leave the row.
            file.GetCommand<Insert>(false);

            file.RunExclusive(connection =>
            {
                using (SqliteTransaction transaction = connection.BeginTransaction())
                {
                    Assert.Equal(1L, file.GetCommand<Insert>(false).ExecuteInsert());
                    transaction.Rollback();
                }
            });

            Assert.Equal(0L, Count(file));
        }

        /// <summary>
        /// NoInlining keeps the command's only strong reference inside this frame, so nothing in
        /// the test method holds it alive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference OpenAndDispose(SqliteConnection connection)
        {
            var command = new Insert();
            command.Open(connection);
            command.Dispose();
            return new WeakReference(command);
        }

        [Fact]
        public void DisposedCommandIsNotKeptByItsConnection()
        {
            Item file = NewFile();
            WeakReference disposed = file.Run(OpenAndDispose);

            // The second collect reclaims what the finalizers released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            Assert.False(disposed.IsAlive);
            // Keeps the file, and with it its connection, alive through the check, so the command
            // is freed because the connection dropped it and not because the connection went away.
            GC.KeepAlive(file);
        }

        [Fact]
        public void FailedCallReachesTheErrorHandlersAndTheCaller()
        {
            Item file = NewFile();
            var reported = new List<Exception>();
            file.AddErrorHandler(reported.Add);

            // A fresh file has no table t. The handler gets the very instance the caller catches.
            var thrown = Assert.Throws<SqliteException>(() => Count(file));

            Assert.Same(thrown, reported.Single());
        }

        [Fact]
        public void TablesGainMissingColumnsAndUniqueIndexes()
        {
            Item file = NewFile();
            var index = new SessionTableDefinition();
            index.SetTable("t");
            index.Columns().Add("b");
            index.SetUnique(true);

            file.RunExclusive(connection =>
            {
                SchemaHelper.EnsureTables(connection, new Dictionary<string, string[]> { { "t", new[] { "a" } } });
                // The second call adds column b to the existing table instead of failing on it.
                SchemaHelper.EnsureTables(connection, new Dictionary<string, string[]> { { "t", new[] { "a", "b" } } });
                SchemaHelper.CreateIndexes(connection, new List<SessionTableDefinition> { index });
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO t (a, b) VALUES (1, 2)";
                    command.ExecuteNonQuery();
                    // The unique index on b rejects the same row a second time.
                    Assert.Throws<SqliteException>(() => command.ExecuteNonQuery());
                }
            });
        }

        [Fact]
        public void OnlyAnUpgradableFileIsStampedWithTheVersion()
        {
            Item file = NewFile();
            Func<int> stored = () => file.Run(connection =>
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "PRAGMA user_version";
                    return Convert.ToInt32(command.ExecuteScalar());
                }
            });

            // A fresh file's user_version is 0. It is left at 0, while a file at 1001 is raised to
            // 1002.
            SchemaHelper.CheckSchemaVersion(file, 1002, 1001);
            Assert.Equal(0, stored());

            file.RunExclusive(connection => SchemaHelper.SetSchemaVersion(connection, 1001));
            SchemaHelper.CheckSchemaVersion(file, 1002, 1001);
            Assert.Equal(1002, stored());
        }

        [Fact]
        public void HeldSessionLockKeepsOthersOutUntilReleased()
        {
            string name = Guid.NewGuid().ToString();
            // A fresh name keeps other runs from sharing this lock.
            var holder = new FileLock(1, 1, name);
            Assert.True(holder.TryAcquire(50));

            // TryOpen finds the held lock by name, but acquiring it fails until the holder
            // releases it.
            Assert.True(FileLock.TryOpen(name, out FileLock other));
            Assert.False(other.TryAcquire(50));

            holder.Release();
            Assert.True(other.TryAcquire(50));
            other.Release();
        }

        [Fact]
        public void FileBelongsToTheLastSessionItWasFiledUnder()
        {
            // Called only for its static folder and provider setup.
            NewFile();
            var recorder = new SessionRecorder(null, null, default, (file, e) => { }, () => Sessions.SessionStore.RangeKind.Daily);
            var item = new Item("f", "d", false, SessionStatus.Default, "a");
            using (Item.DatabaseTransaction update = item.BeginUpdate())
            {
                update.SetStart(new DateTime(2024, 1, 1));
                update.SetEnd(new DateTime(2024, 1, 31));
            }

            recorder.AssignFile(item, "a");
            // Filing again under "ab" moves the file, so "a" has none left.
            recorder.AssignFile(item, "ab");

            Assert.False(recorder.HasFiles("a"));
            // A range that only touches the file's end still overlaps. One starting after the end
            // does not.
            Assert.Same(item, recorder.FindFilesOverlapping("ab", new DateTime(2024, 1, 30), new DateTime(2024, 2, 5)).Single());
            Assert.Empty(recorder.FindFilesOverlapping("ab", new DateTime(2024, 2, 1), new DateTime(2024, 2, 5)));
        }

        [Fact]
        public void DailyFilesCoverTheMonth()
        {
            // Daily files span a month: a mid-month time gives midnight on the 1st through the
            // last millisecond before the next month starts.
            var range = Seldevel.Persistence.Sqlite.SessionStore.GetPeriodRange(new DateTime(2024, 2, 10, 13, 5, 0), Sessions.SessionStore.RangeKind.Daily);

            Assert.Equal(new DateTime(2024, 2, 1), range.Start);
            Assert.Equal(new DateTime(2024, 3, 1).AddMilliseconds(-1), range.End);
        }

        [Fact]
        public void AlertLogKeepsTheNewestEntries()
        {
            var alerts = new Reporting.AlertStore(null, e => { });
            // With a limit of 2, adding ids 1 to 3 drops id 1.
            for (int id = 1; id <= 3; id++)
                alerts.AddLogEntry(new AlertLogEntry { ID = id }, 2);

            Assert.Equal(new[] { 2, 3 }, alerts.GetLogEntries().Select(entry => entry.ID));
        }
    }
}
