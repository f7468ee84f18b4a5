using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using passwordsafeguard.Antivirus.Util;
using Xunit;

// The tests share one data file and one display, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace passwordsafeguard.Tests
{
    internal static class TestData
    {
        /// <summary>
        /// The licence service stand-in, answering version 2.5.
        /// </summary>
        public static readonly string StandIn = StartStandIn();

        private static string StartStandIn()
        {
            string url = ClosedUrl();
            LicenceServer.Program.Start(url, "2.5");
            return url;
        }

        /// <summary>
        /// An address on this machine where nothing listens.
        /// </summary>
        public static string ClosedUrl()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// Runs the call and fails when it has not returned within half a minute.
        /// </summary>
        public static T Within<T>(Func<T> call)
        {
            Task<T> task = Task.Run(call);
            Assert.True(task.Wait(TimeSpan.FromSeconds(30)), "The call did not return.");
            return task.Result;
        }

        /// <summary>
        /// Deletes the data file, so that the next statement creates it anew. The readers that
        /// earlier tests left open are collected first, so that none of them writes into the new file.
        /// </summary>
        public static void FreshDataFile()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            foreach (string file in Directory.GetFiles(new CommonUtil().GetCommonAppDataPath(), "passwordsafeguard.db*"))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Reads every row as text and closes the reader.
        /// </summary>
        public static List<string[]> Rows(SQLiteDataReader reader)
        {
            List<string[]> rows = new List<string[]>();
            using (reader)
            {
                while (reader.Read())
                {
                    string[] row = new string[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                    {
                        row[i] = reader[i].ToString();
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }
    }
}
