/*
 * Holds user-facing message text as public static strings that other code reads from one place.
 * Entries containing {0} or {1} are composite format strings that callers fill positionally, for
 * example with String.Format.
 */
using System;

namespace passwordsafeguard.Classes
{
    public static class TextMessages
    {
        public static String InternetConnectionFailed = "Please Check your internet connection and try again.";
        public static String ApplicationName = "LansaTia Password Safegaurd";
        public static String TrayIconExpiration = "License has expired";
        public static String TrayIconMessage = "is Protecting Your PC";
        public static String Trial = "TRIAL";
        public static String Full = "FULL";
        public static String LocationDoesntExist = "The provided file location does not exist.";
        /// <summary>
        /// {0} is the number of selected items and {1} the total, so String.Format with 3 and 10
        /// gives "3 of 10 items selected.".
        /// </summary>
        public static String BrowserObjItemsSelected = "{0} of {1} items selected.";
        public static string RestorePointQuery = "Are you sure you want to create Restore Point?";
        public static string RestorePointError = "Error while trying to create a Restore Point.";
        public static string RestorePointSuccess = "The Restore Point has been successfully created.";
        public static string RestorePointConfirmation = "Are you sure you want to rollback your system to this Restore Point (reboot required)?";
        public static string RestorePointErrorCreation = "Error while trying to rollback your system.";
        public static string RestorePointDelete = "Are you sure you want to delete this Restore Point?";
        public static string RestorePointErrorDelete = "Error while trying to delete this Restore Point.";
        public static string TempFilesConfirmation = "Please confirm you wish to delete Windows temporary files to save disk space.";
        /// <summary>
        /// This fixed message and the {0} variant below are alternatives, and the caller picks one
        /// by the amount cleared; the {0} variant expects the size already formatted as text.
        /// </summary>
        public static string TempFilesLessThan1MB = "Less than 1 MB of your temporary files was cleared.";
        public static string TempFilesMemoryErased = "{0} of your temporary files was cleared.";
        public static string RecentFilesConfirmation = "Please confirm you wish to delete Windows temporary files to save disk space.";
        public static string RecentFilesLessThan1MB = "Less than 1 MB of your recents files was cleared.";
        public static string RecentFilesMemoryErased = "{0} of your recent files was cleared.";
        public static string Empty = "";
        public static string Zero = "0";
        /// <summary>
        /// Takes two arguments in order, shortcuts then folders: String.Format with 2 and 5 gives
        /// "There are 2 dead shortcut(s) and 5 empty folder(s).".
        /// </summary>
        public static string DeadShortCut = "There are {0} dead shortcut(s) and {1} empty folder(s).";
    }
}
