/*
 * Runs Dapper queries and commands against a SQLite database, opening a new connection for each
 * call and disposing it when the call returns. The connection string is built from
 * FileAccessWrapper.GetDatabasePath on first use and cached in a static field that all instances
 * share.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Norlerex.Pks.Infrastructure.OperatingSystem.FileAccessWrapper;
using Microsoft.Data.Sqlite;

namespace Norlerex.Pks.WebApi.Infrastructure.Database.Access
{
    public class DataAccess : IDataAccess
    {
        private static string CachedConnectionString;

        public static string ConnectionString()
        {
            // This check has no lock, so concurrent first calls can each compute and store the
            // string. Later path changes are not seen once the string is cached.
            if (CachedConnectionString != null) return CachedConnectionString;

            string databasePath = FileAccessWrapper.GetDatabasePath();
            CachedConnectionString = $"Data Source={databasePath}";
            return CachedConnectionString;
        }

        public T FirstOrDefault<T>(string sqlCommand, object param = null)
        {
            using var sqliteConnection = new SqliteConnection(ConnectionString());

            return sqliteConnection.QueryFirstOrDefault<T>(sqlCommand, param);
        }

        public void Execute(string sql, object param = null)
        {
            using var sqliteConnection = new SqliteConnection(ConnectionString());

            sqliteConnection.Execute(sql, param);
        }

        public List<T> ToList<T>(string sql, object param = null)
        {
            using var sqliteConnection = new SqliteConnection(ConnectionString());

            // ToList reads all results before the connection is disposed at the end of the method.
            return sqliteConnection.Query<T>(sql, param).ToList();
        }
    }
}
