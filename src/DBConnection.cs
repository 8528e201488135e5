/*
 * Holds one lazily created MySQL connection, shared through Instance(). The connection is opened
 * on construction and reopened whenever Connect finds it closed. Close and Dispose only close the
 * connection, so a later Connect call can open it again.
 */
using System;
using MySql.Data.MySqlClient;

namespace Turnierverwaltung
{
    public class DBConnection : IDisposable
    {
        private static DBConnection _instance = null;
        public MySqlConnection Connection { get; set; }

        public DBConnection()
        {
            Connect();
        }

        public static DBConnection Instance()
        {
            if (_instance == null)
            {
                _instance = new DBConnection();
            }

            return _instance;
        }

        public bool Connect()
        {
            if (Connection == null)
            {
                // The TURNIERVERWALTUNG_DB environment variable takes precedence, and the built-in
                // string is used only when that variable is unset.
                string connectionString = Environment.GetEnvironmentVariable("TURNIERVERWALTUNG_DB") ?? "Server=203.0.113.10; Port=3307; Database=tournament_main; UID=tournament_user; Password=<password>;";
                Connection = new MySqlConnection(connectionString);
                Connection.Open();
            }
            else
            {
                // Only the Closed state is reopened. Any other state, such as Open or Broken,
                // leaves the connection untouched.
                if (Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }
            }

            return true;
        }

        public void Close()
        {
            Connection.Close();
        }

        public void Dispose()
        {
            Connection.Close();
        }
    }
}
