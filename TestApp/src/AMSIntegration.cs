/*
 * Brings a running monitor application to the front, or starts it when none is running.
 * LaunchAMSMonitor looks up processes by name. If none match, it starts a ClickOnce deployment
 * through rundll32; otherwise it restores the match's main window if minimized and brings it to
 * the foreground.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace TestApp
{
    public class AMSIntegration
    {
        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        [DllImport("User32.dll")]
        private static extern bool ShowWindow(IntPtr handle, int nCmdShow);

        [DllImport("User32.dll")]
        private static extern bool IsIconic(IntPtr handle);

        private const int SW_RESTORE = 9;

        public static void LaunchAMSMonitor()
        {
            System.Diagnostics.Process amsMonitorProc = null;
            var processList = System.Diagnostics.Process.GetProcessesByName("AMS_Monitor.WPF");
            // When several instances run, only the first returned is used.
            if (processList.Length > 0)
            {
                amsMonitorProc = processList[0];
            }

            if (amsMonitorProc == null)
            {
                string ams_url = @"\\fileserver.example\project\SHARED_PROJECT\UserFolder\AMS Monitor\builds\AMS_Monitor.WPF.application";
                // dfshim's ShOpenVerbApplication entry point opens the ClickOnce .application
                // manifest, which installs or starts the application.
                System.Diagnostics.Process.Start("rundll32.exe", "dfshim.dll,ShOpenVerbApplication " + ams_url);
            }
            else
            {
                var windowHandle = amsMonitorProc.MainWindowHandle;

                // A minimized window is restored first so bringing it forward also makes it
                // visible.
                if (IsIconic(windowHandle))
                {
                    ShowWindow(windowHandle, SW_RESTORE);
                }

                SetForegroundWindow(windowHandle);
            }
        }

    }
}
