using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            // the host's, lower-cased, which MONO_IOMAP may map to either of its case twins: it gets the folders
            // MainForm.ForceExist lists, and the files that ship in them go straight to the user data folder
            // that ForceExist fills from there (copying nothing over them). The test assembly may run from a
            // shadow copy: the shipped folders are beside the test project's output (the domain's base).
            string output = AppDomain.CurrentDomain.BaseDirectory;
            CWCore.SaveCWD();
            string userData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Company Works");
            if (Directory.Exists(userData))
                Directory.Delete(userData, true);
            foreach (string folder in new string[] { "Images", "Invoices", "Reports", "Templates" })
            {
                Directory.CreateDirectory(CWCore.GetCWD() + folder);
                string target = Path.Combine(userData, "Premises 2009", folder);
                Directory.CreateDirectory(target);
                if (Directory.Exists(Path.Combine(output, folder)))
                    foreach (string file in Directory.GetFiles(Path.Combine(output, folder)))
                        File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }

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
            // As Program.Main keeps it, for the dialogs that send their commands through Program.RequestAction.
            typeof(MainForm).Assembly.GetType("Premises2009.Program").GetField("theMainForm", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, main);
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

        /// <summary>
        /// Runs a job while a timer hands each modal dialog it shows, the latest first, to answer, from the
        /// dialog's own loop, so that a dialog the answer opens (a message box over a dialog) is answered in
        /// turn; returns the dialogs' titles in order.
        /// </summary>
        public static List<string> Answering(Action<Form> answer, Action job)
        {
            List<string> answered = new List<string>();
            Form last = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form dialog = null;
                foreach (Form form in Application.OpenForms)
                    if (form.Modal && form.Visible)
                        dialog = form;
                if (dialog == null || dialog == last)
                    return;
                last = dialog;
                answered.Add(dialog.Text);
                dialog.BeginInvoke(answer, dialog);
            };
            timer.Start();
            try { job(); }
            finally { timer.Dispose(); }
            return answered;
        }

        /// <summary>Types text into a named box of a view and leaves it, as a user does.</summary>
        public static void Type(Control view, string name, string text)
        {
            Control box = Find<Control>(view, name);
            if (box is NumericUpDown)
                ((NumericUpDown)box).Value = decimal.Parse(text);
            else
                box.Text = text;
            Leave(box);
        }

        /// <summary>Clicks a named button of a view, as a user does.</summary>
        public static void Click(Control view, string button)
        {
            Find<Button>(view, button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Clicks a menu item, a private field of the main window or of a context menu.</summary>
        public static void Menu(object owner, string item)
        {
            Field<ToolStripMenuItem>(owner, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>The main window's tab of this title, or null.</summary>
        public static T Tab<T>(MainForm main, string title) where T : Control
        {
            Application.DoEvents();
            return Field<GarleLia.CWTabPanelControl>(main, "cwTabPanelControl1").FindTab(title) as T;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            return found.Length == 0 ? null : found[0] as T;
        }

        /// <summary>Raises a control's Leave event, as moving the focus away does (where the views save a typed value).</summary>
        public static void Leave(Control control)
        {
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Runs a call that may open modal message boxes or dialogs, closing each with the button named
        /// by the given text ("Yes", "OK", ...), after fill (if given) has set the dialog's fields;
        /// returns the titles of the windows it answered.
        /// </summary>
        public static List<string> Answering(string button, Action call, Action<Form> fill = null)
        {
            List<string> answered = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    foreach (Control control in form.Controls)
                        if (control is Button && control.Text.Replace("&", "") == button)
                        {
                            answered.Add(form.Text);
                            if (fill != null) fill(form);
                            ((Button)control).PerformClick();
                            return;
                        }
            };
            timer.Start();
            try { call(); }
            finally { timer.Dispose(); }
            return answered;
        }
    }
}
