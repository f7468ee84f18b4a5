/*
 * Provides a text box that intercepts the Windows paste message. When a Pasted handler is
 * attached, it raises Pasted with the clipboard text instead of letting the box insert it.
 */
using passwordsafeguard.Logs;
using System;
using System.Windows.Forms;

namespace passwordsafeguard.Controls
{
    internal class ClipboardEventArgs : EventArgs
    {
        public string ClipBoardText { get; set; }

        public ClipboardEventArgs(string clipboardText)
        {
            this.ClipBoardText = clipboardText;
        }
    }

    internal class MyTextBox : TextBox
    {
        private const int WM_PASTE = 0x0302;

        public event EventHandler<ClipboardEventArgs> Pasted;

        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == WM_PASTE)
                {
                    // Copying the delegate to a local first means an unsubscribe between the null
                    // check and the call cannot leave a null delegate to invoke.
                    EventHandler<ClipboardEventArgs> pasted = Pasted;
                    if (pasted != null)
                    {
                        pasted(this, new ClipboardEventArgs(Clipboard.GetText()));
                        // Returning here skips base.WndProc, so the default paste never runs and
                        // the handler must insert any text itself.
                        return;
                    }
                }
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, and the message is then not passed on.
                ErrorLog.CreateLogFile("MyTextBox-WndProc" + ex.Message);
            }
        }
    }
}
