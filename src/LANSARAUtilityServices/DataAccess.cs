using System;
using System.Configuration;
using System.Data.SqlClient;

namespace LANSARAUtilityServices
{
    /// <summary>
    /// One open SQL Server connection, made from the connectionStrings entry named
    /// LANSARAUtilityServices in the calling program's App.config.
    /// </summary>
    public class DataAccess : IDisposable
    {
        private const string ConnectionStringName = "LANSARAUtilityServices";

        private readonly SqlConnection _connection;

        public DataAccess()
        {
            _connection = new SqlConnection(ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString);
            _connection.Open();
        }

        /// <summary>
        /// Runs the command on this connection; no row or a NULL value gives default(T).
        /// </summary>
        public T runSqlCommandScalar<T>(SqlCommand cmd)
        {
            cmd.Connection = _connection;
            object value = cmd.ExecuteScalar();
            return (value == null || value == DBNull.Value) ? default(T) : (T)value;
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
