/*
 * Edits one location in a tab view, with pages for its features, closures and charges, and writes
 * each change straight to the data objects. Initialise fills the pick lists once. Reload copies
 * the location into the detail controls and the closure and charge lists. ReloadCharge copies the
 * selected charge into the charge panel. The LoadingData flag is raised around these programmatic
 * fills, so handlers that check it ignore them; otherwise a handler copies one value to the
 * location or charge and saves that named field at once if the object's ID is above zero, while
 * objects with ID zero wait for a Create save.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using GarleLia;

#endregion

namespace Premises2009
{
	/// <summary>
	///  Tab view for editing a location, its features, closures and charges.
	/// </summary>
	public class EditLocationView : TabView
	{
		#region Data members

		/// <summary>
		/// The location being edited. Handlers read its ID: zero means it is not stored yet, so
		/// field edits stay in memory until btnSaveLocation_Click or CreateDataObject saves it with
		/// "Create".
		/// </summary>
		public LocationData location = null;
        /// <summary>
        /// Raised while code fills controls, so the change handlers that check it return early
        /// instead of treating the fill as a user edit and saving it. Each method that raises it
        /// lowers it again before returning.
        /// </summary>
        private bool LoadingData = false;
        /// <summary>
        /// Charge shown in the charge panel, or null when none is selected, in which case
        /// ReloadCharge disables the panel. It may be a new charge with ID zero that is not in the
        /// charges list yet.
        /// </summary>
        private LocationChargeData selCharge = null;
        /// <summary>
        /// Charges fetched for this location; LoadCharges fetches them again each time the list is
        /// rebuilt.
        /// </summary>
        private LocationChargeDataCollection charges = null;
        /// <summary>
        /// List row of selCharge, passed to LoadIntoListViewItem so a renamed or re-rated charge
        /// updates its own row; btnNewCharge_Click sets it to null for a charge that has no row
        /// yet.
        /// </summary>
        private ListViewItem selChargeItem = null;
		/// <summary>
		/// Closure selected in the closures list. It survives LoadClosures, which reselects the
		/// same object by reference after the list is rebuilt.
		/// </summary>
		private LocationClosureData selClosure = null;
        private ImageList fUseImageList = null;
        #endregion

        /// <summary>
        /// Sets one image list as the small-image list of both the features list and the charges
        /// list; the getter returns the list last assigned here.
        /// </summary>
        public ImageList UseImageList
        {
            get
            {
                return fUseImageList;
            }
            set
            {
                fUseImageList = value;
                this.lvFeatures.SmallImageList = value;
                this.lvCharges.SmallImageList = value;
            }
        }



		/// <summary>
		/// Constructor for the new location case
		/// </summary>
		public EditLocationView()
		{
			// The location is created before the controls exist so that Initialise and Reload have
			// an object to read; Reload's ID-zero branch is what enables Create Location for a
			// location that is not stored yet.
			location = MainForm.DataSystem.CreateLocationData();

			InitializeComponent();

			// Remove tab from the pages
            this.tabControl1.TabPages.Remove(this.tabFeatures);

			Initialise();
			// Unlike the other constructor, this one fills the controls straight away.
			Reload();
		}

		/// <summary>
		/// Constructor which takes in the LocationData object and delegate to determine
		/// what will happen. Simple call InitializeComponent() and then set fields and call
		/// Initialise()
		/// </summary>
		public EditLocationView(LocationData location, CWTabDropTreeDataActionHandler handler)
		{
			InitializeComponent();

			// Remove tab from the pages
            this.tabControl1.TabPages.Remove(this.tabFeatures);

			this.location = location;
			// The handler is attached before Initialise runs, so it is already in place for any
			// action this view requests.
			this.ActionRequested += handler;

			// No Reload here; the detail controls are filled by a later Reload, such as the one
			// DoPassAction runs when it is handed this location.
			Initialise();
		}

		#region Abstract implementations

		// Does nothing - we have no text attached to our control
		protected override void SetDataObject(PremisesData data) {}

		// Does nothing since this class does not take in input.
		protected override void SetControls() {}

		// Saves the data
		protected override void SaveDataObject(string ActionData)
		{
            // Only a stored location is saved here. One with ID zero is left for
            // btnSaveLocation_Click or CreateDataObject, which save it whole.
            if (this.location.ID > 0)
            {
                this.location.Save(ActionData);
            }
		}

		protected override void CreateDataObject()
		{
			// Saves the whole location under "Create", the same call btnSaveLocation_Click makes
			// after adding the location to the collection.
			this.location.Save("Create");
		}

		/// <summary>
		/// Sets the controls to be read only.
		/// </summary>
		protected override void SetControlsToReadOnly()
		{
			// Disables the editing controls on the details, features, closures and charges pages.
			// btnDeleteClosure, btnSaveCharge, btnSaveLocation and btnDeleteLocation are not in
			// this list and keep their current state.
			this.tbLocationName.Enabled = false;
			this.cbClass.Enabled = false;
			this.btnNewClass.Enabled = false;
			this.cbIcon.Enabled = false;
			this.btnEditImages.Enabled = false;
			this.udMaxOccupants.Enabled = false;
            this.udDepositDaysAfterBooked.Enabled = false;
            this.udDepositDaysBeforeHire.Enabled = false;
            this.udFullDaysAfterBooked.Enabled = false;
            this.udFullDaysBeforeHire.Enabled = false;
            this.udSetupMins.Enabled = false;
            this.udStrikeMins.Enabled = false;
            cbArchived.Enabled = false;
			this.lvFeatures.Enabled = false;
            this.btnAddClosure.Enabled = false;
            this.btnEditClosure.Enabled = false;
            this.btnDeleteCharge.Enabled = false;
            this.btnNewCharge.Enabled = false;
            this.tbChargeName.Enabled = false;
            this.btnShowLocations.Enabled = false;
            this.cbCustomerClass.Enabled = false;
            this.cbChargeIcon.Enabled = false;
            this.dtValidFrom.Enabled = false;
            this.dtValidTo.Enabled = false;
            this.dtSellFrom.Enabled = false;
            this.dtSellTo.Enabled = false;
            this.cbMondays.Enabled = false;
            this.cbTuesdays.Enabled = false;
            this.cbWednesdays.Enabled = false;
            this.cbThursdays.Enabled = false;
            this.cbFridays.Enabled = false;
            this.cbSaturdays.Enabled = false;
            this.cbSundays.Enabled = false;
            this.cbUsage.Enabled = false;
            this.cbRateType.Enabled = false;
            this.tbRateCharge.Enabled = false;
            this.cbPriority.Enabled = false;
            this.dtStartTime.Enabled = false;
            this.dtEndTime.Enabled = false;
            this.cbLocationAND.Enabled = false;
		}

		/// <summary>
		/// Sets the controls to be read / write.
		/// </summary>
		protected override void SetControlsToReadWrite()
		{
            // Re-enables exactly the controls that SetControlsToReadOnly disables, whatever the
            // current selection is.
            this.tbLocationName.Enabled = true;
            this.cbClass.Enabled = true;
            this.btnNewClass.Enabled = true;
            this.cbIcon.Enabled = true;
            this.btnEditImages.Enabled = true;
            this.udMaxOccupants.Enabled = true;
            this.udDepositDaysAfterBooked.Enabled = true;
            this.udDepositDaysBeforeHire.Enabled = true;
            this.udFullDaysAfterBooked.Enabled = true;
            this.udFullDaysBeforeHire.Enabled = true;
            this.udSetupMins.Enabled = true;
            this.udStrikeMins.Enabled = true;
            cbArchived.Enabled = true;
            this.lvFeatures.Enabled = true;
            this.btnAddClosure.Enabled = true;
            this.btnEditClosure.Enabled = true;
            this.btnDeleteCharge.Enabled = true;
            this.btnNewCharge.Enabled = true;
            this.tbChargeName.Enabled = true;
            this.btnShowLocations.Enabled = true;
            this.cbCustomerClass.Enabled = true;
            this.cbChargeIcon.Enabled = true;
            this.dtValidFrom.Enabled = true;
            this.dtValidTo.Enabled = true;
            this.dtSellFrom.Enabled = true;
            this.dtSellTo.Enabled = true;
            this.cbMondays.Enabled = true;
            this.cbTuesdays.Enabled = true;
            this.cbWednesdays.Enabled = true;
            this.cbThursdays.Enabled = true;
            this.cbFridays.Enabled = true;
            this.cbSaturdays.Enabled = true;
            this.cbSundays.Enabled = true;
            this.cbUsage.Enabled = true;
            this.cbRateType.Enabled = true;
            this.tbRateCharge.Enabled = true;
            this.cbPriority.Enabled = true;
            this.dtStartTime.Enabled = true;
            this.dtEndTime.Enabled = true;
            this.cbLocationAND.Enabled = true;
		}

		#endregion

		#region Custom methods

		/// <summary>
		/// Initialises the view for the location:
		///		- Sets the title and the closure button rights
		///		- Loads images, classes, feature groups, customer classes and usages
		///		- Fills the rate types
		/// </summary>
		public void Initialise()
		{
            // Raised for the whole setup so that filling the combo boxes fires no saving handler.
            this.LoadingData = true;
            lblTitle.Text = "Location: " + this.location.Name;

            lvLocations.SmallImageList = MainForm.UserImages;
            // The closure buttons follow the user's closure rights; Reload sets these three again
            // on each reload.
            this.btnAddClosure.Visible = MainForm.DataSystem.User.ClosureRights.CanCreate;
            this.btnEditClosure.Visible = MainForm.DataSystem.User.ClosureRights.CanEdit;
            this.btnDeleteClosure.Visible = MainForm.DataSystem.User.ClosureRights.CanDelete;

            // The pick lists are filled once here. Reload only selects entries in them, and
            // DoPassAction refills a list when its source data changes.
            LoadImages();

            LoadClasses();
            LoadFeatureGroups();
            LoadCustomerClasses();
            LoadUsages();

            // The items must stay in this order: cbRateType_SelectedIndexChanged casts the
            // selected index straight to LocationChargeType, and ReloadCharge casts RateType back
            // to an index, so item n must match enum value n.
            cbRateType.Items.Add(new CWImageComboBoxItem("Hourly rate", MainForm.SystemImages.Images[6], null));
            cbRateType.Items.Add(new CWImageComboBoxItem("Period rate", MainForm.SystemImages.Images[7], null));
            cbRateType.Items.Add(new CWImageComboBoxItem("Surcharge", MainForm.SystemImages.Images[8], null));
            cbRateType.Items.Add(new CWImageComboBoxItem("Minimum charge", MainForm.SystemImages.Images[9], null));
            cbRateType.Items.Add(new CWImageComboBoxItem("Maximum charge", MainForm.SystemImages.Images[10], null));
            cbRateType.Items.Add(new CWImageComboBoxItem("Deposit", MainForm.SystemImages.Images[11], null));
            cbRateType.Items.Add(new CWImageComboBoxItem("Minimum Deposit", MainForm.SystemImages.Images[12], null));
            cbRateType.Items.Add(new CWImageComboBoxItem("Breakage Deposit", MainForm.SystemImages.Images[13], null));
            cbRateType.Items.Add(new CWImageComboBoxItem("Minimum Breakage Deposit", MainForm.SystemImages.Images[14], null));
            this.LoadingData = false;
		}

		/// <summary>
		/// Loads the image combo boxes with images.
		/// </summary>
		private void LoadImages()
		{
			MainForm.DataSystem.Images.LoadIntoCWImageComboBox(cbIcon, true, true);
            MainForm.DataSystem.Images.LoadIntoCWImageComboBox(cbChargeIcon, true, true);
		}

		/// <summary>
		/// Loads the classes into this combo box.
		/// </summary>
		private void LoadClasses()
		{
			MainForm.DataSystem.LocationClasses.LoadIntoCWImageComboBox(this.cbClass, false, false, true);
		}

		/// <summary>
		/// Loads the feature groups into this list box
		/// </summary>
		private void LoadFeatureGroups()
		{
			MainForm.DataSystem.LocationFeatureGroups.LoadIntoListView(lvFeatures);
		}

        /// <summary>
        /// "All customers" is inserted at index 0 after the load, with a null tag. ReloadCharge
        /// falls back to it when the charge's class is not found, and choosing it passes null to
        /// SetCustomerClass.
        /// </summary>
        private void LoadCustomerClasses()
        {
            MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbCustomerClass, true);
            cbCustomerClass.Items.Insert(0,
                new CWImageComboBoxItem("All customers", MainForm.SystemImages.Images[0], null));
        }

        /// <summary>
        /// "ANY" goes in at index 0 with a null tag, so choosing it sets the charge's Usage to
        /// null, and ReloadCharge falls back to it when the usage is not found.
        /// </summary>
        private void LoadUsages()
        {
            MainForm.DataSystem.Usages.LoadIntoCWImageComboBox(cbUsage, true);
            cbUsage.Items.Insert(0,
                new CWImageComboBoxItem("ANY", MainForm.SystemImages.Images[1], null));
        }

		/// <summary>
		/// Reloads the controls from the location.
		/// </summary>
		public void Reload()
		{
            // Kept raised until after LoadCharges so that filling the controls below saves
            // nothing.
            this.LoadingData = true;
            // Restores the column widths that the ColumnWidthChanged handlers save.
            CWSystem2.CWListView.LoadColumnWidths(this.lvCharges);
            CWSystem2.CWListView.LoadColumnWidths(this.lvClosures);
            CWSystem2.CWListView.LoadColumnWidths(this.lvFeatures);

			// There are three cases. A new location (ID zero) gets Create enabled, Delete disabled
			// and the Details page. A location whose group is archived prompts the user unless the
			// view is read-only. Any other location is made editable, with Delete enabled and
			// Create disabled.
			if (this.location.ID == 0)
			{
                this.btnSaveLocation.Enabled = true;
                this.btnDeleteLocation.Enabled = false;
                this.tabControl1.SelectedTab = this.tabDetails;
                this.Enabled = true;
			}
			else if (this.location.Class.Archived)
			{
                if (!IsReadOnly)
                {
                    // offer to re-activate the archived group
                    EditingChildOfArchivedItemDialog dlg = new EditingChildOfArchivedItemDialog();
                    DialogResult res = dlg.ShowDialog("location", this.location.Name);

                    // Cancel and Yes are handled; any other dialog result leaves the view and the
                    // group list unchanged.
                    switch (res)
                    {
                        case DialogResult.Cancel:
                            // prevent the user picking any other class
                            this.cbClass.Items.Clear();
                            // The single item keeps the group as its tag, so the FindObject call
                            // below still selects it.
                            this.cbClass.Items.Add(new CWImageComboBoxItem(this.location.Class.Name, this.location.Class.IconImage.InternalImage, this.location.Class));
                            this.SetReadOnly(true);
                            break;

                        case DialogResult.Yes:
                            // After asking for the group to be re-activated, the group list is
                            // reloaded so that it reflects whatever the action changed.
                            this.RequestAction(this.location.Class, "data.locationclass.activate");
                            this.LoadClasses();
                            break;
                    }
                }
            }
            else
            {
                SetReadOnly(false);
                this.btnSaveLocation.Enabled = false;
                this.btnDeleteLocation.Enabled = true;
            }

            // Button visibility follows the user's rights. It is applied on every reload, after
            // the editable or read-only state is set.
            btnSaveLocation.Visible = MainForm.DataSystem.User.LocationRights.CanCreate;
            btnDeleteLocation.Visible = MainForm.DataSystem.User.LocationRights.CanDelete;
            btnNewClass.Visible = MainForm.DataSystem.User.LocationClassRights.CanCreate;
            btnEditImages.Visible = MainForm.DataSystem.User.ImageRights.CanEdit;
            this.btnAddClosure.Visible = MainForm.DataSystem.User.ClosureRights.CanCreate;
            this.btnEditClosure.Visible = MainForm.DataSystem.User.ClosureRights.CanEdit;
            this.btnDeleteClosure.Visible = MainForm.DataSystem.User.ClosureRights.CanDelete;
            
            tbLocationName.Text = this.location.Name;
			// FindObject gives -1 when the object is not in the list; the end of this method falls
			// back to the first entry in that case.
			cbClass.SelectedIndex = cbClass.FindObject(this.location.Class);
            cbIcon.SelectedIndex = cbIcon.FindObject(this.location.IconImage);
            // NumericUpDown.Value throws ArgumentOutOfRangeException for values outside Minimum to
            // Maximum. The designer sets a maximum of 1000 for occupants and day counts and 600
            // for minutes, so stored values must fit those ranges.
            udMaxOccupants.Value = this.location.MaxOccupants;
            this.cbArchived.Checked = this.location.Archived;
            this.udDepositDaysAfterBooked.Value = this.location.DepositDaysAfterBooked;
            this.udDepositDaysBeforeHire.Value = this.location.DepositDaysBeforeHire;
            this.udFullDaysAfterBooked.Value = this.location.FullDaysAfterBooked;
            this.udFullDaysBeforeHire.Value = this.location.FullDaysBeforeHire;
            this.udSetupMins.Value = this.location.DefaultSetupMins;
            this.udStrikeMins.Value = this.location.DefaultStrikeMins;
			// SelectFeatures only ever sets boxes and never clears them.
			SelectFeatures();

            // Without view rights the Closures page is removed. The Contains check stops a later
            // Reload from trying to remove it a second time.
            if (MainForm.DataSystem.User.ClosureRights.CanView)
            {
                LoadClosures();
            }
            else if (this.tabControl1.TabPages.Contains(this.tabClosures))
            {
                this.tabControl1.TabPages.Remove(this.tabClosures);
            }

		    LoadCharges();
            this.LoadingData = false;

            // This runs after LoadingData is lowered, so any change handlers raised by these
            // fallback selections are not suppressed.
            if (cbClass.SelectedIndex == -1 && cbClass.Items.Count > 0)
            {
                cbClass.SelectedIndex = 0;
            }
            if (cbIcon.SelectedIndex == -1 && cbIcon.Items.Count > 0)
            {
                cbIcon.SelectedIndex = 0;
            }
		}

	    private void LoadCharges()
	    {
	        // Passing selCharge lets the rebuilt list keep the charge the user had selected.
	        charges = MainForm.DataSystem.LocationCharges.GetChargesForLocation(location);

            charges.LoadIntoListView(lvCharges, this.location.Class.Name, this.selCharge);
	    }

		/// <summary>
		/// Load closures into the listview
		/// </summary>
		public void LoadClosures()
		{
			// After the list is rebuilt, the old closure is matched by reference. If it is gone,
			// the selection is empty and the branch below clears selClosure and disables Edit and
			// Delete.
			MainForm.DataSystem.LocationClosures.LoadIntoListView(this.location, lvClosures);

		    if (this.selClosure != null)
		    {
                for (int iIndex = 0; iIndex < this.lvClosures.Items.Count; iIndex++)
                {
                    if (lvClosures.Items[iIndex].Tag == this.selClosure)
                    {
                        lvClosures.SelectedIndices.Add(iIndex);
                    }
                }
		    }

            if (lvClosures.SelectedIndices.Count == 0)
            {
                selClosure = null;
                btnEditClosure.Enabled = false;
                btnDeleteClosure.Enabled = false;
            }
            else
            {
                btnEditClosure.Enabled = true;
                btnDeleteClosure.Enabled = true;
            }
		}

		/// <summary>
		/// Selects the features in our list based on our location
		/// </summary>
		public void SelectFeatures()
		{
			// Each of the location's features is compared by reference with each row's tag, so 3
			// features over 20 rows make 60 comparisons. Rows whose tag is not a
			// LocationFeatureData give null and never match.
			for (int iIndex = 0; iIndex < this.location.Features.Count; iIndex++)
			{
				for (int iIndex2 = 0; iIndex2 < lvFeatures.Items.Count; iIndex2++)
				{
					LocationFeatureData LocationFeature = lvFeatures.Items[iIndex2].Tag as LocationFeatureData;
					if (LocationFeature == this.location.Features[iIndex])
					{
						lvFeatures.Items[iIndex2].Checked = true;
					}
				}
			}
		}
		#endregion

		#region Base class overrides

		protected override void DoPaint(Rectangle ClipRectangle, Graphics g) {}
		protected override void DoTick()
		{
			base.DoTick ();
		}

		/// <summary>
		/// Determines the action to take
		/// </summary>
		protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{
            // A disabled view ignores every notification and reports it as not handled.
            if (!Enabled)
            {
                return false;
            }

            // The group list is rebuilt and the location's group reselected. If the group is no
            // longer there, the first group is picked. The view is then shown and pending messages
            // are processed, so the view is visible behind the warning box.
            if (Item is LocationClassData)
            {
                // will append the new group this occaision (or select it if not found)
                this.LoadingData = true;

                LoadClasses();
                cbClass.SelectedIndex = cbClass.FindObject(this.location.Class);

                this.LoadingData = false;

                // class has probably been deleted, select the first group
                if (cbClass.SelectedIndex == -1)
                {
                    if (cbClass.Items.Count > 0)
                    {
                        cbClass.SelectedIndex = 0;
                    }

                    RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The location group assigned to the location has been deleted. The location has been re-assigned automatically.", "Location group deleted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

			// An image change reloads the icon list and also the group list, since the group list
			// is refilled from the same data tree.
			if (Item is ImageData)
			{
                this.LoadingData = true;

                LoadImages();
				cbIcon.SelectedIndex = cbIcon.FindObject(this.location.IconImage);
                // tree may have refreshed (due to reordering)
                LoadClasses();
                cbClass.SelectedIndex = cbClass.FindObject(this.location.Class);

                this.LoadingData = false;
			}

			if (Item is LocationFeatureData)
			{
                this.LoadingData = true;

				LoadFeatureGroups();
				SelectFeatures();

                this.LoadingData = false;

			}

			if ((Item is LocationClosureClassData)||
				(Item is LocationClosureData))
			{
                this.LoadingData = true;

                this.LoadClosures();

                this.LoadingData = false;
			}

            // The charge list is always rebuilt, but the panel is refilled only when the changed
            // charge is the one being shown.
            if (Item is LocationChargeData)
            {
                this.LoadingData = true;
                LoadCharges();
                if (Item == this.selCharge)
                {
                    ReloadCharge();
                }
                this.LoadingData = false;
            }
            // This is the only branch that returns true: for this location itself, or for any
            // location reported as moved. It reloads every control and updates SubTitle with the
            // current name.
            if ((Item == this.location) || 
                ((Item is LocationData) && Action == CWTabDropTreeDataActionType.Moved))
            {
                Reload();
                SubTitle = this.location.Name;
                return true;
			}

			return false;
		}
		#endregion

		//
		// Event handlers
		//
		#region Custom controls event handlers

		#region Save panel

        private void tbLocationName_Leave(object sender, EventArgs e)
        {
            // Runs when focus leaves the box. Only a name that differs is written; the title
            // follows it, and a stored location saves just "Name".
            if (this.LoadingData) return;

            if (this.tbLocationName.Text != location.Name)
            {
                this.location.Name = this.tbLocationName.Text;
                this.lblTitle.Text = "Location: " + location.Name;

                if (this.location.ID > 0)
                {
                    this.location.Save("Name");
                }
            }
        }

        private void cbClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.LoadingData) return;

            if (this.cbClass.SelectedIndex == -1) return;
            // A change is detected by comparing the item's text with the current group's name;
            // SetParent then receives the item's tag as the new group.
            CWImageComboBoxItem item = this.cbClass.Items[this.cbClass.SelectedIndex] as CWImageComboBoxItem;
            if (item.ItemText != this.location.Class.Name)
            {
                this.location.SetParent(item.Tag as LocationClassData);
                if (this.location.ID > 0)
                {
                    this.location.Save("Class.Name");
                }
            }

        }

        private void cbIcon_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.LoadingData) return;

            if (this.cbIcon.SelectedIndex == -1) return;

            // An item that is not a CWImageComboBoxItem is ignored.
            CWImageComboBoxItem item = this.cbIcon.Items[this.cbIcon.SelectedIndex] as CWImageComboBoxItem;
            if (item == null) return;

            this.location.SetLocationImage(item.Tag as ImageData);

            if (this.location.ID > 0)
            {
                this.location.Save("Image.Name");
            }
        }

        private void udMaxOccupants_Leave(object sender, EventArgs e)
        {
            if (this.LoadingData) return;
            // The decimal value is cast to int; these up-downs keep the default of zero decimal
            // places, so the value is whole.
            if (this.location.MaxOccupants != (int)this.udMaxOccupants.Value)
            {
                this.location.MaxOccupants = (int)this.udMaxOccupants.Value;

                if (this.location.ID > 0)
                {
                    this.location.Save("MaxOccupants");
                }
            }

        }

		#endregion

		/// <summary>
		/// Handles the select item checked event.
		/// </summary>
		private void lvFeatures_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
            // Raising LoadingData here makes lvFeatures_ItemCheck return early while sibling boxes
            // are unchecked below, which is the only way a checked item in a mutually exclusive
            // group can become unchecked.
            if (this.LoadingData) return;

            this.LoadingData = true;

            LocationFeatureClassData LocationFeatureClass = e.Item.Group.Tag as LocationFeatureClassData;
            if ((LocationFeatureClass != null) &&
                (LocationFeatureClass.ClassType == LocationFeatureClassType.MutuallyExclusive) &&
                (e.Item.Checked))
            {
                // make sure only this item is checked for this class

                ListViewGroup group = e.Item.Group;
                for (int iIndex2 = 0; iIndex2 < this.lvFeatures.Items.Count; iIndex2++)
                {
                    ListViewItem item2 = this.lvFeatures.Items[iIndex2];

                    if (item2.Group == group && 
                        item2 != e.Item &&  
                        item2.Checked)
                    {
                        item2.Checked = false;

                        // For each sibling cleared, the newly checked feature is added to the
                        // matrix and the sibling removed. Example: A is checked and the user
                        // checks B; A is found, unchecked, B is added and A is removed.
                        this.location.Features.AddToMatrix(this.location, e.Item.Tag as LocationFeatureData);
                        this.location.Features.RemoveFromMatrix(this.location, item2.Tag as LocationFeatureData);
                    }
                }
            }

            this.LoadingData = false;
		}

        private void lvFeatures_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (LoadingData) return;

            // In read-only mode the click is cancelled by keeping the current check state.
            if (IsReadOnly)
            {
                e.NewValue = e.CurrentValue;
                return;
            }

            LocationFeatureClassData LocationFeatureClass =
                this.lvFeatures.Items[e.Index].Group.Tag as LocationFeatureClassData;
            if (LocationFeatureClass != null)
            {
                // Unchecking is refused only for mutually exclusive groups; the user changes the
                // choice by checking another item in the group.
                if (LocationFeatureClass.ClassType == LocationFeatureClassType.MutuallyExclusive &&
                    e.NewValue == CheckState.Unchecked)
                {
                    // can't uncheck mutex features 
                    // set selection back but still generate event (MUST check in it)
                    e.NewValue = CheckState.Checked;
                }
            }
        }

        private void btnNewFeature_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Closure creation is not done in this view; it is requested by action name with this
        /// location as the item.
        /// </summary>
        private void btnAddClosure_Click(object sender, EventArgs e)
        {
            this.RequestAction(this.location, "data.closure.new");
        }

        private void btnNewClass_Click(object sender, EventArgs e)
        {
            this.RequestAction(null, "data.locationclass.new");
        }

        private void btnNewIcon_Click(object sender, EventArgs e)
        {
            RequestAction(null, "data.image.edit");
        }

		#endregion

        /// <summary>
        /// Called by tab view to determine if it can be safely killed.
        /// </summary>
        public override bool CanKill(object Data)
        {
            // The view can be closed only for this exact location object, compared by reference.
            return Data == this.location;
        }

        public override bool CanKillSpecific(object Data)
        {
            return Data == this.location;
        }
        private void lvCharges_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first selected row is used. Any change of selection, including clearing it,
            // refills the panel through ReloadCharge.
            if (lvCharges.SelectedIndices.Count == 0)
            {
                selChargeItem = null;
                selCharge = null;                
                pnlChargeDetails.Enabled = false;
                
            }
            else
            {
                selChargeItem = lvCharges.Items[lvCharges.SelectedIndices[0]];
                selCharge = selChargeItem.Tag as LocationChargeData;
                pnlChargeDetails.Enabled = true;
            }
            
            ReloadCharge();
        }

        private void ReloadCharge()
        {
            // With no charge selected, the panel is simply disabled.
            if (selCharge == null)
            {
                LoadingData = true;
                pnlChargeDetails.Enabled = false;
                LoadingData = false;
                return;
            }
            LoadingData = true;
            pnlChargeDetails.Enabled = true;
            // Save and Delete for charges use the location rights, not a charge-specific right.
            btnSaveCharge.Visible = MainForm.DataSystem.User.LocationRights.CanCreate;
            btnDeleteCharge.Visible = MainForm.DataSystem.User.LocationRights.CanDelete;
            // An unsaved charge (ID zero) can only be saved, a stored one only deleted, and
            // read-only mode disables both.
            if (selCharge.ID == 0)
            {
                btnSaveCharge.Enabled = true;
                btnDeleteCharge.Enabled = false;
            }
            else
            {
                btnSaveCharge.Enabled = false;
                btnDeleteCharge.Enabled = true;                
            }
            if (IsReadOnly)
            {
                btnSaveCharge.Enabled = false;
                btnDeleteCharge.Enabled = false;
            }

            tbChargeName.Text = selCharge.Name;
            MainForm.DataSystem.Locations.LoadIntoListView(lvLocations, selCharge.Locations, true);
            // An empty location set is shown as "(all locations)", and lvLocations_ItemChecked
            // applies the same rule.
            if (selCharge.Locations.Count == 0)                
            {
                tbLocations.Text = "(all locations)";
            }
            else
            {
                tbLocations.Text = selCharge.Locations.ToString();
            }
            cbCustomerClass.SelectedIndex = cbCustomerClass.FindObject(selCharge.CustomerClass);
            if (cbCustomerClass.SelectedIndex == -1 && cbCustomerClass.Items.Count > 0)
            {
                cbCustomerClass.SelectedIndex = 0;
            }
            cbChargeIcon.SelectedIndex = cbChargeIcon.FindObject(selCharge.IconImage);
            if (cbChargeIcon.SelectedIndex == -1 && cbChargeIcon.Items.Count > 0)
            {
                cbChargeIcon.SelectedIndex = 0;
            }
            DateTime dteStart = selCharge.StartDate;
            // Any date on or after the sentinel day counts as unset, so the time of day that
            // SetStartDate adds to the sentinel does not make it look like a real date. Unset
            // shows today with the box unchecked.
            if (dteStart.Date >= CWSystem2.CWDateTime.UnassignedDate.Date)
            {
                dtValidFrom.Value = DateTime.Today;
                dtValidFrom.Checked = false;
            }
            else
            {
                dtValidFrom.Checked = true;
                dtValidFrom.Value = selCharge.StartDate.Date;
            }
            DateTime dteEnd = selCharge.EndDate;
            if (dteEnd.Date >= CWSystem2.CWDateTime.UnassignedDate.Date)
            {
                dtValidTo.Value = DateTime.Today;
                dtValidTo.Checked = false;
            }
            else
            {
                dtValidTo.Checked = true;
                dtValidTo.Value = selCharge.EndDate.Date;
            }

            // Sale dates are compared with the sentinel as a whole value, because
            // dtSellFrom_ValueChanged and dtSellTo_ValueChanged store exactly UnassignedDate when
            // unchecked.
            if (selCharge.FirstSaleDate == CWSystem2.CWDateTime.UnassignedDate)
            {
                dtSellFrom.Value = DateTime.Today;
                dtSellFrom.Checked = false;
            }
            else
            {
                dtSellFrom.Value = selCharge.FirstSaleDate.Date;
                dtSellFrom.Checked = true;
            }
            if (selCharge.LastSaleDate == CWSystem2.CWDateTime.UnassignedDate)
            {
                dtSellTo.Value = DateTime.Today;
                dtSellTo.Checked = false;
            }
            else
            {
                dtSellTo.Value = selCharge.LastSaleDate.Date;
                dtSellTo.Checked = true;
            }
            // The time pickers show only the time of day, placed on today's date; SetStartDate and
            // SetEndDate join it back onto the chosen day.
            dtStartTime.Value = DateTime.Today.Add(selCharge.StartDate.TimeOfDay);
            dtEndTime.Value = DateTime.Today.Add(selCharge.EndDate.TimeOfDay);
            cbMondays.Checked = selCharge.DaysOfWeek.Monday;
            cbTuesdays.Checked = selCharge.DaysOfWeek.Tuesday;
            cbWednesdays.Checked = selCharge.DaysOfWeek.Wednesday;
            cbThursdays.Checked = selCharge.DaysOfWeek.Thursday;
            cbFridays.Checked = selCharge.DaysOfWeek.Friday;
            cbSaturdays.Checked = selCharge.DaysOfWeek.Saturday;
            cbSundays.Checked = selCharge.DaysOfWeek.Sunday;
            // Relies on the item order fixed in Initialise.
            cbRateType.SelectedIndex = (int)selCharge.RateType;
            // The currency symbol is removed so that the CWEdit box holds only the number.
            tbRateCharge.Text = selCharge.GetParam("Charge").Replace(MainForm.Globals.CurrencySymbol, "");
            // Items run from "9 (Highest)" at index 0 down to "0 (Lowest)" at index 9, so priority
            // 5 gives index 4. A priority outside 0 to 9 gives an index that
            // ComboBox.SelectedIndex rejects with ArgumentOutOfRangeException.
            cbPriority.SelectedIndex = 9 - selCharge.Priority;
            cbLocationAND.Checked = selCharge.LocationsAND;
            cbUsage.SelectedIndex = cbUsage.FindObject(selCharge.Usage);
            if (cbUsage.SelectedIndex == -1 && cbUsage.Items.Count > 0)
            {
                cbUsage.SelectedIndex = 0;
            }

            LoadingData = false;
        }

        private void btnNewCharge_Click(object sender, EventArgs e)
        {
            // The new charge starts with this location and a default name. It is not added to the
            // list or the collection until btnSaveCharge_Click saves it.
            selCharge = MainForm.DataSystem.CreateLocationChargeData();
            selChargeItem = null;
            selCharge.Locations.Add(location);
            selCharge.Name = "New Charge";
            pnlChargeDetails.Enabled = true;
            ReloadCharge();
        }

        private void btnDeleteCharge_Click(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            // After the delete, selCharge is cleared so that ReloadCharge disables the panel once
            // the list is rebuilt.
            MainForm.DataSystem.LocationCharges.Delete(selCharge);
            selCharge = null;
            this.pnlChargeDetails.Enabled = false;
            LoadCharges();
            ReloadCharge();
        }

        private void tbChargeName_Leave(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;

            // Only a changed name is written; a stored charge saves "Name", and the list row is
            // redrawn either way.
            if (tbChargeName.Text != selCharge.Name)
            {
                selCharge.Name = tbChargeName.Text;
                if (selCharge.ID > 0)
                {
                    selCharge.Save("Name");
                }
                selCharge.LoadIntoListViewItem(selChargeItem, lvCharges);
            }
        }

        private void cbCustomerClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;

            // Choosing "All customers" passes a null tag, which sets the customer class to null.
            CWImageComboBoxItem item = cbCustomerClass.Items[cbCustomerClass.SelectedIndex] as CWImageComboBoxItem;
            selCharge.SetCustomerClass(item.Tag as CustomerClassData);
            if (selCharge.ID > 0)
            {
                selCharge.Save("CustomerClass");
            }
        }

        private void cbChargeIcon_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;

            CWImageComboBoxItem item = cbChargeIcon.Items[cbChargeIcon.SelectedIndex] as CWImageComboBoxItem;
            // An item that is not a CWImageComboBoxItem skips SetImage, but the save and the row
            // redraw below still run.
            if (item != null)
            {
                selCharge.SetImage(item.Tag as ImageData);
            }
            if (selCharge.ID > 0)
            {
                selCharge.Save("Icon");
            }
            selCharge.LoadIntoListViewItem(selChargeItem, lvCharges);
        }

        /// <summary>
        /// The date picker and the start-time picker both feed SetStartDate, which rebuilds
        /// StartDate from the two together.
        /// </summary>
        private void dtValidFrom_ValueChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            SetStartDate();
        }

        private void dtValidTo_ValueChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            SetEndDate();
        }

        /// <summary>
        /// Each day box writes its own flag and, for a stored charge, saves only that day's field.
        /// </summary>
        private void cbMondays_CheckedChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            selCharge.DaysOfWeek.Monday = cbMondays.Checked;
            if (selCharge.ID > 0)
            {
                selCharge.Save("Monday");
            }
        }

        private void cbTuesdays_CheckedChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            selCharge.DaysOfWeek.Tuesday = cbTuesdays.Checked;
            if (selCharge.ID > 0)
            {
                selCharge.Save("Tuesday");
            }
        }

        private void cbWednesdays_CheckedChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            selCharge.DaysOfWeek.Wednesday = cbWednesdays.Checked;
            if (selCharge.ID > 0)
            {
                selCharge.Save("Wednesday");
            }
        }

        private void cbThursdays_CheckedChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            selCharge.DaysOfWeek.Thursday = cbThursdays.Checked;
            if (selCharge.ID > 0)
            {
                selCharge.Save("Thursday");
            }
        }

        private void cbFridays_CheckedChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            selCharge.DaysOfWeek.Friday = cbFridays.Checked;
            if (selCharge.ID > 0)
            {
                selCharge.Save("Friday");
            }
        }

        private void cbSaturdays_CheckedChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            selCharge.DaysOfWeek.Saturday = cbSaturdays.Checked;
            if (selCharge.ID > 0)
            {
                selCharge.Save("Saturday");
            }
        }

        private void cbSundays_CheckedChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            selCharge.DaysOfWeek.Sunday = cbSundays.Checked;
            if (selCharge.ID > 0)
            {
                selCharge.Save("Sunday");
            }
        }

        private void dtStartTime_ValueChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            SetStartDate();
        }

        private void dtEndTime_ValueChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            SetEndDate();
        }

        /// <summary>
        /// Example: with valid-from checked and a start time of 09:30, StartDate becomes the chosen
        /// day's midnight plus 34200 seconds. Unchecked, it becomes the sentinel day plus 34200
        /// seconds, which ReloadCharge reads as unset while keeping 09:30.
        /// </summary>
        private void SetStartDate()
        {
            if (dtValidFrom.Checked)
                selCharge.StartDate = dtValidFrom.Value.Date.
                    AddSeconds(dtStartTime.Value.TimeOfDay.TotalSeconds);
            else
                selCharge.StartDate = (CWSystem2.CWDateTime.UnassignedDate.Date).
                    AddSeconds(dtStartTime.Value.TimeOfDay.TotalSeconds);
                
            if (selCharge.ID > 0)
            {
                selCharge.Save("StartDate");
            }
        }

        /// <summary>
        /// Same scheme as SetStartDate: the chosen day, or the sentinel day when dtValidTo is
        /// unchecked, plus the end time's seconds since midnight.
        /// </summary>
        private void SetEndDate()
        {
            if (dtValidTo.Checked)
                selCharge.EndDate = dtValidTo.Value.Date.AddSeconds(dtEndTime.Value.TimeOfDay.TotalSeconds);
            else
                selCharge.EndDate = (CWSystem2.CWDateTime.UnassignedDate.Date).AddSeconds(dtEndTime.Value.TimeOfDay.TotalSeconds);
            if (selCharge.ID > 0)
            {
                selCharge.Save("EndDate");
            }
        }

        private void cbRateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            // The index is cast straight to the enum, so the items must stay in the order they
            // were added in Initialise.
            selCharge.RateType = (LocationChargeType)cbRateType.SelectedIndex;
            if (selCharge.ID > 0)
            {
                selCharge.Save("RateType");
            }
            selCharge.LoadIntoListViewItem(selChargeItem, lvCharges);
        }

        private void tbRateCharge_Leave(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            // A "%" anywhere in the text marks the value as a percentage and is removed before
            // parsing, so "12.5%" sets the percent flag and parses "12.5".
            bool blnIsPercent = false;
            double dblCharge = 0;
            if (tbRateCharge.Text.Contains("%"))
            {
                blnIsPercent = true;
                dblCharge = CWSystem2.CWString.StrToDouble(tbRateCharge.Text.Replace("%",""));
            }
            else
            {
                dblCharge = CWSystem2.CWString.StrToDouble(tbRateCharge.Text);
            }
            // The charge is updated only if the amount or the percent flag changed. The box is
            // then refilled from GetParam so it shows the stored formatting.
            if ((blnIsPercent != selCharge.ChargeIsPercent) || (dblCharge != selCharge.Charge))
            {
                selCharge.Charge = dblCharge;
                selCharge.ChargeIsPercent = blnIsPercent;
                if (selCharge.ID > 0)
                {
                    selCharge.Save("Charge");
                }
                tbRateCharge.Text = selCharge.GetParam("Charge").Replace(MainForm.Globals.CurrencySymbol, "");
                selCharge.LoadIntoListViewItem(selChargeItem, lvCharges);
            }
        }

        /// <summary>
        /// The charge is saved with "Create" before it is added to the collection. LoadCharges then
        /// fetches the list again, and the buttons switch to the saved-charge state.
        /// </summary>
        private void btnSaveCharge_Click(object sender, EventArgs e)
        {
            if (this.selCharge == null) return;
            selCharge.Save("Create");
            MainForm.DataSystem.LocationCharges.Add(selCharge);
            LoadCharges();
            btnDeleteCharge.Enabled = true;
            btnSaveCharge.Enabled = false;
            charges.LoadIntoListView(lvCharges, location.Class.Name);

        }

        private void btnSaveLocation_Click(object sender, EventArgs e)
        {
            // The location is added to the collection and the collection sorted before the whole
            // location is saved with "Create".
            if (this.location == null) return;
            MainForm.DataSystem.Locations.Add(location);
            MainForm.DataSystem.Locations.Sort();
            location.Save("Create");
        }

        private void btnDeleteLocation_Click(object sender, EventArgs e)
        {
            this.RequestAction(location, "data.location.delete");
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (location == null) return;
            // Until the location has an ID, choosing any other page switches straight back to
            // Details.
            if (location.ID == 0 && tabControl1.SelectedTab != tabDetails)
            {
                tabControl1.SelectedTab = tabDetails;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            RequestAction(location, "window.close");
        }

        private void cbArchived_CheckedChanged(object sender, EventArgs e)
        {           
            if (LoadingData) return;

            // Archiving and activating are requested by action. The box is then reset from the
            // location under LoadingData, so it shows the state the action actually left without
            // running this handler again.
            if (cbArchived.Checked)
            {
                RequestAction(this.location, "data.location.archive");
            }
            else
            {
                RequestAction(this.location, "data.location.activate");
            }

            this.LoadingData = true;
            this.cbArchived.Checked = this.location.Archived;
            this.LoadingData = false;
        }

        private void lvClosures_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In read-only mode the selection is ignored and selClosure and the buttons are left
            // unchanged.
            if (IsReadOnly) return;

            if (lvClosures.SelectedIndices.Count == 0)
            {
                selClosure = null;
                btnEditClosure.Enabled = false;
                btnDeleteClosure.Enabled = false;
            }
            else
            {
                selClosure = lvClosures.Items[lvClosures.SelectedIndices[0]].Tag as LocationClosureData;
                btnEditClosure.Enabled = true;
                btnDeleteClosure.Enabled = true;
                DoShowInfo(selClosure);
            }
        }

        private void btnEditClosure_Click(object sender, EventArgs e)
        {
            RequestAction(selClosure, "data.closure.edit");
        }

        private void cbUsage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;

            if (this.cbUsage.SelectedIndex == -1) return;

            // Choosing "ANY" passes a null tag, so Usage becomes null.
            CWImageComboBoxItem item = this.cbUsage.Items[this.cbUsage.SelectedIndex] as CWImageComboBoxItem;
            if (item == null) return;
            this.selCharge.Usage = item.Tag as UsageData;
            if (this.selCharge.ID > 0)
            {
                this.selCharge.Save("Usage");
            }
        }

        private void btnShowLocations_Click(object sender, EventArgs e)
        {
            // The check list opens as a popup; lvLocations_Leave and pnlChargeDetails_Click hide
            // it again.
            this.LoadingData = true;
            lvLocations.Visible = true;
            lvLocations.Focus();
            this.LoadingData = false;
        }

        private void lvLocations_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;
            // Checking a row adds that location to the charge and unchecking removes it. A stored
            // charge saves its whole location set, and an empty set is shown as all locations.
            selCharge.SetLocation(e.Item.Tag as LocationData, e.Item.Checked);
            if (selCharge.ID > 0)
            {
                selCharge.SaveLocations("Locations");
            }
            if (selCharge.Locations.Count == 0)
            {
                tbLocations.Text = "(all locations)";
            }
            else
            {
                tbLocations.Text = selCharge.Locations.ToString();
            }
        }

        private void lvLocations_Leave(object sender, EventArgs e)
        {
            lvLocations.Visible = false;
        }

        private void cbPriority_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LoadingData) return;

            if (selCharge == null) return;
            if (cbPriority.SelectedIndex == -1) return;
            // This is the inverse of the mapping in ReloadCharge: index 0 is priority 9 and index
            // 9 is priority 0.
            this.selCharge.Priority = (9 - cbPriority.SelectedIndex);
            if (selCharge.ID > 0)
            {
                selCharge.Save("Priority");
            }
        }

        private void cbLocationAND_CheckedChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            // This handler does not check LoadingData, so it also runs when ReloadCharge sets
            // cbLocationAND.Checked to a different value.
            selCharge.LocationsAND = cbLocationAND.Checked;
            if (selCharge.ID > 0)
            {
                selCharge.Save("LocationsAND");
            }
        }
        /// <summary>
        /// Keeps the deposit due no later than the remainder after booking. Example: deposit raised
        /// to 14 while the remainder is 7 moves the remainder to 14, and both fields are saved for
        /// a stored location.
        /// </summary>
        private void udDepositDaysAfterBooked_ValueChanged(object sender, EventArgs e)
        {
            if (this.LoadingData) return;
            this.location.DepositDaysAfterBooked = (int)this.udDepositDaysAfterBooked.Value;
            if (this.location.ID > 0)
            {
                this.location.Save("DepositDaysAfterBooked");
            }
            if (location.DepositDaysAfterBooked > location.FullDaysAfterBooked)
            {
                location.FullDaysAfterBooked = location.DepositDaysAfterBooked;
                if (this.location.ID > 0)
                {
                    this.location.Save("FullDaysAfterBooked");
                }
            }
        }

        /// <summary>
        /// Keeps the deposit before hire at least as large as the remainder before hire. Example:
        /// deposit lowered to 14 while the remainder is 21 lowers the remainder to 14.
        /// </summary>
        private void udDepositDaysBeforeHire_ValueChanged(object sender, EventArgs e)
        {
            if (this.LoadingData) return;
            this.location.DepositDaysBeforeHire = (int)this.udDepositDaysBeforeHire.Value;
            if (this.location.ID > 0)
            {
                this.location.Save("DepositDaysBeforeHire");
            }
            if (location.DepositDaysBeforeHire < location.FullDaysBeforeHire)
            {
                location.FullDaysBeforeHire = location.DepositDaysBeforeHire;
                if (this.location.ID > 0)
                {
                    this.location.Save("FullDaysBeforeHire");
                }
            }
        }

        /// <summary>
        /// Mirror of the deposit rule: a remainder lowered below the deposit after booking pulls
        /// the deposit down to match it.
        /// </summary>
        private void udFullDaysAfterBooked_ValueChanged(object sender, EventArgs e)
        {
            if (this.LoadingData) return;
            this.location.FullDaysAfterBooked = (int)this.udFullDaysAfterBooked.Value;
            if (this.location.ID > 0)
            {
                this.location.Save("FullDaysAfterBooked");
            }
            if (location.FullDaysAfterBooked < location.DepositDaysAfterBooked)
            {
                location.DepositDaysAfterBooked = location.FullDaysAfterBooked;
                if (this.location.ID > 0)
                {
                    this.location.Save("DepositDaysAfterBooked");
                }
            }
        }

        /// <summary>
        /// A remainder before hire raised above the deposit before hire pushes the deposit up to
        /// the same number of days.
        /// </summary>
        private void udFullDaysBeforeHire_ValueChanged(object sender, EventArgs e)
        {
            if (this.LoadingData) return;
            this.location.FullDaysBeforeHire = (int)this.udFullDaysBeforeHire.Value;
            if (this.location.ID > 0)
            {
                this.location.Save("FullDaysBeforeHire");
            }
            if (location.FullDaysBeforeHire > location.DepositDaysBeforeHire)
            {
                location.DepositDaysBeforeHire = location.FullDaysBeforeHire;
                if (this.location.ID > 0)
                {
                    this.location.Save("DepositDaysBeforeHire");
                }
            }
        }

        /// <summary>
        /// Written on leaving the control, like the occupant count; only a changed value is saved.
        /// </summary>
        private void udSetupMins_Leave(object sender, EventArgs e)
        {
            if (this.LoadingData) return;

            if (this.location.DefaultSetupMins != (int)this.udSetupMins.Value)
            {
                this.location.DefaultSetupMins = (int)this.udSetupMins.Value;

                if (this.location.ID > 0)
                {
                    this.location.Save("DefaultSetupMins");
                }
            }
        }

        private void udStrikeMins_Leave(object sender, EventArgs e)
        {
            if (this.LoadingData) return;

            if (this.location.DefaultStrikeMins != (int)this.udStrikeMins.Value)
            {
                this.location.DefaultStrikeMins = (int)this.udStrikeMins.Value;

                if (this.location.ID > 0)
                {
                    this.location.Save("DefaultStrikeMins");
                }
            }
        }

        private void btnDeleteClosure_Click(object sender, EventArgs e)
        {
            if (this.selClosure == null) return;

            // A closure with LocationID zero covers all locations, so it needs confirmation; any
            // other closure goes straight to the delete action.
            if (selClosure.LocationID == 0 &&
                MessageBox.Show("Closure is for all locations. Are you sure you want to delete this closure?", "Confirm delete", 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            RequestAction(selClosure, "data.closure.delete");
        }

        private void pnlChargeDetails_Click(object sender, EventArgs e)
        {
            lvLocations.Visible = false;
        }

        /// <summary>
        /// A checked picker stores its full value, time of day included. Unchecked stores exactly
        /// the sentinel that ReloadCharge tests with ==.
        /// </summary>
        private void dtSellFrom_ValueChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;            

            if (dtSellFrom.Checked)
            {
                selCharge.FirstSaleDate = dtSellFrom.Value;
            }
            else
            {
                selCharge.FirstSaleDate = CWSystem2.CWDateTime.UnassignedDate;
            }
            if (selCharge.ID > 0)
            {
                selCharge.Save("FirstSaleDate");
            }
        }

        private void dtSellTo_ValueChanged(object sender, EventArgs e)
        {
            if (selCharge == null) return;
            if (LoadingData) return;            

            if (dtSellTo.Checked)
            {
                selCharge.LastSaleDate = dtSellTo.Value;
            }
            else
            {
                selCharge.LastSaleDate = CWSystem2.CWDateTime.UnassignedDate;
            }
            if (selCharge.ID > 0)
            {
                selCharge.Save("LastSaleDate");
            }
        }

        /// <summary>
        /// Widths are saved on every change and restored by Reload.
        /// </summary>
        private void lvFeatures_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWSystem2.CWListView.SaveColumnWidths(this.lvFeatures);
        }

        private void lvClosures_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWSystem2.CWListView.SaveColumnWidths(this.lvClosures);
        }


        private void lvCharges_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            CWSystem2.CWListView.SaveColumnWidths(this.lvCharges);
        }

        /// <summary>
        /// Disposes the designer's component container, which owns imageList1, before the base
        /// class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

        /// <summary>
        /// Controls created by InitializeComponent, which also lays them out and wires their events
        /// to the handlers above.
        /// </summary>
        private Label label1;
        private TabControl tabControl1;
        private TabPage tabDetails;
        private Label label5;
        private TextBox tbLocationName;
        private Label label3;
        private Label label2;
        private Label label4;
        private CWImageComboBox cbIcon;
        private TabPage tabFeatures;
        private Label lblTitle;
        private NumericUpDown udMaxOccupants;
        private CWImageComboBox cbClass;
        private Label label6;
        private ListView lvFeatures;
        private ColumnHeader chCheck;
        private ColumnHeader chFeature;
        private TabPage tabClosures;
        private Button btnEditImages;
        private Button btnNewClass;
        private Button btnNewFeature;
        private ListView lvClosures;
        private ColumnHeader chText;
        private ColumnHeader chDetails;
        private ImageList imageList1;
        private Button btnAddClosure;
        private TabPage tabCharges;
        private ListView lvCharges;
        private ColumnHeader chName;
        private ColumnHeader chType;
        private ColumnHeader chRate;
        private Button btnNewCharge;
        private Label label8;
        private TextBox tbChargeName;
        private Label label7;
        private Label label12;
        private DateTimePicker dtValidTo;
        private DateTimePicker dtValidFrom;
        private Label label11;
        private Label label10;
        private CWImageComboBox cbChargeIcon;
        private CWImageComboBox cbCustomerClass;
        private Label label9;
        private Label label13;
        /// <summary>
        /// The day boxes start checked and disabled in the designer; SetControlsToReadWrite enables
        /// them and ReloadCharge sets their states.
        /// </summary>
        private CheckBox cbSundays;
        private CheckBox cbSaturdays;
        private CheckBox cbFridays;
        private CheckBox cbThursdays;
        private CheckBox cbWednesdays;
        private CheckBox cbTuesdays;
        private CheckBox cbMondays;
        /// <summary>
        /// Set up in the designer for currency with two decimals, negatives and "%" allowed and
        /// blank not allowed; tbRateCharge_Leave reads it.
        /// </summary>
        private CWEdit tbRateCharge;
        private Label label15;
        private Label label14;
        private CWImageComboBox cbRateType;
        private DateTimePicker dtEndTime;
        private Label label17;
        private DateTimePicker dtStartTime;
        private Label label16;
        private Button btnSaveCharge;
        private Button btnDeleteCharge;
        private Button btnSaveLocation;
        private Button btnDeleteLocation;
        private Button btnClose;
        private CheckBox cbArchived;
        private Button btnEditClosure;
        private Label label18;
        private CWImageComboBox cbUsage;
        private Button btnShowLocations;
        private TextBox tbLocations;
        /// <summary>
        /// A hidden check list that works as a popup for choosing the charge's locations.
        /// </summary>
        private ListView lvLocations;
        private ColumnHeader columnHeader6;
        private Label label19;
        /// <summary>
        /// The items run from 9 down to 0, so the selected index is 9 minus the priority.
        /// </summary>
        private ComboBox cbPriority;
        private CheckBox cbLocationAND;
        private Label label20;
        private Label label24;
        private NumericUpDown udFullDaysBeforeHire;
        private Label label25;
        private Label label26;
        private NumericUpDown udFullDaysAfterBooked;
        private Label label27;
        private Label label23;
        private NumericUpDown udDepositDaysBeforeHire;
        private Label label22;
        private Label label21;
        private NumericUpDown udDepositDaysAfterBooked;
        private Label label30;
        private Label label31;
        private NumericUpDown udStrikeMins;
        private Label label29;
        private Label label28;
        private NumericUpDown udSetupMins;
        private Button btnDeleteClosure;
        private ColumnHeader chLocations;
        /// <summary>
        /// Starts disabled and is enabled only while a charge is selected or newly created.
        /// </summary>
        private Panel pnlChargeDetails;
        private Label label32;
        private DateTimePicker dtSellTo;
        private DateTimePicker dtSellFrom;
        private Label label33;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditLocationView));
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.udStrikeMins = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.udSetupMins = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.udFullDaysBeforeHire = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.udFullDaysAfterBooked = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.udDepositDaysBeforeHire = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.udDepositDaysAfterBooked = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.cbArchived = new System.Windows.Forms.CheckBox();
            this.btnDeleteLocation = new System.Windows.Forms.Button();
            this.btnSaveLocation = new System.Windows.Forms.Button();
            this.btnEditImages = new System.Windows.Forms.Button();
            this.btnNewClass = new System.Windows.Forms.Button();
            this.cbClass = new GarleLia.CWImageComboBox();
            this.udMaxOccupants = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.tbLocationName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbIcon = new GarleLia.CWImageComboBox();
            this.tabFeatures = new System.Windows.Forms.TabPage();
            this.btnNewFeature = new System.Windows.Forms.Button();
            this.lvFeatures = new System.Windows.Forms.ListView();
            this.chCheck = new System.Windows.Forms.ColumnHeader();
            this.chFeature = new System.Windows.Forms.ColumnHeader();
            this.label6 = new System.Windows.Forms.Label();
            this.tabClosures = new System.Windows.Forms.TabPage();
            this.btnDeleteClosure = new System.Windows.Forms.Button();
            this.btnEditClosure = new System.Windows.Forms.Button();
            this.btnAddClosure = new System.Windows.Forms.Button();
            this.lvClosures = new System.Windows.Forms.ListView();
            this.chText = new System.Windows.Forms.ColumnHeader();
            this.chDetails = new System.Windows.Forms.ColumnHeader();
            this.chLocations = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabCharges = new System.Windows.Forms.TabPage();
            this.btnNewCharge = new System.Windows.Forms.Button();
            this.lvCharges = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chType = new System.Windows.Forms.ColumnHeader();
            this.chRate = new System.Windows.Forms.ColumnHeader();
            this.pnlChargeDetails = new System.Windows.Forms.Panel();
            this.lvLocations = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.label32 = new System.Windows.Forms.Label();
            this.dtSellTo = new System.Windows.Forms.DateTimePicker();
            this.dtSellFrom = new System.Windows.Forms.DateTimePicker();
            this.label33 = new System.Windows.Forms.Label();
            this.cbRateType = new GarleLia.CWImageComboBox();
            this.cbChargeIcon = new GarleLia.CWImageComboBox();
            this.tbChargeName = new System.Windows.Forms.TextBox();
            this.btnDeleteCharge = new System.Windows.Forms.Button();
            this.btnShowLocations = new System.Windows.Forms.Button();
            this.cbCustomerClass = new GarleLia.CWImageComboBox();
            this.btnSaveCharge = new System.Windows.Forms.Button();
            this.cbUsage = new GarleLia.CWImageComboBox();
            this.cbLocationAND = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cbPriority = new System.Windows.Forms.ComboBox();
            this.tbLocations = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.dtEndTime = new System.Windows.Forms.DateTimePicker();
            this.label17 = new System.Windows.Forms.Label();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.label16 = new System.Windows.Forms.Label();
            this.tbRateCharge = new GarleLia.CWEdit();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cbSundays = new System.Windows.Forms.CheckBox();
            this.cbSaturdays = new System.Windows.Forms.CheckBox();
            this.cbFridays = new System.Windows.Forms.CheckBox();
            this.cbThursdays = new System.Windows.Forms.CheckBox();
            this.cbWednesdays = new System.Windows.Forms.CheckBox();
            this.cbTuesdays = new System.Windows.Forms.CheckBox();
            this.cbMondays = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.dtValidTo = new System.Windows.Forms.DateTimePicker();
            this.dtValidFrom = new System.Windows.Forms.DateTimePicker();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udStrikeMins)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetupMins)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFullDaysBeforeHire)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFullDaysAfterBooked)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDepositDaysBeforeHire)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDepositDaysAfterBooked)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxOccupants)).BeginInit();
            this.tabFeatures.SuspendLayout();
            this.tabClosures.SuspendLayout();
            this.tabCharges.SuspendLayout();
            this.pnlChargeDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDrawing
            // 
            this.pnlDrawing.DoubleBuffered = true;
            this.pnlDrawing.Size = new System.Drawing.Size(691, 535);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Location Name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Controls.Add(this.tabFeatures);
            this.tabControl1.Controls.Add(this.tabClosures);
            this.tabControl1.Controls.Add(this.tabCharges);
            this.tabControl1.Location = new System.Drawing.Point(6, 37);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(681, 497);
            this.tabControl1.TabIndex = 14;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.label30);
            this.tabDetails.Controls.Add(this.label31);
            this.tabDetails.Controls.Add(this.udStrikeMins);
            this.tabDetails.Controls.Add(this.label29);
            this.tabDetails.Controls.Add(this.label28);
            this.tabDetails.Controls.Add(this.udSetupMins);
            this.tabDetails.Controls.Add(this.label24);
            this.tabDetails.Controls.Add(this.udFullDaysBeforeHire);
            this.tabDetails.Controls.Add(this.label25);
            this.tabDetails.Controls.Add(this.label26);
            this.tabDetails.Controls.Add(this.udFullDaysAfterBooked);
            this.tabDetails.Controls.Add(this.label27);
            this.tabDetails.Controls.Add(this.label23);
            this.tabDetails.Controls.Add(this.udDepositDaysBeforeHire);
            this.tabDetails.Controls.Add(this.label22);
            this.tabDetails.Controls.Add(this.label21);
            this.tabDetails.Controls.Add(this.udDepositDaysAfterBooked);
            this.tabDetails.Controls.Add(this.label20);
            this.tabDetails.Controls.Add(this.cbArchived);
            this.tabDetails.Controls.Add(this.btnDeleteLocation);
            this.tabDetails.Controls.Add(this.btnSaveLocation);
            this.tabDetails.Controls.Add(this.btnEditImages);
            this.tabDetails.Controls.Add(this.btnNewClass);
            this.tabDetails.Controls.Add(this.cbClass);
            this.tabDetails.Controls.Add(this.udMaxOccupants);
            this.tabDetails.Controls.Add(this.label5);
            this.tabDetails.Controls.Add(this.tbLocationName);
            this.tabDetails.Controls.Add(this.label3);
            this.tabDetails.Controls.Add(this.label2);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Controls.Add(this.cbIcon);
            this.tabDetails.Location = new System.Drawing.Point(4, 22);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tabDetails.Size = new System.Drawing.Size(673, 471);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // label30
            // 
            this.label30.BackColor = System.Drawing.Color.Transparent;
            this.label30.Location = new System.Drawing.Point(181, 241);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(148, 23);
            this.label30.TabIndex = 45;
            this.label30.Text = "minutes.";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label31
            // 
            this.label31.BackColor = System.Drawing.Color.Transparent;
            this.label31.Location = new System.Drawing.Point(11, 241);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(100, 23);
            this.label31.TabIndex = 44;
            this.label31.Text = "Default Strike";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udStrikeMins
            // 
            this.udStrikeMins.Increment = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.udStrikeMins.Location = new System.Drawing.Point(117, 244);
            this.udStrikeMins.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.udStrikeMins.Name = "udStrikeMins";
            this.udStrikeMins.Size = new System.Drawing.Size(55, 20);
            this.udStrikeMins.TabIndex = 12;
            this.udStrikeMins.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udStrikeMins.Leave += new System.EventHandler(this.udStrikeMins_Leave);
            // 
            // label29
            // 
            this.label29.BackColor = System.Drawing.Color.Transparent;
            this.label29.Location = new System.Drawing.Point(181, 218);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(148, 23);
            this.label29.TabIndex = 42;
            this.label29.Text = "minutes.";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label28
            // 
            this.label28.BackColor = System.Drawing.Color.Transparent;
            this.label28.Location = new System.Drawing.Point(11, 218);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(100, 23);
            this.label28.TabIndex = 41;
            this.label28.Text = "Default Set-up";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udSetupMins
            // 
            this.udSetupMins.Increment = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.udSetupMins.Location = new System.Drawing.Point(117, 221);
            this.udSetupMins.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.udSetupMins.Name = "udSetupMins";
            this.udSetupMins.Size = new System.Drawing.Size(55, 20);
            this.udSetupMins.TabIndex = 11;
            this.udSetupMins.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udSetupMins.Leave += new System.EventHandler(this.udSetupMins_Leave);
            // 
            // label24
            // 
            this.label24.BackColor = System.Drawing.Color.Transparent;
            this.label24.Location = new System.Drawing.Point(449, 188);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(148, 23);
            this.label24.TabIndex = 39;
            this.label24.Text = "days before hire date.";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udFullDaysBeforeHire
            // 
            this.udFullDaysBeforeHire.Increment = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.udFullDaysBeforeHire.Location = new System.Drawing.Point(393, 191);
            this.udFullDaysBeforeHire.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udFullDaysBeforeHire.Name = "udFullDaysBeforeHire";
            this.udFullDaysBeforeHire.Size = new System.Drawing.Size(53, 20);
            this.udFullDaysBeforeHire.TabIndex = 10;
            this.udFullDaysBeforeHire.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udFullDaysBeforeHire.ValueChanged += new System.EventHandler(this.udFullDaysBeforeHire_ValueChanged);
            // 
            // label25
            // 
            this.label25.BackColor = System.Drawing.Color.Transparent;
            this.label25.Location = new System.Drawing.Point(239, 188);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(148, 23);
            this.label25.TabIndex = 37;
            this.label25.Text = "days after booking made and";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label26
            // 
            this.label26.BackColor = System.Drawing.Color.Transparent;
            this.label26.Location = new System.Drawing.Point(117, 188);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(55, 23);
            this.label26.TabIndex = 36;
            this.label26.Text = "Earlier of";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udFullDaysAfterBooked
            // 
            this.udFullDaysAfterBooked.Increment = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.udFullDaysAfterBooked.Location = new System.Drawing.Point(178, 191);
            this.udFullDaysAfterBooked.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udFullDaysAfterBooked.Name = "udFullDaysAfterBooked";
            this.udFullDaysAfterBooked.Size = new System.Drawing.Size(55, 20);
            this.udFullDaysAfterBooked.TabIndex = 9;
            this.udFullDaysAfterBooked.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udFullDaysAfterBooked.ValueChanged += new System.EventHandler(this.udFullDaysAfterBooked_ValueChanged);
            // 
            // label27
            // 
            this.label27.BackColor = System.Drawing.Color.Transparent;
            this.label27.Location = new System.Drawing.Point(11, 188);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(100, 23);
            this.label27.TabIndex = 34;
            this.label27.Text = "Remainder due";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            this.label23.BackColor = System.Drawing.Color.Transparent;
            this.label23.Location = new System.Drawing.Point(449, 162);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(148, 23);
            this.label23.TabIndex = 33;
            this.label23.Text = "days before hire date.";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udDepositDaysBeforeHire
            // 
            this.udDepositDaysBeforeHire.Increment = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.udDepositDaysBeforeHire.Location = new System.Drawing.Point(393, 165);
            this.udDepositDaysBeforeHire.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udDepositDaysBeforeHire.Name = "udDepositDaysBeforeHire";
            this.udDepositDaysBeforeHire.Size = new System.Drawing.Size(53, 20);
            this.udDepositDaysBeforeHire.TabIndex = 8;
            this.udDepositDaysBeforeHire.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udDepositDaysBeforeHire.ValueChanged += new System.EventHandler(this.udDepositDaysBeforeHire_ValueChanged);
            // 
            // label22
            // 
            this.label22.BackColor = System.Drawing.Color.Transparent;
            this.label22.Location = new System.Drawing.Point(239, 162);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(148, 23);
            this.label22.TabIndex = 31;
            this.label22.Text = "days after booking made and";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label21
            // 
            this.label21.BackColor = System.Drawing.Color.Transparent;
            this.label21.Location = new System.Drawing.Point(117, 162);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(55, 23);
            this.label21.TabIndex = 30;
            this.label21.Text = "Earlier of";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udDepositDaysAfterBooked
            // 
            this.udDepositDaysAfterBooked.Increment = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.udDepositDaysAfterBooked.Location = new System.Drawing.Point(178, 165);
            this.udDepositDaysAfterBooked.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udDepositDaysAfterBooked.Name = "udDepositDaysAfterBooked";
            this.udDepositDaysAfterBooked.Size = new System.Drawing.Size(55, 20);
            this.udDepositDaysAfterBooked.TabIndex = 7;
            this.udDepositDaysAfterBooked.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udDepositDaysAfterBooked.ValueChanged += new System.EventHandler(this.udDepositDaysAfterBooked_ValueChanged);
            // 
            // label20
            // 
            this.label20.BackColor = System.Drawing.Color.Transparent;
            this.label20.Location = new System.Drawing.Point(11, 162);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(100, 23);
            this.label20.TabIndex = 28;
            this.label20.Text = "Deposit due";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbArchived
            // 
            this.cbArchived.AutoSize = true;
            this.cbArchived.Location = new System.Drawing.Point(117, 278);
            this.cbArchived.Name = "cbArchived";
            this.cbArchived.Size = new System.Drawing.Size(68, 17);
            this.cbArchived.TabIndex = 13;
            this.cbArchived.Text = "Archived";
            this.cbArchived.UseVisualStyleBackColor = true;
            this.cbArchived.CheckedChanged += new System.EventHandler(this.cbArchived_CheckedChanged);
            // 
            // btnDeleteLocation
            // 
            this.btnDeleteLocation.Location = new System.Drawing.Point(452, 301);
            this.btnDeleteLocation.Name = "btnDeleteLocation";
            this.btnDeleteLocation.Size = new System.Drawing.Size(131, 23);
            this.btnDeleteLocation.TabIndex = 15;
            this.btnDeleteLocation.Text = "Delete Location";
            this.btnDeleteLocation.UseVisualStyleBackColor = true;
            this.btnDeleteLocation.Click += new System.EventHandler(this.btnDeleteLocation_Click);
            // 
            // btnSaveLocation
            // 
            this.btnSaveLocation.Location = new System.Drawing.Point(117, 301);
            this.btnSaveLocation.Name = "btnSaveLocation";
            this.btnSaveLocation.Size = new System.Drawing.Size(132, 23);
            this.btnSaveLocation.TabIndex = 14;
            this.btnSaveLocation.Text = "Create Location";
            this.btnSaveLocation.UseVisualStyleBackColor = true;
            this.btnSaveLocation.Click += new System.EventHandler(this.btnSaveLocation_Click);
            // 
            // btnEditImages
            // 
            this.btnEditImages.Location = new System.Drawing.Point(452, 93);
            this.btnEditImages.Name = "btnEditImages";
            this.btnEditImages.Size = new System.Drawing.Size(131, 23);
            this.btnEditImages.TabIndex = 5;
            this.btnEditImages.Text = "Edit Images ...";
            this.btnEditImages.UseVisualStyleBackColor = true;
            this.btnEditImages.Click += new System.EventHandler(this.btnNewIcon_Click);
            // 
            // btnNewClass
            // 
            this.btnNewClass.Location = new System.Drawing.Point(452, 60);
            this.btnNewClass.Name = "btnNewClass";
            this.btnNewClass.Size = new System.Drawing.Size(131, 23);
            this.btnNewClass.TabIndex = 3;
            this.btnNewClass.Text = "Add Location Group ...";
            this.btnNewClass.UseVisualStyleBackColor = true;
            this.btnNewClass.Click += new System.EventHandler(this.btnNewClass_Click);
            // 
            // cbClass
            // 
            this.cbClass.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClass.FormattingEnabled = true;
            this.cbClass.ItemHeight = 20;
            this.cbClass.Location = new System.Drawing.Point(117, 57);
            this.cbClass.Name = "cbClass";
            this.cbClass.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbClass.Size = new System.Drawing.Size(329, 26);
            this.cbClass.TabIndex = 2;
            this.cbClass.AfterSelection += new System.EventHandler(this.cbClass_SelectedIndexChanged);
            // 
            // udMaxOccupants
            // 
            this.udMaxOccupants.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udMaxOccupants.Location = new System.Drawing.Point(117, 128);
            this.udMaxOccupants.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udMaxOccupants.Name = "udMaxOccupants";
            this.udMaxOccupants.Size = new System.Drawing.Size(68, 20);
            this.udMaxOccupants.TabIndex = 6;
            this.udMaxOccupants.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udMaxOccupants.Leave += new System.EventHandler(this.udMaxOccupants_Leave);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(11, 125);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 23);
            this.label5.TabIndex = 20;
            this.label5.Text = "Max Occupants";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbLocationName
            // 
            this.tbLocationName.Location = new System.Drawing.Point(117, 25);
            this.tbLocationName.MaxLength = 50;
            this.tbLocationName.Name = "tbLocationName";
            this.tbLocationName.Size = new System.Drawing.Size(329, 20);
            this.tbLocationName.TabIndex = 1;
            this.tbLocationName.Leave += new System.EventHandler(this.tbLocationName_Leave);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(11, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 18;
            this.label3.Text = "Image";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(11, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 16;
            this.label2.Text = "Group";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(11, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.TabIndex = 14;
            this.label4.Text = "Location Name";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbIcon
            // 
            this.cbIcon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIcon.FormattingEnabled = true;
            this.cbIcon.ItemHeight = 20;
            this.cbIcon.Location = new System.Drawing.Point(117, 90);
            this.cbIcon.Name = "cbIcon";
            this.cbIcon.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbIcon.Size = new System.Drawing.Size(329, 26);
            this.cbIcon.TabIndex = 4;
            this.cbIcon.AfterSelection += new System.EventHandler(this.cbIcon_SelectedIndexChanged);
            // 
            // tabFeatures
            // 
            this.tabFeatures.Controls.Add(this.btnNewFeature);
            this.tabFeatures.Controls.Add(this.lvFeatures);
            this.tabFeatures.Controls.Add(this.label6);
            this.tabFeatures.Location = new System.Drawing.Point(4, 22);
            this.tabFeatures.Name = "tabFeatures";
            this.tabFeatures.Padding = new System.Windows.Forms.Padding(3);
            this.tabFeatures.Size = new System.Drawing.Size(673, 471);
            this.tabFeatures.TabIndex = 1;
            this.tabFeatures.Text = "Features";
            this.tabFeatures.UseVisualStyleBackColor = true;
            // 
            // btnNewFeature
            // 
            this.btnNewFeature.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNewFeature.Location = new System.Drawing.Point(549, 441);
            this.btnNewFeature.Name = "btnNewFeature";
            this.btnNewFeature.Size = new System.Drawing.Size(118, 23);
            this.btnNewFeature.TabIndex = 2;
            this.btnNewFeature.Text = "Edit features ...";
            this.btnNewFeature.UseVisualStyleBackColor = true;
            this.btnNewFeature.Visible = false;
            this.btnNewFeature.Click += new System.EventHandler(this.btnNewFeature_Click);
            // 
            // lvFeatures
            // 
            this.lvFeatures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvFeatures.CheckBoxes = true;
            this.lvFeatures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCheck,
            this.chFeature});
            this.lvFeatures.Location = new System.Drawing.Point(9, 19);
            this.lvFeatures.Name = "lvFeatures";
            this.lvFeatures.Size = new System.Drawing.Size(658, 416);
            this.lvFeatures.TabIndex = 1;
            this.lvFeatures.UseCompatibleStateImageBehavior = false;
            this.lvFeatures.View = System.Windows.Forms.View.Details;
            this.lvFeatures.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFeatures_ItemChecked);
            this.lvFeatures.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvFeatures_ColumnWidthChanged);
            this.lvFeatures.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvFeatures_ItemCheck);
            // 
            // chCheck
            // 
            this.chCheck.Text = "Select";
            // 
            // chFeature
            // 
            this.chFeature.Text = "Feature Details";
            this.chFeature.Width = 567;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(199, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Select the features that this location has:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabClosures
            // 
            this.tabClosures.Controls.Add(this.btnDeleteClosure);
            this.tabClosures.Controls.Add(this.btnEditClosure);
            this.tabClosures.Controls.Add(this.btnAddClosure);
            this.tabClosures.Controls.Add(this.lvClosures);
            this.tabClosures.Location = new System.Drawing.Point(4, 22);
            this.tabClosures.Name = "tabClosures";
            this.tabClosures.Size = new System.Drawing.Size(673, 471);
            this.tabClosures.TabIndex = 2;
            this.tabClosures.Text = "Closures";
            this.tabClosures.UseVisualStyleBackColor = true;
            // 
            // btnDeleteClosure
            // 
            this.btnDeleteClosure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteClosure.Enabled = false;
            this.btnDeleteClosure.Location = new System.Drawing.Point(542, 443);
            this.btnDeleteClosure.Name = "btnDeleteClosure";
            this.btnDeleteClosure.Size = new System.Drawing.Size(128, 23);
            this.btnDeleteClosure.TabIndex = 5;
            this.btnDeleteClosure.Text = "Delete Closure";
            this.btnDeleteClosure.UseVisualStyleBackColor = true;
            this.btnDeleteClosure.Click += new System.EventHandler(this.btnDeleteClosure_Click);
            // 
            // btnEditClosure
            // 
            this.btnEditClosure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditClosure.Enabled = false;
            this.btnEditClosure.Location = new System.Drawing.Point(408, 443);
            this.btnEditClosure.Name = "btnEditClosure";
            this.btnEditClosure.Size = new System.Drawing.Size(128, 23);
            this.btnEditClosure.TabIndex = 4;
            this.btnEditClosure.Text = "Edit Closure...";
            this.btnEditClosure.UseVisualStyleBackColor = true;
            this.btnEditClosure.Click += new System.EventHandler(this.btnEditClosure_Click);
            // 
            // btnAddClosure
            // 
            this.btnAddClosure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddClosure.Location = new System.Drawing.Point(3, 443);
            this.btnAddClosure.Name = "btnAddClosure";
            this.btnAddClosure.Size = new System.Drawing.Size(128, 23);
            this.btnAddClosure.TabIndex = 3;
            this.btnAddClosure.Text = "Add Closure...";
            this.btnAddClosure.UseVisualStyleBackColor = true;
            this.btnAddClosure.Click += new System.EventHandler(this.btnAddClosure_Click);
            // 
            // lvClosures
            // 
            this.lvClosures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvClosures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chText,
            this.chDetails,
            this.chLocations});
            this.lvClosures.FullRowSelect = true;
            this.lvClosures.HideSelection = false;
            this.lvClosures.Location = new System.Drawing.Point(3, 3);
            this.lvClosures.Name = "lvClosures";
            this.lvClosures.Size = new System.Drawing.Size(667, 434);
            this.lvClosures.SmallImageList = this.imageList1;
            this.lvClosures.StateImageList = this.imageList1;
            this.lvClosures.TabIndex = 0;
            this.lvClosures.UseCompatibleStateImageBehavior = false;
            this.lvClosures.View = System.Windows.Forms.View.Details;
            this.lvClosures.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvClosures_ColumnWidthChanged);
            this.lvClosures.SelectedIndexChanged += new System.EventHandler(this.lvClosures_SelectedIndexChanged);
            // 
            // chText
            // 
            this.chText.Text = "Text";
            this.chText.Width = 201;
            // 
            // chDetails
            // 
            this.chDetails.Text = "Details";
            this.chDetails.Width = 264;
            // 
            // chLocations
            // 
            this.chLocations.Text = "Location(s)";
            this.chLocations.Width = 171;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "0585.ico");
            this.imageList1.Images.SetKeyName(1, "0577.ico");
            this.imageList1.Images.SetKeyName(2, "0605.ico");
            // 
            // tabCharges
            // 
            this.tabCharges.Controls.Add(this.btnNewCharge);
            this.tabCharges.Controls.Add(this.lvCharges);
            this.tabCharges.Controls.Add(this.pnlChargeDetails);
            this.tabCharges.Location = new System.Drawing.Point(4, 22);
            this.tabCharges.Name = "tabCharges";
            this.tabCharges.Size = new System.Drawing.Size(673, 471);
            this.tabCharges.TabIndex = 3;
            this.tabCharges.Text = "Charges";
            this.tabCharges.UseVisualStyleBackColor = true;
            // 
            // btnNewCharge
            // 
            this.btnNewCharge.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNewCharge.Location = new System.Drawing.Point(3, 445);
            this.btnNewCharge.Name = "btnNewCharge";
            this.btnNewCharge.Size = new System.Drawing.Size(75, 23);
            this.btnNewCharge.TabIndex = 1;
            this.btnNewCharge.Text = "New charge";
            this.btnNewCharge.UseVisualStyleBackColor = true;
            this.btnNewCharge.Click += new System.EventHandler(this.btnNewCharge_Click);
            // 
            // lvCharges
            // 
            this.lvCharges.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lvCharges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chType,
            this.chRate});
            this.lvCharges.FullRowSelect = true;
            this.lvCharges.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvCharges.HideSelection = false;
            this.lvCharges.Location = new System.Drawing.Point(3, 3);
            this.lvCharges.Name = "lvCharges";
            this.lvCharges.Size = new System.Drawing.Size(283, 436);
            this.lvCharges.TabIndex = 0;
            this.lvCharges.UseCompatibleStateImageBehavior = false;
            this.lvCharges.View = System.Windows.Forms.View.Details;
            this.lvCharges.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvCharges_ColumnWidthChanged);
            this.lvCharges.SelectedIndexChanged += new System.EventHandler(this.lvCharges_SelectedIndexChanged);
            // 
            // chName
            // 
            this.chName.Text = "Charge Name";
            this.chName.Width = 126;
            // 
            // chType
            // 
            this.chType.Text = "Type";
            this.chType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chType.Width = 61;
            // 
            // chRate
            // 
            this.chRate.Text = "Rate";
            this.chRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.chRate.Width = 64;
            // 
            // pnlChargeDetails
            // 
            this.pnlChargeDetails.Controls.Add(this.lvLocations);
            this.pnlChargeDetails.Controls.Add(this.label32);
            this.pnlChargeDetails.Controls.Add(this.dtSellTo);
            this.pnlChargeDetails.Controls.Add(this.dtSellFrom);
            this.pnlChargeDetails.Controls.Add(this.label33);
            this.pnlChargeDetails.Controls.Add(this.cbRateType);
            this.pnlChargeDetails.Controls.Add(this.cbChargeIcon);
            this.pnlChargeDetails.Controls.Add(this.tbChargeName);
            this.pnlChargeDetails.Controls.Add(this.btnDeleteCharge);
            this.pnlChargeDetails.Controls.Add(this.btnShowLocations);
            this.pnlChargeDetails.Controls.Add(this.cbCustomerClass);
            this.pnlChargeDetails.Controls.Add(this.btnSaveCharge);
            this.pnlChargeDetails.Controls.Add(this.cbUsage);
            this.pnlChargeDetails.Controls.Add(this.cbLocationAND);
            this.pnlChargeDetails.Controls.Add(this.label19);
            this.pnlChargeDetails.Controls.Add(this.cbPriority);
            this.pnlChargeDetails.Controls.Add(this.tbLocations);
            this.pnlChargeDetails.Controls.Add(this.label18);
            this.pnlChargeDetails.Controls.Add(this.dtEndTime);
            this.pnlChargeDetails.Controls.Add(this.label17);
            this.pnlChargeDetails.Controls.Add(this.dtStartTime);
            this.pnlChargeDetails.Controls.Add(this.label16);
            this.pnlChargeDetails.Controls.Add(this.tbRateCharge);
            this.pnlChargeDetails.Controls.Add(this.label15);
            this.pnlChargeDetails.Controls.Add(this.label14);
            this.pnlChargeDetails.Controls.Add(this.label13);
            this.pnlChargeDetails.Controls.Add(this.cbSundays);
            this.pnlChargeDetails.Controls.Add(this.cbSaturdays);
            this.pnlChargeDetails.Controls.Add(this.cbFridays);
            this.pnlChargeDetails.Controls.Add(this.cbThursdays);
            this.pnlChargeDetails.Controls.Add(this.cbWednesdays);
            this.pnlChargeDetails.Controls.Add(this.cbTuesdays);
            this.pnlChargeDetails.Controls.Add(this.cbMondays);
            this.pnlChargeDetails.Controls.Add(this.label12);
            this.pnlChargeDetails.Controls.Add(this.dtValidTo);
            this.pnlChargeDetails.Controls.Add(this.dtValidFrom);
            this.pnlChargeDetails.Controls.Add(this.label11);
            this.pnlChargeDetails.Controls.Add(this.label10);
            this.pnlChargeDetails.Controls.Add(this.label9);
            this.pnlChargeDetails.Controls.Add(this.label8);
            this.pnlChargeDetails.Controls.Add(this.label7);
            this.pnlChargeDetails.Enabled = false;
            this.pnlChargeDetails.Location = new System.Drawing.Point(288, 2);
            this.pnlChargeDetails.Name = "pnlChargeDetails";
            this.pnlChargeDetails.Size = new System.Drawing.Size(381, 465);
            this.pnlChargeDetails.TabIndex = 70;
            this.pnlChargeDetails.Click += new System.EventHandler(this.pnlChargeDetails_Click);
            // 
            // lvLocations
            // 
            this.lvLocations.CheckBoxes = true;
            this.lvLocations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6});
            this.lvLocations.FullRowSelect = true;
            this.lvLocations.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvLocations.Location = new System.Drawing.Point(96, 50);
            this.lvLocations.Name = "lvLocations";
            this.lvLocations.Size = new System.Drawing.Size(285, 136);
            this.lvLocations.TabIndex = 65;
            this.lvLocations.UseCompatibleStateImageBehavior = false;
            this.lvLocations.View = System.Windows.Forms.View.Details;
            this.lvLocations.Visible = false;
            this.lvLocations.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvLocations_ItemChecked);
            this.lvLocations.Leave += new System.EventHandler(this.lvLocations_Leave);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Width = 226;
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(223, 165);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(31, 23);
            this.label32.TabIndex = 73;
            this.label32.Text = "to";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dtSellTo
            // 
            this.dtSellTo.CustomFormat = "dd MMM yyyy";
            this.dtSellTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtSellTo.Location = new System.Drawing.Point(260, 166);
            this.dtSellTo.Name = "dtSellTo";
            this.dtSellTo.ShowCheckBox = true;
            this.dtSellTo.Size = new System.Drawing.Size(118, 20);
            this.dtSellTo.TabIndex = 72;
            this.dtSellTo.ValueChanged += new System.EventHandler(this.dtSellTo_ValueChanged);
            // 
            // dtSellFrom
            // 
            this.dtSellFrom.CustomFormat = "dd MMM yyyy";
            this.dtSellFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtSellFrom.Location = new System.Drawing.Point(96, 166);
            this.dtSellFrom.Name = "dtSellFrom";
            this.dtSellFrom.ShowCheckBox = true;
            this.dtSellFrom.Size = new System.Drawing.Size(121, 20);
            this.dtSellFrom.TabIndex = 71;
            this.dtSellFrom.ValueChanged += new System.EventHandler(this.dtSellFrom_ValueChanged);
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(4, 165);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(86, 23);
            this.label33.TabIndex = 70;
            this.label33.Text = "Sell From";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbRateType
            // 
            this.cbRateType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbRateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRateType.FormattingEnabled = true;
            this.cbRateType.ItemHeight = 20;
            this.cbRateType.Location = new System.Drawing.Point(96, 326);
            this.cbRateType.Name = "cbRateType";
            this.cbRateType.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbRateType.Size = new System.Drawing.Size(286, 26);
            this.cbRateType.TabIndex = 52;
            this.cbRateType.SelectedIndexChanged += new System.EventHandler(this.cbRateType_SelectedIndexChanged);
            // 
            // cbChargeIcon
            // 
            this.cbChargeIcon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbChargeIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChargeIcon.FormattingEnabled = true;
            this.cbChargeIcon.ItemHeight = 20;
            this.cbChargeIcon.Location = new System.Drawing.Point(96, 116);
            this.cbChargeIcon.Name = "cbChargeIcon";
            this.cbChargeIcon.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbChargeIcon.Size = new System.Drawing.Size(286, 26);
            this.cbChargeIcon.TabIndex = 9;
            this.cbChargeIcon.SelectedIndexChanged += new System.EventHandler(this.cbChargeIcon_SelectedIndexChanged);
            // 
            // tbChargeName
            // 
            this.tbChargeName.Location = new System.Drawing.Point(96, 3);
            this.tbChargeName.Name = "tbChargeName";
            this.tbChargeName.Size = new System.Drawing.Size(285, 20);
            this.tbChargeName.TabIndex = 4;
            this.tbChargeName.Leave += new System.EventHandler(this.tbChargeName_Leave);
            // 
            // btnDeleteCharge
            // 
            this.btnDeleteCharge.Enabled = false;
            this.btnDeleteCharge.Location = new System.Drawing.Point(284, 439);
            this.btnDeleteCharge.Name = "btnDeleteCharge";
            this.btnDeleteCharge.Size = new System.Drawing.Size(94, 23);
            this.btnDeleteCharge.TabIndex = 2;
            this.btnDeleteCharge.Text = "Delete charge";
            this.btnDeleteCharge.UseVisualStyleBackColor = true;
            this.btnDeleteCharge.Click += new System.EventHandler(this.btnDeleteCharge_Click);
            // 
            // btnShowLocations
            // 
            this.btnShowLocations.Location = new System.Drawing.Point(362, 30);
            this.btnShowLocations.Name = "btnShowLocations";
            this.btnShowLocations.Size = new System.Drawing.Size(20, 20);
            this.btnShowLocations.TabIndex = 64;
            this.btnShowLocations.Text = ">";
            this.btnShowLocations.UseVisualStyleBackColor = true;
            this.btnShowLocations.Click += new System.EventHandler(this.btnShowLocations_Click);
            // 
            // cbCustomerClass
            // 
            this.cbCustomerClass.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbCustomerClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomerClass.FormattingEnabled = true;
            this.cbCustomerClass.ItemHeight = 20;
            this.cbCustomerClass.Location = new System.Drawing.Point(96, 84);
            this.cbCustomerClass.Name = "cbCustomerClass";
            this.cbCustomerClass.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbCustomerClass.Size = new System.Drawing.Size(286, 26);
            this.cbCustomerClass.TabIndex = 8;
            this.cbCustomerClass.SelectedIndexChanged += new System.EventHandler(this.cbCustomerClass_SelectedIndexChanged);
            // 
            // btnSaveCharge
            // 
            this.btnSaveCharge.Location = new System.Drawing.Point(96, 439);
            this.btnSaveCharge.Name = "btnSaveCharge";
            this.btnSaveCharge.Size = new System.Drawing.Size(99, 23);
            this.btnSaveCharge.TabIndex = 60;
            this.btnSaveCharge.Text = "Save charge";
            this.btnSaveCharge.UseVisualStyleBackColor = true;
            this.btnSaveCharge.Visible = false;
            this.btnSaveCharge.Click += new System.EventHandler(this.btnSaveCharge_Click);
            // 
            // cbUsage
            // 
            this.cbUsage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbUsage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUsage.FormattingEnabled = true;
            this.cbUsage.ItemHeight = 20;
            this.cbUsage.Location = new System.Drawing.Point(96, 299);
            this.cbUsage.Name = "cbUsage";
            this.cbUsage.NonSelectableForeColor = System.Drawing.Color.Gray;
            this.cbUsage.Size = new System.Drawing.Size(286, 26);
            this.cbUsage.TabIndex = 61;
            this.cbUsage.SelectedIndexChanged += new System.EventHandler(this.cbUsage_SelectedIndexChanged);
            // 
            // cbLocationAND
            // 
            this.cbLocationAND.AutoSize = true;
            this.cbLocationAND.Location = new System.Drawing.Point(96, 56);
            this.cbLocationAND.Name = "cbLocationAND";
            this.cbLocationAND.Size = new System.Drawing.Size(255, 17);
            this.cbLocationAND.TabIndex = 68;
            this.cbLocationAND.Text = "Rate only valid when all selected locations hired.";
            this.cbLocationAND.UseVisualStyleBackColor = true;
            this.cbLocationAND.CheckedChanged += new System.EventHandler(this.cbLocationAND_CheckedChanged);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(4, 380);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(86, 23);
            this.label19.TabIndex = 67;
            this.label19.Text = "Priority";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbPriority
            // 
            this.cbPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPriority.FormattingEnabled = true;
            this.cbPriority.Items.AddRange(new object[] {
            "9 (Highest)",
            "8",
            "7",
            "6",
            "5 (Normal)",
            "4",
            "3",
            "2",
            "1",
            "0 (Lowest)"});
            this.cbPriority.Location = new System.Drawing.Point(96, 382);
            this.cbPriority.Name = "cbPriority";
            this.cbPriority.Size = new System.Drawing.Size(121, 21);
            this.cbPriority.TabIndex = 66;
            this.cbPriority.SelectedIndexChanged += new System.EventHandler(this.cbPriority_SelectedIndexChanged);
            // 
            // tbLocations
            // 
            this.tbLocations.Location = new System.Drawing.Point(96, 30);
            this.tbLocations.Name = "tbLocations";
            this.tbLocations.ReadOnly = true;
            this.tbLocations.Size = new System.Drawing.Size(266, 20);
            this.tbLocations.TabIndex = 63;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(4, 297);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(86, 23);
            this.label18.TabIndex = 62;
            this.label18.Text = "Usage";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtEndTime
            // 
            this.dtEndTime.CustomFormat = "HH:mm";
            this.dtEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEndTime.Location = new System.Drawing.Point(269, 268);
            this.dtEndTime.Name = "dtEndTime";
            this.dtEndTime.ShowUpDown = true;
            this.dtEndTime.Size = new System.Drawing.Size(69, 20);
            this.dtEndTime.TabIndex = 59;
            this.dtEndTime.ValueChanged += new System.EventHandler(this.dtEndTime_ValueChanged);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(177, 268);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(86, 23);
            this.label17.TabIndex = 58;
            this.label17.Text = "EndTime";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtStartTime
            // 
            this.dtStartTime.CustomFormat = "HH:mm";
            this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStartTime.Location = new System.Drawing.Point(96, 269);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.ShowUpDown = true;
            this.dtStartTime.Size = new System.Drawing.Size(69, 20);
            this.dtStartTime.TabIndex = 57;
            this.dtStartTime.ValueChanged += new System.EventHandler(this.dtStartTime_ValueChanged);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(4, 268);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(86, 23);
            this.label16.TabIndex = 56;
            this.label16.Text = "Start Time";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbRateCharge
            // 
            this.tbRateCharge.AllowBlank = false;
            this.tbRateCharge.AllowNegative = true;
            this.tbRateCharge.AllowPercent = true;
            this.tbRateCharge.ControlType = GarleLia.CWEditFormatCharType.Currency;
            this.tbRateCharge.DecimalPlaces = 2;
            this.tbRateCharge.Location = new System.Drawing.Point(96, 356);
            this.tbRateCharge.Name = "tbRateCharge";
            this.tbRateCharge.SelectAllOnFocus = true;
            this.tbRateCharge.Size = new System.Drawing.Size(72, 20);
            this.tbRateCharge.TabIndex = 55;
            this.tbRateCharge.Text = "0.00";
            this.tbRateCharge.Leave += new System.EventHandler(this.tbRateCharge_Leave);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(4, 354);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(86, 23);
            this.label15.TabIndex = 54;
            this.label15.Text = "Rate Charge";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(4, 324);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(86, 23);
            this.label14.TabIndex = 53;
            this.label14.Text = "Rate Type";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(4, 195);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(86, 23);
            this.label13.TabIndex = 51;
            this.label13.Text = "Valid On";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbSundays
            // 
            this.cbSundays.AutoSize = true;
            this.cbSundays.Checked = true;
            this.cbSundays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSundays.Enabled = false;
            this.cbSundays.Location = new System.Drawing.Point(269, 231);
            this.cbSundays.Name = "cbSundays";
            this.cbSundays.Size = new System.Drawing.Size(67, 17);
            this.cbSundays.TabIndex = 50;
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
            this.cbSaturdays.Location = new System.Drawing.Point(269, 213);
            this.cbSaturdays.Name = "cbSaturdays";
            this.cbSaturdays.Size = new System.Drawing.Size(73, 17);
            this.cbSaturdays.TabIndex = 49;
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
            this.cbFridays.Location = new System.Drawing.Point(269, 195);
            this.cbFridays.Name = "cbFridays";
            this.cbFridays.Size = new System.Drawing.Size(59, 17);
            this.cbFridays.TabIndex = 48;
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
            this.cbThursdays.Location = new System.Drawing.Point(96, 248);
            this.cbThursdays.Name = "cbThursdays";
            this.cbThursdays.Size = new System.Drawing.Size(75, 17);
            this.cbThursdays.TabIndex = 47;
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
            this.cbWednesdays.Location = new System.Drawing.Point(96, 231);
            this.cbWednesdays.Name = "cbWednesdays";
            this.cbWednesdays.Size = new System.Drawing.Size(88, 17);
            this.cbWednesdays.TabIndex = 46;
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
            this.cbTuesdays.Location = new System.Drawing.Point(96, 213);
            this.cbTuesdays.Name = "cbTuesdays";
            this.cbTuesdays.Size = new System.Drawing.Size(72, 17);
            this.cbTuesdays.TabIndex = 45;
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
            this.cbMondays.Location = new System.Drawing.Point(96, 195);
            this.cbMondays.Name = "cbMondays";
            this.cbMondays.Size = new System.Drawing.Size(69, 17);
            this.cbMondays.TabIndex = 44;
            this.cbMondays.Text = "Mondays";
            this.cbMondays.UseVisualStyleBackColor = true;
            this.cbMondays.CheckedChanged += new System.EventHandler(this.cbMondays_CheckedChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(223, 142);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(31, 23);
            this.label12.TabIndex = 14;
            this.label12.Text = "to";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dtValidTo
            // 
            this.dtValidTo.CustomFormat = "dd MMM yyyy";
            this.dtValidTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtValidTo.Location = new System.Drawing.Point(260, 143);
            this.dtValidTo.Name = "dtValidTo";
            this.dtValidTo.ShowCheckBox = true;
            this.dtValidTo.Size = new System.Drawing.Size(118, 20);
            this.dtValidTo.TabIndex = 13;
            this.dtValidTo.ValueChanged += new System.EventHandler(this.dtValidTo_ValueChanged);
            // 
            // dtValidFrom
            // 
            this.dtValidFrom.CustomFormat = "dd MMM yyyy";
            this.dtValidFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtValidFrom.Location = new System.Drawing.Point(96, 143);
            this.dtValidFrom.Name = "dtValidFrom";
            this.dtValidFrom.ShowCheckBox = true;
            this.dtValidFrom.Size = new System.Drawing.Size(121, 20);
            this.dtValidFrom.TabIndex = 12;
            this.dtValidFrom.ValueChanged += new System.EventHandler(this.dtValidFrom_ValueChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(4, 142);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(86, 23);
            this.label11.TabIndex = 11;
            this.label11.Text = "Valid From";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(4, 114);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(86, 23);
            this.label10.TabIndex = 10;
            this.label10.Text = "Icon";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(4, 82);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(86, 23);
            this.label9.TabIndex = 7;
            this.label9.Text = "Customer Class";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(4, 30);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(86, 23);
            this.label8.TabIndex = 5;
            this.label8.Text = "Location(s)";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 1);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(86, 23);
            this.label7.TabIndex = 3;
            this.label7.Text = "Charge Name";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(7, 11);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(676, 20);
            this.lblTitle.TabIndex = 15;
            this.lblTitle.Text = "Location: xxxx";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(664, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 28;
            this.btnClose.Text = "X";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // EditLocationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label1);
            this.Name = "EditLocationView";
            this.Size = new System.Drawing.Size(691, 535);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.pnlDrawing, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udStrikeMins)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetupMins)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFullDaysBeforeHire)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFullDaysAfterBooked)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDepositDaysBeforeHire)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDepositDaysAfterBooked)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxOccupants)).EndInit();
            this.tabFeatures.ResumeLayout(false);
            this.tabFeatures.PerformLayout();
            this.tabClosures.ResumeLayout(false);
            this.tabCharges.ResumeLayout(false);
            this.pnlChargeDetails.ResumeLayout(false);
            this.pnlChargeDetails.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
