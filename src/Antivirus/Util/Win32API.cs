using System;

namespace passwordsafeguard.Antivirus.Util
{
    public static class Win32API
    {
        /// <summary>
        /// Returns the path of a shell folder, or an empty string where the system has none.
        /// </summary>
        public static string GetShFolderPath(Enums.CSIDL csidl)
        {
            return Environment.GetFolderPath((Environment.SpecialFolder)csidl);
        }
    }
}
