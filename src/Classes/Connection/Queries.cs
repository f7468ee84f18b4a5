/*
 * Holds the SQL text for the program's tables as static strings, several built from one another so
 * that related statements share their filters. Callers fill the numbered placeholders and pass the
 * text to DataConnection; only the master-password statements take a bound parameter. ScanHistory
 * rows carry the Status values Quarantined, Restored and Removed, and most of the selects and
 * counts look only at Quarantined rows.
 */
namespace passwordsafeguard.Classes.Connection
{
    /// <summary>
    /// SQL templates, filled with string.Format by their callers: text values in quotes, already
    /// escaped by the caller, and numbers bare.
    /// </summary>
    public static class Queries
    {
        /// <summary>
        /// Run once on a new data file. WAL lets a write go through while a reader is still open.
        /// </summary>
        public static string CreateTables = "PRAGMA journal_mode=WAL;"
            + "CREATE TABLE Trial (MacId TEXT, ActivationDate TEXT, ExpiryDate TEXT, Days INTEGER);"
            + "CREATE TABLE Full (MacId TEXT, ActivationDate TEXT, ExpiryDate TEXT, Days INTEGER);"
            + "CREATE TABLE Settings (Name TEXT, Value TEXT);"
            + "CREATE TABLE ScanHistory (FileName TEXT, FilePath TEXT, ScanDate TEXT, FileHash TEXT, Status TEXT);"
            + "CREATE TABLE CompletedScanResults (ScanType TEXT, ScanDate TEXT, ScanResult TEXT);"
            + "CREATE TABLE ScanDetails (ScanDate TEXT, ScanType TEXT, TimeElapsed TEXT, ItemsScanned TEXT, ThreatsDetected TEXT, ThreatsNeutralised TEXT, TotalDataScanned INTEGER);"
            + "CREATE TABLE HashedFiles (FileHash TEXT);"
            + "CREATE TABLE MasterPassword (Password TEXT);";

        // {0} MacId, {1} ActivationDate, {2} ExpiryDate, {3} Days. The selects answer the expiry,
        // the activation and the days, in that order.
        public static string TrialColumnCount = "SELECT COUNT(*) FROM Trial";
        public static string TrailInsert = "INSERT INTO Trial (MacId, ActivationDate, ExpiryDate, Days) VALUES ('{0}', '{1}', '{2}', {3})";
        /// <summary>
        /// With no WHERE clause, this update rewrites every Trial row, so the single seeded row
        /// stays the only record.
        /// </summary>
        public static string TrialUpdate = "UPDATE Trial SET MacId = '{0}', ActivationDate = '{1}', ExpiryDate = '{2}', Days = {3}";
        public static string TrialSelect = "SELECT ExpiryDate, ActivationDate, Days FROM Trial";
        public static string FullColumnCount = "SELECT COUNT(*) FROM Full";
        public static string FullInsert = "INSERT INTO Full (MacId, ActivationDate, ExpiryDate, Days) VALUES ('{0}', '{1}', '{2}', {3})";
        /// <summary>
        /// Like the trial update, this one has no WHERE clause and rewrites every Full row.
        /// </summary>
        public static string FullUpdate = "UPDATE Full SET MacId = '{0}', ActivationDate = '{1}', ExpiryDate = '{2}', Days = {3}";
        public static string FullSelect = "SELECT ExpiryDate, ActivationDate, Days FROM Full";

        public static string SettingsSelect = "SELECT Name, Value FROM Settings";

