using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// Help→Update against the update-server stand-in (stubs/updateserver), reached as an HTTP proxy. WebClient
    /// reads http_proxy only at the start of the process, so the test sets the default proxy itself.
    /// </summary>
    public class UpdateTests
    {
        /// <summary>
        /// The dialog compares the stand-in's latest version with the program's: the same says up to date, another
        /// offers the update, and no answer (no version file: the stand-in says 404) says the site can't be reached.
        /// </summary>
        [Fact]
        public void UpdateSaysUpToDateOffersANewerVersionOrCannotReachTheSite()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Premises2009.Tests", "update");
            Directory.CreateDirectory(folder);
            string version = Path.Combine(folder, "version.txt"), download = Path.Combine(folder, "p2009.upd");
            File.WriteAllText(download, "update");
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "updateserver", "updateserver.py");
            ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + script + "\" --port 0 --version-file \"" + version + "\" --download-file \"" + download + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            MainForm main = RunningProgram.Start();
            using (Process server = Process.Start(start))
            {
                try
                {
                    string listening = server.StandardOutput.ReadLine();
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + listening.Substring(listening.LastIndexOf(':') + 1));
                    foreach (var check in new[] {
                        (Latest: "2009.2", Shown: "Your current version is 2009.2\nThe latest version is 2009.2\nYOUR COPY IS UP TO DATE|Close"),
                        (Latest: "2009.3", Shown: "Your current version is 2009.2\nThe latest version is 2009.3\nTHERE IS AN UPDATE AVAILABLE|Update"),
                        (Latest: null, Shown: "Unable to access Contoso website.\nPlease try again later.|Close") })
                    {
                        if (check.Latest == null)
                            File.Delete(version);
                        else
                            File.WriteAllText(version, check.Latest + "\n");
                        string shown = null;
                        RunningProgram.Answering(dialog =>
                        {
                            // the dialog asks the site once its timer ticks, then enables its button
                            Button button = (Button)dialog.Controls["btnUpdate"];
                            while (!button.Enabled)
                                Application.DoEvents();
                            shown = dialog.Controls["lblUpdate"].Text + "|" + button.Text;
                            dialog.Close();
                        }, () => RunningProgram.Field<ToolStripMenuItem>(main, "mnuUpdateApplication").PerformClick());
                        Assert.Equal(check.Shown, shown);
                    }
                    Assert.False(main.IsDisposed);
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                    server.Kill();
                    RunningProgram.Stop(main);
                }
            }
        }
    }
}
