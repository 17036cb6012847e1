using System;
using System.Windows.Forms;

using GarleLia;
using CWSystem2;
using CWAccounting.UK;

namespace Premises2009
{
    partial class MainForm
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Handles the Click event of the mnuNewExtraGroup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuNewExtraGroup_Click(object sender, EventArgs e)
        {
            ParseCommand("data.extraclass.new", null);
        }

        /// <summary>
        /// Occurs after a tree node is moved into a new position in the <see cref="cwExtras"/> tree.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GarleLia.CWTabDropTreeMovedEventArgs"/> instance containing the event data.</param>
        private void cwExtras_AfterItemMove(object sender, GarleLia.CWTabDropTreeMovedEventArgs e)
        {
            if (e.fromNode != null)
            {
                GarleLia.CWTabTag myTag = e.fromNode.Tag as GarleLia.CWTabTag;
                if (myTag != null)
                {
                    if (myTag.ClassNode)
                    {
                        throw new NotImplementedException("Class nodes cannot be moved yet!");
                    }
                    else
                    {
                        HireableItemData extra = myTag.Data as HireableItemData;
                        if (extra != null)
                        {
                            extra.SetParent(extra.ParentID);
                            extra.Save("Group");
                        }
                    }
                }
            }
            e.Cancel = false;
        }

