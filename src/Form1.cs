using System.Windows.Forms;

namespace ObriZa
{
    /// <summary>
    /// POM's main window.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Titles the window.
        /// </summary>
        public Form1()
        {
            Text = "POM";
        }

        /// <summary>
        /// Shows the window on WM_DISPLAY.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == NativeMethods.WM_DISPLAY)
            {
                // A minimized window is restored before activation so that a second start brings
                // it into view.
                if (WindowState == FormWindowState.Minimized)
                {
                    WindowState = FormWindowState.Normal;
                }
                Activate();
            }
            // The message still gets the default handling afterwards.
            base.WndProc(ref m);
        }
    }
}
