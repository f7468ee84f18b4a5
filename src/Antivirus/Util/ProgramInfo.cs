/*
 * Reads the entry assembly's GUID and title attributes, and falls back to an empty string or to
 * the executable's file name when an attribute is absent.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace passwordsafeguard.Antivirus.Util
{
    public static class ProgramInfo
    {
        public static string AssemblyGuid
        {
            get
            {
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(GuidAttribute), false);
                // Returns string.Empty when the entry assembly carries no GuidAttribute.
                if (attributes.Length == 0)
                {
                    return String.Empty;
                }
                return ((GuidAttribute)attributes[0]).Value;
            }
        }

        public static string AssemblyTitle
        {
            get
            {
                AssemblyTitleAttribute titleAttribute = null;
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().CodeBase);
            }
        }
    }

}
