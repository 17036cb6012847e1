/*
 * Drives the running program end to end. It saves a customer and two bookings through
 * MainForm.DataSystem and opens the Bookings report from the menu. It then reruns the report for
 * last month with one column unticked and saves the result as CSV. Rows waits for the report
 * window to finish and flattens its list into pipe-joined strings, which the test compares whole.
 * The finally block stops the program even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CWReport;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// A shipped report run from the running program's Reports menu over rows the program's own data classes saved.
    /// </summary>
    public class ProgramReportsTests
    {
        /// <summary>
        /// Polls the status label up to 1000 times, 10 ms apart, for about ten seconds in all,
        /// pumping messages so the report can fill its list. On timeout it returns whatever rows
        /// are there, and the caller's comparison then fails.
        /// </summary>
        private static string[] Rows(ReportForm form)
        {
            Control status = form.Controls["lbStatus"];
            for (int i = 0; i < 1000 && !status.Text.StartsWith("Report complete"); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return ((ListView)form.Controls["lvReport"]).Items.Cast<ListViewItem>()
                .Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        /// <summary>
        /// Bookings→Reports lists the Bookings report; it opens on this month's bookings. Modify Settings to last
        /// month with the Locations column unticked runs it again for that month, up to the end of its last day,
        /// and the CSV leaves the column out.
        /// </summary>
        [Fact]
        public void BookingsReportFromTheMenuShowsThePeriodsRowsAndSavesThemAsCsv()
        {
            MainForm main = RunningProgram.Start();
            try
            {
                CustomerData customer = MainForm.DataSystem.CreateCustomerData();
                customer.Name = "Gamma Hall Users";
                customer.Class = (CustomerClassData)MainForm.DataSystem.CustomerClasses.GetFirstActive();
                customer.Save("Create");
                // thisMonth is today at 10:00. Subtracting its own day number lands on the last
                // day of the previous month: if today is day 15, AddDays(-15) gives that month's
                // final day at 10:00.
                DateTime thisMonth = DateTime.Today.AddHours(10), lastMonth = thisMonth.AddDays(-thisMonth.Day);
                foreach (DateTime start in new[] { thisMonth, lastMonth })
                {
                    BookingData booking = MainForm.DataSystem.CreateBookingData();
                    booking.Customer = customer;
                    booking.BookingStart = start;
                    booking.BookingEnd = start.AddHours(2);
                    // The hire amounts differ, 40 this month and 25 last month, so each run's rows
                    // show which booking it picked up.
                    booking.HireAmount = start == thisMonth ? 40 : 25;
                    booking.Save("Create");
                }

                ToolStripMenuItem menu = RunningProgram.Field<ToolStripMenuItem>(main, "mnuBookingReports");
                menu.ShowDropDown();
                Assert.Equal(new[] { "Bookings" }, menu.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text));
                menu.DropDownItems[0].PerformClick();
                using (ReportForm form = Application.OpenForms.OfType<ReportForm>().Single())
                {
                    string day = thisMonth.ToString("dd MMM yyyy");
                    // The total row leaves the middle columns empty and writes its amount as £ and
                    // a space with no decimals, unlike the £40.00 of a data row.
                    Assert.Equal(new[] { day + " 10:00|" + day + " 12:00|Gamma Hall Users|(no locations)|£40.00", "TOTAL||||£ 40" }, Rows(form));

                    // The settings dialog that btnreport opens is answered by choosing LastMonth,
                    // unticking the fourth column (index 3) and pressing OK.
                    RunningProgram.Answering(settings =>
                    {
                        ((ComboBox)settings.Controls["cbPeriod"]).SelectedItem = "LastMonth";
                        ((ListView)settings.Controls["lvColumns"]).Items[3].Checked = false;
                        ((Button)settings.Controls["btnOK"]).PerformClick();
                    }, () => ((Button)form.Controls["btnreport"]).PerformClick());
                    day = lastMonth.ToString("dd MMM yyyy");
                    Assert.Equal(new[] { day + " 10:00|" + day + " 12:00|Gamma Hall Users|(no locations)|£25.00", "TOTAL||||£ 25" }, Rows(form));

                    string file = Path.Combine(Path.GetTempPath(), "Premises2009.Tests", "bookings.csv");
                    form.SaveReport(file);
                    // Every CSV line ends with a comma, the amounts drop the £ sign, and the
                    // Locations column is gone from both the header and the rows.
                    Assert.Equal(new[] { "Start,End,Customer,Hire amount,", day + " 10:00," + day + " 12:00,Gamma Hall Users,25.00,", "TOTAL,,, 25," },
                        File.ReadAllLines(file));
                }
            }
            finally
            {
                RunningProgram.Stop(main);
            }
        }
    }
}