        // {0} FileName, {1} FilePath, {2} ScanDate, {3} FileHash.
        public static string ScanHistoryInsert = "INSERT INTO ScanHistory (FileName, FilePath, ScanDate, FileHash, Status) VALUES ('{0}', '{1}', '{2}', '{3}', 'Quarantined')";
        /// <summary>
        /// Matches any status, so a file that was once quarantined still counts after it is
        /// restored or removed.
        /// </summary>
        public static string ScanHistoryCount = "SELECT COUNT(*) FROM ScanHistory WHERE FileName = '{0}' AND FilePath = '{1}'";
        public static string ScanHistoryFull = "SELECT FileName, FilePath, ScanDate, FileHash, Status FROM ScanHistory";
        /// <summary>
        /// Because this adds the WHERE clause, templates built on top of it must extend it with
        /// AND, never with a second WHERE.
        /// </summary>
        public static string ScanHistoryPartial = ScanHistoryFull + " WHERE Status = 'Quarantined'";
        public static string ScanHistoryRestoreSelect = ScanHistoryPartial + " AND FileName = '{0}'";
        public static string ScanHistoryRemoveSelect = ScanHistoryRestoreSelect;
        public static string ScanHistoryRemoveSelectCount = "SELECT COUNT(*) FROM ScanHistory WHERE Status = 'Quarantined' AND FileName = '{0}'";
        /// <summary>
        /// The appended clause brings in {1}, so callers must fill both the file name and the path.
        /// </summary>
        public static string ScanHistoryRemoveFilePathCount = ScanHistoryRemoveSelectCount + " AND FilePath = '{1}'";
        public static string ScanHistoryRestoreUpdate = "UPDATE ScanHistory SET Status = 'Restored' WHERE FileName = '{0}' AND FilePath = '{1}'";
        public static string ScanHistoryRemoveUpdate = "UPDATE ScanHistory SET Status = 'Removed' WHERE FileName = '{0}' AND FilePath = '{1}'";
        /// <summary>
        /// Not filtered by status, so it also answers the hashes of restored and removed rows.
        /// </summary>
        public static string ScanHistoryGetFileHashValue = "SELECT FileHash FROM ScanHistory WHERE FileName = '{0}' AND FilePath = '{1}'";
        /// <summary>
        /// Deletes the row whatever its status. A second call with the same name and path changes
        /// no rows.
        /// </summary>
        public static string ScanHistoryRemoveDelete = "DELETE FROM ScanHistory WHERE FileName = '{0}' AND FilePath = '{1}'";
        /// <summary>
        /// The text is the same as ScanHistoryPartial: despite the name, it lists the quarantined
        /// rows and doesn't delete them.
        /// </summary>
        public static string ScanHistoryRemoveAll = ScanHistoryPartial;
        // {0} is the cutoff, in the sortable format that InsertScanHistory stores.
        public static string QuarantineValiditySelect = ScanHistoryPartial + " AND ScanDate < '{0}'";
        /// <summary>
        /// Reuses the remove update, so an expired quarantine row becomes Removed, which also drops
        /// it out of the validity select.
        /// </summary>
        public static string QuarantineValidityUpdate = ScanHistoryRemoveUpdate;

        // {0} ScanType, {1} ScanDate, {2} ScanResult.
        public static string ScanResultInsert = "INSERT INTO CompletedScanResults (ScanType, ScanDate, ScanResult) VALUES ('{0}', '{1}', '{2}')";
        /// <summary>
        /// The rowid is selected so that a result row can be handed back to ScanDetailsDescription
        /// as its key.
        /// </summary>
        public static string ScanResultSelect = "SELECT rowid, ScanType, ScanDate, ScanResult FROM CompletedScanResults";
        // A details row belongs to the result with its ScanDate and ScanType.
        public static string ScanDetailsInsert = "INSERT INTO ScanDetails (ScanDate, ScanType, TimeElapsed, ItemsScanned, ThreatsDetected, ThreatsNeutralised, TotalDataScanned) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', {6})";
        /// <summary>
        /// The join matches details to results on ScanDate and ScanType together. If two results
        /// share both values, each of them matches every details row that has those values.
        /// </summary>
        private const string ScanDetailsOfResult = "SELECT d.ScanDate, d.ScanType, d.TimeElapsed, d.ItemsScanned, d.ThreatsDetected, d.ThreatsNeutralised, d.TotalDataScanned FROM ScanDetails d JOIN CompletedScanResults r ON d.ScanDate = r.ScanDate AND d.ScanType = r.ScanType WHERE ";
        /// <summary>
        /// A rowid that has no result, such as the last rowid plus one, joins nothing and gives an
        /// empty reader.
        /// </summary>
        public static string ScanDetailsDescription = ScanDetailsOfResult + "r.rowid = {0}";
        /// <summary>
        /// Matches on the date alone, so results of different scan types that share a ScanDate
        /// return all of their details rows.
        /// </summary>
        public static string ScanResultString = ScanDetailsOfResult + "r.ScanDate = '{0}'";

        public static string HashSelect = "SELECT COUNT(*) FROM HashedFiles WHERE FileHash = '{0}'";
        public static string HashInsert = "INSERT INTO HashedFiles (FileHash) VALUES ('{0}')";

        // The password goes in as the parameter @Password.
        public static string MasterPasswordSelect = "SELECT Password FROM MasterPassword";
        /// <summary>
        /// Unlike the formatted templates, this one binds the password as a parameter, so quotes in
        /// the password need no escaping.
        /// </summary>
        public static string MasterPasswordInsert = "INSERT INTO MasterPassword (Password) VALUES (@Password)";
        public static string MasterPasswordUpdate = "UPDATE MasterPassword SET Password = @Password";
    }
}
