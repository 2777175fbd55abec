/*
 * Wraps a SQLite command for subclasses that supply the SQL text and its parameters. Open binds to
 * a connection, watches its state, builds a fresh command from the main or alternate SQL, then
 * calls DataAccess. The execute methods need Open to have run first. Closing the connection drops
 * the command, so Open must run again before further use.
 */
namespace Sessions {
    using System;
    using System.Data;
    using System.Data.Common;
    
    using Microsoft.Data.Sqlite;
    
    public abstract class Command : IDisposable {
        protected SqliteCommand SqlCommand;
        
        protected bool Disposed;
        
        protected SqliteConnection Connection;
        
        protected bool UseAlternateSql;
        
        protected abstract string GetSql();
        
        protected abstract void DataAccess();
        
        protected virtual string GetAlternateSql() {
            return Localization.ErrorMessages.E();
        }
        
        public virtual void Open(SqliteConnection connection, bool useAlternateSql = false) {
            this.Connection = connection;
            this.Connection.StateChange += this.OnConnectionStateChange;
            this.UseAlternateSql = useAlternateSql;
            // A command from an earlier Open is released before it is replaced.
            this.SqlCommand?.Dispose();
            this.SqlCommand = this.Connection.CreateCommand();
            this.SqlCommand.CommandText = this.GetCommandText();
            // Runs after CommandText is set, so subclasses can add parameters here through
            // AddParameter.
            this.DataAccess();
        }
        
        protected string GetCommandText() {
            // Alternate SQL is used only when it is requested and not blank; otherwise GetSql is
            // used.
            if ((this.UseAlternateSql && !string.IsNullOrWhiteSpace(this.GetAlternateSql()))) {
                return this.GetAlternateSql();
            }
            return this.GetSql();
        }
        
        // Release the command when the connection is closed
        private void OnConnectionStateChange(object sender, StateChangeEventArgs e) {
            // Other state changes are ignored. After a close the command is null until Open runs
            // again.
            if ((e.CurrentState == ConnectionState.Closed)) {
                this.SqlCommand?.Dispose();
                this.SqlCommand = null;
            }
        }
        
        public void SetTransaction(SqliteTransaction transaction) {
            this.SqlCommand.Transaction = transaction;
        }
        
        /// <summary>
        /// Returns the parameter so the caller can set its Value before executing.
        /// </summary>
        protected SqliteParameter AddParameter(string name, DbType type) {
            SqliteParameter parameter = this.SqlCommand.CreateParameter();
            parameter.DbType = type;
            parameter.ParameterName = name;
            this.SqlCommand.Parameters.Add(parameter);
            return parameter;
        }
        
        public virtual int ExecuteNonQuery() {
            return this.SqlCommand.ExecuteNonQuery();
        }
        
        public virtual DatabaseReader ExecuteReader() {
            return new Reporting.ResultSetReader(this.SqlCommand.ExecuteReader(), this);
        }
        
        /// <summary>
        /// Runs the insert and returns the id of the row it added.
        /// </summary>
        public long ExecuteInsert() {
            this.ExecuteNonQuery();
            // The id is read from the connection the command ran on, right after the insert.
            return Utils.DataTyper.LastInsertRowId(this.Connection);
        }
        
        public object ExecuteScalar() {
            return this.SqlCommand.ExecuteScalar();
        }
        
        public void Dispose() {
            if ((this.Disposed == false)) {
                this.Disposed = true;
                // Connection is still null if Open never ran.
                if (this.Connection != null)
                    this.Connection.StateChange -= this.OnConnectionStateChange;
                this.SqlCommand?.Dispose();
                this.SqlCommand = null;
                GC.SuppressFinalize(this);
            }
        }
        
        ~Command() {
            // Dispose suppresses finalization, so this runs only if Dispose was never called.
            this.Dispose();
        }
    }
}
