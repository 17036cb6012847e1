/*
 * Shows a credit note that pays back a booking's retainer, either in full or less a withheld
 * amount, and renders it as an HTML page in an embedded browser. SetDataObject works out the note
 * and the booking from the object it is given (customer, invoice or booking). SetControls then
 * fills the customer list, the booking list and the withholding fields, works out the amounts and
 * writes the HTML. Each edit handler follows the same steps: MarkForEditing(true), change the
 * note, CalculateAmounts, RecreateCreditNote, SaveDataObject, MarkForEditing(false).
 * SaveDataObject writes only once CreateDataObject has saved the note. After that, the note's
 * status decides which buttons SortButtons shows: printing moves it from Not_printed to Not_sent,
 * and e-mailing or Mark as Sent sets Unpaid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Net.Mail;
using System.Net;

using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Derives from TabView and overrides its data hooks. ReadOnly, FormLoaded, EventsSuspended,
	/// BeingEdited and owner are not declared in this class, so they come from the base.
	/// </summary>
	public class EditRetainerCreditView : TabView
	{
        /// <summary>
        /// The note being shown or built. SetDataObject replaces it with a new object, so any
        /// reference taken earlier is no longer the one this view edits. CanKill and
        /// CanKillSpecific compare against it by reference.
        /// </summary>
        public InvoiceData creditNote;
        /// <summary>
        /// Booking whose retainer is credited, or null if none is chosen yet. SaveDataObject and
        /// CreateDataObject do nothing while it is null. CalculateAmounts reassigns it from the row
        /// selected in the list.
        /// </summary>
        private BookingData SelectedBooking;

        #region IVisualControl stuff
        private System.ComponentModel.IContainer components;
		private TabControl tabControl1;
		private TabPage tabDetails;
		private Label lblTitle;
		private Button btnClose;
        private TabPage tabPage1;
        private Label label1;
        private CWImageComboBox cbCustomers;
        private WebBrowser wbInvoice;
        private DateTimePicker dtCreditNoteDate;
        private Label label4;
        private Button btnPrint;
        private Button btnPageSettings;
        private Button btnPrintPreview;
        private Button btnMarkAsSent;
        private Button btnCancel;
        private Button btnEmail;
        private GroupBox gbFullInvoice;
        private ListView lvBookings;
        private ColumnHeader colInvoiceNum;
        private ColumnHeader colBookingDate;
        private ColumnHeader colLocations;
        private ColumnHeader colRetainer;
        private Button btnCreateCreditNote;
        private RadioButton rbWithholdPart;
        private RadioButton rbCreditInFull;
        private TextBox tbAmountWithheld;
        private Label label2;
        private GroupBox gbWithhold;
        private TextBox tbReason;
        private Label label3;

        /// <summary>
        /// Starts with a blank retainer credit note, so creditNote and its RetainerCreditInfo are
        /// not null before SetDataObject runs. Saved column widths are applied only after
        /// InitializeComponent has created the list.
        /// </summary>
        public EditRetainerCreditView()
		{
            creditNote = MainForm.DataSystem.CreateInvoiceData();
            creditNote.IsCreditNote = true;
            creditNote.RetainerCreditInfo = MainForm.DataSystem.CreateRetainerCreditInfoData();
			InitializeComponent();

			base.SubTitle="TO PRINT";
			CWListView.LoadColumnWidths(lvBookings);

        }
		/// <summary>
		/// Resets the booking and the note, then fills them according to the type of data. A
		/// CustomerData only sets the customer. An InvoiceData that is already a retainer credit
		/// becomes the note itself. Any other invoice supplies its customer and its first booking
		/// with NeedRefund status. A BookingData supplies both the customer and the booking.
		/// </summary>
		protected override void SetDataObject(PremisesData data)
		{
            SelectedBooking = null;

            creditNote = MainForm.DataSystem.CreateInvoiceData();
            creditNote.IsCreditNote = true;
            creditNote.RetainerCreditInfo = MainForm.DataSystem.CreateRetainerCreditInfoData();
            if (data is CustomerData)
            {
                creditNote.Customer = (data as CustomerData);
            }
            if (data is InvoiceData)             
            {
                InvoiceData i = (data as InvoiceData);
                if (i.IsRetainerCredit)
                {
                    creditNote = i;
                    // The booking is reloaded by the ID stored on the credit, so the list can
                    // select it later.
                    SelectedBooking = MainForm.DataSystem.CreateBookingData(creditNote.RetainerCreditInfo.BookingID);
                    // The note stays editable only while it is Not_raised, Not_printed or
                    // Not_sent; any later status locks the inputs. The view also opens on the
                    // Credit Note tab (index 1).
                    SetReadOnly(creditNote.Status != InvoiceStatus.Not_raised && creditNote.Status != InvoiceStatus.Not_printed && creditNote.Status != InvoiceStatus.Not_sent);
                    tabControl1.SelectedIndex = 1;
                }
                else
                {
                    creditNote.Customer = i.Customer;
                    BookingDataCollection l = i.GetBookings();
                    // b keeps the first match only. For example, statuses [Completed, NeedRefund,
                    // NeedRefund] select the booking at index 1.
                    bool b = false;
                    for (int x = 0; x < l.Count; x++)
                    {
                        if (!b && l[x].BookingStatus == BookedStatus.NeedRefund)
                        {
                            SelectedBooking = l[x];
                            b = true;
                        }
                    }
                }
            }
            if (data is BookingData)
            {
                BookingData b = (data as BookingData);
                creditNote.Customer = b.Customer;
                SelectedBooking = b;
            }

		}
		/// <summary>
		/// Order matters here. Customers must be loaded before one can be selected. Bookings must
		/// be loaded before CalculateAmounts, which reads the list selection. Amounts must be
		/// worked out before RecreateCreditNote writes them into the HTML.
		/// </summary>
		protected override void SetControls()
		{
            LoadCustomers();
            cbCustomers.SelectedIndex = cbCustomers.FindObject(creditNote.Customer);
            LoadBookings();
            dtCreditNoteDate.Value = creditNote.InvoiceDate;
            // A withheld amount of zero is shown as a full credit; any other amount selects the
            // partial option.
            if (creditNote.RetainerCreditInfo.AmountWithheld == 0)
            {
                rbCreditInFull.Checked = true;
                gbWithhold.Enabled = false;
            }
            else
            {
                rbWithholdPart.Checked = true;
                gbWithhold.Enabled = false;
            }
            tbAmountWithheld.Text = creditNote.RetainerCreditInfo.AmountWithheld.ToString("0.00");
            tbReason.Text = creditNote.RetainerCreditInfo.ReasonForWithholding;
            SetReadOnly(creditNote.Status != InvoiceStatus.Not_raised && creditNote.Status != InvoiceStatus.Not_printed && creditNote.Status != InvoiceStatus.Not_sent);
            CalculateAmounts();
            RecreateCreditNote();
            SetTitle();
            SortButtons();	
		}
        /// <summary>
        /// Writes only a note that has already been created (ID &gt; 0); a new note waits for
        /// CreateDataObject. ActionData names the changed field for Save. The booking is linked to
        /// the note, and saved, only when its RetainerCreditNoteID differs.
        /// </summary>
        protected override void SaveDataObject(string ActionData)
        {
            if (SelectedBooking == null) { return; }
            if (creditNote.ID > 0)
            {
                creditNote.Save(ActionData);
                creditNote.SaveRetainerCreditInfo();
                if (SelectedBooking.RetainerCreditNoteID != creditNote.ID)
                {
                    SelectedBooking.RetainerCreditNoteID = creditNote.ID;
                    SelectedBooking.Save("RetainerCreditNoteID");
                }
            }
        }
        /// <summary>
        /// Balance starts at the whole grand total, which is negative for a credit, and both dates
        /// take the picker value. Status moves to Not_printed, so SortButtons then shows the print
        /// and e-mail buttons. The note is saved before the booking takes creditNote.ID, because
        /// the booking needs that ID. The booking is then marked Completed.
        /// </summary>
        protected override void CreateDataObject()
        {
            if (SelectedBooking == null) { return; }
            creditNote.Balance = creditNote.GrandTotalAmount;
            creditNote.FullDueDate = dtCreditNoteDate.Value;
            creditNote.InvoiceDate = dtCreditNoteDate.Value;
            creditNote.Status = InvoiceStatus.Not_printed;
            creditNote.IsCreditNote = true;
            creditNote.Save("Create");
            creditNote.SaveRetainerCreditInfo();
            SelectedBooking.RetainerCreditNoteID = creditNote.ID;
            SelectedBooking.BookingStatus = BookedStatus.Completed;
            SelectedBooking.Save("BookingStatus");
            // The buttons, the title and the HTML are refreshed so the saved number replaces TBC
            // and the page is written under the note's ID.
            SortButtons();
            SetTitle();
            RecreateCreditNote();
        }

		/// <summary>
		/// The bookings list stays enabled; CalculateAmounts ignores its selection while ReadOnly.
		/// </summary>
		protected override void SetControlsToReadOnly()
		{
			cbCustomers.Enabled=false;
            dtCreditNoteDate.Enabled=false;
            rbCreditInFull.Enabled = false;
            rbWithholdPart.Enabled = false;
            gbWithhold.Enabled = false;
		}
		protected override void SetControlsToReadWrite()
		{
			cbCustomers.Enabled=true;
            dtCreditNoteDate.Enabled = true;
            rbCreditInFull.Enabled = true;
            rbWithholdPart.Enabled = true;
            // The withholding group follows the radio button instead of being enabled outright.
            gbWithhold.Enabled = rbWithholdPart.Checked;
		}
        /// <summary>
        /// Rebuilds the list with events suspended, so adding and selecting rows does not run
        /// lvBookings_SelectedIndexChanged. The loader is given the customer and the note's current
        /// BookingID. Each row's Tag holds its BookingData, which CalculateAmounts reads back.
        /// </summary>
        private void LoadBookings()
        {
            SuspendEvents();

            lvBookings.Items.Clear();
            // With no customer the list is left empty.
            if (creditNote.Customer != null)
            {
                BookingDataCollection bdc = new BookingDataCollection();
                bdc.LoadRequiringRetainerRepayment(creditNote.Customer, creditNote.RetainerCreditInfo.BookingID);

                for (int i = 0; i < bdc.Count; i++)
                {
                    BookingData bd = bdc[i];
                    ListViewItem lvi = new ListViewItem(bd.ID.ToString());
                    lvi.SubItems.Add(bd.BookingStart.ToString("dd MMM yyyy"));
                    lvi.SubItems.Add(bd.LocationText);
                    lvi.SubItems.Add(bd.RetainerAmount.ToString("0.00"));
                    lvi.Tag = bd;
                    lvBookings.Items.Add(lvi);

                    // Items[i] is the row just added, because rows are only appended in this loop
                    // after Clear. DoEvents lets the selection paint straight away.
                    if (SelectedBooking != null && bd.ID == SelectedBooking.ID)
                    {
                        lvBookings.Items[i].Selected = true;
                        lvBookings.Update();
                        Application.DoEvents();
                    }

                }


            }
            ResumeEvents();

        }
		/// <summary>
		/// Fills the combo box and selects the note's customer, or no row if FindObject finds none.
		/// </summary>
		public void LoadCustomers()
		{
			MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbCustomers, true, true, creditNote.Customer, true);
			cbCustomers.SelectedIndex=cbCustomers.FindObject(creditNote.Customer);
		}

		/// <summary>
		/// A saved note with a customer shows its InvoiceNum, for example "Retainer credit note
		/// &lt;name&gt; (number: 42)" with SubTitle "42". Otherwise the title reads TBC and
		/// SubTitle reads TBA.
		/// </summary>
		public void SetTitle()
		{
			string t="";
			string s="";


			if (creditNote.ID>0 && creditNote.Customer!=null)
			{
				//EDIT
				s=creditNote.InvoiceNum.ToString();
				t="Retainer credit note "+creditNote.Customer.Name+" (number: "+s+")";
			}
			else
			{
				//NEW
				s="TBA";
				t="Retainer create new credit note (number: TBC)";
			}
			lblTitle.Text=t;
			SubTitle = s;
			// owner may already be null, so the title is passed up only when it is set.
			if (owner!=null)
			{
				// I may have been deleted already...
				owner.SetTitles(this);
			}
		}
		/// <summary>
		/// Asks the host to close this view for this note.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			RequestAction(creditNote, "window.close");
		}

		/// <summary>
		/// Reference equality: only this exact note object matches.
		/// </summary>
		public override bool CanKillSpecific(object Data)
		{
			return Data==creditNote;
		}

		/// <summary>
		/// Returns false without reloading while BeingEdited. A change to a customer class,
		/// customer or booking reloads but still returns false. Acting on this note, or saving any
		/// invoice, reloads and returns true.
		/// </summary>
		protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{
			if (BeingEdited)
			{
				return false;
			}

			// Refresh if details on a linked about is edited
            if (Item is CustomerClassData || Item is CustomerData || Item is BookingData)
            {
                ReloadView();
            }

			if (Item==creditNote || (Item is InvoiceData && Action==CWTabDropTreeDataActionType.AfterSaved))
			{
				ReloadView();
				return true;
			}
			return false;

		}

        /// <summary>
        /// Each early return clears the editing mark, so a blank row or an item without a
        /// CustomerData does nothing. A different customer reloads that customer's bookings and,
        /// for a saved note, saves CustomerID.
        /// </summary>
        private void cbCustomers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!EventsSuspended)
            {
                MarkForEditing(true);
                if (cbCustomers.SelectedIndex == -1) { MarkForEditing(false); return; }
                CWImageComboBoxItem item = cbCustomers.Items[cbCustomers.SelectedIndex] as CWImageComboBoxItem;
                if (item == null) { MarkForEditing(false); return; }
                CustomerData newData = item.Tag as CustomerData;
                if (newData == null) { MarkForEditing(false); return; }

                if (newData != creditNote.Customer)
                {
                    creditNote.Customer = newData;
                    LoadBookings();
                    if (creditNote.ID > 0)
                    {
                        SaveDataObject("CustomerID");
                    }
                }
                SetTitle();
                RecreateCreditNote();
                MarkForEditing(false);
            }
        }
        /// <summary>
        /// Builds the template variables and writes five template parts into
        /// Invoices\creditNote_&lt;ID&gt;.html under the shared data path. It then points the
        /// browser at that file. Unsaved notes have ID 0, so they are all written to
        /// creditNote_0.html.
        /// </summary>
        private void RecreateCreditNote()
        {
            // Total up the line in this new invoice.
            SalesTaxSummaryLineCollection salesTaxLines = new SalesTaxSummaryLineCollection();
            // One tax line: the note's subtotal at the booking's retainer rate. With no booking
            // the breakdown has no lines.
            if (SelectedBooking != null)
            {
                double retainerSalesTaxPercentage = SelectedBooking.GetRetainerSalesTaxPercentage();
                SalesTaxRateData retainerSalesTaxData = new SalesTaxRateData();
                retainerSalesTaxData.RatePercent = retainerSalesTaxPercentage;
                salesTaxLines.Add(new SalesTaxSummaryLine(creditNote.SubTotalAmount, retainerSalesTaxData));
            }
            salesTaxLines.SortAndMergeToPercentages();

            // Add in data which comes from properties in this application.
            Dictionary<string, string> variables = new Dictionary<string, string>();
            variables.Add("CURRENCYSYMBOLHTML", MainForm.Globals.CurrencySymbolHTML);
            if (creditNote.InvoiceNum > 0)
            {
                variables.Add("FriendlyCreditNoteNumber", creditNote.InvoiceNum.ToString());
            }
            else
            {
                variables.Add("FriendlyCreditNoteNumber", "TBC");
            }
            // Stored amounts are negative for a credit and are negated for display, so a
            // GrandTotalAmount of -120.00 prints as 120.00.
            double CRSubTotalAmount = -(creditNote.SubTotalAmount);
            double CRVATAmount = -(creditNote.SalesTaxAmount);
            double CRGrandTotalAmount = -(creditNote.GrandTotalAmount);
            variables.Add("CRSubTotalAmount", CRSubTotalAmount.ToString("0.00"));
            variables.Add("CRGrandTotalAmount", CRGrandTotalAmount.ToString("0.00"));

            // Create VAT Breakdown HTML
            if (MainForm.Globals.SalesTaxRegistered)
            {
                // The header and footer are passed null data, so ParseFile returns them as raw
                // text without substitution. Each line is parsed against its SalesTaxSummaryLine.
                StringBuilder sbVATsummary = new StringBuilder(2048);
                String s = ParseFile("creditNote_VAT_breakdown_header.txt", null, variables);
                sbVATsummary.Append(s);
                for (int j = 0; j < salesTaxLines.Count; j++)
                {
                    string myLine = ParseFile("creditNote_VAT_breakdown_line.txt", salesTaxLines[j], variables);
                    sbVATsummary.Append(myLine);
                }
                string sf = ParseFile("creditNote_VAT_breakdown_footer.txt", null, variables);
                sbVATsummary.Append(sf);

                variables.Add("VATSUMMARY", sbVATsummary.ToString());
                variables.Add("VATLABEL", "VAT Total");
                // Unlike the other amounts, CRVATAmount carries the currency symbol itself.
                variables.Add("CRVATAmount", MainForm.Globals.CurrencySymbolHTML + " " + CRVATAmount.ToString("0.00"));
            }
            else
            {
                // Empty values make the VAT placeholders render as nothing when the business is
                // not tax-registered.
                variables.Add("VATSUMMARY", "");
                variables.Add("VATLABEL", "");
                variables.Add("CRVATAmount", "");
            }

            // Open local HTML output file (and start writing to it)
            string HTMLpath = MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + creditNote.ID.ToString() + ".html";
            StreamWriter HTMLfile = null;
            try
            {
                // If the file cannot be opened, an error is shown and the browser keeps whatever
                // page it had.
                HTMLfile = new StreamWriter(HTMLpath);
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to write credit note to file.", "File write error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // HTML File START section
            string startHTML = ParseFile("creditNote_startHTML.txt", null, variables);
            // The start section is written raw (null data). The header, footer and end sections
            // are parsed against the credit note.
            HTMLfile.WriteLine(startHTML);

            // HTML File HEADER section
            string headerHTML = ParseFile("creditNote_header.txt", creditNote, variables);
            HTMLfile.WriteLine(headerHTML);

            // HTML File FOOTER section
            string footerHTML = ParseFile("creditNote_footer.txt", creditNote, variables);
            HTMLfile.WriteLine(footerHTML);

            // HTML File END section
            string endHTML = ParseFile("creditNote_endHTML.txt", creditNote, variables);
            HTMLfile.WriteLine(endHTML);

            // All done - flush and close HTML output file
            HTMLfile.Flush();
            HTMLfile.Close();
            HTMLfile.Dispose();
            HTMLfile = null;

            // Tell the web browser to go to the file we've just saved.
            try
            {
                // Refresh(Completely) forces a reload when Navigate targets the same path as the
                // last call.
                Application.DoEvents();
                wbInvoice.Navigate(HTMLpath);
                Application.DoEvents();
                wbInvoice.Refresh(WebBrowserRefreshOption.Completely);
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Reads a template from the Templates folder. It returns the raw text when data is null,
        /// or data.ParseText(text, vars) otherwise. Any failure while reading or parsing returns an
        /// error string, which ends up in the HTML instead of an exception.
        /// </summary>
        private string ParseFile(string FileName, CWTabDropTreeData data, Dictionary<string, string> vars)
        {
            try
            {
                StreamReader sr = new StreamReader(MainForm.Globals.SharedDataPath + "Templates\\" + FileName);
                string s = sr.ReadToEnd();
                sr.Close();
                if (data == null) { return s; }
                return data.ParseText(s, vars);
            }
            catch (Exception)
            {
            }
            return "Error - file '" + FileName + "' not found";
        }

        /// <summary>
        /// Copies the date into the note, saves InvoiceDate for a saved note and redraws the page.
        /// </summary>
        private void dtCreditNoteDate_ValueChanged(object sender, EventArgs e)
        {
            if (!EventsSuspended)
            {
                MarkForEditing(true);
                creditNote.InvoiceDate = dtCreditNoteDate.Value;
                if (creditNote.ID > 0)
                {
                    SaveDataObject("InvoiceDate");
                }
                RecreateCreditNote();
                MarkForEditing(false);
            }
        }



        /// <summary>
        /// Creation does not check status; SortButtons shows this button only for Not_raised.
        /// </summary>
        private void btnCreateCreditNote_Click(object sender, EventArgs e)
        {
            CreateDataObject();
        }


        /// <summary>
        /// Prints the HTML file through the browser. A Not_printed note becomes Not_sent; any other
        /// status is saved unchanged.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            MarkForEditing(true);
            if (creditNote == null) { return; }
            ShowBrowserDialog(wbInvoice.Print, MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + creditNote.ID.ToString() + ".html");
            if (creditNote.Status == InvoiceStatus.Not_printed)
            {
                creditNote.Status = InvoiceStatus.Not_sent;
            }
            SaveDataObject("Status");
            SortButtons();
            MarkForEditing(false);
        }

        /// <summary>
        /// Needs creditNote.Customer to be set, because its Email fills the dialog. Sends the
        /// chosen message through SMTP using host, port and credentials from Globals. A cancelled
        /// dialog or a failed send leaves the status as it was; a successful send sets Unpaid.
        /// </summary>
        private void btnEmail_Click(object sender, EventArgs e)
        {
            MarkForEditing(true);
            EmailReceipientsDialog ercd = new EmailReceipientsDialog();
            ercd.SetCustomerEmail(creditNote.Customer.Email);
            ercd.SetSubject("Credit Note " + creditNote.InvoiceNum.ToString() + " from " + MainForm.Globals.CompanyName);
            ercd.AttachmentFile = MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + creditNote.ID.ToString() + ".html";
            if (ercd.ShowDialog() != DialogResult.OK) { MarkForEditing(false); return; }

            MailMessage myMessage = ercd.GetMessage();
            SmtpClient smtpClient = new SmtpClient();
            smtpClient.Host = MainForm.Globals.SMTPHostName;
            smtpClient.Port = MainForm.Globals.SMTPPort;
            NetworkCredential creds = new NetworkCredential();
            creds.UserName = MainForm.Globals.SMTPUserName;
            creds.Password = MainForm.Globals.SMTPPassword;
            smtpClient.Credentials = creds;
            // The timeout is in milliseconds: 15000 is 15 seconds.
            smtpClient.Timeout = 15000;
            try
            {
                smtpClient.Send(myMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MarkForEditing(false);
                return;
            }

            creditNote.Status = InvoiceStatus.Unpaid;
            SaveDataObject("Status");

            SortButtons();
            MarkForEditing(false);
        }

        private void btnPageSettings_Click(object sender, EventArgs e)
        {
            ShowBrowserDialog(wbInvoice.ShowPageSetupDialog, MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + creditNote.ID.ToString() + ".html");
        }

        private void btnPrintPreview_Click(object sender, EventArgs e)
        {
            ShowBrowserDialog(wbInvoice.ShowPrintPreviewDialog, MainForm.Globals.SharedDataPath + "Invoices\\creditNote_" + creditNote.ID.ToString() + ".html");
        }

        /// <summary>
        /// Deletion is handed to the host as a data.invoice.delete request for this note.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            RequestAction(creditNote, "data.invoice.delete");
        }

        /// <summary>
        /// Saves straight through creditNote.Save instead of SaveDataObject, so the save does not
        /// depend on SelectedBooking or the ID check.
        /// </summary>
        private void btnMarkAsSent_Click(object sender, EventArgs e)
        {
            MarkForEditing(true);
            creditNote.Status = InvoiceStatus.Unpaid;
            creditNote.Save("Status");
            SortButtons();
            MarkForEditing(false);
        }

        /// <summary>
        /// Hides every button, then shows a set by status. Not_raised shows only Create.
        /// Not_printed adds Cancel, page settings, preview, print and e-mail. Not_sent adds Mark as
        /// Sent to that set. The four payment statuses match Not_printed. Any other status, or a
        /// null note, leaves them all hidden.
        /// </summary>
        private void SortButtons()
        {
            btnCreateCreditNote.Visible = false;
            btnCancel.Visible=false;

            btnPageSettings.Visible = false;
            btnPrint.Visible = false;
            btnPrintPreview.Visible = false;

            btnEmail.Visible = false;
            btnMarkAsSent.Visible=false;
            if (creditNote == null) { return; }
            switch (creditNote.Status)
            {
                case InvoiceStatus.Not_raised:
                    btnCreateCreditNote.Visible = true;
                    break;
                case InvoiceStatus.Not_printed:
                    btnCancel.Visible=true;

                    btnPageSettings.Visible = true;
                    btnPrintPreview.Visible = true;
                    btnPrint.Visible = true;

                    btnEmail.Visible = true;
                    break;
                case InvoiceStatus.Not_sent:
                    btnCancel.Visible=true;

                    btnPageSettings.Visible = true;
                    btnPrintPreview.Visible = true;
                    btnPrint.Visible = true;
  
                    btnEmail.Visible = true;
                    btnMarkAsSent.Visible = true;
                    btnCancel.Visible = true;
                    break;
                case InvoiceStatus.Unpaid:
                case InvoiceStatus.Part_paid:
                case InvoiceStatus.Deposit_paid:
                case InvoiceStatus.Fully_paid:
                    btnCancel.Visible = true;

                    btnPageSettings.Visible = true;
                    btnPrintPreview.Visible = true;
                    btnPrint.Visible = true;
                    
                    btnEmail.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Same reference test as CanKillSpecific.
        /// </summary>
        public override bool CanKill(object Data)
        {
            return (Data == creditNote);
        }

        /// <summary>
        /// Does nothing while ReadOnly, so a locked note keeps its stored amounts. MultiSelect is
        /// off, so at most one row is selected; it becomes SelectedBooking.
        /// </summary>
        private void CalculateAmounts()
        {
            if (!ReadOnly)
            {
                bool bSelected = false;
                for (int i = 0; i < lvBookings.Items.Count; i++)
                {
                    if (lvBookings.Items[i].Selected)
                    {
                        ListViewItem lvi = lvBookings.Items[i];
                        SelectedBooking = lvi.Tag as BookingData;
                        if (SelectedBooking != null)
                        {
                            if (rbCreditInFull.Checked)
                            {
                                // A full credit is the whole retainer as a negative gross, and it
                                // clears any withholding.
                                creditNote.GrandTotalAmount = -(SelectedBooking.RetainerAmount);
                                WorkOutSalesTaxOnCredit();
                                creditNote.RetainerCreditInfo.AmountWithheld = 0;
                                creditNote.RetainerCreditInfo.ReasonForWithholding = "";
                                creditNote.RetainerCreditInfo.BookingID = SelectedBooking.ID;
                                creditNote.Name = "Retainer for booking " + SelectedBooking.LocationText + " on " + SelectedBooking.BookingStart.ToString("dd MMM yyyy") + " credited in full.";

                            }
                            else
                            {
                                // A withheld amount above the retainer is clamped to the retainer
                                // and written back to the box, giving a zero credit.
                                if (creditNote.RetainerCreditInfo.AmountWithheld > SelectedBooking.RetainerAmount)
                                {
                                    MessageBox.Show("The amount to withhold is greater than the total retainer on this booking.\n\nThe withheld amount will be adjusted", "Witheld amount too large", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    creditNote.RetainerCreditInfo.AmountWithheld = SelectedBooking.RetainerAmount;
                                    tbAmountWithheld.Text = creditNote.RetainerCreditInfo.AmountWithheld.ToString("0.00");
                                }
                                // For example, a retainer of 150.00 with 30.00 withheld gives a
                                // grand total of -120.00. A withheld amount of 0 under this option
                                // is named like a full credit.
                                creditNote.GrandTotalAmount = -(SelectedBooking.RetainerAmount - creditNote.RetainerCreditInfo.AmountWithheld);
                                WorkOutSalesTaxOnCredit();
                                creditNote.RetainerCreditInfo.BookingID = SelectedBooking.ID;
                                if (creditNote.RetainerCreditInfo.AmountWithheld == 0)
                                {
                                    creditNote.Name = "Retainer for booking " + SelectedBooking.LocationText + " on " + SelectedBooking.BookingStart.ToString("dd MMM yyyy") + " credited in full.";
                                }
                                else
                                {
                                    creditNote.Name = "Retainer for booking " + SelectedBooking.LocationText + " on " + SelectedBooking.BookingStart.ToString("dd MMM yyyy") + " - " + creditNote.RetainerCreditInfo.AmountWithheld.ToString("0.00") + " withheld: " + creditNote.RetainerCreditInfo.ReasonForWithholding;
                                }
                            }

                        }
                        bSelected = true;
                    }
                }
                // With no row selected, the totals and the booking link are zeroed.
                if (!bSelected)
                {
                    creditNote.SubTotalAmount = 0;
                    creditNote.SalesTaxAmount = 0;
                    creditNote.GrandTotalAmount = 0;
                    creditNote.RetainerCreditInfo.AmountWithheld = 0;
                    creditNote.RetainerCreditInfo.ReasonForWithholding = "";
                    creditNote.RetainerCreditInfo.BookingID = 0;
                }
            }
        }

        /// <summary>
        /// FormLoaded stops this from running while the form is still being built. Choosing a
        /// booking recalculates, redraws and saves for a saved note.
        /// </summary>
        private void lvBookings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
                CalculateAmounts();
                RecreateCreditNote();
                SaveDataObject("LinkedInvoice");
                MarkForEditing(false);
            }
        }
        /// <summary>
        /// Splits the gross total into net and tax at the booking's retainer rate. Tax is the
        /// remainder, so net plus tax always equals the gross. For example, -120.00 at 20%: net =
        /// RoundOff(-120 / 1.2) = -100.00 and tax = -20.00. Callers must have a non-null
        /// SelectedBooking.
        /// </summary>
        private void WorkOutSalesTaxOnCredit()
        {
            double retainerSalesTaxPercentage = SelectedBooking.GetRetainerSalesTaxPercentage();
            creditNote.SubTotalAmount = CWNumeric.RoundOff(creditNote.GrandTotalAmount / (1 + retainerSalesTaxPercentage / 100.0));
            creditNote.SalesTaxAmount = creditNote.GrandTotalAmount - creditNote.SubTotalAmount;
        }
        /// <summary>
        /// Stores the new widths so the constructor can restore them next time.
        /// </summary>
        private void lvBookings_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWListView.SaveColumnWidths(lvBookings);
        }

        /// <summary>
        /// Only rbWithholdPart is wired. Both radios share tabDetails as parent, so switching
        /// either way toggles this button and runs the handler.
        /// </summary>
        private void rbWithholdPart_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
                gbWithhold.Enabled = rbWithholdPart.Checked;
                CalculateAmounts();
                RecreateCreditNote();
                SaveDataObject("Amount");
                MarkForEditing(false);
            }
        }

        /// <summary>
        /// Parses with CWString.StrToDouble; only a changed value recalculates and saves.
        /// CalculateAmounts may clamp the value and rewrite the box.
        /// </summary>
        private void tbAmountWithheld_Leave(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
                double amt = CWString.StrToDouble(tbAmountWithheld.Text);
                if (amt != creditNote.RetainerCreditInfo.AmountWithheld)
                {
                    creditNote.RetainerCreditInfo.AmountWithheld = amt;

                    CalculateAmounts();
                    RecreateCreditNote();
                    SaveDataObject("Amount");
                }
                MarkForEditing(false);
            }
        }

        /// <summary>
        /// The reason feeds into the note's Name when part is withheld, so a changed reason
        /// recalculates before it is saved.
        /// </summary>
        private void tbReason_Leave(object sender, EventArgs e)
        {
            if (FormLoaded && !EventsSuspended)
            {
                MarkForEditing(true);
                if (tbReason.Text != creditNote.RetainerCreditInfo.ReasonForWithholding)
                {
                    creditNote.RetainerCreditInfo.ReasonForWithholding = tbReason.Text;

                    CalculateAmounts();
                    RecreateCreditNote();
                    SaveDataObject("ReasonForWithholding");
                }
                MarkForEditing(false);
            }
        }


		#region CODE-EDITOR-GENERATED STUFF
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a true disposing call releases the designer components.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Designer layout: rbCreditInFull starts checked and gbWithhold disabled, which matches a
		/// full credit. The handlers are attached here.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.gbWithhold = new System.Windows.Forms.GroupBox();
            this.tbReason = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbAmountWithheld = new System.Windows.Forms.TextBox();
            this.rbWithholdPart = new System.Windows.Forms.RadioButton();
            this.rbCreditInFull = new System.Windows.Forms.RadioButton();
            this.gbFullInvoice = new System.Windows.Forms.GroupBox();
            this.lvBookings = new System.Windows.Forms.ListView();
            this.colInvoiceNum = new System.Windows.Forms.ColumnHeader();
            this.colBookingDate = new System.Windows.Forms.ColumnHeader();
            this.colLocations = new System.Windows.Forms.ColumnHeader();
            this.colRetainer = new System.Windows.Forms.ColumnHeader();
            this.dtCreditNoteDate = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.cbCustomers = new GarleLia.CWImageComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnEmail = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnCreateCreditNote = new System.Windows.Forms.Button();
            this.btnMarkAsSent = new System.Windows.Forms.Button();
            this.btnPageSettings = new System.Windows.Forms.Button();
            this.btnPrintPreview = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.wbInvoice = new System.Windows.Forms.WebBrowser();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.gbWithhold.SuspendLayout();
            this.gbFullInvoice.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(707, 654);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(7, 29);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(697, 619);
            this.tabControl1.TabIndex = 19;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.gbWithhold);
            this.tabDetails.Controls.Add(this.rbWithholdPart);
            this.tabDetails.Controls.Add(this.rbCreditInFull);
            this.tabDetails.Controls.Add(this.gbFullInvoice);
            this.tabDetails.Controls.Add(this.dtCreditNoteDate);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Controls.Add(this.cbCustomers);
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(689, 593);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Retainer Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // gbWithhold
            // 
            this.gbWithhold.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbWithhold.Controls.Add(this.tbReason);
            this.gbWithhold.Controls.Add(this.label3);
            this.gbWithhold.Controls.Add(this.label2);
            this.gbWithhold.Controls.Add(this.tbAmountWithheld);
            this.gbWithhold.Enabled = false;
            this.gbWithhold.Location = new System.Drawing.Point(100, 482);
            this.gbWithhold.Name = "gbWithhold";
            this.gbWithhold.Size = new System.Drawing.Size(570, 105);
            this.gbWithhold.TabIndex = 54;
            this.gbWithhold.TabStop = false;
            this.gbWithhold.Text = "Amount and reason for withholding amount";
            // 
            // tbReason
            // 
            this.tbReason.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbReason.Location = new System.Drawing.Point(103, 43);
            this.tbReason.Multiline = true;
            this.tbReason.Name = "tbReason";
            this.tbReason.Size = new System.Drawing.Size(461, 55);
            this.tbReason.TabIndex = 50;
            this.tbReason.Leave += new System.EventHandler(this.tbReason_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 21);
            this.label3.TabIndex = 49;
            this.label3.Text = "Reason";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 21);
            this.label2.TabIndex = 47;
            this.label2.Text = "Amount Withheld";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbAmountWithheld
            // 
            this.tbAmountWithheld.Location = new System.Drawing.Point(103, 17);
            this.tbAmountWithheld.Name = "tbAmountWithheld";
            this.tbAmountWithheld.Size = new System.Drawing.Size(69, 20);
            this.tbAmountWithheld.TabIndex = 48;
            this.tbAmountWithheld.Leave += new System.EventHandler(this.tbAmountWithheld_Leave);
            // 
            // rbWithholdPart
            // 
            this.rbWithholdPart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbWithholdPart.AutoSize = true;
            this.rbWithholdPart.Location = new System.Drawing.Point(84, 459);
            this.rbWithholdPart.Name = "rbWithholdPart";
            this.rbWithholdPart.Size = new System.Drawing.Size(182, 17);
            this.rbWithholdPart.TabIndex = 53;
            this.rbWithholdPart.Text = "Withhold part of all of this retainer";
            this.rbWithholdPart.UseVisualStyleBackColor = true;
            this.rbWithholdPart.CheckedChanged += new System.EventHandler(this.rbWithholdPart_CheckedChanged);
            // 
            // rbCreditInFull
            // 
            this.rbCreditInFull.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbCreditInFull.AutoSize = true;
            this.rbCreditInFull.Checked = true;
            this.rbCreditInFull.Location = new System.Drawing.Point(84, 436);
            this.rbCreditInFull.Name = "rbCreditInFull";
            this.rbCreditInFull.Size = new System.Drawing.Size(151, 17);
            this.rbCreditInFull.TabIndex = 52;
            this.rbCreditInFull.TabStop = true;
            this.rbCreditInFull.Text = "Credit these retainers in full";
            this.rbCreditInFull.UseVisualStyleBackColor = true;
            // 
            // gbFullInvoice
            // 
            this.gbFullInvoice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbFullInvoice.Controls.Add(this.lvBookings);
            this.gbFullInvoice.Location = new System.Drawing.Point(84, 64);
            this.gbFullInvoice.Name = "gbFullInvoice";
            this.gbFullInvoice.Size = new System.Drawing.Size(586, 366);
            this.gbFullInvoice.TabIndex = 46;
            this.gbFullInvoice.TabStop = false;
            this.gbFullInvoice.Text = "Bookings for which a refund of the retainer is due";
            // 
            // lvBookings
            // 
            this.lvBookings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvBookings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colInvoiceNum,
            this.colBookingDate,
            this.colLocations,
            this.colRetainer});
            this.lvBookings.FullRowSelect = true;
            this.lvBookings.HideSelection = false;
            this.lvBookings.Location = new System.Drawing.Point(6, 19);
            this.lvBookings.MultiSelect = false;
            this.lvBookings.Name = "lvBookings";
            this.lvBookings.Size = new System.Drawing.Size(574, 341);
            this.lvBookings.TabIndex = 0;
            this.lvBookings.UseCompatibleStateImageBehavior = false;
            this.lvBookings.View = System.Windows.Forms.View.Details;
            this.lvBookings.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvBookings_ColumnWidthChanged);
            this.lvBookings.SelectedIndexChanged += new System.EventHandler(this.lvBookings_SelectedIndexChanged);
            // 
            // colInvoiceNum
            // 
            this.colInvoiceNum.Text = "Num";
            this.colInvoiceNum.Width = 50;
            // 
            // colBookingDate
            // 
            this.colBookingDate.Text = "Booking Date";
            this.colBookingDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colBookingDate.Width = 80;
            // 
            // colLocations
            // 
            this.colLocations.Text = "Location(s)";
            this.colLocations.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colLocations.Width = 324;
            // 
            // colRetainer
            // 
            this.colRetainer.Text = "Retainer";
            this.colRetainer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colRetainer.Width = 80;
            // 
            // dtCreditNoteDate
            // 
            this.dtCreditNoteDate.Location = new System.Drawing.Point(85, 38);
            this.dtCreditNoteDate.Name = "dtCreditNoteDate";
            this.dtCreditNoteDate.Size = new System.Drawing.Size(135, 20);
            this.dtCreditNoteDate.TabIndex = 3;
            this.dtCreditNoteDate.ValueChanged += new System.EventHandler(this.dtCreditNoteDate_ValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 21);
            this.label4.TabIndex = 41;
            this.label4.Text = "Credit Date";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbCustomers
            // 
            this.cbCustomers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbCustomers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomers.FormattingEnabled = true;
            this.cbCustomers.ItemHeight = 20;
            this.cbCustomers.Location = new System.Drawing.Point(85, 6);
            this.cbCustomers.Name = "cbCustomers";
            this.cbCustomers.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbCustomers.Size = new System.Drawing.Size(331, 26);
            this.cbCustomers.TabIndex = 1;
            this.cbCustomers.SelectedIndexChanged += new System.EventHandler(this.cbCustomers_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 26);
            this.label1.TabIndex = 36;
            this.label1.Text = "Customer";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnEmail);
            this.tabPage1.Controls.Add(this.btnCancel);
            this.tabPage1.Controls.Add(this.btnCreateCreditNote);
            this.tabPage1.Controls.Add(this.btnMarkAsSent);
            this.tabPage1.Controls.Add(this.btnPageSettings);
            this.tabPage1.Controls.Add(this.btnPrintPreview);
            this.tabPage1.Controls.Add(this.btnPrint);
            this.tabPage1.Controls.Add(this.wbInvoice);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(689, 593);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "Credit Note";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnEmail
            // 
            this.btnEmail.Location = new System.Drawing.Point(321, 32);
            this.btnEmail.Name = "btnEmail";
            this.btnEmail.Size = new System.Drawing.Size(100, 23);
            this.btnEmail.TabIndex = 8;
            this.btnEmail.Text = "E-mail";
            this.btnEmail.UseVisualStyleBackColor = true;
            this.btnEmail.Click += new System.EventHandler(this.btnEmail_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(109, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel c/note";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnCreateCreditNote
            // 
            this.btnCreateCreditNote.Location = new System.Drawing.Point(3, 3);
            this.btnCreateCreditNote.Name = "btnCreateCreditNote";
            this.btnCreateCreditNote.Size = new System.Drawing.Size(100, 23);
            this.btnCreateCreditNote.TabIndex = 5;
            this.btnCreateCreditNote.Text = "Create c/note";
            this.btnCreateCreditNote.UseVisualStyleBackColor = true;
            this.btnCreateCreditNote.Click += new System.EventHandler(this.btnCreateCreditNote_Click);
            // 
            // btnMarkAsSent
            // 
            this.btnMarkAsSent.Location = new System.Drawing.Point(215, 3);
            this.btnMarkAsSent.Name = "btnMarkAsSent";
            this.btnMarkAsSent.Size = new System.Drawing.Size(100, 23);
            this.btnMarkAsSent.TabIndex = 4;
            this.btnMarkAsSent.Text = "Mark as Sent";
            this.btnMarkAsSent.UseVisualStyleBackColor = true;
            this.btnMarkAsSent.Click += new System.EventHandler(this.btnMarkAsSent_Click);
            // 
            // btnPageSettings
            // 
            this.btnPageSettings.Location = new System.Drawing.Point(3, 32);
            this.btnPageSettings.Name = "btnPageSettings";
            this.btnPageSettings.Size = new System.Drawing.Size(100, 23);
            this.btnPageSettings.TabIndex = 3;
            this.btnPageSettings.Text = "Page Settings...";
            this.btnPageSettings.UseVisualStyleBackColor = true;
            this.btnPageSettings.Click += new System.EventHandler(this.btnPageSettings_Click);
            // 
            // btnPrintPreview
            // 
            this.btnPrintPreview.Location = new System.Drawing.Point(109, 32);
            this.btnPrintPreview.Name = "btnPrintPreview";
            this.btnPrintPreview.Size = new System.Drawing.Size(100, 23);
            this.btnPrintPreview.TabIndex = 2;
            this.btnPrintPreview.Text = "Print Preview";
            this.btnPrintPreview.UseVisualStyleBackColor = true;
            this.btnPrintPreview.Click += new System.EventHandler(this.btnPrintPreview_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(215, 32);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(100, 23);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "Print ...";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // wbInvoice
            // 
            this.wbInvoice.AllowWebBrowserDrop = false;
            this.wbInvoice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wbInvoice.IsWebBrowserContextMenuEnabled = false;
            this.wbInvoice.Location = new System.Drawing.Point(0, 61);
            this.wbInvoice.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbInvoice.Name = "wbInvoice";
            this.wbInvoice.Size = new System.Drawing.Size(686, 532);
            this.wbInvoice.TabIndex = 0;
            this.wbInvoice.WebBrowserShortcutsEnabled = false;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(697, 20);
            this.lblTitle.TabIndex = 18;
            this.lblTitle.Text = "Credit Retainer Refund: [new]";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(681, 1);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "X";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // EditRetainerCreditView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "EditRetainerCreditView";
            this.Size = new System.Drawing.Size(707, 654);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.gbWithhold.ResumeLayout(false);
            this.gbWithhold.PerformLayout();
            this.gbFullInvoice.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #endregion
    }
}
