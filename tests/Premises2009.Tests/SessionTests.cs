/*
 * Drives the File, Lists and Help session jobs through the running program's menus, with a new
 * database behind each test. Each test starts the program with RunningProgram.Start, which logs on
 * as the Administrator without a password. It clicks a menu item and answers the modal dialogs
 * that follow through a callback run from the dialog's own loop. Results are then checked in the
 * database, in MainForm.DataSystem or on the window. RunningProgram.Stop in finally closes the
 * window and the shared connection, so the next test starts clean.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CWSystem2;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// The session jobs from the File, Lists and Help menus, behind the licence on a new database: password,
    /// log out and on, global variables, another database, about, exit.
    /// </summary>
    public class SessionTests
    {
        [Fact]
        public void PasswordIsChangedOnlyWithTheCurrentOneAndAMatchingConfirmationThenAskedAtLogOn()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                // The user object is kept from before the changes, so the checks below read the
                // in-memory user that the dialog updates. The column check proves the new hash was
                // also written to the database.
                UserData admin = MainForm.DataSystem.User;
                // A user without a password is not asked for the current one.
                ChangePassword(main, null, "secret", "secret");
                Assert.True(admin.PasswordMatches("secret"));
                Assert.Equal(admin.PassHash, CWDatabase.GetSingleString("SELECT PassHash FROM [User] WHERE UserID = " + admin.ID));

                // A wrong current password, then a confirmation that does not match, must each
                // show a window titled Change Password. The next assertion proves that neither one
                // changed the password.
                Assert.Contains("Change Password", ChangePassword(main, "wrong", "other", "other"));
                Assert.Contains("Change Password", ChangePassword(main, "secret", "other", "typo"));
                Assert.True(admin.PasswordMatches("secret"));
                ChangePassword(main, "secret", "other", "other");
                Assert.True(admin.PasswordMatches("other"));

                // Logging out shows the log-on form, which is answered with the new password. The
                // same user ID afterwards and an IncorrectCount of "0" show that the log-on
                // succeeded on the first try.
                RunningProgram.Answering(dialog => MasterDataTests.LogOn(dialog, "Administrator", "other"), () => RunningProgram.Menu(main, "mnuLogOut"));
                Assert.True(main.Visible);
                Assert.Equal(admin.ID, MainForm.DataSystem.User.ID);
                Assert.Equal("0", CWDatabase.GetSingleString("SELECT IncorrectCount FROM [User] WHERE UserID = " + admin.ID));

                // Three wrong passwords at the start: after the exit question the program ends, with no exception.
                MainForm again = new MainForm();
                // The log-on form is handed over once, because Answering skips the dialog it
                // handed last. Three wrong passwords are entered inside that one call, and the
                // exit question that follows is a new dialog, answered Yes.
                System.Collections.Generic.List<string> asked = RunningProgram.Answering(dialog =>
                {
                    if (!(dialog is LogOnForm))
                    {
                        dialog.DialogResult = DialogResult.Yes;
                        return;
                    }
                    MasterDataTests.LogOn(dialog, "Administrator", "wrong");
                    MasterDataTests.EnterPassword(dialog, "wrong");
                    MasterDataTests.EnterPassword(dialog, "wrong");
                }, () => again.Show());
                // The exact list proves that only these two windows were shown, in this order,
                // with the log-on form titled by its class name.
                Assert.Equal(new[] { "LogOnForm", "Confirm application exit" }, asked);
                Assert.True(again.IsDisposed);
                // IncorrectCount counts the three failures, where the successful log-on above left
                // it at "0".
                Assert.Equal("3", CWDatabase.GetSingleString("SELECT IncorrectCount FROM [User] WHERE UserID = " + admin.ID));
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void GlobalVariablesAreSavedAndLoadedBack()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                // Fills the Global Variables dialog's private boxes and presses OK from within the
                // dialog's loop, so the menu call returns once it has closed.
                RunningProgram.Answering(dialog =>
                {
                    RunningProgram.Field<TextBox>(dialog, "tbCompanyName").Text = "Village Hall";
                    RunningProgram.Field<TextBox>(dialog, "tbCurrencySymbol").Text = "€";
                    RunningProgram.Field<TextBox>(dialog, "tbSalesTaxName").Text = "GST";
                    RunningProgram.Field<DateTimePicker>(dialog, "dtStartOfFinancialYear").Value = new DateTime(2026, 7, 1);
                    RunningProgram.Field<TextBox>(dialog, "tbInvoiceFooter").Text = "Thank you";
                    RunningProgram.Field<TextBox>(dialog, "tbSMTPHostName").Text = "127.0.0.1";
                    RunningProgram.Field<TextBox>(dialog, "tbSMTPPort").Text = "2525";
                    RunningProgram.Field<CheckBox>(dialog, "cbEnableMultiUser").Checked = true;
                    RunningProgram.Field<Button>(dialog, "btnOK").PerformClick();
                }, () => RunningProgram.Menu(main, "mnuGlobalVariables"));

                // A new GlobalVariables read from the database proves that the values were stored
                // and not only kept in memory.
                GlobalVariables loaded = new GlobalVariables();
                loaded.LoadVariablesFromDatabase();
                Assert.Equal("Village Hall", loaded.CompanyName);
                Assert.Equal("€", loaded.CurrencySymbol);
                Assert.Equal("GST", loaded.SalesTaxName);
                Assert.Equal(new DateTime(2026, 7, 1), loaded.StartOfFinancialYear);
                Assert.Equal("Thank you", loaded.InvoiceFooter);
                Assert.Equal("127.0.0.1", loaded.SMTPHostName);
                // The port typed as the text "2525" comes back as the number 2525.
                Assert.Equal(2525, loaded.SMTPPort);
                Assert.True(loaded.EnableMultiUser);
                // The menu item's text follows the sales tax name: "GST" gives "Add GST Rate".
                Assert.Equal("Add GST Rate", RunningProgram.Field<ToolStripMenuItem>(main, "mnuAddSalesTaxRate").Text);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void AnotherDatabaseIsMadeAndOpenedFromTheFileMenu()
        {
            MainForm main = RunningProgram.Start();
            // The path is deleted first so that NewDatabase.Create makes the file fresh.
            // File.Delete does not throw when the file is missing.
            string other = Path.Combine(Path.GetTempPath(), "Premises2009.Tests", "other.mdb");
            File.Delete(other);
            try
            {
                // A customer saved in the first database makes the zero counts below prove that
                // the other database is the one now open.
                CustomerData customer = MainForm.DataSystem.CreateCustomerData();
                customer.SetParent(MainForm.DataSystem.CustomerClasses[0]);
                MainForm.DataSystem.Customers.Add(customer);
                customer.Save("Create");

                NewDatabase.Create(other);  // as the dialog's New... button does (Mono's file dialog is left out)
                // Two dialogs come in turn: SelectDatabase, given the new file's path, and then
                // the log-on form for the newly opened database, answered with no password.
                RunningProgram.Answering(dialog =>
                {
                    if (dialog is SelectDatabase)
                    {
                        RunningProgram.Field<TextBox>(dialog, "tbDatabase").Text = other;
                        RunningProgram.Field<Button>(dialog, "btnOK").PerformClick();
                    }
                    else if (dialog is LogOnForm)
                        MasterDataTests.LogOn(dialog, "Administrator", null);
                }, () => RunningProgram.Menu(main, "mnuFileOpenDatabase"));

                // The registry value Database now names the other file, so a later start would
                // open it.
                Assert.Equal(other, CWRegistry.GetRegValue("Database"));
                Assert.Equal(0, MainForm.DataSystem.Customers.Count);
                Assert.Equal(0, CWDatabase.GetSingleInt("SELECT COUNT(*) FROM Customer"));
                Assert.Equal("Administrator", MainForm.DataSystem.User.Name);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        [Fact]
        public void AboutShowsTheProgramAndExitAsksFirst()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                string about = null;
                // The About dialog's product and version labels are read before the dialog is
                // closed with OK.
                RunningProgram.Answering(dialog =>
                {
                    about = RunningProgram.Field<Label>(dialog, "lblProductName").Text + " " + RunningProgram.Field<Label>(dialog, "lblVersion").Text;
                    dialog.DialogResult = DialogResult.OK;
                }, () => RunningProgram.Menu(main, "mnuAbout"));
                Assert.Equal("Premises 2009 Version 2009.2", about);

                // Answering "No" to the exit question leaves the window open. The returned list
                // shows that this question was the only window answered.
                Assert.Equal(new[] { "Confirm application exit" }, RunningProgram.Answering("No", () => RunningProgram.Menu(main, "mnuFileExit")));
                Assert.False(main.IsDisposed);
                // Answering "Yes" closes the window and disposes it.
                RunningProgram.Answering("Yes", () => RunningProgram.Menu(main, "mnuFileExit"));
                Assert.True(main.IsDisposed);
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }

        // File > Change Password: fills in the dialog (the current password only where it is asked) and
        // presses OK, then closes the dialog if it stayed open; returns the titles of the dialogs shown.
        private static System.Collections.Generic.List<string> ChangePassword(MainForm main, string current, string password, string confirmation)
        {
            // Any other window, such as a message box about a rejected entry, is closed with OK so
            // that the change-password dialog gets the focus back.
            return RunningProgram.Answering(dialog =>
            {
                if (!(dialog is ChangePasswordDialog))
                {
                    dialog.DialogResult = DialogResult.OK;
                    return;
                }
                TextBox old = RunningProgram.Field<TextBox>(dialog, "tbOldPassword");
                // The current-password box must be visible exactly when a current password is
                // given, that is, only for a user who already has one.
                Assert.Equal(current != null, old.Visible);
                old.Text = current ?? "";
                RunningProgram.Field<TextBox>(dialog, "tbNewPassword").Text = password;
                RunningProgram.Field<TextBox>(dialog, "tbConfirmPassword").Text = confirmation;
                RunningProgram.Field<Button>(dialog, "btnOK").PerformClick();
                // A rejected entry leaves the dialog open. Cancel closes it so the menu call
                // returns.
                if (!dialog.IsDisposed && dialog.Visible)
                    dialog.DialogResult = DialogResult.Cancel;
            }, () => RunningProgram.Menu(main, "mnuChangePassword"));
        }
    }
}
