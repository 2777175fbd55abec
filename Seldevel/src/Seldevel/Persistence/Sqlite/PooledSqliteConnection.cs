using Microsoft.Data.Sqlite;

namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// The connection the session store opens its files with. Closing it returns the underlying
    /// handle to Microsoft.Data.Sqlite's pool, so opening a file again per call stays cheap.
    /// </summary>
    public class PooledSqliteConnection : SqliteConnection
    {
        public PooledSqliteConnection(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// The transaction open on this connection, so a command made earlier can join it.
        /// </summary>
        public SqliteTransaction CurrentTransaction
        {
            get { return Transaction; }
        }
    }
}
