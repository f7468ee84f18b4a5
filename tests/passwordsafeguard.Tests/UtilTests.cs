/*
 * Checks CommonUtil's file-kind rules, folder lists and path helpers, the system checks, the error
 * log, MyTextBox's paste handling and Permissions, each against what the running machine provides.
 * Several of the expectations depend on this machine's state, such as WMI being unavailable and
 * the system not being Windows XP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using passwordsafeguard.Antivirus.Util;
using passwordsafeguard.Controls;
using passwordsafeguard.Logs;
using passwordsafeguard.WindowsOperation;
using Xunit;

namespace passwordsafeguard.Tests
{
    public class UtilTests
    {
        private readonly CommonUtil util = new CommonUtil();

        [Fact]
        public void FileKindsFollowTheExtension()
        {
            // The accepted names show a case-insensitive match that also allows a trailing $ and
            // shortened extensions such as .ht, .ms or .j. setup.exe.txt is judged by its last
            // extension.
            foreach (string name in new[] { "setup.exe", "SETUP.EXE", "setup.exe$", "page.htm", "page.ht", "installer.ms", "script.j" })
            {
                Assert.True(util.isExecutable(name), name);
            }
            foreach (string name in new[] { "notes.txt", "archive.zip", "setup.exe.txt" })
            {
                Assert.False(util.isExecutable(name), name);
            }
            foreach (string name in new[] { "archive.zip", "ARCHIVE.ZIP", "archive.zi", "archive.rar", "archive.rar$" })
            {
                Assert.True(util.isCompressed(name), name);
            }
            Assert.False(util.isCompressed("notes.txt"));
        }

        [Fact]
        public void FolderListsAreAppended()
        {
            List<string> folders = new List<string> { "first" };
            util.IgnoreFileList(ref folders);
            // The count of 18 is the starting entry plus the 17 names that IgnoreFileList appends,
            // with the existing entry kept first.
            Assert.Equal(18, folders.Count);
            Assert.Equal("first", folders[0]);
            Assert.Contains("outlook", folders);

            // WMI is not implemented here: the folders are added all the same, then the exception goes on.
            folders = null;
            Assert.Throws<NotImplementedException>(() => util.GetSystemFolders(ref folders));
            // The entries are compared in lower case, and the volume-information folder is
            // expected to be appended last.
            Assert.Contains(util.GetCommonAppDataPath().ToLower(), folders);
            Assert.Contains(util.GetUserAppDataPath().ToLower(), folders);
            Assert.Contains(CommonUtil.AssemblyPath().ToLower(), folders);
            Assert.EndsWith("system volume information", folders[folders.Count - 1]);
        }

        [Fact]
        public void ProgramFoldersDropTheLastSegment()
        {
            Assert.Equal(Path.GetDirectoryName(typeof(CommonUtil).Assembly.Location), CommonUtil.AssemblyPath());
            // Reading Application.CommonAppDataPath creates its folder, which is why the parent
            // folder is expected to exist.
            Assert.Equal(Path.GetDirectoryName(Application.CommonAppDataPath), util.GetCommonAppDataPath());
            Assert.Equal(Path.GetDirectoryName(Application.UserAppDataPath), util.GetUserAppDataPath());
            Assert.True(Directory.Exists(util.GetCommonAppDataPath()));
            Assert.True(Directory.Exists(util.GetUserAppDataPath()));
        }

        [Fact]
        public void ThisSystemIsSupportedAndNotWindowsXP()
        {
            Assert.True(CommonUtil.isSupported());
            Assert.False(CommonUtil.isWindowsXP());
        }

        [Fact]
        public void ErrorLogKeepsTheMessage()
        {
            string message = "UtilTests-" + Guid.NewGuid();
            ErrorLog.CreateLogFile(message);
            // A GUID keeps this message apart from the entries that earlier runs appended to the
            // shared log.
            Assert.Contains(message, File.ReadAllText(Path.Combine(util.GetCommonAppDataPath(), "ErrorLog.txt")));
        }

        [Fact]
        public void PasteRaisesPastedAndLeavesTheText()
        {
            Clipboard.SetText("pasted text");
            using (MyTextBox box = new MyTextBox { Text = "before" })
            {
                string pasted = null;
                box.Pasted += (sender, e) => pasted = e.ClipBoardText;
                object[] message = { Message.Create(box.Handle, 0x0302, IntPtr.Zero, IntPtr.Zero) };
                // WndProc is non-public, so the message is delivered directly by reflection.
                typeof(MyTextBox).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, message);
                Assert.Equal("pasted text", pasted);
                // The handler receives the clipboard text, but the box's own text is expected to
                // stay as it was.
                Assert.Equal("before", box.Text);
            }
        }

        [Fact]
        public void PrivilegesAreRefusedWithoutAdvapi32()
        {
            // SetPrivilege is expected to answer false here, and SetPrivileges is only expected
            // not to throw.
            Assert.False(Permissions.SetPrivilege("SeShutdownPrivilege", true));
            Permissions.SetPrivileges(true);
        }
    }
}