        /// <summary>
        /// Handles the Click event of the mnuFileOpenDatabase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuFileOpenDatabase_Click(object sender, EventArgs e)
        {
            SelectDatabase dlg = new SelectDatabase();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                CWSystem2.CWDatabase.CloseConnection();
                LoadDatabase();
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuGlobalVariables control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuGlobalVariables_Click(object sender, EventArgs e)
        {
            EditGlobalVariables dlg = new EditGlobalVariables();
            dlg.ShowDialog();
            LoadGlobalTexts();
        }

        /// <summary>
        /// Handles the Click event of the mnuChangePassword control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuChangePassword_Click(object sender, EventArgs e)
        {
            using (ChangePasswordDialog dlg = new ChangePasswordDialog(DataSystem.User))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuFileExit control: closing the main window asks for confirmation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the mnuNewPeriodBooking control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuNewPeriodBooking_Click(object sender, EventArgs e)
        {
            PeriodicBookingDialog dlg = new PeriodicBookingDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DateTime start = dlg.FirstDate.Date.AddMinutes(dlg.StartTime.TotalMinutes);
                DateTime end = dlg.FirstDate.Date.AddMinutes(dlg.EndTime.TotalMinutes);
                DateTime endDate = dlg.LastDate.Date;
                CustomerData customer = dlg.GetCustomer();
                LocationDataCollection locs = dlg.GetLocations();
                BookingData masterBooking = null;
                bool finished = false;
                while (!finished)
                {
                    BookingData booking = DataSystem.CreateBookingData();
                    booking.MasterBooking = masterBooking;
                    if (masterBooking != null)
                        booking.MasterBookingID = masterBooking.ID;
                    booking.Customer = customer;
                    booking.BookingStart = start;
                    booking.BookingEnd = end;
                    booking.BookingStatus = BookedStatus.Provisional;
                    for (int loop = 0; loop < locs.Count; loop++)
                        booking.Locations.Add(locs[loop]);

                    booking.Save("Create");
                    if (masterBooking == null)
                        masterBooking = booking;
                    switch (dlg.Period)
                    {
                        case PeriodBookingPeriod.daily:
                            start = start.AddDays(1);
                            end = end.AddDays(1);
                            break;
                        case PeriodBookingPeriod.weekly:
                            start = start.AddDays(7);
                            end = end.AddDays(7);
                            break;
                        case PeriodBookingPeriod.fortnightly:
                            start = start.AddDays(14);
                            end = end.AddDays(14);
                            break;
                        case PeriodBookingPeriod.monthly:
                            start = start.AddMonths(1);
                            end = end.AddMonths(1);
                            break;
                    }
                    if (start.Date > endDate)
                        finished = true;
                }
                ParseCommand("data.booking.edit", masterBooking);
            }
        }

        #region Context menu support for the bookings tree
        /// <summary>
        /// Handles the Click event of the mnuViewInvoice control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuViewInvoice_Click(object sender, EventArgs e)
        {
            ParseCommand("data.booking.viewinvoice", ContextBookingItem);
        }

        /// <summary>
        /// Handles the Click event of the mnuDeleteBooking control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuDeleteBooking_Click(object sender, EventArgs e)
        {
            ParseCommand("data.booking.delete", ContextBookingItem);
        }

        /// <summary>
        /// Custom action event for the booking tree context menu.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GarleLia.CWTabDropTreeDataActionEventArgs"/> instance containing the event data.</param>
        private void bookingContextMenu1_Action(object sender, GarleLia.CWTabDropTreeDataActionEventArgs e)
        {
            ParseCommand((string)e.Data, e.Item);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles the FormClosing event of the MainForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If the user is trying to close the form but it's not forced, ask them if they're sure
            if ((e.CloseReason == CloseReason.UserClosing) && (ForcedClosure == false))
            {
                if (MessageBox.Show("Are you sure you wish to exit Premises 2009?", "Confirm application exit", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuReceivePayment control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuReceivePayment_Click(object sender, EventArgs e)
        {
            ParseCommand("data.payment.new", null);
        }

        /// <summary>
        /// Handles the DropDownOpening event of the mnuViewHeader control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuViewHeader_DropDownOpening(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the Click event of the mnuShowDiary control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuShowDiary_Click(object sender, EventArgs e)
        {
            ParseCommand("window.open.diary", null);
        }

        /// <summary>
        /// Handles the Click event of the mnuShowToDoList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuShowToDoList_Click(object sender, EventArgs e)
        {
            ParseCommand("window.open.todolist", null);
        }

        /// <summary>
        /// Handles the Click event of the mnuCreateCreditNote control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuCreateCreditNote_Click(object sender, EventArgs e)
        {
            ParseCommand("data.creditnote.new", null);
        }

        /// <summary>
        /// Handles the Click event of the mnuMakeRefund control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuMakeRefund_Click(object sender, EventArgs e)
        {
            ParseCommand("data.refund.new", null);
        }

        private void mnuImages_Click(object sender, EventArgs e)
        {
            ParseCommand("data.image.edit", null);
        }

        /// <summary>
        /// Handles the Click event of the mnuUpdateApplication control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuUpdateApplication_Click(object sender, EventArgs e)
        {
            UpdateDialog dlg = new UpdateDialog();
            if (dlg.ShowDialog() == DialogResult.Abort)
            {
                ForcedClosure = true;
                this.Close();
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuRegister control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuRegister_Click(object sender, EventArgs e)
        {
            Licence myLicence = new Licence();
            myLicence.ReadLicenceFile();
            myLicence.RegisterNow();
        }

        /// <summary>
        /// Handles the Click event of the mnuAbout control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            AboutBox dlg = new AboutBox();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Handles the Click event of the mnuPurchase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuPurchase_Click(object sender, EventArgs e)
        {
            Licence myLicence = new Licence();
            myLicence.ReadLicenceFile();
            myLicence.Purchase();
        }

        /// <summary>
        /// Handles the Click event of the mnuViewManual control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuViewManual_Click(object sender, EventArgs e)
        {
            OpenDocument(ApplicationFilePath + "\\Premises 2009 User Manual.pdf");
        }
        #endregion

        /// <summary>
        /// Handles the Click event of the mnuNewBooking control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mnuNewBooking_Click(object sender, EventArgs e)
        {
            ParseCommand("data.booking.new", null);
        }

        /// <summary>
        /// Occurs when the location report menu item is opening.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void locationsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(locationsToolStripMenuItem, "location");
        }

        /// <summary>
        /// Occurs when the customers report menu item is opening.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void customersToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(customersToolStripMenuItem, "customer");
        }

        /// <summary>
        /// Occurs when the miscellaneous report menu item is opening.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void miscellaneousToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            LoadReports(miscellaneousToolStripMenuItem, "misc");
        }

    }
}
