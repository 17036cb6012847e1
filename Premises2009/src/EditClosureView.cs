/*
 * A tab view for editing one location closure: its text, closure group, location or location
 * group, the days it covers and the times of day. The view holds one closure and a LoadingData
 * flag. Reload copies the closure into the controls with the flag raised, so the change handlers
 * ignore those writes. After that, each handler writes the user's edit back to the closure. A
 * closure that already has an ID is saved at once, one field at a time, tagged with an action
 * string; if CanSaveClosure refuses, the old value is put back and the view reloads. A new closure
 * (ID 0) stays in memory until the Create Closure button adds it to the data system and saves it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GarleLia;
using CWSystem2;

namespace Premises2009
{
    public class EditClosureView : Premises2009.TabView
    {
        /// <summary>
        /// The closure being edited. Every handler reads it and writes to it. The constructors set
        /// it, and only constructor code replaces it.
        /// </summary>
        public LocationClosureData closure;
        /// <summary>
        /// Raised while code fills the controls. Handlers that check it return early, so values set
        /// by code are not taken as user edits and saved.
        /// </summary>
        bool LoadingData;

        /// <summary>
        /// Used for a new closure. It gets a fresh object from the data system, fills both lists,
        /// then runs Reload so the controls show that object's values.
        /// </summary>
        public EditClosureView()
        {
            closure = MainForm.DataSystem.CreateLocationClosureData();
            InitializeComponent();
            Initialise();
            Reload();
        }

        /// <summary>
        /// Edits an existing closure. Unlike the other constructor it does not call Reload, so the
        /// controls keep their designer defaults until Reload is called.
        /// </summary>
        public EditClosureView(LocationClosureData closure)
        {
            InitializeComponent();
            this.closure = closure;
            Initialise();
        }

        protected override void SetDataObject(PremisesData data)
        {
        }
        protected override void SetControls()
        {
        }
        /// <summary>
        /// Only a closure with an ID is saved here. A new one is saved through CreateDataObject or
        /// the Create Closure button.
        /// </summary>
        protected override void SaveDataObject(string ActionData)
        {
            if (closure.ID > 0)
                closure.Save(ActionData);
        }
        protected override void CreateDataObject()
        {
            closure.Save("Create");
        }

        /// <summary>
        /// Disables every editor and its add-button. The Close button is left alone so the view can
        /// still be closed.
        /// </summary>
        protected override void SetControlsToReadOnly()
        {
            tbClosureText.Enabled = false;

            cbClosureType.Enabled = false;
            btnNewClosureType.Enabled = false;

            cbLocation.Enabled = false;
            btnNewLocation.Enabled = false;

            rbOneDay.Enabled = false;
            dtOneDayDate.Enabled = false;

            rbMultipleDays.Enabled = false;
            dtStartDate.Enabled = false;
            dtEndDate.Enabled = false;

            cbMondays.Enabled = false;
            cbTuesdays.Enabled = false;
            cbWednesdays.Enabled = false;
            cbThursdays.Enabled = false;
            cbFridays.Enabled = false;
            cbSaturdays.Enabled = false;
            cbSundays.Enabled = false;

            rbAllDay.Enabled = false;
            rbBetweenTimes.Enabled = false;
            dtStartTime.Enabled = false;
            dtEndTime.Enabled = false;
        }
        /// <summary>
        /// Enables every editor, whatever the one-day or all-day choice, so the date, weekday and
        /// time pickers are all enabled afterwards.
        /// </summary>
        protected override void SetControlsToReadWrite()
        {
            tbClosureText.Enabled = true;

            cbClosureType.Enabled = true;
            btnNewClosureType.Enabled = true;

            cbLocation.Enabled = true;
            btnNewLocation.Enabled = true;

            rbOneDay.Enabled = true;
            dtOneDayDate.Enabled = true;

            rbMultipleDays.Enabled = true;
            dtStartDate.Enabled = true;
            dtEndDate.Enabled = true;

            cbMondays.Enabled = true;
            cbTuesdays.Enabled = true;
            cbWednesdays.Enabled = true;
            cbThursdays.Enabled = true;
            cbFridays.Enabled = true;
            cbSaturdays.Enabled = true;
            cbSundays.Enabled = true;

            rbAllDay.Enabled = true;
            rbBetweenTimes.Enabled = true;
            dtStartTime.Enabled = true;
            dtEndTime.Enabled = true;
        }


        /// <summary>
        /// Fills the group and location lists with the flag raised, so any selection events from
        /// the refill are ignored.
        /// </summary>
        public void Initialise()
        {
            LoadingData = true;
            LoadClasses();
            LoadLocations();
            LoadingData = false;
        }

        void LoadClasses()
        {
            MainForm.DataSystem.LocationClosureClasses.LoadIntoCWImageComboBox(cbClosureType, true);
        }
        /// <summary>
        /// After the data system fills the list, an "ALL LOCATIONS" entry with a null tag goes in
        /// at index 0. Reload and DoPassAction rely on index 0 meaning "no location and no group".
        /// </summary>
        void LoadLocations()
        {
            MainForm.DataSystem.LocationClasses.LoadIntoCWImageComboBox(cbLocation, true, false, true );

            CWImageComboBoxItem newItem = new CWImageComboBoxItem("ALL LOCATIONS", MainForm.SystemImages.Images[14], null);
            cbLocation.Items.Insert(0, newItem);
        }

        /// <summary>
        /// Copies the closure into every control and sets the buttons for the closure's state. With
        /// ID 0, Create is enabled and Delete is disabled. With an ID, the path depends on whether
        /// the closure's group is archived.
        /// </summary>
        public void Reload()
        {
            LoadingData = true;

            lblTitle.Text = "Closure: " + closure.Name;
            if ( closure.ID == 0 )
            {
                btnSaveClosure.Enabled = true;
                btnDeleteClosure.Enabled = false;
                Enabled = true;
            }
            else
            {
				// Archived group, view not read-only: the user is asked what to do. No leaves the
				// view editable. Cancel shrinks the group list to the current group alone and
				// makes the view read-only. Yes asks the host to reactivate the group, then
				// reloads the list so the group is there again.
				if ( closure.Class.Archived )
				{
					if ( !IsReadOnly )
                    {
                        EditingChildOfArchivedItemDialog d = new EditingChildOfArchivedItemDialog();
                        DialogResult result = d.ShowDialog("closure", closure.Name);
                        switch (result)
                        {
                            case DialogResult.No:
                                break;
                            case DialogResult.Cancel:
                                cbClosureType.Items.Clear();
                                cbClosureType.Items.Add(new CWImageComboBoxItem(closure.Class.Name, closure.Class.ColorIconImage, closure.Class));
                                SetReadOnly(true);
                                break;
                            case DialogResult.Yes:
                                RequestAction(closure.Class, "data.closureclass.activate");
                                LoadClasses();
                                break;
                        }
                    }
				}
				else
				{
                    // Normal existing closure: editable, Create disabled since it is already
                    // stored, Delete enabled.
                    SetReadOnly(false);
					btnSaveClosure.Enabled = false;
					btnDeleteClosure.Enabled = true;
                    tbClosureType.ReadOnly = true;
				}
            }

            // Button visibility comes from the user's rights and is applied on every reload, on
            // top of the enabled states set above.
            btnSaveClosure.Visible = MainForm.DataSystem.User.ClosureRights.CanCreate;
            btnDeleteClosure.Visible = MainForm.DataSystem.User.ClosureRights.CanDelete;
            btnNewClosureType.Visible = MainForm.DataSystem.User.ClosureClassRights.CanCreate;
            btnNewLocation.Visible = MainForm.DataSystem.User.LocationRights.CanCreate;
            
    
            tbClosureText.Text = closure.Name;
            cbClosureType.SelectedIndex = cbClosureType.FindObject(closure.Class);

            // A specific location wins over a group. With neither set, the "ALL LOCATIONS" entry
            // at index 0 is picked.
            if (closure.Location == null)
            {
                if (closure.LocationGroup == null)
                {
                    cbLocation.SelectedIndex = 0;
                }
                else
                {
                    cbLocation.SelectedIndex = cbLocation.FindObject(closure.LocationGroup);
                }
            }
            else
            {
                cbLocation.SelectedIndex = cbLocation.FindObject(closure.Location);
            }

            // The flag is lowered before these fallbacks so the selection handlers are not blocked
            // when the first entry is applied to the closure. This happens when FindObject
            // returned -1, for example when the group or location is no longer in the list.
            LoadingData = false;
            if (cbClosureType.SelectedIndex == -1 && cbClosureType.Items.Count > 0)
                cbClosureType.SelectedIndex = 0;
            if (cbLocation.SelectedIndex == -1 && cbLocation.Items.Count > 0)
                cbLocation.SelectedIndex = 0;

            LoadingData = true;
            // Raised again so the radio buttons, checkboxes and pickers below don't save anything
            // while they are set.
            tbClosureType.Text = closure.Class.GetParam("Type");

            rbOneDay.Checked = closure.OneDay;
            rbMultipleDays.Checked = !closure.OneDay;
            // The one-day picker and the range-start picker both show the start date, so switching
            // between modes keeps the same first day.
            dtOneDayDate.Value = closure.StartDate.Date;
            dtStartDate.Value = closure.StartDate.Date;
            dtEndDate.Value = closure.EndDate.Date;

            cbMondays.Checked = closure.DaysOfWeek.Monday;
            cbTuesdays.Checked = closure.DaysOfWeek.Tuesday;
            cbWednesdays.Checked = closure.DaysOfWeek.Wednesday;
            cbThursdays.Checked = closure.DaysOfWeek.Thursday;
            cbFridays.Checked = closure.DaysOfWeek.Friday;
            cbSaturdays.Checked = closure.DaysOfWeek.Saturday;
            cbSundays.Checked = closure.DaysOfWeek.Sunday;

            rbAllDay.Checked = closure.AllDay;
            rbBetweenTimes.Checked = !closure.AllDay;
            // The time pickers get the full start and end values, but SaveDates reads only the
            // hour and minute from them.
            dtStartTime.Value = closure.StartDate;
            dtEndTime.Value = closure.EndDate;

            LoadingData = false;
       }

        protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
        {
        }

        private void rbOneDay_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds new start and end values from the day mode and time mode, stores them on the
        /// closure, and for a stored closure saves them or rolls them back. Example: one day, all
        /// day, on day D gives D 00:00:00 to D 23:59:59. Multiple days D1 to D3 between 09:30 and
        /// 17:15 gives D1 09:30:00 to D3 17:15:00. Seconds from the time pickers are always
        /// dropped.
        /// </summary>
        void SaveDates()
        {
            DateTime newStartDate, newEndDate;

            if (rbOneDay.Checked)
            {
                if (rbAllDay.Checked)
                {
                    newStartDate = new DateTime(dtOneDayDate.Value.Year, dtOneDayDate.Value.Month, dtOneDayDate.Value.Day, 0, 0, 0);
                    newEndDate = new DateTime(dtOneDayDate.Value.Year, dtOneDayDate.Value.Month, dtOneDayDate.Value.Day, 23, 59, 59);
                }
                else
                {
                    newStartDate = new DateTime(dtOneDayDate.Value.Year, dtOneDayDate.Value.Month, dtOneDayDate.Value.Day, dtStartTime.Value.Hour, dtStartTime.Value.Minute, 0);
                    newEndDate = new DateTime(dtOneDayDate.Value.Year, dtOneDayDate.Value.Month, dtOneDayDate.Value.Day, dtEndTime.Value.Hour, dtEndTime.Value.Minute, 0);
                }
            }
            else
            {
                if (rbAllDay.Checked)
                {
                    newStartDate = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, 0, 0, 0);
                    newEndDate = new DateTime(dtEndDate.Value.Year, dtEndDate.Value.Month, dtEndDate.Value.Day, 23, 59, 59);
                }
                else
                {
                    newStartDate = new DateTime(dtStartDate.Value.Year, dtStartDate.Value.Month, dtStartDate.Value.Day, dtStartTime.Value.Hour, dtStartTime.Value.Minute, 0);
                    newEndDate = new DateTime(dtEndDate.Value.Year, dtEndDate.Value.Month, dtEndDate.Value.Day, dtEndTime.Value.Hour, dtEndTime.Value.Minute, 0);
                }
            }

            // The old values are kept so a refused save can undo all four fields together.
            DateTime OldStartDate = closure.StartDate;
            DateTime OldEndDate = closure.EndDate;
            bool OldAllDay = closure.AllDay;
            bool OldOneDay = closure.OneDay;

            closure.StartDate = newStartDate;
            closure.EndDate = newEndDate;
            closure.AllDay = rbAllDay.Checked;
            closure.OneDay = rbOneDay.Checked;

            // A new closure only keeps the values in memory. They are written when it is created.
            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                    closure.Save("Dates");
                else
                {
                    closure.StartDate = OldStartDate;
                    closure.EndDate = OldEndDate;
                    closure.AllDay = OldAllDay;
                    closure.OneDay = OldOneDay;
                    Reload();
                }
            }
        }

        /// <summary>
        /// Runs whenever the day mode toggles, because this radio's state changes in both
        /// directions. While loading it only syncs OneDay on the closure and updates which controls
        /// are enabled. Otherwise it also saves the dates.
        /// </summary>
        private void rbMultipleDays_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                closure.OneDay = rbOneDay.Checked;

            // A start and end on the same day are spread apart. Both on day D moves the end to
            // D+1. This also runs during loading and in one-day mode.
            if (dtStartDate.Value.Date == dtEndDate.Value.Date)
                dtEndDate.Value = dtStartDate.Value.AddDays(1);

            dtOneDayDate.Enabled = rbOneDay.Checked;
            dtStartDate.Enabled = rbMultipleDays.Checked;
            dtEndDate.Enabled = rbMultipleDays.Checked;
            cbMondays.Enabled = rbMultipleDays.Checked;
            cbTuesdays.Enabled = rbMultipleDays.Checked;
            cbWednesdays.Enabled = rbMultipleDays.Checked;
            cbThursdays.Enabled = rbMultipleDays.Checked;
            cbFridays.Enabled = rbMultipleDays.Checked;
            cbSaturdays.Enabled = rbMultipleDays.Checked;
            cbSundays.Enabled = rbMultipleDays.Checked;

            if (LoadingData)
                return;

            SaveDates();
        }

        /// <summary>
        /// Works the same way for the time mode: the time pickers are enabled only for "between
        /// these times", and outside loading the dates are rebuilt and saved.
        /// </summary>
        private void rbBetweenTimes_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                closure.AllDay = rbAllDay.Checked;
            dtStartTime.Enabled = rbBetweenTimes.Checked;
            dtEndTime.Enabled = rbBetweenTimes.Checked;

            if (LoadingData)
                return;

            SaveDates();
        }

        /// <summary>
        /// Saves the name only when the user leaves the box with different text. A new closure just
        /// keeps the name. The title label follows the name either way.
        /// </summary>
        private void tbClosureText_Leave(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            if (tbClosureText.Text == closure.Name)
                return;

            closure.Name = tbClosureText.Text;
            lblTitle.Text = "Closure: " + closure.Name;             
            if (closure.ID > 0)
                closure.Save("Name");
        }

        /// <summary>
        /// Wired to the combo's AfterSelection event. Any entry that has no closure-group tag is
        /// ignored. For a stored closure the new group is checked against bookings in range first;
        /// if that fails, the old parent is restored and the view reloads.
        /// </summary>
        private void cbClosureType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            if (cbClosureType.SelectedIndex == -1)
                return;

            CWImageComboBoxItem item = cbClosureType.Items[cbClosureType.SelectedIndex] as CWImageComboBoxItem;
            if (item == null)
                return;

            LocationClosureClassData r = item.Tag as LocationClosureClassData;
            if (r == null)
                return;

            LocationClosureClassData oldClass = closure.Class;

            closure.SetParent(r);

            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                {
                    closure.Save("Class.Name");
                    tbClosureType.Text = closure.Class.GetParam("Type");
                }
                else
                {
                    closure.SetParent(oldClass);
                    Reload();
                }
            }
            else
                tbClosureType.Text = closure.Class.GetParam("Type");
        }

        /// <summary>
        /// An entry tagged with a location sets that location and clears the group. One tagged with
        /// a location group does the reverse. The null-tagged "ALL LOCATIONS" entry clears both. No
        /// booking check happens here.
        /// </summary>
        private void cbLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            if (cbLocation.SelectedIndex == -1)
                return;

            CWImageComboBoxItem item = cbLocation.Items[cbLocation.SelectedIndex] as CWImageComboBoxItem;
            if (item == null)
                return;

            LocationData r = item.Tag as LocationData;
            if (r == null)
                closure.SetLocation(null);
            else
                closure.SetLocation(r);

            LocationClassData r2 = item.Tag as LocationClassData;
            if (r2 == null)
                closure.SetLocationGroup(null);
            else
                closure.SetLocationGroup(r2);

            if (closure.ID > 0)
                closure.Save("Location.Name");

            if (closure.ID > 0)
                closure.Save("LocationGroup.Name");

        }

        /// <summary>
        /// Each weekday box follows one pattern: keep the old flag, set the new one, and for a
        /// stored closure save it under "Days.&lt;day&gt;" or undo it and reload. Monday is wired
        /// to Click, so only user clicks reach it.
        /// </summary>
        private void cbMondays_Click(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            bool OldValue = closure.DaysOfWeek.Monday;

            closure.DaysOfWeek.Monday = cbMondays.Checked;

            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                    closure.Save("Days.Monday");
                else
                {
                    closure.DaysOfWeek.Monday = OldValue;
                    Reload();
                }
            }
        }

        /// <summary>
        /// Tuesday to Sunday are wired to CheckedChanged, which also fires when Reload sets
        /// Checked. The LoadingData check is what keeps those writes from being saved.
        /// </summary>
        private void cbTuesdays_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            bool OldValue = closure.DaysOfWeek.Tuesday;

            closure.DaysOfWeek.Tuesday = cbTuesdays.Checked;

            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                    closure.Save("Days.Tuesday");
                else
                {
                    closure.DaysOfWeek.Tuesday = OldValue;
                    Reload();
                }
            }
        }

        private void cbWednesdays_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            bool OldValue = closure.DaysOfWeek.Wednesday;

            closure.DaysOfWeek.Wednesday = cbWednesdays.Checked;

            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                    closure.Save("Days.Wednesday");
                else
                {
                    closure.DaysOfWeek.Wednesday = OldValue;
                    Reload();
                }
            }
        }

        private void cbThursdays_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            bool OldValue = closure.DaysOfWeek.Thursday;

            closure.DaysOfWeek.Thursday = cbThursdays.Checked;

            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                    closure.Save("Days.Thursday");
                else
                {
                    closure.DaysOfWeek.Thursday = OldValue;
                    Reload();
                }
            }
        }

        private void cbFridays_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            bool OldValue = closure.DaysOfWeek.Friday;

            closure.DaysOfWeek.Friday = cbFridays.Checked;

            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                    closure.Save("Days.Friday");
                else
                {
                    closure.DaysOfWeek.Friday = OldValue;
                    Reload();
                }
            }
        }

        private void cbSaturdays_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            bool OldValue = closure.DaysOfWeek.Saturday;

            closure.DaysOfWeek.Saturday = cbSaturdays.Checked;

            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                    closure.Save("Days.Saturday");
                else
                {
                    closure.DaysOfWeek.Saturday = OldValue;
                    Reload();
                }
            }
        }

        private void cbSundays_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            bool OldValue = closure.DaysOfWeek.Sunday;

            closure.DaysOfWeek.Sunday = cbSundays.Checked;

            if (closure.ID > 0)
            {
                if (CanSaveClosure() == true)
                    closure.Save("Days.Sunday");
                else
                {
                    closure.DaysOfWeek.Sunday = OldValue;
                    Reload();
                }
            }
        }

        /// <summary>
        /// The all-day radio shares its group with rbBetweenTimes. This one only saves, and the
        /// other handles enabling the time pickers.
        /// </summary>
        private void rbAllDay_CheckedChanged(object sender, EventArgs e)
        {
            if (LoadingData)
                return;

            SaveDates();
        }

        /// <summary>
        /// Both checks accept only the closure this view is editing.
        /// </summary>
        public override bool CanKill(object Data)
        {
            return ( Data == closure );
        }
        public override bool CanKillSpecific(object Data)
        {
            return ( Data == closure );
        }

        /// <summary>
        /// The view does not act on its own. It passes the closure and an action string to the host
        /// through RequestAction.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            RequestAction(closure, "data.closure.delete");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            RequestAction(closure, "window.close");
        }

        private void btnNewClosureType_Click(object sender, EventArgs e)
        {
            RequestAction(closure, "data.closureclass.new");
        }

        /// <summary>
        /// A new location is requested under the first location class. With no classes, nothing
        /// happens.
        /// </summary>
        private void btnNewLocation_Click(object sender, EventArgs e)
        {
            if (MainForm.DataSystem.LocationClasses.Count > 0)
                RequestAction(MainForm.DataSystem.LocationClasses[0], "data.location.new");
        }

        /// <summary>
        /// Handles notifications from the host. When a location or closure group changes, the
        /// matching list is reloaded and the closure's choice is selected again without saving. If
        /// that choice is gone, the first entry is selected with the flag down, so the change is
        /// applied, and the user is warned.
        /// </summary>
        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            if ( Item is LocationData )
            {
                LoadingData = true;

                LoadLocations();
                if (closure.Location != null)
                    cbLocation.SelectedIndex = cbLocation.FindObject ( closure.Location );
                else if (closure.LocationGroup != null)
                    cbLocation.SelectedIndex = cbLocation.FindObject ( closure.LocationGroup );
                else
                    cbLocation.SelectedIndex = 0;

                LoadingData = false;

                if (cbLocation.SelectedIndex == -1)
                {
                    if (cbLocation.Items.Count > 0)
                        cbLocation.SelectedIndex = 0;
                    // The view is brought forward and pending messages are processed, so it is
                    // visible behind the modal warning.
                    RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The location assigned to the closure has been deleted. The location has been re-assigned automatically.", "Location deleted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            if ( Item is LocationClosureClassData )
            {
                LoadingData = true;

                LoadClasses();
                cbClosureType.SelectedIndex = cbClosureType.FindObject(closure.Class);

                LoadingData = false;

                if (cbClosureType.SelectedIndex == -1)
                {
                    if (cbClosureType.Items.Count > 0)
                        cbClosureType.SelectedIndex = 0;

                    RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The closure group assigned to the closure has been deleted. The closure has been re-assigned automatically.", "Closure group deleted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Returns true only for this closure or for any deleted closure. Then the view reloads
            // and the subtitle takes the closure's name.
            if (Item == closure || (Item is LocationClosureData && Action == CWTabDropTreeDataActionType.Deleted ))
            {
                Reload();
                SubTitle = closure.Name;
                return true;
            }
            return false;
        }

       
        /// <summary>
        /// Creates the new closure. The booking check must pass first. Then it is added to the data
        /// system's collection, the collection is sorted, and it is saved with "Create". The
        /// buttons change so it can't be created twice.
        /// </summary>
        private void btnSaveClosure_Click(object sender, EventArgs e)
        {
            if (CanSaveClosure() == false)
                return;

            MainForm.DataSystem.LocationClosures.Add(closure);
            MainForm.DataSystem.LocationClosures.Sort();

            closure.Save("Create");
            btnDeleteClosure.Enabled = true;
            btnSaveClosure.Enabled = false;
        }

        /// <summary>
        /// Decides whether a change to the closure may be stored. A group of type open always
        /// passes. Otherwise, if bookings fall inside the closure's range, a dialog lists them. OK
        /// allows the change. Retry opens the chosen booking for editing and refuses. Cancel or any
        /// other result refuses. With no bookings in range it passes.
        /// </summary>
        private bool CanSaveClosure()
        {
            if (closure.Class.ClassType == LocationClosureType.open)
                return true;
            BookingDataCollection bookingsInside = closure.GetBookingsInRange();
            if (bookingsInside.Count > 0)
            {
                ClosureCoversBookingsDialog d = new ClosureCoversBookingsDialog();
                // For a group of type closed the dialog offers no ignore option, so the user can't
                // accept bookings inside the closure.
                d.AllowIgnore = closure.Class.ClassType == LocationClosureType.closed ? false : true;       // cant ignore if closed
                d.bookings = bookingsInside;
                DialogResult result = d.ShowDialog();
                switch (result)
                {
                    case DialogResult.OK:
                        return true;
                    case DialogResult.Cancel:
                        return false;
                    case DialogResult.Retry:
                        RequestAction(d.selectedBooking, "data.booking.edit");
                        return false;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only a date that differs from the stored start date triggers a save. The time part of
        /// the picker is ignored.
        /// </summary>
        private void dtOneDayDate_Leave(object sender, EventArgs e)
        {
            if (dtOneDayDate.Value.Date == closure.StartDate.Date)
                return;

            if (LoadingData)
                return;

            SaveDates();
        }

        /// <summary>
        /// Copies the new start into the one-day picker. If it reaches the stored end date, the end
        /// picker moves to the day after. For example, with a stored end of D5, picking D5 sets the
        /// end to D6. The flag is raised while the other pickers change, then SaveDates writes both
        /// values together.
        /// </summary>
        private void dtStartDate_Leave(object sender, EventArgs e)
        {
            if (dtStartDate.Value.Date == closure.StartDate.Date)
                return;

            if (LoadingData)
                return;

            LoadingData = true;

            dtOneDayDate.Value = dtStartDate.Value;

            if (dtStartDate.Value.Date >= closure.EndDate.Date)
            {
                dtEndDate.Value = dtStartDate.Value.Date.AddDays(1);
            }

            LoadingData = false;

            SaveDates();
        }

        /// <summary>
        /// Mirrors the start handler. An end on or before the stored start pulls the start, and the
        /// one-day date, back to the day before the new end.
        /// </summary>
        private void dtEndDate_Leave(object sender, EventArgs e)
        {
            if (dtEndDate.Value.Date == closure.EndDate.Date)
                return;

            if (LoadingData)
                return;

            LoadingData = true;

            if (dtEndDate.Value.Date <= closure.StartDate.Date)
            {
                dtStartDate.Value = dtEndDate.Value.Date.AddDays(-1);
                dtOneDayDate.Value = dtStartDate.Value;
            }

            LoadingData = false;

            SaveDates();
        }

        /// <summary>
        /// Compares only time of day with the stored start. If the new start is not before the
        /// stored end time, the end picker is set one hour later. For example, 14:00 over a stored
        /// 13:00 end gives 15:00.
        /// </summary>
        private void dtStartTime_Leave(object sender, EventArgs e)
        {
            if (dtStartTime.Value.TimeOfDay == closure.StartDate.TimeOfDay)
                return;

            if (LoadingData)
                return;

            LoadingData = true;

            if (dtStartTime.Value.TimeOfDay >= closure.EndDate.TimeOfDay)
            {
                dtEndTime.Value = dtStartTime.Value.AddHours(1);
            }

            LoadingData = false;
            
            SaveDates();

        }

        /// <summary>
        /// An end time at or before the stored start time moves the start picker one hour earlier,
        /// then both times are saved.
        /// </summary>
        private void dtEndTime_Leave(object sender, EventArgs e)
        {
            if (dtEndTime.Value.TimeOfDay == closure.EndDate.TimeOfDay)
                return;

            if (LoadingData)
                return;

            LoadingData = true;

            if (dtEndTime.Value.TimeOfDay <= closure.StartDate.TimeOfDay)
            {
                dtStartTime.Value = dtEndTime.Value.AddHours(-1);
            }

            LoadingData = false;
            
            SaveDates();
        }

        /// <summary>
        /// Frees the designer's component container, if one was created, before the base class
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }   
        private System.ComponentModel.IContainer components;
        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.tbClosureType = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnSaveClosure = new System.Windows.Forms.Button();
            this.btnDeleteClosure = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dtEndTime = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.rbBetweenTimes = new System.Windows.Forms.RadioButton();
            this.rbAllDay = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbSundays = new System.Windows.Forms.CheckBox();
            this.cbSaturdays = new System.Windows.Forms.CheckBox();
            this.cbFridays = new System.Windows.Forms.CheckBox();
            this.cbThursdays = new System.Windows.Forms.CheckBox();
            this.cbWednesdays = new System.Windows.Forms.CheckBox();
            this.cbTuesdays = new System.Windows.Forms.CheckBox();
            this.cbMondays = new System.Windows.Forms.CheckBox();
            this.dtEndDate = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.rbMultipleDays = new System.Windows.Forms.RadioButton();
            this.rbOneDay = new System.Windows.Forms.RadioButton();
            this.dtOneDayDate = new System.Windows.Forms.DateTimePicker();
            this.btnNewLocation = new System.Windows.Forms.Button();
            this.btnNewClosureType = new System.Windows.Forms.Button();
            this.cbClosureType = new GarleLia.CWImageComboBox();
            this.tbClosureText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbLocation = new GarleLia.CWImageComboBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.Size = new System.Drawing.Size(635, 494);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Location = new System.Drawing.Point(7, 29);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(592, 459);
            this.tabControl1.TabIndex = 19;
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.tbClosureType);
            this.tabDetails.Controls.Add(this.label6);
            this.tabDetails.Controls.Add(this.btnSaveClosure);
            this.tabDetails.Controls.Add(this.btnDeleteClosure);
            this.tabDetails.Controls.Add(this.groupBox2);
            this.tabDetails.Controls.Add(this.groupBox1);
            this.tabDetails.Controls.Add(this.btnNewLocation);
            this.tabDetails.Controls.Add(this.btnNewClosureType);
            this.tabDetails.Controls.Add(this.cbClosureType);
            this.tabDetails.Controls.Add(this.tbClosureText);
            this.tabDetails.Controls.Add(this.label3);
            this.tabDetails.Controls.Add(this.label2);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Controls.Add(this.cbLocation);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(584, 433);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // tbClosureType
            // 
            this.tbClosureType.Location = new System.Drawing.Point(117, 85);
            this.tbClosureType.Name = "tbClosureType";
            this.tbClosureType.ReadOnly = true;
            this.tbClosureType.Size = new System.Drawing.Size(329, 20);
            this.tbClosureType.TabIndex = 27;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(11, 83);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 23);
            this.label6.TabIndex = 26;
            this.label6.Text = "Closure type";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSaveClosure
            // 
            this.btnSaveClosure.Location = new System.Drawing.Point(121, 403);
            this.btnSaveClosure.Name = "btnSaveClosure";
            this.btnSaveClosure.Size = new System.Drawing.Size(122, 23);
            this.btnSaveClosure.TabIndex = 24;
            this.btnSaveClosure.Text = "Create Closure";
            this.btnSaveClosure.UseVisualStyleBackColor = true;
            this.btnSaveClosure.Click += new System.EventHandler(this.btnSaveClosure_Click);
            // 
            // btnDeleteClosure
            // 
            this.btnDeleteClosure.Location = new System.Drawing.Point(456, 404);
            this.btnDeleteClosure.Name = "btnDeleteClosure";
            this.btnDeleteClosure.Size = new System.Drawing.Size(122, 23);
            this.btnDeleteClosure.TabIndex = 25;
            this.btnDeleteClosure.Text = "Delete Closure";
            this.btnDeleteClosure.UseVisualStyleBackColor = true;
            this.btnDeleteClosure.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dtEndTime);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.dtStartTime);
            this.groupBox2.Controls.Add(this.rbBetweenTimes);
            this.groupBox2.Controls.Add(this.rbAllDay);
            this.groupBox2.Location = new System.Drawing.Point(10, 315);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(568, 83);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Closure times";
            // 
            // dtEndTime
            // 
            this.dtEndTime.CustomFormat = "HH:mm";
            this.dtEndTime.Enabled = false;
            this.dtEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEndTime.Location = new System.Drawing.Point(234, 49);
            this.dtEndTime.Name = "dtEndTime";
            this.dtEndTime.ShowUpDown = true;
            this.dtEndTime.Size = new System.Drawing.Size(71, 20);
            this.dtEndTime.TabIndex = 23;
            this.dtEndTime.Leave += new System.EventHandler(this.dtEndTime_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(212, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 13);
            this.label1.TabIndex = 38;
            this.label1.Text = "to";
            // 
            // dtStartTime
            // 
            this.dtStartTime.CustomFormat = "HH:mm";
            this.dtStartTime.Enabled = false;
            this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStartTime.Location = new System.Drawing.Point(132, 49);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.ShowUpDown = true;
            this.dtStartTime.Size = new System.Drawing.Size(74, 20);
            this.dtStartTime.TabIndex = 22;
            this.dtStartTime.Leave += new System.EventHandler(this.dtStartTime_Leave);
            // 
            // rbBetweenTimes
            // 
            this.rbBetweenTimes.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbBetweenTimes.Location = new System.Drawing.Point(0, 45);
            this.rbBetweenTimes.Name = "rbBetweenTimes";
            this.rbBetweenTimes.Size = new System.Drawing.Size(124, 24);
            this.rbBetweenTimes.TabIndex = 21;
            this.rbBetweenTimes.TabStop = true;
            this.rbBetweenTimes.Text = "Between these times";
            this.rbBetweenTimes.UseVisualStyleBackColor = true;
            this.rbBetweenTimes.CheckedChanged += new System.EventHandler(this.rbBetweenTimes_CheckedChanged);
            // 
            // rbAllDay
            // 
            this.rbAllDay.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbAllDay.Checked = true;
            this.rbAllDay.Location = new System.Drawing.Point(66, 19);
            this.rbAllDay.Name = "rbAllDay";
            this.rbAllDay.Size = new System.Drawing.Size(58, 24);
            this.rbAllDay.TabIndex = 20;
            this.rbAllDay.TabStop = true;
            this.rbAllDay.Text = "All day";
            this.rbAllDay.UseVisualStyleBackColor = true;
            this.rbAllDay.CheckedChanged += new System.EventHandler(this.rbAllDay_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbSundays);
            this.groupBox1.Controls.Add(this.cbSaturdays);
            this.groupBox1.Controls.Add(this.cbFridays);
            this.groupBox1.Controls.Add(this.cbThursdays);
            this.groupBox1.Controls.Add(this.cbWednesdays);
            this.groupBox1.Controls.Add(this.cbTuesdays);
            this.groupBox1.Controls.Add(this.cbMondays);
            this.groupBox1.Controls.Add(this.dtEndDate);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.dtStartDate);
            this.groupBox1.Controls.Add(this.rbMultipleDays);
            this.groupBox1.Controls.Add(this.rbOneDay);
            this.groupBox1.Controls.Add(this.dtOneDayDate);
            this.groupBox1.Location = new System.Drawing.Point(10, 143);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(568, 166);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Closure days";
            // 
            // cbSundays
            // 
            this.cbSundays.AutoSize = true;
            this.cbSundays.Checked = true;
            this.cbSundays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSundays.Enabled = false;
            this.cbSundays.Location = new System.Drawing.Point(284, 121);
            this.cbSundays.Name = "cbSundays";
            this.cbSundays.Size = new System.Drawing.Size(67, 17);
            this.cbSundays.TabIndex = 18;
            this.cbSundays.Text = "Sundays";
            this.cbSundays.UseVisualStyleBackColor = true;
            this.cbSundays.CheckedChanged += new System.EventHandler(this.cbSundays_CheckedChanged);
            // 
            // cbSaturdays
            // 
            this.cbSaturdays.AutoSize = true;
            this.cbSaturdays.Checked = true;
            this.cbSaturdays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSaturdays.Enabled = false;
            this.cbSaturdays.Location = new System.Drawing.Point(284, 98);
            this.cbSaturdays.Name = "cbSaturdays";
            this.cbSaturdays.Size = new System.Drawing.Size(73, 17);
            this.cbSaturdays.TabIndex = 17;
            this.cbSaturdays.Text = "Saturdays";
            this.cbSaturdays.UseVisualStyleBackColor = true;
            this.cbSaturdays.CheckedChanged += new System.EventHandler(this.cbSaturdays_CheckedChanged);
            // 
            // cbFridays
            // 
            this.cbFridays.AutoSize = true;
            this.cbFridays.Checked = true;
            this.cbFridays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFridays.Enabled = false;
            this.cbFridays.Location = new System.Drawing.Point(284, 75);
            this.cbFridays.Name = "cbFridays";
            this.cbFridays.Size = new System.Drawing.Size(59, 17);
            this.cbFridays.TabIndex = 16;
            this.cbFridays.Text = "Fridays";
            this.cbFridays.UseVisualStyleBackColor = true;
            this.cbFridays.CheckedChanged += new System.EventHandler(this.cbFridays_CheckedChanged);
            // 
            // cbThursdays
            // 
            this.cbThursdays.AutoSize = true;
            this.cbThursdays.Checked = true;
            this.cbThursdays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbThursdays.Enabled = false;
            this.cbThursdays.Location = new System.Drawing.Point(111, 144);
            this.cbThursdays.Name = "cbThursdays";
            this.cbThursdays.Size = new System.Drawing.Size(75, 17);
            this.cbThursdays.TabIndex = 15;
            this.cbThursdays.Text = "Thursdays";
            this.cbThursdays.UseVisualStyleBackColor = true;
            this.cbThursdays.CheckedChanged += new System.EventHandler(this.cbThursdays_CheckedChanged);
            // 
            // cbWednesdays
            // 
            this.cbWednesdays.AutoSize = true;
            this.cbWednesdays.Checked = true;
            this.cbWednesdays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbWednesdays.Enabled = false;
            this.cbWednesdays.Location = new System.Drawing.Point(111, 121);
            this.cbWednesdays.Name = "cbWednesdays";
            this.cbWednesdays.Size = new System.Drawing.Size(88, 17);
            this.cbWednesdays.TabIndex = 14;
            this.cbWednesdays.Text = "Wednesdays";
            this.cbWednesdays.UseVisualStyleBackColor = true;
            this.cbWednesdays.CheckedChanged += new System.EventHandler(this.cbWednesdays_CheckedChanged);
            // 
            // cbTuesdays
            // 
            this.cbTuesdays.AutoSize = true;
            this.cbTuesdays.Checked = true;
            this.cbTuesdays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTuesdays.Enabled = false;
            this.cbTuesdays.Location = new System.Drawing.Point(111, 98);
            this.cbTuesdays.Name = "cbTuesdays";
            this.cbTuesdays.Size = new System.Drawing.Size(72, 17);
            this.cbTuesdays.TabIndex = 13;
            this.cbTuesdays.Text = "Tuesdays";
            this.cbTuesdays.UseVisualStyleBackColor = true;
            this.cbTuesdays.CheckedChanged += new System.EventHandler(this.cbTuesdays_CheckedChanged);
            // 
            // cbMondays
            // 
            this.cbMondays.AutoSize = true;
            this.cbMondays.Checked = true;
            this.cbMondays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMondays.Enabled = false;
            this.cbMondays.Location = new System.Drawing.Point(111, 75);
            this.cbMondays.Name = "cbMondays";
            this.cbMondays.Size = new System.Drawing.Size(69, 17);
            this.cbMondays.TabIndex = 12;
            this.cbMondays.Text = "Mondays";
            this.cbMondays.UseVisualStyleBackColor = true;
            this.cbMondays.Click += new System.EventHandler(this.cbMondays_Click);
            // 
            // dtEndDate
            // 
            this.dtEndDate.Enabled = false;
            this.dtEndDate.Location = new System.Drawing.Point(284, 50);
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.Size = new System.Drawing.Size(124, 20);
            this.dtEndDate.TabIndex = 11;
            this.dtEndDate.Leave += new System.EventHandler(this.dtEndDate_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(262, 53);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(16, 13);
            this.label5.TabIndex = 35;
            this.label5.Text = "to";
            // 
            // dtStartDate
            // 
            this.dtStartDate.Enabled = false;
            this.dtStartDate.Location = new System.Drawing.Point(132, 49);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(124, 20);
            this.dtStartDate.TabIndex = 10;
            this.dtStartDate.Leave += new System.EventHandler(this.dtStartDate_Leave);
            // 
            // rbMultipleDays
            // 
            this.rbMultipleDays.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbMultipleDays.Location = new System.Drawing.Point(37, 45);
            this.rbMultipleDays.Name = "rbMultipleDays";
            this.rbMultipleDays.Size = new System.Drawing.Size(87, 24);
            this.rbMultipleDays.TabIndex = 9;
            this.rbMultipleDays.TabStop = true;
            this.rbMultipleDays.Text = "Multiple days";
            this.rbMultipleDays.UseVisualStyleBackColor = true;
            this.rbMultipleDays.CheckedChanged += new System.EventHandler(this.rbMultipleDays_CheckedChanged);
            // 
            // rbOneDay
            // 
            this.rbOneDay.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbOneDay.Checked = true;
            this.rbOneDay.Location = new System.Drawing.Point(56, 19);
            this.rbOneDay.Name = "rbOneDay";
            this.rbOneDay.Size = new System.Drawing.Size(68, 24);
            this.rbOneDay.TabIndex = 7;
            this.rbOneDay.TabStop = true;
            this.rbOneDay.Text = "One day";
            this.rbOneDay.UseVisualStyleBackColor = true;
            this.rbOneDay.CheckedChanged += new System.EventHandler(this.rbOneDay_CheckedChanged);
            // 
            // dtOneDayDate
            // 
            this.dtOneDayDate.Location = new System.Drawing.Point(132, 20);
            this.dtOneDayDate.Name = "dtOneDayDate";
            this.dtOneDayDate.Size = new System.Drawing.Size(124, 20);
            this.dtOneDayDate.TabIndex = 8;
            this.dtOneDayDate.Leave += new System.EventHandler(this.dtOneDayDate_Leave);
            // 
            // btnNewLocation
            // 
            this.btnNewLocation.Location = new System.Drawing.Point(452, 114);
            this.btnNewLocation.Name = "btnNewLocation";
            this.btnNewLocation.Size = new System.Drawing.Size(126, 23);
            this.btnNewLocation.TabIndex = 5;
            this.btnNewLocation.Text = "Add Location ...";
            this.btnNewLocation.UseVisualStyleBackColor = true;
            this.btnNewLocation.Click += new System.EventHandler(this.btnNewLocation_Click);
            // 
            // btnNewClosureType
            // 
            this.btnNewClosureType.Location = new System.Drawing.Point(452, 60);
            this.btnNewClosureType.Name = "btnNewClosureType";
            this.btnNewClosureType.Size = new System.Drawing.Size(126, 23);
            this.btnNewClosureType.TabIndex = 3;
            this.btnNewClosureType.Text = "Add Closure Group ...";
            this.btnNewClosureType.UseVisualStyleBackColor = true;
            this.btnNewClosureType.Click += new System.EventHandler(this.btnNewClosureType_Click);
            // 
            // cbClosureType
            // 
            this.cbClosureType.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.cbClosureType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbClosureType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClosureType.FormattingEnabled = true;
            this.cbClosureType.ItemHeight = 20;
            this.cbClosureType.Location = new System.Drawing.Point(117, 57);
            this.cbClosureType.Name = "cbClosureType";
            this.cbClosureType.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbClosureType.Size = new System.Drawing.Size(329, 26);
            this.cbClosureType.TabIndex = 2;
            this.cbClosureType.AfterSelection += new System.EventHandler(this.cbClosureType_SelectedIndexChanged);
            // 
            // tbClosureText
            // 
            this.tbClosureText.Location = new System.Drawing.Point(117, 25);
            this.tbClosureText.MaxLength = 50;
            this.tbClosureText.Name = "tbClosureText";
            this.tbClosureText.Size = new System.Drawing.Size(329, 20);
            this.tbClosureText.TabIndex = 1;
            this.tbClosureText.Leave += new System.EventHandler(this.tbClosureText_Leave);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(11, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 18;
            this.label3.Text = "Location";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(11, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 16;
            this.label2.Text = "Closure Group";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(11, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.TabIndex = 14;
            this.label4.Text = "Closure Text";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbLocation
            // 
            this.cbLocation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLocation.FormattingEnabled = true;
            this.cbLocation.ItemHeight = 20;
            this.cbLocation.Location = new System.Drawing.Point(117, 108);
            this.cbLocation.Name = "cbLocation";
            this.cbLocation.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbLocation.Size = new System.Drawing.Size(329, 26);
            this.cbLocation.TabIndex = 4;
            this.cbLocation.AfterSelection += new System.EventHandler(this.cbLocation_SelectedIndexChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(592, 20);
            this.lblTitle.TabIndex = 18;
            this.lblTitle.Text = "Closure: xxxx";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(576, 1);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "X";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // EditClosureView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblTitle);
            this.Name = "EditClosureView";
            this.Size = new System.Drawing.Size(602, 494);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabDetails;
        private System.Windows.Forms.Button btnNewLocation;
        private System.Windows.Forms.Button btnNewClosureType;
        /// <summary>
        /// The group and location combos use the GarleLia image combo box. Their handlers are
        /// attached to its AfterSelection event, not SelectedIndexChanged.
        /// </summary>
        private GarleLia.CWImageComboBox cbClosureType;
        private System.Windows.Forms.TextBox tbClosureText;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private GarleLia.CWImageComboBox cbLocation;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbSundays;
        private System.Windows.Forms.CheckBox cbSaturdays;
        private System.Windows.Forms.CheckBox cbFridays;
        private System.Windows.Forms.CheckBox cbThursdays;
        private System.Windows.Forms.CheckBox cbWednesdays;
        private System.Windows.Forms.CheckBox cbTuesdays;
        private System.Windows.Forms.CheckBox cbMondays;
        private System.Windows.Forms.DateTimePicker dtEndDate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker dtStartDate;
        private System.Windows.Forms.RadioButton rbMultipleDays;
        private System.Windows.Forms.RadioButton rbOneDay;
        private System.Windows.Forms.DateTimePicker dtOneDayDate;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// The two time pickers use the HH:mm format with an up-down control, so only hours and
        /// minutes can be entered.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtEndTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtStartTime;
        private System.Windows.Forms.RadioButton rbBetweenTimes;
        private System.Windows.Forms.RadioButton rbAllDay;
        private System.Windows.Forms.Button btnDeleteClosure;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSaveClosure;
        private System.Windows.Forms.TextBox tbClosureType;
        private System.Windows.Forms.Label label6;
    }
}
