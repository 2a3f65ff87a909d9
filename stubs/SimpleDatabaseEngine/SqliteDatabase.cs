// Stand-in for the SimpleDatabaseEngine SQLite wrapper (SimpleDatabaseEngine.SQLite), on Microsoft.Data.Sqlite:
// a database file under Application.streamingAssetsPath, opened read-only, queried for one string.
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SimpleDatabaseEngine.SQLite
{
    public class SqliteDatabase
    {
        private readonly string connectionString;

        public SqliteDatabase(string dbName)
        {
            connectionString = new SqliteConnectionStringBuilder
            {
                DataSource = System.IO.Path.Combine(Application.streamingAssetsPath, dbName),
                Mode = SqliteOpenMode.ReadOnly,
            }.ToString();
        }

        /// <summary>The first column of the first row, as text; null when the query gives no row, empty for a NULL.</summary>
        public string ExecuteQueryGetString(string query)
        {
            using (var connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    return command.ExecuteScalar()?.ToString();
                }
            }
        }
    }
}
