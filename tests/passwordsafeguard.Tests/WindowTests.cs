/*
 * Drives the program's entry point and the change-password window, then checks which forms
 * appeared and what master password was stored. Private fields and the non-public Main are reached
 * through reflection. CloseFormsDuring wraps every action that may open a modal form, so the test
 * can run on instead of waiting for a user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using passwordsafeguard.Antivirus;
using passwordsafeguard.Connection;
using Xunit;

namespace passwordsafeguard.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh data file.
        /// </summary>
        public WindowTests()
        {
            TestData.FreshDataFile();
        }

        /// <summary>
        /// Runs the action while a timer closes every form that it opens but keep, and answers the
        /// types of the forms closed.
        /// </summary>
        private static List<Type> CloseFormsDuring(Action action, Form keep = null)
        {
            List<Type> closed = new List<Type>();
            // A Windows Forms timer ticks on the UI thread only while messages are pumped, such as
            // inside a modal dialog, and then closes what it finds every 200 ms.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Copies the open forms first, because closing a form changes
                    // Application.OpenForms during the loop.
                    foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                    {
                        if (form != keep)
                        {
                            closed.Add(form.GetType());
                            form.Close();
                        }
                    }
                };
                timer.Start();
                action();
            }
            return closed;
        }

        [Fact]
        public void StartOpensTheWindowUntilTheTrialHasExpired()
        {
            string trialUrl = ExternalUrls.TrialDaysReamining;
            // Swaps the trial-days address for the test; the finally block puts it back so later
            // tests see the original.
            ExternalUrls.TrialDaysReamining = TestData.ClosedUrl() + "?mac={0}&key={1}";
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                // With fresh data, Main opens only the ChangePasswordWindow, and the trial then
                // reports 7 days.
                Assert.Equal(new[] { typeof(ChangePasswordWindow) }, CloseFormsDuring(() => main.Invoke(null, null)));
                Assert.Equal(7, new ApplicationActivation().ReturnTrialVersionReaminingDays());

                new SQLiteProcess().UpdateDatabase(0, "00AA11BB22CC", true);
                // After the database update, Main opens exactly one form, and it is of another
                // type.
                List<Type> closed = CloseFormsDuring(() => main.Invoke(null, null));
                Assert.Single(closed);
                Assert.NotEqual(typeof(ChangePasswordWindow), closed[0]);
            }
            finally
            {
                ExternalUrls.TrialDaysReamining = trialUrl;
            }
        }

        private static T Field<T>(ChangePasswordWindow window, string name)
        {
            // GetField answers null for a misspelled name, which makes this throw a
            // NullReferenceException.
            return (T)typeof(ChangePasswordWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
        }

        private static ChangePasswordWindow Open(string oldPassword, string newPassword, string confirmPassword)
        {
            ChangePasswordWindow window = new ChangePasswordWindow();
            window.Show();
            Field<TextBox>(window, "oldpassBox").Text = oldPassword;
            Field<TextBox>(window, "passBox").Text = newPassword;
            Field<TextBox>(window, "confirmPassBox").Text = confirmPassword;
            return window;
        }

        [Fact]
        public void ChangeStoresTheNewPasswordAndClosesTheWindow()
        {
            new Helper(0).SaveMasterPassword("old-secret", true);
            ChangePasswordWindow window = Open("old-secret", "new-secret", "new-secret");
            Assert.Equal(Environment.UserName, Field<Label>(window, "PCuser").Text);

            // Exactly one other form, besides the kept window, is closed during the click, and the
            // window ends disposed.
            Assert.Single(CloseFormsDuring(() => Field<Button>(window, "changeBtn").PerformClick(), window));
            Assert.True(window.IsDisposed);
            Assert.Equal("new-secret", new Helper(0).getMasterPassword());
        }

        [Fact]
        public void RefusalsKeepThePasswordAndTheWindow()
        {
            new Helper(0).SaveMasterPassword("old-secret", true);
            // The cases are an empty new password, a wrong old password, a new password equal to
            // the old one, and a mismatched confirmation.
            string[][] refusals =
            {
                new[] { "old-secret", "", "new-secret" },
                new[] { "wrong", "new-secret", "new-secret" },
                new[] { "old-secret", "old-secret", "old-secret" },
                new[] { "old-secret", "new-secret", "other-secret" },
            };
            foreach (string[] boxes in refusals)
            {
                // The click leaves the window open, so using disposes it before the next case.
                using (ChangePasswordWindow window = Open(boxes[0], boxes[1], boxes[2]))
                {
                    Assert.Single(CloseFormsDuring(() => Field<Button>(window, "changeBtn").PerformClick(), window));
                    Assert.False(window.IsDisposed);
                    Assert.Equal("old-secret", new Helper(0).getMasterPassword());
                }
            }
        }

        [Fact]
        public void CancelClosesTheWindow()
        {
            ChangePasswordWindow window = Open("", "", "");
            // Called without CloseFormsDuring, so the test relies on Cancel opening no modal form.
            Field<Button>(window, "CancelBtn").PerformClick();
            Assert.True(window.IsDisposed);
        }
    }
}
