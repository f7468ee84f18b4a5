/*
 * Maps the running system's version to a Windows release name by its major and minor numbers, and
 * answers "unknown" for non-NT platforms and for versions it does not list.
 */
using System;

namespace passwordsafeguard.Antivirus.Util
{
    public static class OSInfo
    {
        /// <summary>
        /// The Windows release by its version number, or "unknown" for any other system.
        /// </summary>
        public static string Name
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                if (os.Platform == PlatformID.Win32NT)
                {
                    Version version = os.Version;
                    // Versions 5.1 and 5.2 both give Windows XP, while 6.0 and 10.0 match no
                    // branch and fall through to unknown.
                    if (version.Major == 5 && (version.Minor == 1 || version.Minor == 2))
                        return "Windows XP";
                    if (version.Major == 6 && version.Minor == 1)
                        return "Windows 7";
                    if (version.Major == 6 && (version.Minor == 2 || version.Minor == 3))
                        return "Windows 8";
                }
                return "unknown";
            }
        }
    }
}
