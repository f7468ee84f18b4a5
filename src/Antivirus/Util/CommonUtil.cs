/*
 * Checks file types by extension and builds lists of lowercase folder fragments and paths.
 * isExecutable and isCompressed lowercase a file name and test it against regular expressions
 * anchored at the end. IgnoreFileList appends fixed fragments. GetSystemFolders appends local
 * account names found through WMI, plus the application data, assembly, NetHood and System Volume
 * Information paths. The static OS checks compare OSInfo.Name with fixed names.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Management;
using System.Security.Principal;
using System.IO;
using System.Windows.Forms;

namespace passwordsafeguard.Antivirus.Util
{
    public class CommonUtil
    {
        public string LogFilePath = string.Empty;
        public string ProductName = string.Empty;

        /// <summary>
        /// Each alternative is anchored with $, and the ? makes the letter before it optional. As a
        /// result, .js and .j both match at the end of a name, as do .exe and .exe$.
        /// </summary>
        private const String EXECUTABLES = "\\.js?$|\\.msi?$|\\.htm?$|\\.xbs?$|\\.php?$|\\.bat?$|\\.dat?$|\\.eml?$|\\.exe\\$?$";
        private const String COMPRESSED = "\\.zip?$|\\.rar\\$?$";

        public Boolean isExecutable(String fName)
        {
            // Lowercasing first lets SETUP.EXE match, and a null name throws at ToLower.
            return Regex.IsMatch(fName.ToLower(), CommonUtil.EXECUTABLES);
        }

        public Boolean isCompressed(String fName)
        {
            return Regex.IsMatch(fName.ToLower(), CommonUtil.COMPRESSED);
        }

        public static string AssemblyPath()
        {
            string AssemblyPath = Assembly.GetExecutingAssembly().Location;
            // Keeps only the folder of the running assembly, with no trailing separator.
            AssemblyPath = AssemblyPath.Substring(0, AssemblyPath.LastIndexOf(Path.DirectorySeparatorChar));
            return AssemblyPath;
        }

        public string GetCommonAppDataPath()
        {
            string path = Application.CommonAppDataPath;
            // Drops the last segment of CommonAppDataPath, so X\A\B\1.0 becomes X\A\B, then
            // creates that folder if it is missing.
            path = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public string GetUserAppDataPath()
        {
            string path = Application.UserAppDataPath;
            // Applies the same trimming and creation as GetCommonAppDataPath to the per-user path.
            path = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }


        /// <summary>
        /// Appends to the list passed in, which must not be null. Duplicates are not checked, so
        /// calling this twice adds every entry twice.
        /// </summary>
        public void IgnoreFileList(ref List<string> Folders)
        {
            Folders.Add("outlook");
            Folders.Add("microsoft office");
            Folders.Add("\\application data\\microsoft");
            Folders.Add("microsoft.net");
            Folders.Add("net\\framework");
            Folders.Add("%windir%\\tracing");
            Folders.Add("mcafee");
            Folders.Add("symantec");
            Folders.Add("navw32");
            Folders.Add("navw64");
            Folders.Add("msocache");
            Folders.Add(";");
            Folders.Add("?");
            Folders.Add("*");
            Folders.Add("a:\\");
            Folders.Add("b:\\");
            Folders.Add("\\tracing");
        }

        public void GetSystemFolders(ref List<string> Folders)
        {
            try
            {
                // Because the list is passed by ref, a null list can be replaced with a new one
                // that the caller then sees.
                if (Folders == null)
                {
                    Folders = new List<string>();
                }

                string machineName = System.Environment.MachineName;
                // Limits the WMI query to accounts whose domain is this machine's name, which
                // means local accounts. Each account name is added lowercased.
                SelectQuery q = new SelectQuery("Win32_UserAccount", String.Format("domain='{0}'", machineName));
                ManagementScope ms = new ManagementScope(@"\\.\root\cimv2");
                ms.Connect();
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, q))
                using (ManagementObjectCollection results = searcher.Get())
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = results.GetEnumerator())
                {
                    if (enumerator != null)
                    {
                        while (enumerator.MoveNext())
                        {
                            ManagementObject mo = (ManagementObject)enumerator.Current;
                            Folders.Add(mo["Name"].ToString().ToLower());
                        }
                    }
                }

            }
            finally
            {
                // The finally block adds these paths whether or not the WMI lookup succeeded. With
                // no catch, a WMI exception still reaches the caller after the paths are added.
                Folders.Add(GetUserAppDataPath().ToLower());
                Folders.Add(GetCommonAppDataPath().ToLower());
                Folders.Add(AssemblyPath().ToLower());
                Folders.Add(Win32API.GetShFolderPath(Enums.CSIDL.CSIDL_NETHOOD).ToLower());
                // For example, a systemdrive of C: gives c:\system volume information.
                Folders.Add(String.Format(@"{0}\{1}", System.Environment.GetEnvironmentVariable("systemdrive"),"system volume information").ToLower());
            }
        }

        public static bool isSupported()
        {
            string Name = OSInfo.Name;
            // The comparisons are exact and case-sensitive. A name of unknown also counts as
            // supported, and any other name returns false.
            if (Name.Equals("Windows 7") || Name.Equals("Windows 8") || Name.Equals("Windows XP") || Name.Equals("unknown"))
                return true;
            else
                return false;
        }

        public static bool isWindowsXP()
        {
            string Name = OSInfo.Name;
            if (Name.Equals("Windows XP"))
                return true;
            else
                return false;
        }

    }
}
