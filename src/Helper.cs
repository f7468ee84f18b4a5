using System.Data.SQLite;
using passwordsafeguard.Classes.Connection;

namespace passwordsafeguard
{
    /// <summary>
    /// Keeps the master password in the MasterPassword table of the data file.
    /// </summary>
    public class Helper
    {
        private DataConnection _DataConnection = new DataConnection();

        public Helper(int sqliteHelpers)
        {
        }

        /// <summary>
        /// Returns the stored master password, or an empty string when none is stored.
        /// </summary>
        public string getMasterPassword()
        {
            using (SQLiteDataReader reader = _DataConnection.SelectQuery(Queries.MasterPasswordSelect))
            {
                return reader != null && reader.Read() ? reader[0].ToString() : string.Empty;
            }
        }

        /// <summary>
        /// isFirst stores the first password, otherwise the stored one is replaced. Returns the
        /// number of rows written.
        /// </summary>
        public int SaveMasterPassword(string password, bool isFirst)
        {
            string query = isFirst ? Queries.MasterPasswordInsert : Queries.MasterPasswordUpdate;
            return _DataConnection.ExecuteQuery(query, new SQLiteParameter("@Password", password));
        }
    }
}
