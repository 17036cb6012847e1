using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CWSystem2;

namespace Premises2009.Tests
{
    /// <summary>
    /// The program started behind the licence, as tests and tries begin: a new database chosen as the
    /// registry value Database, then MainForm shown, logging on as the first user the log-on form lists.
    /// </summary>
    public static class RunningProgram
    {
        public static MainForm Start()
        {
            // Under the test host the program folder (MainForm.ApplicationFilePath, from CWCore.SaveCWD) is
            // the host's: it gets the folders that ship beside the program and MainForm.ForceExist copies.
            string output = AppDomain.CurrentDomain.BaseDirectory; // the build output, not xunit's shadow copy
            CWCore.SaveCWD();
            foreach (string folder in new string[] { "Images", "Invoices", "Reports", "Templates" })
            {
                string target = CWCore.GetCWD() + folder;
                Directory.CreateDirectory(target);
                if (Directory.Exists(Path.Combine(output, folder)))
                    foreach (string file in Directory.GetFiles(Path.Combine(output, folder)))
                        File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            string userData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Company Works");
            if (Directory.Exists(userData))
                Directory.Delete(userData, true);

            string database = TestDatabase.CreateNew();
            CWDatabase.CloseConnection();
            CWRegistry.DefaultRegistryKey = "Company Works\\Premises";
            CWRegistry.SetRegValue("Database", database);

            Timer logOn = new Timer();
            logOn.Interval = 100;
            logOn.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    Button user = form is LogOnForm ? Find<Button>(form, "cwxpLoginButton0") : null;
                    if (user != null)
                    {
                        logOn.Stop();
                        user.PerformClick();
                        return;
                    }
                }
            };
            logOn.Start();
            MainForm main = new MainForm();
            main.Show();
            logOn.Dispose();
            Application.DoEvents();
            return main;
        }

        public static void Stop(MainForm main)
        {
            typeof(MainForm).GetField("ForcedClosure", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, true);
            main.Close();
            main.Dispose();
            CWDatabase.CloseConnection();
        }

        /// <summary>A private field of the main window: its side bars, menus and tab panel.</summary>
        public static T Field<T>(object owner, string name) where T : class
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner) as T;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            return found.Length == 0 ? null : found[0] as T;
        }

        /// <summary>
        /// Clicks the button with this text on the next modal dialog or MessageBox when it opens (under Xvfb a
        /// modal window blocks the test until something closes it). Call before the action that opens it.
        /// </summary>
        public static void Answer(string button)
        {
            Timer answer = new Timer();
            answer.Interval = 100;
            answer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    Button found = form.Modal ? FindButton(form, button) : null;
                    if (found != null)
                    {
                        answer.Dispose();
                        found.PerformClick();
                        return;
                    }
                }
            };
            answer.Start();
        }

        private static Button FindButton(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                Button found = control is Button && control.Text == text ? (Button)control : FindButton(control, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Raises a control's Leave event, as moving the focus away does (where the views save a typed value).</summary>
        public static void Leave(Control control)
        {
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }
    }
}
