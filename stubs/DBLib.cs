// Stand-in for the cz.belletix.db library: runs the SQL on SQLite instead of Oracle, through Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace cz.belletix.db
{
    public class DBLib
    {
        SqliteConnection mConnection;
        SqliteTransaction mTransaction;

        public static DBLib CreateDBLib(string dbType, string initCommand, string connectionString)
        {
            var db = new DBLib { mConnection = new SqliteConnection(connectionString) };
            db.mConnection.Open();
            return db;
        }

        public bool IsTransactionOpen { get { return mTransaction != null; } }

        public void TryRollbackTransaction()
        {
            try { mTransaction.Rollback(); } catch { }
            mTransaction = null;
        }

        public int ExecuteNonQuery(string sql, params object[] values)
        {
            using (var cmd = new SqliteCommand(sql, mConnection, mTransaction))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue(":" + (i + 1), values[i]);
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
