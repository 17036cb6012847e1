/*
 * Edits one hireable item / service group held in ExtraClass. The constructors load the parent
 * group, image and sales tax lists into combo boxes (Initialise), then copy the record into the
 * controls (Reload). Each control's change handler writes its value back to ExtraClass and saves
 * that one field, but only once the record has an ID above zero. LoadingData is raised whenever
 * code fills or selects controls, so those handlers ignore changes the code makes itself.
 * DoPassAction reacts to changes in related records by refilling the affected list and falling
 * back to the first entry when the stored value is gone.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using GarleLia;

namespace Premises2009 {
    public partial class EditHireableItemClassView : TabView {
        /// <summary>
        /// The record being edited. An ID of 0 marks it as not yet created: field saves are skipped
        /// until the Create button or CreateDataObject saves it with "Create".
        /// </summary>
        public HireableItemClassData ExtraClass;
        /// <summary>
        /// While true, every change handler returns at once, so filling or reselecting a combo box
        /// does not write that selection into ExtraClass or save it.
        /// </summary>
        private bool LoadingData;

        /// <summary>
        /// Starts from a record made by the data system rather than an existing one. If its ID is
        /// 0, Reload enables Create and disables Delete.
        /// </summary>
        public EditHireableItemClassView() {
            this.ExtraClass = MainForm.DataSystem.CreateHireableItemClassData();
            InitializeComponent();

            // The designer's fixed "Sales Tax" wording is replaced with the configured tax name,
            // e.g. "Add VAT Rate..." when the name is "VAT".
            btnAddSalesTaxRate.Text = string.Format("Add {0} Rate...", MainForm.Globals.SalesTaxName);
            lblSalesTaxRate.Text = string.Format("Default {0} Rate", MainForm.Globals.SalesTaxName);

            Initialise();
            Reload();
        }
        /// <summary>
        /// ExtraClass must be assigned before Initialise and Reload, because Reload reads its name,
        /// ID, parent, image, tax rate and archived flag.
        /// </summary>
        public EditHireableItemClassView(HireableItemClassData ExtraClass) {
            InitializeComponent();

            btnAddSalesTaxRate.Text = string.Format("Add {0} Rate...", MainForm.Globals.SalesTaxName);
            lblSalesTaxRate.Text = string.Format("Default {0} Rate", MainForm.Globals.SalesTaxName);

            this.ExtraClass = ExtraClass;
            Initialise();
            Reload();
        }

        protected override void SetDataObject(PremisesData data) {
        }

        protected override void SetControls() {
        }

        /// <summary>
        /// A record with ID 0 is skipped here; it is saved only through CreateDataObject or the
        /// Create button.
        /// </summary>
        protected override void SaveDataObject(string ActionData) {
            if (ExtraClass.ID > 0) {
                ExtraClass.Save(ActionData);
            }
        }
        protected override void CreateDataObject() {
            ExtraClass.Save("Create");
        }

        /// <summary>
        /// Create, Delete and Close are left alone; Reload sets their enabled state and visibility
        /// separately.
        /// </summary>
        protected override void SetControlsToReadOnly() {
            tbName.Enabled = false;
            cbClass.Enabled = false;
            cbIcon.Enabled = false;
            btnNewIcon.Enabled = false;
            cbSalesTaxRate.Enabled = false;
            btnAddSalesTaxRate.Enabled = false;
            cbArchived.Enabled = false;
        }
        protected override void SetControlsToReadWrite() {
            tbName.Enabled = true;
            cbClass.Enabled = true;
            cbIcon.Enabled = true;
            btnNewIcon.Enabled = true;
            cbSalesTaxRate.Enabled = true;
            btnAddSalesTaxRate.Enabled = true;
            cbArchived.Enabled = true;
        }

        /// <summary>
        /// Must run before Reload, which selects entries by looking up objects in these lists.
        /// LoadingData covers the SelectedIndexChanged events raised while the lists fill.
        /// </summary>
        public void Initialise() {
            LoadingData = true;
            LoadImages();
            LoadClasses();
            LoadSalesTaxRates();
            LoadingData = false;
        }
        private void LoadImages() {
            MainForm.DataSystem.Images.LoadIntoCWImageComboBox(cbIcon, true, true);
        }
        /// <summary>
        /// The catch-all entry is inserted at index 0 after loading, so it stays first and is the
        /// fallback whenever the parent is not found.
        /// </summary>
        private void LoadClasses() {
            MainForm.DataSystem.ExtraClasses.LoadIntoCWImageComboBox(cbClass, true);
            cbClass.Items.Insert(0, new CWImageComboBoxItem("ALL HIREABLE ITEMS / SERVICES", MainForm.SystemImages.Images[1], null));
        }
        /// <summary>
        /// Index 0 is the inherit option. Choosing it passes that item's Tag, cast to
        /// SalesTaxRateData, to SetSalesTaxRate.
        /// </summary>
        private void LoadSalesTaxRates() {
            MainForm.DataSystem.SalesTaxRates.LoadIntoCWImageComboBox(cbSalesTaxRate, true);
            cbSalesTaxRate.Items.Insert(0, new CWImageComboBoxItem("Inherit from parent"));
        }

        public void Reload() {
            this.LoadingData = true;

            this.lblTitle.Text = "Hireable Item / Service Group: " + this.ExtraClass.Name;

            // ID 0 means the record has not been created yet, so only Create is enabled.
            if (this.ExtraClass.ID == 0) {
                this.btnDelete.Enabled = false;
                this.btnCreate.Enabled = true;
            } else {
                this.btnDelete.Enabled = true;
                this.btnCreate.Enabled = false;

                // The archived-parent prompt appears only when the view is editable. No leaves
                // everything as is. Cancel narrows the parent list to that single archived parent
                // and makes the view read-only. Yes asks for the parent to be activated and
                // reloads the parent list.
                if (this.ExtraClass.Parent != null) {
                    if (this.ExtraClass.Parent.Archived) {
                        if (!this.IsReadOnly) {
                            EditingChildOfArchivedItemDialog d = new EditingChildOfArchivedItemDialog();
                            DialogResult r = d.ShowDialog("hireable item/service group", this.ExtraClass.Name);
                            switch (r) {
                                case DialogResult.No:
                                    break;

                                case DialogResult.Cancel:
                                    this.cbClass.Items.Clear();
                                    this.cbClass.Items.Add(new CWImageComboBoxItem(this.ExtraClass.Parent.Name, this.ExtraClass.Parent.IconImage.InternalImage, this.ExtraClass.Parent));
                                    this.SetReadOnly(true);
                                    break;

                                case DialogResult.Yes:
                                    this.RequestAction(this.ExtraClass.Parent, "data.extraclass.activate");
                                    this.LoadClasses();
                                    break;
                            }
                        }
                    } else {
                        this.SetReadOnly(false);
                        this.btnDelete.Enabled = true;
                        this.btnCreate.Enabled = false;
                    }
                } else {
                    this.SetReadOnly(false);
                    this.btnDelete.Enabled = true;
                    this.btnCreate.Enabled = false;
                }
            }

            // Visibility follows the user's rights independently of Enabled, so a button can be
            // enabled above yet still hidden.
            this.btnCreate.Visible = MainForm.DataSystem.User.HireableItemClassRights.CanCreate;
            this.btnDelete.Visible = MainForm.DataSystem.User.HireableItemClassRights.CanDelete;
            this.btnNewIcon.Visible = MainForm.DataSystem.User.ImageRights.CanCreate;
            this.btnAddSalesTaxRate.Visible = MainForm.DataSystem.User.SalesTaxRateRights.CanCreate;

            this.tbName.Text = this.ExtraClass.Name;
            // FindObject returns -1 when no entry matches; that case is handled below, after
            // LoadingData is cleared.
            this.cbClass.SelectedIndex = this.cbClass.FindObject(this.ExtraClass.Parent);
            this.cbIcon.SelectedIndex = this.cbIcon.FindObject(this.ExtraClass.IconImage);
            this.cbSalesTaxRate.SelectedIndex = this.cbSalesTaxRate.FindObject(this.ExtraClass.SalesTaxRate);
            this.cbArchived.Checked = this.ExtraClass.Archived;

            // Cleared before the fallbacks so that selecting index 0 runs the handler and stores
            // the fallback in ExtraClass. For example, if the saved image is missing, the first
            // image is chosen, passed to SetImage and saved under "Image" when ID > 0.
            this.LoadingData = false;

            if (this.cbClass.SelectedIndex == -1) {
                if (this.cbClass.Items.Count > 0) {
                    this.cbClass.SelectedIndex = 0;
                }
            }
            if (this.cbIcon.SelectedIndex == -1) {
                if (this.cbIcon.Items.Count > 0) {
                    this.cbIcon.SelectedIndex = 0;
                }
            }
            if (this.cbSalesTaxRate.SelectedIndex == -1) {
                if (this.cbSalesTaxRate.Items.Count > 0) {
                    this.cbSalesTaxRate.SelectedIndex = 0;
                }
            }

            // Runs after the rights checks, so when not registered for sales tax the add-rate
            // button is hidden even if the user may create rates.
            if (!MainForm.Globals.SalesTaxRegistered) {
                cbSalesTaxRate.Visible = false;
                lblSalesTaxRate.Visible = false;
                btnAddSalesTaxRate.Visible = false;
            }
        }
        
        protected override void DoPaint(Rectangle ClipRectangle, Graphics g) {

        }

        /// <summary>
        /// Passes this record with the action string, so the handler knows which view to close.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) {
            this.RequestAction(this.ExtraClass, "window.close");
        }

        private void btnNewClass_Click(object sender, EventArgs e) {
            this.RequestAction(null, "data.extraclass.new");
        }
        private void btnNewIcon_Click(object sender, EventArgs e) {
            this.RequestAction(null, "data.image.new");
        }
        private void btnDelete_Click(object sender, EventArgs e) {
            this.RequestAction(this.ExtraClass, "data.extraclass.delete");
        }

        /// <summary>
        /// Runs only when focus leaves the box, not on each keystroke. Nothing is saved unless the
        /// text differs from the stored name and the record already has an ID.
        /// </summary>
        private void tbName_Leave(object sender, EventArgs e) {
            if (this.LoadingData) {
                return;
            }
            if (this.tbName.Text != this.ExtraClass.Name) {
                this.ExtraClass.Name = this.tbName.Text;

                this.lblTitle.Text = "Hireable Group: " + this.ExtraClass.Name;

                if (this.ExtraClass.ID > 0) {
                    this.ExtraClass.Save("Name");
                }
            }
        }

        /// <summary>
        /// Guards against no selection and non-item entries. A Tag that is not a
        /// HireableItemClassData reaches SetParent as null.
        /// </summary>
        private void cbClass_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.LoadingData) {
                return;
            }

            if (this.cbClass.SelectedIndex == -1) {
                return;
            }
            CWImageComboBoxItem i = this.cbClass.Items[this.cbClass.SelectedIndex] as CWImageComboBoxItem;
            if (i == null) {
                return;
            }
            this.ExtraClass.SetParent(i.Tag as HireableItemClassData);

            if (this.ExtraClass.ID > 0) {
                this.ExtraClass.Save("Parent");
            }
        }
        /// <summary>
        /// Refresh repaints the view after the group's image changes.
        /// </summary>
        private void cbIcon_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.LoadingData) {
                return;
            }

            if (this.cbIcon.SelectedIndex == -1) {
                return;
            }
            CWImageComboBoxItem i = this.cbIcon.Items[this.cbIcon.SelectedIndex] as CWImageComboBoxItem;
            if (i == null) {
                return;
            }
            this.ExtraClass.SetImage(i.Tag as ImageData);

            if (this.ExtraClass.ID > 0) {
                this.ExtraClass.Save("Image");
            }
            this.Refresh();
        }
        /// <summary>
        /// Writes the flag at once; it is saved under "Archived" only for a record with an ID.
        /// </summary>
        private void cbArchived_CheckedChanged(object sender, EventArgs e) {
            if (this.LoadingData) {
                return;
            }

            this.ExtraClass.Archived = this.cbArchived.Checked;
            if (this.ExtraClass.ID > 0) {
                this.ExtraClass.Save("Archived");
            }
        }

        /// <summary>
        /// Matches only the same object reference, not another record with equal data.
        /// </summary>
        public override bool CanKillSpecific(object Data) {
            return (Data == this.ExtraClass);
        }

        /// <summary>
        /// The three type checks are not exclusive of the final check, so an Item that is
        /// ExtraClass itself refills the parent list and then reloads the whole view. Each refill
        /// reselects the current value with LoadingData set. Only when the value has vanished does
        /// it pick index 0, show the window and warn the user.
        /// </summary>
        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data) {
            if (Item is HireableItemClassData) {
                this.LoadingData = true;
                this.LoadClasses();
                this.cbClass.SelectedIndex = this.cbClass.FindObject(this.ExtraClass.Parent);

                this.LoadingData = false;

                if (this.cbClass.SelectedIndex == -1) {
                    if (this.cbClass.Items.Count > 0) {
                        this.cbClass.SelectedIndex = 0;
                    }

                    // DoEvents processes pending messages so the window can appear before the
                    // modal message box blocks.
                    this.RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The hireable item / service group assigned to the hireable item / service has been deleted. The hireable item / service has been re-assigned automatically.", "Hireable item / services group deleted", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            if (Item is ImageData) {
                this.LoadingData = true;
                this.LoadImages();
                this.cbIcon.SelectedIndex = this.cbIcon.FindObject(this.ExtraClass.IconImage);

                this.LoadingData = false;

                if (this.cbIcon.SelectedIndex == -1) {
                    if (this.cbIcon.Items.Count > 0) {
                        this.cbIcon.SelectedIndex = 0;
                    }

                    this.RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The image assigned to the hireable item / service has been deleted. The hireable item / service has been re-assigned automatically.", "Image deleted", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            if (Item is SalesTaxRateData) {
                this.LoadingData = true;
                this.LoadSalesTaxRates();
                this.cbSalesTaxRate.SelectedIndex = this.cbSalesTaxRate.FindObject(this.ExtraClass.SalesTaxRate);
                this.LoadingData = false;

                if (this.cbSalesTaxRate.SelectedIndex == -1) {
                    if (this.cbSalesTaxRate.Items.Count > 0) {
                        this.cbSalesTaxRate.SelectedIndex = 0;
                    }

                    this.RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show(string.Format("The {0} rate assigned to the hireable item / service has been deleted. The hireable item / service has been re-assigned automatically.", MainForm.Globals.SalesTaxName), string.Format("{0} Rate deleted", MainForm.Globals.SalesTaxName), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            // Returns true only for this record itself or for an update to a hireable item; then
            // the whole form and the subtitle are refreshed.
            if ((Item == this.ExtraClass) || ((Item is HireableItemData) && (Action == CWTabDropTreeDataActionType.Update))) {
                this.Reload();
                this.SubTitle = this.ExtraClass.Name;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the record to the shared group collection and sorts it before saving with "Create".
        /// After this the record's ID decides whether field edits are saved. The buttons are
        /// swapped directly rather than through Reload.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e) {
            MainForm.DataSystem.ExtraClasses.Add(this.ExtraClass);
            MainForm.DataSystem.ExtraClasses.Sort();
            this.ExtraClass.Save("Create");
            this.btnCreate.Enabled = false;
            this.btnDelete.Enabled = true;
        }

        /// <summary>
        /// Same pattern as the other lists. The rate is saved under the field name "VATRate".
        /// </summary>
        private void cbSalesTaxRate_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.LoadingData) {
                return;
            }

            CWImageComboBoxItem i = this.cbSalesTaxRate.Items[this.cbSalesTaxRate.SelectedIndex] as CWImageComboBoxItem;
            if (i == null) {
                return;
            }
            this.ExtraClass.SetSalesTaxRate(i.Tag as SalesTaxRateData);
            if (this.ExtraClass.ID > 0) {
                this.ExtraClass.Save("VATRate");
            }
        }

        /// <summary>
        /// Passes no item, only the action string asking for a new sales tax rate.
        /// </summary>
        private void btnAddSalesTaxRate_Click(object sender, EventArgs e) {
            this.RequestAction(null, "data.vatrate.new");
        }

        private void tabDetails_Paint(object sender, PaintEventArgs e) {

        }
    }
}
