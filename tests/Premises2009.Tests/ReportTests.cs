/*
 * Builds report definitions or takes the shipped ones, loads them through ReportCollection
 * filtered by keyword, and runs each with Report.RunReport into a ReportForm over a newly created
 * test database. Run is the common path: it closes and records any stray windows while the report
 * runs, and it waits until the form reports completion. The customer tests check the list and the
 * CSV made from one small definition, and the last test runs every shipped report.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CWReport;
using CWSystem2;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// Report definitions (.rep) run through CWReport's Report.RunReport and ReportForm over a new
    /// database of the SQLite stand-in.
    /// </summary>
    public class ReportTests
    {
        private static string NewFolder()
        {
            // The folder is emptied and recreated each time, so .rep files from an earlier run
            // cannot be loaded alongside the new ones.
            string folder = Path.Combine(Path.GetTempPath(), "Premises2009.Tests", "Reports");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs the report as the Reports menus do and waits until its window has filled its list.
        /// Any other window it opens (an SQL error) is closed and fails the test.
        /// </summary>
        private static ReportForm Run(Report report)
        {
            // Forms that are open before the run are remembered, so the timer closes only windows
            // that appear during it.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            string others = "";
            using (System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer())
            {
                // A Windows Forms timer ticks only while messages are pumped, as in the DoEvents
                // loop below. Each tick closes new windows that are not report forms and appends
                // their titles.
                guard.Interval = 100;
                guard.Tick += (sender, e) =>
                {
                    foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => !(f is ReportForm) && !before.Contains(f)).ToArray())
                    {
                        others += other.Text + ";";
                        other.Close();
                    }
                };
                guard.Start();
                report.RunReport("£");
                // Last takes the newest ReportForm when more than one is open.
                ReportForm form = Application.OpenForms.OfType<ReportForm>().Last();
                Control status = form.Controls["lbStatus"];
                for (int i = 0; i < 1000 && !status.Text.StartsWith("Report complete"); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                // Comparing the name with and without the collected titles makes a failure message
                // name the report and every window that was closed.
                Assert.Equal(report.Name + ": ", report.Name + ": " + others);
                Assert.StartsWith("Report complete", status.Text);
                return form;
            }
        }

        /// <summary>
        /// Four customers; the customer report lists name and balance, totals the balances and
        /// ignores a customer whose balance is zero and one by name, leaving both out of the total. A booking report beside it is not a customer report.
        /// </summary>
        private static ReportForm RunCustomerReport()
        {
            TestDatabase.CreateNew();
            // Beta's zero balance and Delta's name each match an IGNORE line, so only Alpha at
            // 12.25 and Gamma at 30 remain, totalling 42.25.
            CWDatabase.ExecuteQuery("INSERT INTO Customer (CustomerName, CustomerBalance) VALUES ('Gamma', 30), ('Alpha', 12.25), ('Beta', 0), ('Delta', 5)");
            string folder = NewFolder();
            File.WriteAllLines(Path.Combine(folder, "Balances.rep"), new[] { "Balances", "", "",
                "CustomerName, CustomerBalance FROM Customer", "", "", "CustomerName", "", "", "",
                "Customer balances", "<DATERANGE>", "", "All", "KEYWORDS|customer",
                "COL|Customer|150|CustomerName|T|L|Y|L", "COL|Balance|90|CustomerBalance|C|R|Y|T", "IGNORE|<COL#1>=0", "IGNORE|<COL#0>==Delta" });
            File.WriteAllLines(Path.Combine(folder, "Bookings.rep"), new[] { "Bookings", "", "",
                "BookingStart FROM Booking", "", "", "", "", "", "", "Bookings", "", "", "All", "KEYWORDS|booking" });

            ReportCollection reports = new ReportCollection();
            // Only Balances carries the customer keyword, so the Bookings definition must be left
            // out.
            reports.Load(folder, "", "customer");
            Assert.Equal("Balances", Assert.Single(reports.Cast<Report>()).Name);
            return Run(reports[0]);
        }

        [Fact]
        public void ReportListsColumnsTotalsAndLeavesOutIgnoredRows()
        {
            using (ReportForm form = RunCustomerReport())
            {
                ListView list = (ListView)form.Controls["lvReport"];
                Assert.Equal(new[] { "Customer", "Balance" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                // Rows are expected in name order, and the total of 42.25 is shown as £ 42, with a
                // space and no decimals.
                Assert.Equal(new[] { "Alpha|£12.25", "Gamma|£30.00", "TOTAL|£ 42" },
                    list.Items.Cast<ListViewItem>().Select(item => item.SubItems[0].Text + "|" + item.SubItems[1].Text));
                Assert.Equal("Customer balances", form.Controls["lbTitle"].Text);
                Assert.Equal("All dates", form.Controls["lbSubTitle"].Text);
            }
        }

        [Fact]
        public void ReportSavesAsCsv()
        {
            string file = Path.Combine(Path.GetTempPath(), "Premises2009.Tests", "balances.csv");
            using (ReportForm form = RunCustomerReport())
                form.SaveReport(file);
            // The CSV drops the £ sign, keeps two decimals on balances and ends each line with a
            // comma.
            Assert.Equal(new[] { "Customer,Balance,", "Alpha,12.25,", "Gamma,30.00,", "TOTAL, 42," }, File.ReadAllLines(file));
        }

        [Fact]
        public void EveryReportsMenuListsShippedReportsThatRunOnANewDatabase()
        {
            TestDatabase.CreateNew();
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports");
            // Each keyword must find at least one shipped report, and the keyword serves as the
            // failure message.
            foreach (string keyword in new[] { "booking", "customer", "location", "closure", "extra", "user", "usage", "VATRate", "misc", "invoice", "transaction", "payment" })
            {
                ReportCollection menu = new ReportCollection();
                menu.Load(folder, "", keyword);
                Assert.True(menu.Count > 0, keyword);
            }
            ReportCollection all = new ReportCollection();
            // Each report loaded with an empty keyword is run and its window disposed. Run fails
            // the test if any other window opens.
            all.Load(folder, "", "");
            foreach (Report report in all)
                Run(report).Dispose();
        }
    }
}
