/*
 * Exercises SQLiteProcess against a data file that the constructor deletes before each test; xUnit
 * builds a new instance for every test, so each one starts from an empty schema. Rows are seeded
 * through SQLiteProcess or DataConnection and read back with TestData.Rows, which also disposes
 * each reader. The tests also check the remaining-day counts that ApplicationActivation reports
 * from the Trial and Full records.
 */
using System;
using System.Data.SQLite;
using passwordsafeguard.Antivirus;
using passwordsafeguard.Classes.Connection;
using passwordsafeguard.Properties;
using Xunit;

namespace passwordsafeguard.Tests
{
    public class DataFileTests
    {
        private readonly SQLiteProcess process = new SQLiteProcess();

        public DataFileTests()
        {
            TestData.FreshDataFile();
        }

        [Fact]
        public void TrialRecordIsSeededOnceAndUpdated()
        {
            process.InsertIntoTrial();
            string[] seeded = TestData.Rows(process.SelectFromTrial())[0];
            // The second seeding must leave the first row unchanged, so seeding is expected to
            // happen only when the table is empty.
            process.InsertIntoTrial();
            Assert.Equal(new[] { seeded }, TestData.Rows(process.SelectFromTrial()));
            Assert.Equal(7, new ApplicationActivation().ReturnTrialVersionReaminingDays());

            // A reader left open must not keep the update out of the file.
            SQLiteDataReader open = process.SelectFromTrial();
            Assert.True(open.Read());
            process.UpdateDatabase(3, "00AA11BB22CC", true);

            string[] row = TestData.Rows(process.SelectFromTrial())[0];
            // After the update, the expiry is 3 days ahead and the activation 4 days back, so the
            // row still spans 7 days (3 - 7 = -4). Rounding absorbs the seconds between writing
            // the row and reading it.
            Assert.Equal(3, Math.Round((Convert.ToDateTime(row[0]) - DateTime.Now).TotalDays));
            Assert.Equal(-4, Math.Round((Convert.ToDateTime(row[1]) - DateTime.Now).TotalDays));
            Assert.Equal(3, new ApplicationActivation().ReturnTrialVersionReaminingDays());
        }

        [Fact]
        public void FullRecordCountsFromItsExpiry()
        {
            process.InserIntoFull();
            Assert.Equal(365, new ApplicationActivation().ReturnFullVersionReaminingDays());
            process.UpdateDatabase(100, "00AA11BB22CC", false);
            string[] row = TestData.Rows(process.SelectFromFull())[0];
            // The full record starts at 365 days. Setting 100 days left moves the activation to
            // 100 - 365 = -265 days, which keeps the 365-day span.
            Assert.Equal(-265, Math.Round((Convert.ToDateTime(row[1]) - DateTime.Now).TotalDays));
            Assert.Equal(100, new ApplicationActivation().ReturnFullVersionReaminingDays());
        }

        [Fact]
        public void ScanHistoryQuarantinesRestoresRemovesAndDeletes()
        {
            // The apostrophes check that the quoted templates receive escaped text. An unescaped
            // quote would end the SQL string early and the insert would fail.
            const string name = "O'Brien.exe", path = "/home/user/O'Brien.exe";
            process.InsertScanHistory(name, path, "hash1");
            // The second insert for the same name and path is expected to be skipped, since the
            // counts stay at 1 and the stored hash stays hash1.
            process.InsertScanHistory(name, path, "hash2");
            Assert.Equal(1, process.ScanHistoryRemoveSelectCount(name));
            Assert.Equal(1, process.ScanHistoryRemoveFilePathCount(name, path));
            Assert.Equal("hash1", TestData.Rows(process.ScanHistoryGetFileHashValue(name, path))[0][0]);
            Assert.Single(TestData.Rows(process.SelectFilesRestore(name)));
            Assert.Single(TestData.Rows(process.ScanHistoryRemoveAll()));

            Assert.True(process.RestoreFilesUpdate(name, path));
            // Restoring sets Status to Restored, so the quarantined-only selects no longer see the
            // row.
            Assert.Empty(TestData.Rows(process.ScanHistoryRemoveSelect(name)));
            try
            {
                // AntAllowFullHistory chooses between the full history and the quarantined-only
                // view. The finally block sets it back to false so that later tests aren't
                // affected.
                Settings.Default.AntAllowFullHistory = true;
                Assert.Equal("Restored", TestData.Rows(process.GetScanHistory())[0][4]);
                Settings.Default.AntAllowFullHistory = false;
                Assert.Empty(TestData.Rows(process.GetScanHistory()));
            }
            finally
            {
                Settings.Default.AntAllowFullHistory = false;
            }

            Assert.True(process.ScanHistoryRemoveUpdate(name, path));
            Assert.True(process.ScanHistoryRemoveDelete(name, path));
            // The repeated delete changes no row, so Execute answers 0 and the wrapper returns
            // false.
            Assert.False(process.ScanHistoryRemoveDelete(name, path));
            Assert.Equal(0, process.ScanHistoryRemoveFilePathCount(name, path));
        }

