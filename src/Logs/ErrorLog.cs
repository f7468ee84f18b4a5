/*
 * Forwards error messages to the shared CLogger at ERROR level.
 */
using Common;

namespace passwordsafeguard.Logs
{
    public static class ErrorLog
    {
        public static void CreateLogFile(string errorMessage)
        {
            CLogger.WriteLog(ELogLevel.ERROR, errorMessage);
        }
    }
}
