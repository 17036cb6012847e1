/*
 * Drives the accounting screens of the running program from a fresh database, one test at a time.
 * xUnit builds a new instance for each test, so the constructor starts the program and adds a
 * customer, a hall and an hourly charge of 40, and Dispose stops it. The helpers make bookings
 * with their charges and invoice them through the invoice tab. Each test then acts through menus,
 * commands, tabs and dialogs, and checks the Invoice, Payment, PaymentAllocation and Transaction
 * rows, the customer's stored balance and the HTML files written for invoices and credit notes.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;
using Xunit;

namespace Premises2009.Tests
{
    /// <summary>
    /// Invoices, payments, refunds, credit notes and voids, run in the program behind the licence on a new
    /// database: a customer (Ann) and a hall charged 40 an hour, plus the new database's 15% sales tax.
    /// </summary>
    public class AccountsTests : IDisposable
    {
        /// <summary>
        /// The main window of the program started for this test; the helpers send commands to it
        /// and look up tabs through it.
        /// </summary>
        private readonly MainForm main;
        private readonly CustomerData customer;
        private readonly LocationData hall;

        /// <summary>
        /// Sets up the shared data in the order the views use. The customer is saved before it is
        /// added to the collection, and the hall is added before it is saved. The charge is linked
        /// to the hall before its own save.
        /// </summary>
        public AccountsTests()
        {
            main = RunningProgram.Start();
            customer = MainForm.DataSystem.CreateCustomerData();
            // Takes the first customer class in the list for the parent.
            customer.SetParent(MainForm.DataSystem.CustomerClasses[0]);
            customer.Name = "Ann";
            customer.Email = "ann@example.org";
            customer.Save("Create");
            MainForm.DataSystem.Customers.Add(customer);
            hall = MainForm.DataSystem.CreateLocationData();
            hall.SetParent(MainForm.DataSystem.LocationClasses[0]);
            hall.Name = "Hall";
            MainForm.DataSystem.Locations.Add(hall);
            hall.Save("Create");
            LocationChargeData hourly = MainForm.DataSystem.CreateLocationChargeData();
            hourly.Locations.Add(hall);
            hourly.Name = "Hourly";
            hourly.RateType = LocationChargeType.Rate;
            hourly.Charge = 40;
            // The charge is valid from a year ago until one minute before a year from today. Every
            // booking these tests make falls a few days ahead, inside that range.
            hourly.StartDate = DateTime.Today.AddYears(-1);
            hourly.EndDate = DateTime.Today.AddYears(1).AddMinutes(-1);
            hourly.Save("Create");
            MainForm.DataSystem.LocationCharges.Add(hourly);
        }

        /// <summary>
        /// Stops the program started in the constructor, so the next test's instance starts its
        /// own.
        /// </summary>
        public void Dispose()
        {
            RunningProgram.Stop(main);
        }

        /// <summary>A confirmed booking of the hall from 10:00, saved with its charges as EditBookingView saves one.</summary>
        private BookingData Booking(int day, int hours)
        {
            BookingData booking = MainForm.DataSystem.CreateBookingData();
            booking.Customer = customer;
            booking.SetLocation(hall, true);
            booking.BookingStart = DateTime.Today.AddDays(day).AddHours(10);
            booking.BookingEnd = booking.BookingStart.AddHours(hours);
            booking.BookingStatus = BookedStatus.Confirmed;
            booking.Save("Create");
            // The charges are calculated and then summarised for this booking. The summary is
            // shown in a ListView that sits on no form before the hire amount and sales tax are
            // read from it.
            ChargeSummaryDataCollection charges = CalculateBookingFees.Execute(booking).GetChargeSummary(booking);
            charges.ShowInListView(new ListView(), booking, true);
            booking.HireAmount = charges.GetHireAmount();
            booking.SalesTaxAmount = charges.GetSalesTax();
            // The whole total is left outstanding, so payment tests start from the full amount.
            booking.Balance = booking.TotalAmount;
            booking.Save("Charges");
            return booking;
        }

        /// <summary>Booking menu "Invoice booking" on the first booking, the others ticked too, then "Create invoice".</summary>
        private InvoiceData Invoice(params BookingData[] bookings)
        {
            main.ParseCommand("data.booking.invoice", bookings[0]);
            EditInvoiceView view = RunningProgram.Tab<EditInvoiceView>(main, "Invoice");
            foreach (ListViewItem item in RunningProgram.Find<ListView>(view, "lvBookings").Items)
                item.Checked = Array.Exists(bookings, b => b.ID == (item.Tag as BookingData).ID);
            // Page 1 holds the create button, which is clicked after the bookings are chosen.
            Page(view, 1);
            RunningProgram.Click(view, "btnCreateInvoice");
            return view.invoice;
        }

        /// <summary>
        /// Selects a tab page, then processes the pending window messages so that the page's
        /// handlers have run before the next step.
        /// </summary>
        private static void Page(Control view, int page)
        {
            RunningProgram.Find<TabControl>(view, "tabControl1").SelectedIndex = page;
            Application.DoEvents();
        }

        /// <summary>
        /// Selects the combo entry that holds the given object, then lets its selection handlers
        /// run.
        /// </summary>
        private static void Choose(Control view, string combo, object item)
        {
            CWImageComboBox box = RunningProgram.Find<CWImageComboBox>(view, combo);
            box.SelectedIndex = box.FindObject(item);
            Application.DoEvents();
        }

        private static double Number(string sql)
        {
            return CWDatabase.GetSingleDouble(sql);
        }

        /// <summary>
        /// The ID of one of the special accounts, used to filter Transaction rows by AccountID.
        /// </summary>
        private static int Account(SpecialAccountType account)
        {
            return MainForm.DataSystem.Accounts.GetSpecialAccount(account).ID;
        }

        /// <summary>
        /// Reads the balance stored on the customer's row rather than on the in-memory object, so
        /// it shows what the program saved.
        /// </summary>
        private double CustomerBalance()
        {
            return Number("SELECT CustomerBalance FROM Customer WHERE CustomerID = " + customer.ID);
        }

        /// <summary>
        /// kind is "invoice" or "creditNote" in these tests. The file read is
        /// Invoices\&lt;kind&gt;_&lt;ID&gt;.html under the shared data path.
        /// </summary>
        private static string InvoiceFile(InvoiceData invoice, string kind)
        {
            return System.IO.File.ReadAllText(MainForm.Globals.SharedDataPath + "Invoices\\" + kind + "_" + invoice.ID + ".html");
        }

        [Fact]
        public void InvoiceForTwoBookingsTakesTheNextNumberShowsItsLinesAndPostsItsTransactions()
        {
            // 2 hours plus 3 hours at 40 gives 80 + 120 = 200 before tax.
            BookingData first = Booking(3, 2), second = Booking(4, 3);
            // Opens the invoice tab from the main menu with no booking, so the customer is picked
            // first and then every listed booking is ticked.
            RunningProgram.Menu(main, "mnuCreateInvoices");
            EditInvoiceView view = RunningProgram.Tab<EditInvoiceView>(main, "Invoice");
            Choose(view, "cbCustomers", customer);
            foreach (ListViewItem item in RunningProgram.Find<ListView>(view, "lvBookings").Items)
                item.Checked = true;
            ListView lines = RunningProgram.Find<ListView>(view, "lvLines");
            Assert.Equal(new[] { "Hourly Hall: 10:00 - 12:00", "Hourly Hall: 10:00 - 13:00" }, new[] { lines.Items[0].Text, lines.Items[1].Text });
            // 15% of 200 is 30, so the total is 230.
            Assert.Equal("Sub-total £200.00    VAT £30.00    Total £230.00", RunningProgram.Find<Label>(view, "lblTotals").Text);
            Page(view, 1);
            RunningProgram.Click(view, "btnCreateInvoice");

            InvoiceData invoice = view.invoice;
            // On a new database the first invoice takes number 1, and the stored INVNUM moves on
            // to "2".
            Assert.Equal(1, invoice.InvoiceNum);
            Assert.Equal("2", MainForm.Globals.GetSystemString("INVNUM"));
            string where = " WHERE InvoiceID = " + invoice.ID;
            // One query sums four columns: sub-total 200, tax 30, grand total 230 and the unpaid
            // balance 230.
            Assert.Equal(200 + 30 + 230 + 230, Number("SELECT SubTotalAmount + VATAmount + GrandTotalAmount + Balance FROM Invoice" + where));
            Assert.Equal((int)InvoiceStatus.Not_printed, (int)Number("SELECT Status FROM Invoice" + where));
            Assert.Equal(2, Number("SELECT COUNT(*) FROM Booking" + where));
            // The three postings balance to zero: receivable +230 against tax -30 and hire income
            // -200.
            Assert.Equal(new[] { 230.0, -30, -200 }, Array.ConvertAll(new[] { SpecialAccountType.AccountsReceivable, SpecialAccountType.SalesTaxControl, SpecialAccountType.HireIncome },
                account => Number("SELECT SUM(Amount) FROM Transaction" + where + " AND AccountID = " + Account(account))));
            Assert.Equal(230, CustomerBalance());
            string html = InvoiceFile(invoice, "invoice");
            // 120.00 is the 3-hour line at 40, and the tax rate appears as 15.00%.
            foreach (string part in new[] { "Invoice 1", "To: Ann", "Hourly Hall: 10:00 - 13:00", "&#163;120.00", "<td>15.00%</td>", "<b>&pound; 230.00</b>" })
                Assert.Contains(part, html);
        }

        [Fact]
        public void PartPaymentIsAllocatedToTheInvoiceAndPaysItsBookingsInTurn()
        {
            BookingData first = Booking(3, 2), second = Booking(4, 3);
            InvoiceData invoice = Invoice(first, second);
            // Unpaid stands for an invoice that has been sent; the new one starts as Not_printed.
            invoice.Status = InvoiceStatus.Unpaid; // as sent
            invoice.Save("Status");
            // The command is given a copy of the first booking loaded fresh from the database. The
            // amount it proposes is the invoice's whole 230.
            main.ParseCommand("data.booking.receivepayment", MainForm.DataSystem.CreateBookingData(first.ID));
            EditPaymentView view = RunningProgram.Tab<EditPaymentView>(main, "Payment");
            Assert.Equal("230.00", RunningProgram.Find<CWEdit>(view, "tbAmount").Text);
            RunningProgram.Type(view, "tbAmount", "100");
            RunningProgram.Click(view, "btnCreate");

            // The 100 is allocated to the invoice, whose balance drops from 230 to 130. That is a
            // part payment, so the status becomes Deposit_paid.
            Assert.Equal(100, Number("SELECT Amount FROM PaymentAllocation WHERE InvoiceID = " + invoice.ID + " AND PaymentID = " + view.payment.ID));
            Assert.Equal(130, Number("SELECT Balance FROM Invoice WHERE InvoiceID = " + invoice.ID));
            Assert.Equal((int)InvoiceStatus.Deposit_paid, (int)Number("SELECT Status FROM Invoice WHERE InvoiceID = " + invoice.ID));
            first.Reload();
            second.Reload();
            // The payment clears the bookings in turn. The first booking's 92 is paid in full, and
            // the remaining 8 comes off the second's 138, leaving 130.
            Assert.Equal(new object[] { 0.0, PaidStatus.Fully_paid, 130.0, PaidStatus.Part_paid_over_deposit },
                new object[] { first.Balance, first.PaymentStatus, second.Balance, second.PaymentStatus });
            Assert.Equal(130, CustomerBalance());

            // the payment's new amount goes to the invoice it paid
            PaymentData payment = view.payment;
            // The tab is closed and the payment reopened for editing from a freshly loaded copy.
            main.ParseCommand("window.close", payment);
            main.ParseCommand("data.payment.edit", MainForm.DataSystem.CreatePaymentData(payment.ID));
            view = RunningProgram.Tab<EditPaymentView>(main, "Payment");
            RunningProgram.Type(view, "tbAmount", "150");
            // Typing alone changes the allocation here; nothing is clicked before it is read.
            Assert.Equal(150, Number("SELECT Amount FROM PaymentAllocation WHERE InvoiceID = " + invoice.ID + " AND PaymentID = " + payment.ID));
            // At 150 the payment is still below the invoice's 230, so no overpayment is shown.
            Assert.Equal("", RunningProgram.Find<Label>(view, "lblOverPayment").Text);
        }

        [Fact]
        public void PaymentWithAnUnallocatedRemainderReopensBesideTheCustomersInvoice()
        {
            // A payment started from the customer has no invoice, so its 50 is allocated to
            // invoice ID 0.
            main.ParseCommand("data.payment.new", customer);
            EditPaymentView view = RunningProgram.Tab<EditPaymentView>(main, "Payment");
            RunningProgram.Type(view, "tbAmount", "50");
            RunningProgram.Click(view, "btnCreate");
            PaymentData payment = view.payment;
            Assert.Equal(50, Number("SELECT Amount FROM PaymentAllocation WHERE InvoiceID = 0 AND PaymentID = " + payment.ID));
            InvoiceData invoice = Invoice(Booking(3, 2));
            // The invoice of 92 is made after the payment, so the customer owes 92 - 50 = 42.
            Assert.Equal(42, CustomerBalance());

            main.ParseCommand("window.close", payment);
            main.ParseCommand("data.payment.edit", MainForm.DataSystem.CreatePaymentData(payment.ID));
            view = RunningProgram.Tab<EditPaymentView>(main, "Payment");
            ListViewItem listed = RunningProgram.Find<ListView>(view, "lvInvoices").Items[0];
            // Columns 1, 3 and 4 of the first row are checked: the invoice's number, its 92.00 and
            // 0.00 in the fourth column.
            Assert.Equal(new[] { invoice.InvoiceNum.ToString(), "92.00", "0.00" }, new[] { listed.SubItems[1].Text, listed.SubItems[3].Text, listed.SubItems[4].Text });
            // The whole 50 is still unallocated, so the label reports it as an overpayment.
            Assert.Contains("overpayment of £ 50.00", RunningProgram.Find<Label>(view, "lblOverPayment").Text);
        }

        [Fact]
        public void RefundIsAPaymentBackToTheCustomer()
        {
            RunningProgram.Menu(main, "mnuMakeRefund");
            EditRefundView view = RunningProgram.Tab<EditRefundView>(main, "Refund");
            Choose(view, "cbCustomer", customer);
            RunningProgram.Type(view, "tbAmount", "70");
            RunningProgram.Click(view, "btnCreate");

            string where = " WHERE PaymentID = " + view.refund.ID;
            // The refund is stored as a payment row with a negative amount and the refund flag
            // set.
            Assert.Equal(-70, Number("SELECT Amount FROM Payment" + where + " AND IsRefund = 1 AND CustomerID = " + customer.ID));
            // The Refund transaction posts +70 to accounts receivable, and the customer's balance
            // becomes 70.
            Assert.Equal(70, Number("SELECT Amount FROM Transaction" + where + " AND TransactionType = " + (int)TransactionType.Refund
                + " AND AccountID = " + Account(SpecialAccountType.AccountsReceivable)));
            Assert.Equal(70, CustomerBalance());
        }

        [Fact]
        public void CreditNoteAgainstAnInvoiceIsWrittenFromTheTemplatesAndEmailedToTheSmtpServer()
        {
            InvoiceData invoice = Invoice(Booking(3, 2), Booking(4, 3));
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so that the mail sink can bind to that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Starts Python's smtpd DebuggingServer on that port. It prints each message it
            // receives to standard output instead of delivering it.
            ProcessStartInfo start = new ProcessStartInfo("python3", "-u -m smtpd -n -c DebuggingServer 127.0.0.1:" + port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            StringBuilder received = new StringBuilder();
            using (Process sink = Process.Start(start))
            {
                try
                {
                    // Output lines arrive on another thread, so appends and the later reads share
                    // one lock target.
                    sink.OutputDataReceived += (sender, e) => { lock (received) received.AppendLine(e.Data); };
                    sink.BeginOutputReadLine();
                    // Waits up to 50 tries of 100 ms, about 5 s, for the server to accept
                    // connections.
                    for (int wait = 0; wait < 50 && !Listening(port); wait++)
                        Thread.Sleep(100);
                    // The mail settings are saved before the credit note is raised and emailed.
                    MainForm.Globals.SMTPHostName = "127.0.0.1";
                    MainForm.Globals.SMTPPort = port;
                    MainForm.Globals.CompanyEmail = "office@example.org";
                    MainForm.Globals.Save();

                    main.ParseCommand("data.creditnote.new", invoice);
                    EditCreditNoteView view = RunningProgram.Tab<EditCreditNoteView>(main, "Credit");
                    Page(view, 1);
                    RunningProgram.Click(view, "btnCreateCreditNote");
                    InvoiceData creditNote = view.creditNote;
                    // The credit note takes the next number, 2, carries the negated total -230 and
                    // is linked to the invoice. The invoice records it in CreditNoteID.
                    Assert.Equal(new object[] { 2, -230.0, invoice.ID }, new object[] { creditNote.InvoiceNum, creditNote.GrandTotalAmount, creditNote.LinkedInvoice.ID });
                    Assert.Equal(creditNote.ID, Number("SELECT CreditNoteID FROM Invoice WHERE InvoiceID = " + invoice.ID));
                    // The credit cancels the 230 owed, so the customer's balance is back to 0.
                    Assert.Equal(0, CustomerBalance());
                    string html = InvoiceFile(creditNote, "creditNote");
                    foreach (string part in new[] { "Credit note 2", "To: Ann", "Credit note against invoice 1", "<b>&pound; 230.00</b>" })
                        Assert.Contains(part, html);

                    RunningProgram.Answering("Send", () => RunningProgram.Click(view, "btnEmail"));
                    // Polls the captured output for up to about 5 s until the server has printed
                    // the end of a message.
                    for (int wait = 0; wait < 50 && !received.ToString().Contains("END MESSAGE"); wait++)
                        Thread.Sleep(100);
                    string mail = received.ToString();
                    foreach (string part in new[] { "To: ann@example.org", "Subject: Credit Note 2 from New Premises", "filename=creditNote_" + creditNote.ID + ".html" })
                        Assert.Contains(part, mail);
                    // After the email the credit note's status is Unpaid.
                    Assert.Equal(InvoiceStatus.Unpaid, creditNote.Status);

                    // once sent it can no longer be voided
                    RunningProgram.Answering("OK", () => main.ParseCommand("data.creditnote.void", creditNote));
                    Assert.Equal(-230, Number("SELECT GrandTotalAmount FROM Invoice WHERE InvoiceID = " + creditNote.ID));
                }
                finally
                {
                    // Runs even when an assertion fails, so the mail server process ends with the
                    // test.
                    sink.Kill();
                    sink.WaitForExit();
                }
            }
        }

        /// <summary>
        /// True when a TCP connection to the port on the loopback address succeeds; the connection
        /// is closed at once. A SocketException, such as a refused connection, gives false.
        /// </summary>
        private static bool Listening(int port)
        {
            try
            {
                using (TcpClient client = new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void PaymentAndInvoiceAreVoidedFromTheStatementAndToDoListMenus()
        {
            // An invoice of 92 with a payment of 50 against it leaves 42 owed.
            InvoiceData invoice = Invoice(Booking(3, 2));
            main.ParseCommand("data.payment.new", invoice);
            EditPaymentView payment = RunningProgram.Tab<EditPaymentView>(main, "Payment");
            RunningProgram.Type(payment, "tbAmount", "50");
            RunningProgram.Click(payment, "btnCreate");
            Assert.Equal(42, CustomerBalance());

            // the payment stays open in its tab while it is voided from the customer's statement
            main.ParseCommand("data.customer.edit", customer);
            EditCustomerView customerView = RunningProgram.Tab<EditCustomerView>(main, "Customer");
            // Page 2 of the customer tab holds the statement.
            Page(customerView, 2);
            ListView statement = RunningProgram.Find<ListView>(customerView, "lvStatement");
            foreach (ListViewItem line in statement.Items)
                line.Selected = line.Tag is TransactionData && (line.Tag as TransactionData).PaymentID == payment.payment.ID;
            RunningProgram.Menu(RunningProgram.Field<TransactionContextMenu>(customerView, "transactionContextMenu1"), "mnuVoidTransaction");
            string ofPayment = " WHERE PaymentID = " + payment.payment.ID;
            // After the void the payment's transactions sum to 0 in absolute value. Two of them
            // carry the VOID memo, and no allocation is left.
            Assert.Equal(new[] { 0.0, 2, 0 }, new[] { Number("SELECT SUM(ABS(Amount)) FROM Transaction" + ofPayment),
                Number("SELECT COUNT(*) FROM Transaction" + ofPayment + " AND Memo LIKE 'VOID: %'"), Number("SELECT COUNT(*) FROM PaymentAllocation" + ofPayment) });
            // With the payment undone, the invoice and the customer are back to owing the full 92.
            Assert.Equal(92, Number("SELECT Balance FROM Invoice WHERE InvoiceID = " + invoice.ID));
            Assert.Equal(92, CustomerBalance());

            main.ParseCommand("window.open.todolist", null);
            TabView toDo = RunningProgram.Tab<TabView>(main, "TO DO");
            Page(toDo, 1);
            RunningProgram.Find<ListView>(toDo, "lvInvoices").Items[0].Selected = true;
            RunningProgram.Menu(RunningProgram.Field<InvoiceContextMenu>(toDo, "invoiceContextMenu1"), "mnuVoidInvoice");
            string ofInvoice = " WHERE InvoiceID = " + invoice.ID;
            // Voiding leaves "VOID: " as the memo. The total drops to 0 with status Fully_paid,
            // and neither bookings nor transactions stay linked to the invoice.
            Assert.Equal("VOID: ", CWDatabase.GetSingleString("SELECT Memo FROM Invoice" + ofInvoice));
            Assert.Equal(new[] { 0.0, (int)InvoiceStatus.Fully_paid, 0, 0 }, new[] { Number("SELECT GrandTotalAmount FROM Invoice" + ofInvoice),
                Number("SELECT Status FROM Invoice" + ofInvoice), Number("SELECT COUNT(*) FROM Booking" + ofInvoice), Number("SELECT COUNT(*) FROM Transaction" + ofInvoice) });
            Assert.Equal(0, CustomerBalance());
            // owed no more: gone from the To Do list's outstanding invoices, and not offered to a new payment
            Assert.Empty(RunningProgram.Find<ListView>(toDo, "lvInvoices").Items);
            main.ParseCommand("data.payment.new", customer);
            Assert.Empty(RunningProgram.Find<ListView>(RunningProgram.Tab<EditPaymentView>(main, "Payment"), "lvInvoices").Items);
        }

        /// <summary>
        /// A sent invoice whose credit note is cancelled on its tab, deleted or voided (as the statement's menu sends them) is
        /// credited again: the To Do list's invoice menu, opened anew as at start, raises a credit note that lists the invoice.
        /// </summary>
        [Fact]
        public void InvoiceIsCreditedAgainOnceItsCreditNoteIsCancelledDeletedOrVoided()
        {
            InvoiceData invoice = Invoice(Booking(3, 2));
            invoice.Status = InvoiceStatus.Unpaid; // as sent
            invoice.Save("Status");
            CWTabPanelControl tabs = RunningProgram.Field<CWTabPanelControl>(main, "cwTabPanelControl1");
            // The last entry, null, only checks that the menu item is offered and that the invoice
            // is listed, then leaves the loop.
            foreach (string removal in new[] { "btnCancel", "data.creditnote.delete", "data.creditnote.void", null })
            {
                // The To Do tab is closed and opened again, so each pass starts from a new list
                // and menu.
                tabs.KillTab("TO DO", null);
                main.ParseCommand("window.open.todolist", null);
                TabView toDo = RunningProgram.Tab<TabView>(main, "TO DO");
                Page(toDo, 1);
                RunningProgram.Find<ListView>(toDo, "lvInvoices").Items[0].Selected = true;
                InvoiceContextMenu menu = RunningProgram.Field<InvoiceContextMenu>(toDo, "invoiceContextMenu1");
                // Showing and closing the menu lets it set its items for the selected invoice
                // before Enabled is read.
                menu.Show(toDo, System.Drawing.Point.Empty);
                menu.Close();
                Assert.True(RunningProgram.Field<ToolStripMenuItem>(menu, "mnuRaiseCreditNote").Enabled, "not offered before " + (removal ?? "the end"));
                RunningProgram.Menu(menu, "mnuRaiseCreditNote");
                EditCreditNoteView view = RunningProgram.Tab<EditCreditNoteView>(main, "Credit");
                Assert.Equal(invoice.InvoiceNum.ToString(), ((ListViewItem)Assert.Single(RunningProgram.Find<ListView>(view, "lvInvoices").Items)).Text);
                if (removal == null) break;
                Page(view, 1);
                RunningProgram.Click(view, "btnCreateCreditNote");
                // Cancel is clicked on the credit note's own tab. The delete and void commands are
                // sent with a copy of the credit note loaded fresh.
                if (removal == "btnCancel") RunningProgram.Click(view, removal);
                else main.ParseCommand(removal, MainForm.DataSystem.CreateInvoiceData(view.creditNote.ID));
                // Closes the credit note's tab so the next pass opens a new one.
                tabs.KillTab("Credit", view.creditNote);
            }
        }

        [Fact]
        public void UnsentInvoiceIsCancelledButNotMarkedAsSent()
        {
            BookingData booking = Booking(3, 2);
            InvoiceData invoice = Invoice(booking);
            // An invoice still Not_printed cannot be marked as sent: the dialog is answered OK and
            // the status is unchanged.
            RunningProgram.Answering("OK", () => main.ParseCommand("data.invoice.markassent", invoice));
            Assert.Equal((int)InvoiceStatus.Not_printed, (int)Number("SELECT Status FROM Invoice WHERE InvoiceID = " + invoice.ID));

            RunningProgram.Click(RunningProgram.Tab<EditInvoiceView>(main, "Invoice"), "btnCancel");
            Assert.Null(RunningProgram.Tab<EditInvoiceView>(main, "Invoice"));
            // Cancelling the unsent invoice closes its tab, deletes the only invoice and clears
            // the booking's InvoiceID, with no transactions left.
            Assert.Equal(new[] { 0.0, 0, 0 }, new[] { Number("SELECT COUNT(*) FROM Invoice"), Number("SELECT InvoiceID FROM Booking WHERE BookingID = " + booking.ID),
                Number("SELECT COUNT(*) FROM Transaction") });
            Assert.Equal(0, CustomerBalance());
        }

        [Fact]
        public void CommandsTheMenusSendReachTheirHandlers()
        {
            BookingData booking = Booking(3, 2);
            InvoiceData invoice = Invoice(booking);
            main.ParseCommand("window.close", invoice);
            // The booking is reloaded from the database before it is invoiced again.
            booking.Reload();
            // A second invoice request on the invoiced booking raises a dialog, answered OK, and
            // opens the existing invoice.
            RunningProgram.Answering("OK", () => main.ParseCommand("data.booking.invoice", booking));
            Assert.Equal(invoice.ID, RunningProgram.Tab<EditInvoiceView>(main, "Invoice").invoice.ID);
            main.ParseCommand("window.close", RunningProgram.Tab<EditInvoiceView>(main, "Invoice").invoice);
            main.ParseCommand("data.booking.viewinvoice", booking);
            Assert.Equal(invoice.ID, RunningProgram.Tab<EditInvoiceView>(main, "Invoice").invoice.ID);

            main.ParseCommand("data.refund.new", customer);
            EditRefundView refund = RunningProgram.Tab<EditRefundView>(main, "Refund");
            RunningProgram.Type(refund, "tbAmount", "10");
            RunningProgram.Click(refund, "btnCreate");
            main.ParseCommand("data.refund.void", refund.refund);
            // Voiding the refund of 10 brings all its transactions to zero.
            Assert.Equal(0, Number("SELECT SUM(ABS(Amount)) FROM Transaction WHERE PaymentID = " + refund.refund.ID));

            TransactionData adjustment = MainForm.DataSystem.CreateTransactionData();
            adjustment.Customer = customer;
            adjustment.Account = MainForm.DataSystem.Accounts.GetSpecialAccount(SpecialAccountType.AccountsReceivable);
            adjustment.Amount = 5;
            adjustment.Name = "Adjustment";
            adjustment.Save("Create");
            main.ParseCommand("data.transaction.void", adjustment);
            // A voided transaction keeps its row, with amount 0 and "VOID: " before its name;
            // delete then removes the row.
            Assert.Equal("VOID: Adjustment", CWDatabase.GetSingleString("SELECT Memo FROM Transaction WHERE Amount = 0 AND TransactionID = " + adjustment.ID));
            main.ParseCommand("data.transaction.delete", adjustment);
            Assert.Equal(0, Number("SELECT COUNT(*) FROM Transaction WHERE TransactionID = " + adjustment.ID));
            // Only the invoice's 92 is left owed, since the refund was voided and the adjustment
            // deleted.
            Assert.Equal(92, CustomerBalance());
        }

        /// <summary>Booking menu "Credit retainer" on the booking, given a retainer of 50 and cancelled so that it needs it back; the booking chosen on the tab.</summary>
        private EditRetainerCreditView RetainerCredit(BookingData booking)
        {
            // NeedRefund marks a cancelled booking whose retainer of 50 is to be paid back; only
            // the status is saved.
            booking.RetainerAmount = 50;
            booking.BookingStatus = BookedStatus.NeedRefund;
            booking.Save("BookingStatus");
            main.ParseCommand("data.creditnote.newretainercredit", booking);
            EditRetainerCreditView view = RunningProgram.Tab<EditRetainerCreditView>(main, "Retainer Credit");
            Page(view, 0);
            // The booking is chosen on page 0, and page 1 holds the create button.
            RunningProgram.Find<ListView>(view, "lvBookings").Items[0].Selected = true;
            Page(view, 1);
            return view;
        }

        /// <summary>
        /// Booking menu "Credit retainer" on a cancelled booking that needs its retainer back: the retainer is credited
        /// in full, the booking completed and linked to its credit note, which is written from the templates.
        /// </summary>
        [Fact]
        public void RetainerIsCreditedInFullToACancelledBookingThatNeedsIt()
        {
            BookingData booking = Booking(3, 2);
            EditRetainerCreditView view = RetainerCredit(booking);
            RunningProgram.Click(view, "btnCreateCreditNote");
            // The newest credit note is the one with the highest ID.
            InvoiceData credit = MainForm.DataSystem.CreateInvoiceData((int)Number("SELECT MAX(InvoiceID) FROM Invoice WHERE IsCreditNote = 1"));
            Assert.Equal(-50, credit.GrandTotalAmount);
            BookingData saved = MainForm.DataSystem.CreateBookingData(booking.ID);
            Assert.Equal(BookedStatus.Completed, saved.BookingStatus);
            Assert.Equal(credit.ID, saved.RetainerCreditNoteID);
            Assert.Contains("Retainer for booking", InvoiceFile(credit, "creditNote"));
        }

        [Fact]
        public void RetainerPartWithheldIsPostedToRetainersWithheld()
        {
            EditRetainerCreditView view = RetainerCredit(Booking(3, 2));
            // Of the 50 retainer, 20 is withheld, so 30 is credited.
            RunningProgram.Find<RadioButton>(view, "rbWithholdPart").Checked = true;
            RunningProgram.Type(view, "tbAmountWithheld", "20");
            RunningProgram.Click(view, "btnCreateCreditNote");
            int credit = (int)Number("SELECT MAX(InvoiceID) FROM Invoice WHERE IsCreditNote = 1");
            Assert.Equal(-30, Number("SELECT GrandTotalAmount FROM Invoice WHERE InvoiceID = " + credit));
            // The withheld 20 is posted as -20 to the retainers withheld account under the credit
            // note.
            Assert.Equal(-20, Number("SELECT SUM(Amount) FROM Transaction WHERE InvoiceID = " + credit + " AND AccountID = " + Account(SpecialAccountType.RetainersWithheld)));
        }
    }
}
