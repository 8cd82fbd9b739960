/*
 * Runs the program's entry point against a rewritten Winlogon key and checks which form opens,
 * then feeds the display message to the main window's handler. A timer polls for the first open
 * form, records its title and hidden message text, and closes it so the entry point returns for
 * the assertion.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace ObriZa.Tests
{
    public class ProgramTests
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        static ProgramTests()
        {
            // Gives Mono's registry a fresh temporary folder, so the writes below touch no shared
            // store.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.GetTempPath() + Guid.NewGuid());
        }

        [Theory]
        [InlineData("", "POM: ")]
        [InlineData("alice", "Alert: POM is already configured for user alice. If you need an application automatically started, please contact them.")]
        [InlineData(null, "Alert: Unknown error, please contact Jaltarex Support")]
        public void MainOpensTheWindowOrAnAlert(string user, string expected)
        {
            var winlogon = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon";
            var machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            // Clearing the key first keeps the null case free of a value left by an earlier case.
            machine.DeleteSubKeyTree(winlogon, false);
            if (user != null)
            {
                machine.CreateSubKey(winlogon).SetValue("DefaultUserName", user);
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();

            string seen = null;
            var timer = new Timer { Interval = 100, Enabled = true };
            timer.Tick += (sender, e) =>
            {
                if (Application.OpenForms.Count > 0)
                {
                    timer.Stop();
                    var form = Application.OpenForms[0];
                    // The null-conditional leaves the text part empty for a form without a
                    // msgbox_text field, such as Form1.
                    seen = form.Text + ": " + form.GetType().GetField("msgbox_text", Hidden)?.GetValue(form);
                    form.Close();
                }
            };
            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
            timer.Dispose();
            Assert.Equal(expected, seen);
        }

        [Fact]
        public void DisplayMessageRestoresTheMinimizedWindow()
        {
            var form = new Form1 { WindowState = FormWindowState.Minimized };
            var message = Message.Create(IntPtr.Zero, NativeMethods.WM_DISPLAY, IntPtr.Zero, IntPtr.Zero);
            // Reflection is needed because WndProc is protected.
            typeof(Form1).GetMethod("WndProc", Hidden).Invoke(form, new object[] { message });
            Assert.Equal(FormWindowState.Normal, form.WindowState);
        }
    }
}
