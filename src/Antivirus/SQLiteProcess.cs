/*
 * Wraps the SQLite data access for the antivirus side: each method formats a string from Queries
 * with its arguments and passes the SQL text to one shared DataConnection to insert, update,
 * delete, count or select. Text arguments go through EscapeSql before formatting, so a quote
 * cannot end the SQL literal. The Trial and Full tables are seeded once with the machine's MAC
 * address and a 7- or 365-day window, and UpdateDatabase later rewrites that window through
 * UpdateTrial or UpdateFull. Most insert and update methods catch exceptions and log them with
 * ErrorLog, while the select, count and scan-history restore and remove methods let them reach the
 * caller.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using passwordsafeguard.Classes.Connection;
using passwordsafeguard.Logs;
using passwordsafeguard.Properties;

namespace passwordsafeguard.Antivirus
{
    public class SQLiteProcess
    {
        /// <summary>
        /// Every method in this instance sends its SQL through this one object.
        /// </summary>
        private DataConnection _DataConnection = new DataConnection();
        /// <summary>
        /// Supplies the MAC address that is stored when the Trial and Full rows are first created.
        /// </summary>
        ApplicationRequirement.InternetConnectionAndWebRequest Internet_WebRequest = new ApplicationRequirement.InternetConnectionAndWebRequest();

        //Doubles single quotes so that a value stays inside its quoted SQL literal
        private static string EscapeSql(string value)
        {
            // A null value stays null, and each quote is doubled, so it's becomes it''s.
            return value == null ? null : value.Replace("'", "''");
        }

        #region Trial
        //Insert values into Trial table
        public void InsertIntoTrial()
        {
            try
            {
                // Seeds the table only when the count query reports no rows, so calling this on
                // every start leaves an existing trial record unchanged.
                int count = _DataConnection.SelectQueryCount(Queries.TrialColumnCount);
                if (count == 0)
                {
                    // The dates go through Convert.ToString, so they use the current culture's
                    // format rather than the fixed pattern used for scan history. The expiry is 7
                    // days after now, and 7 is stored as the day count.
                    string strQueryInsertIntoTrial = string.Format(Queries.TrailInsert, Convert.ToString(Internet_WebRequest.GetMacAddress()), Convert.ToString(DateTime.Now), Convert.ToString(DateTime.Now.AddDays(7)), 7);
                    _DataConnection.InsertQuery(strQueryInsertIntoTrial);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-InsertIntoTrial" + ex.Message);
            }
        }

        //Select values from Trial Table
        public SQLiteDataReader SelectFromTrial()
        {
            // There is no try block, so a failing query throws to the caller, and the reader is
            // returned without being read.
            return _DataConnection.SelectQuery(Queries.TrialSelect);
        }

        //Update values in Trial Table
        public void UpdateTrial(string strMacId, string strActivationDate, string strExpiryDate, int days)
        {
            try
            {
                // Only the string arguments are escaped, because days is an int and is formatted
                // as a number.
                _DataConnection.UpdateQuery(string.Format(Queries.TrialUpdate, EscapeSql(strMacId), EscapeSql(strActivationDate), EscapeSql(strExpiryDate), days));
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-UpdateTrial" + ex.Message);
            }
        }
        #endregion
        #region Full

        public void InserIntoFull()
        {
            try
            {
                // This is the same seed-once check as the trial insert, so an existing full record
                // is kept.
                int count = _DataConnection.SelectQueryCount(Queries.FullColumnCount);
                if (count == 0)
                {
                    // Has the same shape as the trial insert, but with a 365-day window.
                    string strQueryInsertIntoFull = string.Format(Queries.FullInsert, Convert.ToString(Internet_WebRequest.GetMacAddress()), Convert.ToString(DateTime.Now), Convert.ToString(DateTime.Now.AddDays(365)),365);
                    _DataConnection.InsertQuery(strQueryInsertIntoFull);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-InserIntoFull" + ex.Message);
            }
        }

        public SQLiteDataReader SelectFromFull()
        {
            return _DataConnection.SelectQuery(Queries.FullSelect);
        }

        public void UpdateFull(string strMacId, string strActivationDate, string strExpiryDate, int days)
        {
            try
            {
                _DataConnection.UpdateQuery(string.Format(Queries.FullUpdate, EscapeSql(strMacId), EscapeSql(strActivationDate), EscapeSql(strExpiryDate), days));
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-UpdateFull" + ex.Message);
            }
        }
        #endregion
        #region Settings

        public SQLiteDataReader SelectSettings()
        {
            return _DataConnection.SelectQuery(Queries.SettingsSelect);
        }

        #endregion
        #region Scan History

        public void InsertScanHistory(string strFileName, string strFilePath, string strFileHashName)
        {
            try
            {
                // The duplicate check uses name and path together, so the same file name in
                // another folder still gets its own row.
                int count = _DataConnection.SelectQueryCount(string.Format(Queries.ScanHistoryCount, EscapeSql(strFileName), EscapeSql(strFilePath)));
                if (count == 0)
                {
                    // The timestamp uses the sortable yyyy-MM-dd HH:mm:ss form, which is the same
                    // form QuarantineValiditySelect builds for its 30-day cutoff.
                    string query = string.Format(Queries.ScanHistoryInsert, EscapeSql(strFileName), EscapeSql(strFilePath), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(strFileHashName));
                    _DataConnection.InsertQuery(query);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-InsertScanHistory" + ex.Message);
            }
        }

        #endregion
        #region ScanResult

        public void InsertIntoScanResultDetails(string strScanType, string strScanDate, string strScanResult, string strTimeElapsed, string strItemScanned, string strThreatsDetected, string strThreatsNeutralised, long totalDataScanned)
        {
            try
            {
                string strInsertRecordIntoScanResult = string.Format(Queries.ScanResultInsert, EscapeSql(strScanType), EscapeSql(strScanDate), EscapeSql(strScanResult));
                // The details row is written only when this insert returns true. If either insert
                // throws, the catch logs it and nothing is retried.
                bool rtn = _DataConnection.InsertQuery(strInsertRecordIntoScanResult);
                if (rtn)
                {
                    // Arguments here are passed date first and then type, the reverse of the
                    // result insert above, so keep each order in step with its own query string.
                    string strInsertRecordIntoScanDetails = string.Format(Queries.ScanDetailsInsert, EscapeSql(strScanDate), EscapeSql(strScanType), EscapeSql(strTimeElapsed), EscapeSql(strItemScanned), EscapeSql(strThreatsDetected), EscapeSql(strThreatsNeutralised), totalDataScanned);
                    _DataConnection.InsertQuery(strInsertRecordIntoScanDetails);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-InsertIntoScanResultDetails" + ex.Message);
            }
        }

        public SQLiteDataReader GetScanHistory()
        {
            string strQuery = string.Empty;
            try
            {
                // If reading the setting throws, the error is logged and strQuery stays
                // string.Empty, but it is still passed to SelectQuery below.
                if (Settings.Default.AntAllowFullHistory)
                    strQuery = Queries.ScanHistoryFull;
                else
                    strQuery = Queries.ScanHistoryPartial;
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-GetScanHistory" + ex.Message);
            }
            return _DataConnection.SelectQuery(strQuery);
        }

        public SQLiteDataReader GetScanResult()
        {
            return _DataConnection.SelectQuery(Queries.ScanResultSelect);
        }

        //DisplayScanResult -- Totalnumberofrows in CompletedScanResults
        public int GetResultsRowCount()
        {
            // Counts rows with inline SQL rather than a Queries entry.
            return _DataConnection.SelectQueryCount("Select count(*) From CompletedScanResults");
        }

        public SQLiteDataReader DisplayScanResult(int rowid)
        {
            // The int overload formats the id as a number with no escaping, while the string
            // overload below escapes it.
            return _DataConnection.SelectQuery(string.Format(Queries.ScanDetailsDescription, rowid));
        }
        public SQLiteDataReader DisplayScanResult(string rowid)
        {
            return _DataConnection.SelectQuery(string.Format(Queries.ScanResultString, EscapeSql(rowid)));
        }
        public SQLiteDataReader SelectFilesRestore(string strFileName)
        {
            return _DataConnection.SelectQuery(string.Format(Queries.ScanHistoryRestoreSelect, EscapeSql(strFileName)));
        }

        public Boolean RestoreFilesUpdate(string strFileName, string strFilePath)
        {
            return _DataConnection.UpdateQuery(string.Format(Queries.ScanHistoryRestoreUpdate, EscapeSql(strFileName), EscapeSql(strFilePath)));
        }

        public SQLiteDataReader ScanHistoryRemoveSelect(string strFileName)
        {
            return _DataConnection.SelectQuery(string.Format(Queries.ScanHistoryRemoveSelect, EscapeSql(strFileName)));
        }

        public int ScanHistoryRemoveSelectCount(string strFileName)
        {
            return _DataConnection.SelectQueryCount(string.Format(Queries.ScanHistoryRemoveSelectCount, EscapeSql(strFileName)));
        }

        public int ScanHistoryRemoveFilePathCount(string strFileName, string strFilePath)
        {
            return _DataConnection.SelectQueryCount(string.Format(Queries.ScanHistoryRemoveFilePathCount, EscapeSql(strFileName), EscapeSql(strFilePath)));
        }

        public Boolean ScanHistoryRemoveUpdate(string strFileName, string strFilePath)
        {
            // Like the other restore and remove methods, this returns the connection's bool result
            // and has no try block of its own.
            return _DataConnection.UpdateQuery(string.Format(Queries.ScanHistoryRemoveUpdate, EscapeSql(strFileName), EscapeSql(strFilePath)));
        }

        public SQLiteDataReader ScanHistoryGetFileHashValue(string strFileName, string strFilePath)
        {
            return _DataConnection.SelectQuery(string.Format(Queries.ScanHistoryGetFileHashValue, EscapeSql(strFileName), EscapeSql(strFilePath)));
        }

        public Boolean ScanHistoryRemoveDelete(string strFileName, string strFilePath)
        {
            return _DataConnection.DeleteQuery(string.Format(Queries.ScanHistoryRemoveDelete, EscapeSql(strFileName), EscapeSql(strFilePath)));
        }

        public SQLiteDataReader ScanHistoryRemoveAll()
        {
            return _DataConnection.SelectQuery(Queries.ScanHistoryRemoveAll);
        }

        public SQLiteDataReader QuarantineValiditySelect()
        {
            string dateautodelete;
            // The cutoff is exactly 30 days before now, in the same sortable format as the scan
            // history timestamp. For example, a call at 10:00 gives 10:00 thirty days earlier.
            dateautodelete =DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd HH:mm:ss");
            return _DataConnection.SelectQuery(string.Format(Queries.QuarantineValiditySelect,dateautodelete));
        }

        public Boolean QuarantineValidityUpdate(string strFileName, string strFilePath)
        {
            return _DataConnection.UpdateQuery(string.Format(Queries.QuarantineValidityUpdate, EscapeSql(strFileName), EscapeSql(strFilePath)));
        }
        #endregion
        #region ManualScanFileHashTable

        public void InsertHashedFiles(string strFileHash)
        {

            try
            {
                // Keeps each hash at most once. SelectCountHash runs the same HashSelect query to
                // test whether a hash is present.
                int count = _DataConnection.SelectQueryCount(string.Format(Queries.HashSelect, EscapeSql(strFileHash)));
                if (count == 0)
                {
                    _DataConnection.InsertQuery(string.Format(Queries.HashInsert, EscapeSql(strFileHash)));
                }
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-InsertHashedFiles" + ex.Message);
            }
        }
        public int SelectCountHash(string strFileHash)
        {
            return _DataConnection.SelectQueryCount(string.Format(Queries.HashSelect, EscapeSql(strFileHash)));
        }
        public void DeleteHash()
        {
            try
            {
                // Removes every row from HashedFiles, not just one hash.
                _DataConnection.DeleteQuery("Delete from HashedFiles");
            }
            catch (Exception ex)
            {
               ErrorLog.CreateLogFile("SQLiteProcess-DeleteHash"+ex.Message); 
            }
        }
        #endregion
        /// <summary>
        /// When value is true the trial record is updated, and when it is false the full record is
        /// updated. The end is now plus days, and the start is moved back so the span stays at the
        /// plan length. For a trial with days = 3, the start is now - 4 days and the end is now + 3
        /// days, a 7-day span. For a full plan with days = 100, the start is now - 265 days.
        /// </summary>
        public void UpdateDatabase(int days, string macid, bool value)
        {
            try
            {
                string fromdate, todate;
                if (value == true)
                {
                    fromdate = Convert.ToString(DateTime.Now.AddDays((days - 7))); ;
                    // Convert.ToString and ToString() both give the current-culture text of the
                    // date, so the start and end share one format.
                    todate = DateTime.Now.AddDays(days).ToString();
                    this.UpdateTrial(macid, fromdate, todate, days);
                }
                else
                {
                    fromdate = Convert.ToString(DateTime.Now.AddDays(days - 365)); ;
                    todate = DateTime.Now.AddDays(days).ToString();
                    this.UpdateFull(macid, fromdate, todate, days);
                }

            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("SQLiteProcess-UpdateDatabase" + ex.Message);
            }
        }
    }
}