        [Fact]
        public void QuarantineValidityFindsOnlyRowsOlderThan30Days()
        {
            process.InsertScanHistory("old.exe", "/tmp/old.exe", "hash1");
            process.InsertScanHistory("new.exe", "/tmp/new.exe", "hash2");
            // ScanDate is backdated directly, in the sortable text format, so that the 30-day
            // cutoff comparison finds the row.
            new DataConnection().ExecuteQuery("UPDATE ScanHistory SET ScanDate = @date WHERE FileName = 'old.exe'",
                new SQLiteParameter("@date", DateTime.Now.AddDays(-31).ToString("yyyy-MM-dd HH:mm:ss")));

            Assert.Equal("old.exe", Assert.Single(TestData.Rows(process.QuarantineValiditySelect()))[0]);
            // Marking the row Removed takes it out of the Quarantined filter, so the validity
            // select then finds nothing.
            Assert.True(process.QuarantineValidityUpdate("old.exe", "/tmp/old.exe"));
            Assert.Empty(TestData.Rows(process.QuarantineValiditySelect()));
        }

        [Fact]
        public void ScanResultIsStoredWithItsDetails()
        {
            process.InsertIntoScanResultDetails("Quick", "2026-12-01 10:00:00", "Clean", "00:01:30", "120", "1", "1", 4096);

            Assert.Equal(1, process.GetResultsRowCount());
            string[] result = Assert.Single(TestData.Rows(process.GetScanResult()));
            Assert.Equal(new[] { "Quick", "2026-12-01 10:00:00", "Clean" }, new[] { result[1], result[2], result[3] });
            string[] details = { "2026-12-01 10:00:00", "Quick", "00:01:30", "120", "1", "1", "4096" };
            // The rowid from GetScanResult keys the details through the join, and the string
            // overload returns the same row by its date. The number 4096 comes back as text
            // because Rows converts every value to text.
            Assert.Equal(details, Assert.Single(TestData.Rows(process.DisplayScanResult(Convert.ToInt32(result[0])))));
            Assert.Equal(details, Assert.Single(TestData.Rows(process.DisplayScanResult("2026-12-01 10:00:00"))));
            // A rowid that no result has matches nothing.
            Assert.Empty(TestData.Rows(process.DisplayScanResult(Convert.ToInt32(result[0]) + 1)));
        }

        [Fact]
        public void HashedFilesAreStoredOnceAndDeleted()
        {
            process.InsertHashedFiles("d41d8cd98f00b204e9800998ecf8427e");
            process.InsertHashedFiles("d41d8cd98f00b204e9800998ecf8427e");
            Assert.Equal(1, process.SelectCountHash("d41d8cd98f00b204e9800998ecf8427e"));
            process.DeleteHash();
            Assert.Equal(0, process.SelectCountHash("d41d8cd98f00b204e9800998ecf8427e"));
        }

        [Fact]
        public void SettingsRowsAreRead()
        {
            new DataConnection().ExecuteQuery("INSERT INTO Settings (Name, Value) VALUES (@name, @value)",
                new SQLiteParameter("@name", "ScanOnStart"), new SQLiteParameter("@value", "True"));
            Assert.Equal(new[] { new[] { "ScanOnStart", "True" } }, TestData.Rows(process.SelectSettings()));
        }
    }
}
