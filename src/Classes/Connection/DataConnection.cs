/*
 * Opens a new connection to the data file in the common application data folder for every call,
 * and runs Queries.CreateTables the first time the file is missing. SelectQuery hands its
 * connection to the returned reader, while the scalar and non-query paths dispose theirs before
 * returning. Insert, Update, Delete and ExecuteQuery all go through Execute, which logs a failure
 * and answers 0, so the three boolean wrappers report false both on error and when no row changed.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using passwordsafeguard.Antivirus.Util;
using passwordsafeguard.Logs;

namespace passwordsafeguard.Classes.Connection
{
    /// <summary>
    /// Runs statements on the program's SQLite data file, which is created with its tables when it
    /// is missing. Failures are written to the error log and answered with null, 0 or false.
    /// </summary>
    public class DataConnection
    {
        private SQLiteConnection OpenConnection()
        {
            string dataFile = Path.Combine(new CommonUtil().GetCommonAppDataPath(), "passwordsafeguard.db");
            // The existence check must come before Open, because opening creates an empty file and
            // the tables would then never be written.
            bool isNew = !File.Exists(dataFile);
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + dataFile);
            connection.Open();
            if (isNew)
            {
                using (SQLiteCommand command = new SQLiteCommand(Queries.CreateTables, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            return connection;
        }

        /// <summary>
        /// The reader's connection closes with the reader.
        /// </summary>
        public SQLiteDataReader SelectQuery(string query)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand(query, OpenConnection());
                // The command isn't disposed here, so the caller must read and dispose the reader.
                // A null return means that opening or running the query failed and was logged.
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("DataConnection-SelectQuery" + ex.Message);
                return null;
            }
        }

        public int SelectQueryCount(string query)
        {
            try
            {
                using (SQLiteConnection connection = OpenConnection())
                using (SQLiteCommand command = new SQLiteCommand(query, connection))
                {
                    // COUNT(*) comes back as a boxed long, which Convert narrows to int. A query
                    // that returns no row gives null, which converts to 0.
                    return Convert.ToInt32(command.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("DataConnection-SelectQueryCount" + ex.Message);
                return 0;
            }
        }

        public bool InsertQuery(string query)
        {
            return Execute("InsertQuery", query) > 0;
        }

        public bool UpdateQuery(string query)
        {
            return Execute("UpdateQuery", query) > 0;
        }

        public bool DeleteQuery(string query)
        {
            return Execute("DeleteQuery", query) > 0;
        }

        /// <summary>
        /// Runs a statement with its parameters and answers the number of rows it changed.
        /// </summary>
        public int ExecuteQuery(string query, params SQLiteParameter[] parameters)
        {
            return Execute("ExecuteQuery", query, parameters);
        }

        private int Execute(string method, string query, params SQLiteParameter[] parameters)
        {
            try
            {
                using (SQLiteConnection connection = OpenConnection())
                using (SQLiteCommand command = new SQLiteCommand(query, connection))
                {
                    // An empty params array adds nothing, so the string-only wrappers run their
                    // statement text exactly as given.
                    command.Parameters.AddRange(parameters);
                    return command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("DataConnection-" + method + ex.Message);
                return 0;
            }
        }
    }
}
