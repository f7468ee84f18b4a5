using System;
using System.IO;
using passwordsafeguard.Antivirus.Util;

namespace Common
{
    public enum ELogLevel
    {
        ERROR
    }

    public static class CLogger
    {
        /// <summary>
        /// Appends one line, time, level and message, to the log beside the data file.
        /// </summary>
        public static void WriteLog(ELogLevel level, string message)
        {
            string logFile = Path.Combine(new CommonUtil().GetCommonAppDataPath(), "ErrorLog.txt");
            File.AppendAllText(logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
        }
    }
}
