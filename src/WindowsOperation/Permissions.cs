/*
 * Switches named Windows privileges on or off in the current process's own token through advapi32.
 * SetPrivilege opens the token, looks up the privilege's LUID by name and applies a single-entry
 * privilege list. SetPrivileges applies one flag to five fixed privileges in turn.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using passwordsafeguard.Logs;
namespace passwordsafeguard.WindowsOperation
{
    public class Permissions
    {
        internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
        internal const int SE_PRIVILEGE_REMOVED = 0x00000004;
        internal const int TOKEN_QUERY = 0x00000008;
        internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;

        /// <summary>
        /// Pack = 1 keeps the 8-byte Luid directly after the 4-byte Count, with no padding,
        /// matching the native layout of one count followed by one LUID and its attributes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        }

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetCurrentProcess();
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr h);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

        public static bool SetPrivilege(string privilege,bool enabled)
        {
            try
            {
                bool retVal;
                TokPriv1Luid tp;
                IntPtr hproc = GetCurrentProcess();
                IntPtr htok = IntPtr.Zero;
                // retVal is reassigned after each call, so the value returned reflects only
                // AdjustTokenPrivileges.
                retVal = OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref htok);
                tp.Count = 1;
                tp.Luid = 0;
                if (enabled)
                    tp.Attr = SE_PRIVILEGE_ENABLED;
                else
                    tp.Attr = 0;
                retVal = LookupPrivilegeValue(null, privilege, ref tp.Luid);
                // Passing false for disall changes only the listed privilege, and the zero length
                // with null pointers asks for no previous state. The call can report success even
                // when the token does not hold the privilege.
                retVal = AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
                // The token handle is closed here, while the GetCurrentProcess pseudo-handle needs
                // no closing.
                CloseHandle(htok);
                return retVal;
            }
            catch
            {
                // Any exception, such as a failure to load the DLL, is reported as false.
                return false;
            }
        }

        public static void SetPrivileges(bool enable)
        {
            try
            {
                // Each result is ignored, and because SetPrivilege catches its own exceptions, a
                // failure on one privilege does not stop the rest.
                SetPrivilege("SeShutdownPrivilege", enable);
                SetPrivilege("SeBackupPrivilege", enable);
                SetPrivilege("SeRestorePrivilege", enable);
                SetPrivilege("SeDebugPrivilege", enable);
                SetPrivilege("SeTakeOwnershipPrivilege", enable);
            }
            catch (Exception ex)
            {
                ErrorLog.CreateLogFile("Permissions-SetPrivileges" + ex.Message);
            }
        }
    }

}
