/*
 * Tests ApplicationActivation against the local HTTP service that TestData starts, which answers 0
 * days and version 2.5, and against ClosedUrl addresses where nothing listens. Before each test,
 * the constructor points ExternalUrls.Domain at the listening service. Tests that then switch it
 * to a closed address expect the calls to return defaults rather than hang, and Within enforces
 * this.
 */
using passwordsafeguard.Antivirus;
using passwordsafeguard.Connection;
using passwordsafeguard.Properties;
using Xunit;

namespace passwordsafeguard.Tests
{
    public class LicenceServiceTests
    {
        private readonly ApplicationActivation activation = new ApplicationActivation();

        public LicenceServiceTests()
        {
            // The service's calls go ahead only while the domain answers.
            ExternalUrls.Domain = TestData.StandIn;
        }

        [Fact]
        public void RemainingDaysComeFromTheService()
        {
            // The service answers this path with a days_left of 0, so a result of 0 shows that the
            // count came from the reply.
            Assert.Equal(0, activation.GetRemainingDays(TestData.StandIn + "pass_safe_service/30day.php?mac=00AA11BB22CC&key="));
        }

        [Fact]
        public void RemainingDaysFallBackToTheRecordThatActVersionPointNames()
        {
            TestData.FreshDataFile();
            SQLiteProcess process = new SQLiteProcess();
            process.InsertIntoTrial();
            process.UpdateDatabase(3, "00AA11BB22CC", true);
            process.InserIntoFull();
            process.UpdateDatabase(100, "00AA11BB22CC", false);
            try
            {
                // With the service unreachable, the count falls back to the local records:
                // ActVersionPoint 1 reads the Trial record (3) and 2 reads the Full record (100).
                Assert.Equal(3, activation.GetRemainingDaysNew(TestData.ClosedUrl()));
                Settings.Default.ActVersionPoint = 2;
                Assert.Equal(100, activation.GetRemainingDaysNew(TestData.ClosedUrl()));
            }
            finally
            {
                // Set back to 1, which the first assertion relies on, so that later tests read the
                // Trial record.
                Settings.Default.ActVersionPoint = 1;
            }
        }

        [Fact]
        public void VersionComesFromTheServiceOrDefaults()
        {
            Assert.Equal("2.5", activation.Getversion(TestData.StandIn + "pass_safe_service/update.php"));
            // The root path answers with an empty body that holds no version, so the default 1.0
            // is expected.
            Assert.Equal("1.0", activation.Getversion(TestData.StandIn));
            ExternalUrls.Domain = TestData.ClosedUrl();
            // With the domain unreachable, 1.0 is expected even though the update path itself
            // would answer.
            Assert.Equal("1.0", TestData.Within(() => activation.Getversion(TestData.StandIn + "pass_safe_service/update.php")));
        }

        [Fact]
        public void RepliesAndRequests()
        {
            Assert.Equal(new object[] { "1", "Activated" }, activation.ReturnResponseText("<reply><response_code>1</response_code><response_text>Activated</response_text></reply>").ToArray());
            Assert.True(ApplicationActivation.RemoteFileExists(TestData.StandIn));
            // A refused connection and a 404 answer both count as not existing.
            Assert.False(ApplicationActivation.RemoteFileExists(TestData.ClosedUrl()));
            Assert.False(ApplicationActivation.RemoteFileExists(TestData.StandIn + "missing.php"));
            Assert.Equal("<version>2.5</version>", activation.GetWebRequest(TestData.StandIn + "pass_safe_service/update.php"));
            Assert.Equal("", ApplicationActivation.GetResponse(TestData.ClosedUrl()));
            ExternalUrls.Domain = TestData.ClosedUrl();
            Assert.Equal("", TestData.Within(() => activation.GetWebRequest(TestData.StandIn + "pass_safe_service/update.php")));
        }
    }
}
