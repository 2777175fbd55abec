namespace Sessions {
    using System;
    using System.Data;
    using System.Data.Common;
    
    using Microsoft.Data.Sqlite;
    
    public abstract class Command : IDisposable {
        protected SqliteCommand Command2;
        
        protected bool Disposed;
        
        protected SqliteConnection Connection;
        
        protected bool UseAlternateSql;
        
        protected abstract string GetSql();
        
        protected abstract void DataAccess();
        
        protected virtual string GetAlternateSql() {
            return Localization.ErrorMessages.E();
        }
        
        /// <summary>
        /// Subscribes before creating the command so that a later close of the connection releases
        /// it. Calling Open again adds another handler.
        /// </summary>
        public virtual void Open(SqliteConnection connection, bool useAlternateSql = false) {
            this.Connection = connection;
            this.Connection.StateChange += this.OnConnectionStateChange;
            this.UseAlternateSql = useAlternateSql;
            this.Command2?.Dispose();
            this.Command2 = this.Connection.CreateCommand();
            // The text must be set before DataAccess runs, since subclasses add their parameters
            // there.
            this.Command2.CommandText = this.GetCommandText();
            this.DataAccess();
        }
        
        protected string GetCommandText() {
            // A null or blank alternate statement falls back to GetSql even when the alternate was
            // requested.
            if ((this.UseAlternateSql && !string.IsNullOrWhiteSpace(this.GetAlternateSql()))) {
                return this.GetAlternateSql();
            }
            return this.GetSql();
        }
        
        // Release the command when the connection is closed
        private void OnConnectionStateChange(object sender, StateChangeEventArgs e) {
            if ((e.CurrentState == ConnectionState.Closed)) {
                this.Command2?.Dispose();
                this.Command2 = null;
            }
        }
        
        /// <summary>
        /// Only valid after Open. The command is null before it, and again after the connection
        /// closes or Dispose runs.
        /// </summary>
        public void SetTransaction(SqliteTransaction transaction) {
            this.Command2.Transaction = transaction;
        }
        
        protected SqliteParameter AddParameter(string name, DbType type) {
            SqliteParameter parameter = this.Command2.CreateParameter();
            parameter.DbType = type;
            parameter.ParameterName = name;
            this.Command2.Parameters.Add(parameter);
            return parameter;
        }
        
        public virtual int ExecuteNonQuery2() {
            return this.Command2.ExecuteNonQuery();
        }
        
        public virtual DatabaseReader ExecuteReader() {
            return new Reporting.ResultSetReader(this.Command2.ExecuteReader(), this);
        }
        
        /// <summary>
        /// Runs the insert and returns the id of the row it added.
        /// </summary>
        public long ExecuteInsert() {
            this.ExecuteNonQuery2();
            return Utils.DataTyper.LastInsertRowId(this.Connection);
        }
        
        public object ExecuteScalar2() {
            return this.Command2.ExecuteScalar();
        }
        
        public void Dispose() {
            // The flag makes repeated calls, including the one from the finalizer, do nothing.
            if ((this.Disposed == false)) {
                this.Disposed = true;
                if (this.Connection != null)
                    this.Connection.StateChange -= this.OnConnectionStateChange;
                this.Command2?.Dispose();
                this.Command2 = null;
                GC.SuppressFinalize(this);
            }
        }
        
        ~Command() {
            this.Dispose();
        }
    }
}
