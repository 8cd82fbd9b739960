using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security;
using System.Threading;

namespace ObriZa
{
    static class Program
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The fixed name is what lets separate processes find the same mutex; changing it
            // breaks the single-instance check.
            Mutex mutex = new Mutex(true,"{49e9090e-51f7-4781-8eb8-222b1bc13290}");

            try
            {
                // Get the local machine key which we need for specifying the registry hive, otherwise it can cause a
                // DoesNotExist exception
                RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

                // Get the key that we need, the path is the same so don't need to check OS, the root hive is different
                RegistryKey key = localKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon", true);

                // Get the value of the specified key
                var user = (string)key.GetValue("DefaultUserName");

                // If the value is empty or it's the same as the current user then we can continue
                if (user == null || string.IsNullOrEmpty(user) || Environment.UserName == user)
                {
                    // A zero timeout makes a second instance fail at once instead of blocking
                    // until the first one exits.
                    if (mutex.WaitOne(TimeSpan.Zero, true))
                    {
                        Application.EnableVisualStyles();
                        // This must run before any window is created, or WinForms throws.
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new Form1());

                        // Reached only after the main form closes, so the mutex is held for the
                        // whole session.
                        mutex.ReleaseMutex();

                    }
                    else
                    {
                        // Another instance holds the mutex, so this one only broadcasts WM_DISPLAY
                        // for the running instance to handle, then exits.
                        NativeMethods.PostMessage(
                            (IntPtr)NativeMethods.HWND_BROADCAST,
                            NativeMethods.WM_DISPLAY,
                            IntPtr.Zero,
                            IntPtr.Zero);
                    }
                }
                else
                {
                    // Show an error if another user is already configured
                    MessageBox.Show("POM is already configured for user " + user + ". If you need an application automatically started, please contact them.", "Alert");
                }

            }
            catch (SecurityException)
            {
                MessageBox.Show("POM must be run by a system administrator", "Alert");
            }
            catch (Exception)
            {
                MessageBox.Show("Unknown error, please contact Jaltarex Support", "Alert");
            }
        }
    }
}
