using System;
using System.Windows.Forms;
using passwordsafeguard.Antivirus;
using passwordsafeguard.ApplicationRequirement;
using passwordsafeguard.Classes;
using passwordsafeguard.Connection;

namespace passwordsafeguard
{
    static class Program
    {
        /// <summary>
        /// Seeds the trial once, then opens the Change Password window while days remain.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            new SQLiteProcess().InsertIntoTrial();
            // GetRemainingDaysNew falls back to the local trial record when the service does not answer.
            int days = new ApplicationActivation().GetRemainingDaysNew(string.Format(ExternalUrls.TrialDaysReamining, new InternetConnectionAndWebRequest().GetMacAddress(), string.Empty));
            if (days > 0)
            {
                Application.Run(new ChangePasswordWindow());
            }
            else
            {
                MessageBox.Show(TextMessages.TrayIconExpiration, TextMessages.ApplicationName);
            }
        }
    }
}
