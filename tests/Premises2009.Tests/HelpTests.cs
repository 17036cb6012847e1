/*
 * Puts an xdg-open script first on PATH that appends each argument it receives as a line to
 * opened.txt, then starts the program and clicks the View manual and Purchase menu entries. It
 * polls up to 50 × 100 ms until two lines are written, then checks the manual's path and a web
 * address. PATH is restored and the program stopped in finally, even when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Premises2009.Tests
{
    public class HelpTests
    {
        /// <summary>
        /// View manual and Purchase hand their file and page to the system's opener (xdg-open here, replaced
        /// on the PATH by a script that notes what it is given).
        /// </summary>
        [Fact]
        public void ViewManualAndPurchaseGoToTheSystemsOpener()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Premises2009.Tests", "opener");
            Directory.CreateDirectory(folder);
            string opened = Path.Combine(folder, "opened.txt"), opener = Path.Combine(folder, "xdg-open");
            // Removes lines left by an earlier run, so only this run's two calls are read.
            File.Delete(opened);
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> '" + opened + "'\n");
            Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            MainForm main = RunningProgram.Start();
            try
            {
                RunningProgram.Field<ToolStripMenuItem>(main, "mnuViewManual").PerformClick();
                RunningProgram.Field<ToolStripMenuItem>(main, "mnuPurchase").PerformClick();
                for (int wait = 0; wait < 50 && (!File.Exists(opened) || File.ReadAllLines(opened).Length < 2); wait++)
                    Thread.Sleep(100);
                string[] lines = File.ReadAllLines(opened);
                // The expected path is compared with backslashes turned into forward slashes.
                Assert.Equal(MainForm.ApplicationFilePath.Replace('\\', '/') + "/Premises 2009 User Manual.pdf", lines[0]);
                Assert.StartsWith("http://", lines[1]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                RunningProgram.Stop(main);
            }
        }
    }
}
