/*
 * Edits a single hireable item or service record, held in Extra, inside a tab view. Each
 * constructor supplies the record, then Initialise fills the group, image and tax-rate combos, and
 * Reload copies the record's fields into the controls. Each control handler writes the change back
 * into Extra, but saves it with a field tag only when ID is positive. A record with ID 0 is stored
 * through the Create button instead. The LoadingData flag is raised whenever code sets controls
 * itself, which stops those handlers from writing back. DoPassAction reacts to actions raised
 * elsewhere by refreshing the affected combo or reloading the whole view.
 */
namespace Premises2009
{
    using GarleLia;
    using CWSystem2;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class EditHireableItemView : TabView
    {
        private IContainer components;
        private Button btnClose;
        private TabControl tabControl1;
        private TabPage tabDetails;
        private Button btnNewClass;
        private Button btnCreate;
        private CWImageComboBox cbClass;
        private Button btnDelete;
        private Button btnNewIcon;
        private Label label1;
        private CWImageComboBox cbIcon;
        private CheckBox cbArchived;
        private TextBox tbName;
        private Label label2;
        private Label label4;
        private Label lblTitle;
        /// <summary>
        /// The record being edited. Every handler writes into this object, and CanKillSpecific
        /// compares against it by reference.
        /// </summary>
        public HireableItemData Extra;
        /// <summary>
        /// While true, the change handlers return at once, so filling or selecting controls from
        /// code does not write values back into Extra or save them. Every place that sets it to
        /// true sets it back to false afterwards; if it stayed true, user edits would be ignored.
        /// </summary>
        private bool LoadingData;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private CheckBox cbNoCharge;
        private ComboBox cbBasis;
        private Label label3;
        private NumericUpDown udStrike;
        private Label label8;
        private Label label7;
        private Label label6;
        private NumericUpDown udSetUp;
        private Label label5;
        private CWEdit tbRateCharge;
        private Button btnAddSalesTaxRate;
        private Label lblSalesTaxRate;
        private CWImageComboBox cbSalesTaxRate;
        private GroupBox groupBox3;
        private TextBox tbLocations;
        private Label label11;
        private ComboBox cbMoveability;
        private CWEdit tbNumAvailable;
        private Label label10;
        private ComboBox cbAvailability;
        private Label label13;
        private Button btnShowLocations;
        private Label label12;
        private ListView lvLocations;
        private ColumnHeader columnHeader6;

        /// <summary>
        /// Builds a record from CreateHireableItemData before the controls exist. When that
        /// record's ID is 0, Reload enables Create and disables Delete.
        /// </summary>
        public EditHireableItemView()
        {
            this.Extra = MainForm.DataSystem.CreateHireableItemData();
            this.InitializeComponent();
            // Replaces the designer's fixed "Sales Tax" wording with the configured tax name.
            this.btnAddSalesTaxRate.Text = string.Format("Add {0} Rate...", MainForm.Globals.SalesTaxName);
            this.lblSalesTaxRate.Text = string.Format("{0} Rate", MainForm.Globals.SalesTaxName);
            // Initialise must run before Reload, because Reload selects entries with FindObject in
            // the combos that Initialise fills.
            this.Initialise();
            this.Reload();
        }

        /// <summary>
        /// Wraps an existing record. Extra is assigned before Initialise and Reload, since both
        /// read it.
        /// </summary>
        public EditHireableItemView(HireableItemData Extra)
        {
            this.InitializeComponent();
            this.btnAddSalesTaxRate.Text = string.Format("Add {0} Rate...", MainForm.Globals.SalesTaxName);
            this.lblSalesTaxRate.Text = string.Format("{0} Rate", MainForm.Globals.SalesTaxName);
            this.Extra = Extra;
            this.Initialise();
            this.Reload();
        }

        /// <summary>
        /// Like the other "new" buttons, this passes a null item and an action string to the base
        /// RequestAction; the new data then comes back to this view through DoPassAction.
        /// </summary>
        private void btnAddSalesTaxRate_Click(object sender, EventArgs e)
        {
            base.RequestAction(null, "data.vatrate.new");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.RequestAction(this.Extra, "window.close");
        }

        /// <summary>
        /// Adds the record to the shared Extras collection, re-sorts it and saves it with the
        /// "Create" tag. Field handlers skip saving while ID is 0, so until this click the edits
        /// exist only in Extra. Swapping the enabled states then keeps a second click from adding
        /// the record again.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            MainForm.DataSystem.Extras.Add(this.Extra);
            MainForm.DataSystem.Extras.Sort();
            this.Extra.Save("Create");
            this.btnCreate.Enabled = false;
            this.btnDelete.Enabled = true;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            base.RequestAction(this.Extra, "data.extra.delete");
        }

        private void btnNewClass_Click(object sender, EventArgs e)
        {
            base.RequestAction(null, "data.extraclass.new");
        }

        private void btnNewIcon_Click(object sender, EventArgs e)
        {
            base.RequestAction(null, "data.image.new");
        }

        private void btnShowLocations_Click(object sender, EventArgs e)
        {
            this.LoadLocations();
        }

        /// <summary>
        /// Follows the common handler pattern: ignore the change during loading, copy the value
        /// into Extra, and save under a field tag only when the record is stored.
        /// </summary>
        private void cbArchived_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                this.Extra.Archived = this.cbArchived.Checked;
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("Archived");
                }
            }
        }

        /// <summary>
        /// Visibility is set before the LoadingData check, so the count box follows the selection
        /// even while Reload runs. Index 0 (Infinite) hides it; Asset and Stock show it.
        /// </summary>
        private void cbAvailability_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool flag = this.cbAvailability.SelectedIndex > 0;
            this.tbNumAvailable.Visible = flag;
            this.label10.Visible = flag;
            if (!this.LoadingData && (this.cbAvailability.SelectedIndex > -1))
            {
                // Index 2 (Stock) is refused with a message. The combo is put back to
                // Extra.Available under LoadingData, so the handler that this reassignment
                // re-enters neither stores nor saves anything.
                if (this.cbAvailability.SelectedIndex == 2)
                {
                    MessageBox.Show("Stock control is not available in this version of Premises 2009.", "Stock control not available", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.LoadingData = true;
                    this.cbAvailability.SelectedIndex = (int) this.Extra.Available;
                    this.LoadingData = false;
                }
                else
                {
                    // The cast relies on the combo's item order matching the AvailabilityType
                    // values.
                    this.Extra.Available = (AvailabilityType) this.cbAvailability.SelectedIndex;
                    if (this.Extra.ID > 0)
                    {
                        this.Extra.Save("Available");
                    }
                }
            }
        }

        /// <summary>
        /// The cast maps item order to ChargeBasis: 0 is "per hour", 1 "per use" and 2 "per head".
        /// </summary>
        private void cbBasis_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.LoadingData && (this.cbBasis.SelectedIndex != -1))
            {
                this.Extra.Basis = (ChargeBasis) this.cbBasis.SelectedIndex;
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("ChargeBasis");
                }
            }
        }

        /// <summary>
        /// Does nothing when nothing is selected or the entry is not a CWImageComboBoxItem.
        /// Otherwise the entry's Tag, read as a HireableItemClassData, becomes the record's parent.
        /// </summary>
        private void cbClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                CWImageComboBoxItem item;
                if (this.cbClass.SelectedIndex == -1)
                {
                    return;
                }
                if (!(this.cbClass.Items[this.cbClass.SelectedIndex] is CWImageComboBoxItem))
                {
                    return;
                }
                item = this.cbClass.Items[this.cbClass.SelectedIndex] as CWImageComboBoxItem;
                this.Extra.SetParent((CWTabDropTreeData)(item.Tag as HireableItemClassData));
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("Class");
                }
            }
        }

        /// <summary>
        /// Same pattern as the group combo: the selected entry's Tag, read as ImageData, is passed
        /// to SetImage and saved under "Image".
        /// </summary>
        private void cbIcon_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                CWImageComboBoxItem item;
                if (this.cbIcon.SelectedIndex == -1)
                {
                    return;
                }
                if (!(this.cbIcon.Items[this.cbIcon.SelectedIndex] is CWImageComboBoxItem))
                {
                    return;
                }
                item = this.cbIcon.Items[this.cbIcon.SelectedIndex] as CWImageComboBoxItem;
                this.Extra.SetImage(item.Tag as ImageData);
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("Image");
                }
            }
        }

        /// <summary>
        /// Indices 1 and 3 are the "some locations" choices, which show the location text box and
        /// the "&gt;" button. The other choices also hide any open location list. The text box is
        /// read-only each time, because locations change only through the checked list.
        /// </summary>
        private void cbMoveability_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool flag = (this.cbMoveability.SelectedIndex == 1) || (this.cbMoveability.SelectedIndex == 3);
            this.tbLocations.Visible = flag;
            this.tbLocations.ReadOnly = true;
            this.btnShowLocations.Visible = flag;
            this.label12.Visible = flag;
            if (!flag)
            {
                this.lvLocations.Visible = false;
            }
            if (!this.LoadingData && (this.cbMoveability.SelectedIndex > -1))
            {
                this.Extra.Moveable = (MoveableType) this.cbMoveability.SelectedIndex;
                // After storing one of the listed types, the user is warned if no location is
                // chosen yet. The change is still kept.
                if ((this.Extra.Moveable == MoveableType.fixed_listed) || (this.Extra.Moveable == MoveableType.moveable_listed))
                {
                    this.CheckNoLocations();
                }
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("Moveable");
                }
            }
        }

        /// <summary>
        /// Charge is cleared first. When the box is unchecked, the typed amount is used, or 10.0 if
        /// that amount is zero or less. For example, unchecking it over the text "0.00" stores 10.0
        /// and shows "10.00". Reload sets this checkbox after clearing LoadingData, so when the
        /// state changes this handler also runs then and sets the enabled state of the charge
        /// controls.
        /// </summary>
        private void cbNoCharge_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                this.Extra.Charge = 0.0;
                if (!this.cbNoCharge.Checked)
                {
                    this.Extra.Charge = CWString.StrToDouble(this.tbRateCharge.Text);
                    if (this.Extra.Charge <= 0.0)
                    {
                        this.Extra.Charge = 10.0;
                    }
                    this.tbRateCharge.Text = this.Extra.Charge.ToString("#,##0.00");
                }
                this.tbRateCharge.Enabled = !this.cbNoCharge.Checked;
                this.cbBasis.Enabled = !this.cbNoCharge.Checked;
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("Charge");
                }
            }
        }

        /// <summary>
        /// Index 0 is the "Inherit from parent" entry that LoadSalesTaxRates inserts. Its
        /// constructor is given no tag object, and whatever its Tag yields under the "as
        /// SalesTaxRateData" cast is passed to SetSalesTaxRate.
        /// </summary>
        private void cbSalesTaxRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                CWImageComboBoxItem item;
                if (!(this.cbSalesTaxRate.Items[this.cbSalesTaxRate.SelectedIndex] is CWImageComboBoxItem))
                {
                    return;
                }
                item = this.cbSalesTaxRate.Items[this.cbSalesTaxRate.SelectedIndex] as CWImageComboBoxItem;
                this.Extra.SetSalesTaxRate(item.Tag as SalesTaxRateData);
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("VATRate");
                }
            }
        }

        /// <summary>
        /// Returns true only when Data is the same instance as Extra.
        /// </summary>
        public override bool CanKillSpecific(object Data)
        {
            return (Data == this.Extra);
        }

        /// <summary>
        /// Only warns. It neither blocks the change nor alters the moveability.
        /// </summary>
        private void CheckNoLocations()
        {
            if (this.Extra.Locations.Count == 0)
            {
                MessageBox.Show("You have not selected any locations. Either select at least one location, or change the moveability type to either 'fixed, all locations' or 'moveable, all locations'. Otherwise this item / service will not be usable.", "No locations selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Each data kind gets the same treatment: reload its combo under LoadingData and reselect
        /// Extra's current value. If that value has gone (index -1), the first entry is selected
        /// after LoadingData is cleared, so the combo's handler stores and saves the replacement.
        /// The view is then brought forward and the user is told.
        /// </summary>
        protected override bool DoPassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
        {
            if (Item is HireableItemClassData)
            {
                this.LoadingData = true;
                this.LoadClasses();
                this.cbClass.SelectedIndex = this.cbClass.FindObject(this.Extra.Class);
                this.LoadingData = false;
                if (this.cbClass.SelectedIndex == -1)
                {
                    if (this.cbClass.Items.Count > 0)
                    {
                        this.cbClass.SelectedIndex = 0;
                    }
                    base.RequestAction(this, "window.show");
                    // Pending window messages are processed here, so the window shown by
                    // "window.show" can paint before the modal message box blocks.
                    Application.DoEvents();
                    MessageBox.Show("The hireable item / service group assigned to the hireable item / service has been deleted. The hireable item / service has been re-assigned automatically.", "Hireable item / services group deleted", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            if (Item is ImageData)
            {
                this.LoadingData = true;
                this.LoadImages();
                this.cbIcon.SelectedIndex = this.cbIcon.FindObject(this.Extra.IconImage);
                this.LoadingData = false;
                if (this.cbIcon.SelectedIndex == -1)
                {
                    if (this.cbIcon.Items.Count > 0)
                    {
                        this.cbIcon.SelectedIndex = 0;
                    }
                    base.RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show("The image assigned to the hireable item / service has been deleted. The hireable item / service has been re-assigned automatically.", "Image deleted", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            if (Item is SalesTaxRateData)
            {
                this.LoadingData = true;
                this.LoadSalesTaxRates();
                this.cbSalesTaxRate.SelectedIndex = this.cbSalesTaxRate.FindObject(this.Extra.SalesTaxRate);
                this.LoadingData = false;
                if (this.cbSalesTaxRate.SelectedIndex == -1)
                {
                    if (this.cbSalesTaxRate.Items.Count > 0)
                    {
                        this.cbSalesTaxRate.SelectedIndex = 0;
                    }
                    base.RequestAction(this, "window.show");
                    Application.DoEvents();
                    MessageBox.Show(string.Format("The {0} rate assigned to the hireable item / service has been deleted. The hireable item / service has been re-assigned automatically.", MainForm.Globals.SalesTaxName), string.Format("{0} Rate deleted", MainForm.Globals.SalesTaxName), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            // For Extra itself, any action reloads the view. For other hireable items, only an
            // Update action does. This is the only branch that returns true.
            if ((Item == this.Extra) || ((Item is HireableItemData) && (Action == CWTabDropTreeDataActionType.Update)))
            {
                this.Reload();
                base.SubTitle = this.Extra.Name;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Paints nothing; the view consists only of its child controls.
        /// </summary>
        protected override void DoPaint(Rectangle ClipRectangle, Graphics g)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The item order in the availability, moveability and basis combos must
        /// match the enum values those handlers cast to. The set-up and strike boxes step by 5, up
        /// to a maximum of 720 minutes. The location list starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new Button();
            this.tabControl1 = new TabControl();
            this.tabDetails = new TabPage();
            this.lvLocations = new ListView();
            this.columnHeader6 = new ColumnHeader();
            this.groupBox3 = new GroupBox();
            this.label12 = new Label();
            this.btnShowLocations = new Button();
            this.tbLocations = new TextBox();
            this.label11 = new Label();
            this.cbMoveability = new ComboBox();
            this.tbNumAvailable = new CWEdit();
            this.label10 = new Label();
            this.cbAvailability = new ComboBox();
            this.label13 = new Label();
            this.btnAddSalesTaxRate = new Button();
            this.lblSalesTaxRate = new Label();
            this.cbSalesTaxRate = new CWImageComboBox();
            this.groupBox2 = new GroupBox();
            this.udStrike = new NumericUpDown();
            this.label8 = new Label();
            this.label7 = new Label();
            this.label6 = new Label();
            this.udSetUp = new NumericUpDown();
            this.label5 = new Label();
            this.groupBox1 = new GroupBox();
            this.tbRateCharge = new CWEdit();
            this.cbNoCharge = new CheckBox();
            this.cbBasis = new ComboBox();
            this.label3 = new Label();
            this.btnCreate = new Button();
            this.btnNewClass = new Button();
            this.cbClass = new CWImageComboBox();
            this.btnDelete = new Button();
            this.btnNewIcon = new Button();
            this.label1 = new Label();
            this.cbIcon = new CWImageComboBox();
            this.cbArchived = new CheckBox();
            this.tbName = new TextBox();
            this.label2 = new Label();
            this.label4 = new Label();
            this.lblTitle = new Label();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.udStrike.BeginInit();
            this.udSetUp.BeginInit();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.pnlDrawing.Size = new Size(0x25e, 0x21e);
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.Location = new Point(580, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(0x17, 0x17);
            this.btnClose.TabIndex = 0x1b;
            this.btnClose.Text = "X";
            this.btnClose.TextAlign = ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Location = new Point(7, 30);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(0x254, 510);
            this.tabControl1.TabIndex = 0x1a;
            this.tabDetails.Controls.Add(this.lvLocations);
            this.tabDetails.Controls.Add(this.groupBox3);
            this.tabDetails.Controls.Add(this.btnAddSalesTaxRate);
            this.tabDetails.Controls.Add(this.lblSalesTaxRate);
            this.tabDetails.Controls.Add(this.cbSalesTaxRate);
            this.tabDetails.Controls.Add(this.groupBox2);
            this.tabDetails.Controls.Add(this.groupBox1);
            this.tabDetails.Controls.Add(this.btnCreate);
            this.tabDetails.Controls.Add(this.btnNewClass);
            this.tabDetails.Controls.Add(this.cbClass);
            this.tabDetails.Controls.Add(this.btnDelete);
            this.tabDetails.Controls.Add(this.btnNewIcon);
            this.tabDetails.Controls.Add(this.label1);
            this.tabDetails.Controls.Add(this.cbIcon);
            this.tabDetails.Controls.Add(this.cbArchived);
            this.tabDetails.Controls.Add(this.tbName);
            this.tabDetails.Controls.Add(this.label2);
            this.tabDetails.Controls.Add(this.label4);
            this.tabDetails.Location = new Point(4, 0x16);
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.Padding = new Padding(3);
            this.tabDetails.Size = new Size(588, 484);
            this.tabDetails.TabIndex = 0;
            this.tabDetails.Text = "Details";
            this.tabDetails.UseVisualStyleBackColor = true;
            this.tabDetails.Click += new EventHandler(this.tabDetails_Click);
            this.lvLocations.CheckBoxes = true;
            this.lvLocations.Columns.AddRange(new ColumnHeader[] { this.columnHeader6 });
            this.lvLocations.FullRowSelect = true;
            this.lvLocations.HeaderStyle = ColumnHeaderStyle.None;
            this.lvLocations.Location = new Point(0x145, 0x157);
            this.lvLocations.Name = "lvLocations";
            this.lvLocations.Size = new Size(0xfe, 0x88);
            this.lvLocations.TabIndex = 0x3e;
            this.lvLocations.TabStop = false;
            this.lvLocations.UseCompatibleStateImageBehavior = false;
            this.lvLocations.View = View.Details;
            this.lvLocations.Visible = false;
            this.lvLocations.ItemChecked += new ItemCheckedEventHandler(this.lvLocations_ItemChecked);
            this.lvLocations.Leave += new EventHandler(this.lvLocations_Leave);
            this.columnHeader6.Width = 0xe2;
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.btnShowLocations);
            this.groupBox3.Controls.Add(this.tbLocations);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.cbMoveability);
            this.groupBox3.Controls.Add(this.tbNumAvailable);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.cbAvailability);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Location = new Point(11, 270);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(0x247, 0x5f);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Availability of this hireable item / service";
            this.label12.BackColor = Color.Transparent;
            this.label12.Location = new Point(0x17, 70);
            this.label12.Name = "label12";
            this.label12.Size = new Size(0x4d, 0x17);
            this.label12.TabIndex = 0x3e;
            this.label12.Text = "Location(s)";
            this.label12.TextAlign = ContentAlignment.MiddleRight;
            this.btnShowLocations.Location = new Point(0x126, 0x48);
            this.btnShowLocations.Name = "btnShowLocations";
            this.btnShowLocations.Size = new Size(20, 20);
            this.btnShowLocations.TabIndex = 0x13;
            this.btnShowLocations.Text = ">";
            this.btnShowLocations.UseVisualStyleBackColor = true;
            this.btnShowLocations.Click += new EventHandler(this.btnShowLocations_Click);
            this.tbLocations.Location = new Point(0x6a, 0x48);
            this.tbLocations.Name = "tbLocations";
            this.tbLocations.ReadOnly = true;
            this.tbLocations.Size = new Size(0xbc, 20);
            this.tbLocations.TabIndex = 60;
            this.tbLocations.TabStop = false;
            this.label11.BackColor = Color.Transparent;
            this.label11.Location = new Point(0x17, 0x2b);
            this.label11.Name = "label11";
            this.label11.Size = new Size(0x4d, 0x17);
            this.label11.TabIndex = 0x3b;
            this.label11.Text = "Moveability";
            this.label11.TextAlign = ContentAlignment.MiddleRight;
            this.cbMoveability.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMoveability.FormattingEnabled = true;
            this.cbMoveability.Items.AddRange(new object[] { "Fixed, all locations", "Fixed, some locations", "Moveable, all locations", "Moveable, some locations" });
            this.cbMoveability.Location = new Point(0x6a, 0x2d);
            this.cbMoveability.Name = "cbMoveability";
            this.cbMoveability.Size = new Size(0xd0, 0x15);
            this.cbMoveability.TabIndex = 0x12;
            this.cbMoveability.SelectedIndexChanged += new EventHandler(this.cbMoveability_SelectedIndexChanged);
            this.tbNumAvailable.AllowBlank = false;
            this.tbNumAvailable.AllowNegative = false;
            this.tbNumAvailable.AllowPercent = false;
            this.tbNumAvailable.ControlType = CWEditFormatCharType.NumericOnly;
            this.tbNumAvailable.DecimalPlaces = 0;
            this.tbNumAvailable.Location = new Point(320, 0x12);
            this.tbNumAvailable.Name = "tbNumAvailable";
            this.tbNumAvailable.SelectAllOnFocus = true;
            this.tbNumAvailable.Size = new Size(0x2f, 20);
            this.tbNumAvailable.TabIndex = 0x11;
            this.tbNumAvailable.Text = "0";
            this.tbNumAvailable.Leave += new EventHandler(this.tbNumAvailable_Leave);
            this.label10.BackColor = Color.Transparent;
            this.label10.Location = new Point(0xed, 0x10);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x4d, 0x17);
            this.label10.TabIndex = 0x23;
            this.label10.Text = "Num Available";
            this.label10.TextAlign = ContentAlignment.MiddleRight;
            this.cbAvailability.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAvailability.FormattingEnabled = true;
            this.cbAvailability.Items.AddRange(new object[] { "Infinite", "Asset", "Stock" });
            this.cbAvailability.Location = new Point(0x6a, 0x12);
            this.cbAvailability.Name = "cbAvailability";
            this.cbAvailability.Size = new Size(0x79, 0x15);
            this.cbAvailability.TabIndex = 0x10;
            this.cbAvailability.SelectedIndexChanged += new EventHandler(this.cbAvailability_SelectedIndexChanged);
            this.label13.BackColor = Color.Transparent;
            this.label13.Location = new Point(0x17, 0x10);
            this.label13.Name = "label13";
            this.label13.Size = new Size(0x4d, 0x17);
            this.label13.TabIndex = 0x20;
            this.label13.Text = "Type";
            this.label13.TextAlign = ContentAlignment.MiddleRight;
            this.btnAddSalesTaxRate.Location = new Point(0x1c4, 0x7b);
            this.btnAddSalesTaxRate.Name = "btnAddSalesTaxRate";
            this.btnAddSalesTaxRate.Size = new Size(130, 0x17);
            this.btnAddSalesTaxRate.TabIndex = 7;
            this.btnAddSalesTaxRate.Text = "Add Sales Tax Rate...";
            this.btnAddSalesTaxRate.UseVisualStyleBackColor = true;
            this.btnAddSalesTaxRate.Click += new EventHandler(this.btnAddSalesTaxRate_Click);
            this.lblSalesTaxRate.BackColor = Color.Transparent;
            this.lblSalesTaxRate.Location = new Point(11, 120);
            this.lblSalesTaxRate.Name = "lblSalesTaxRate";
            this.lblSalesTaxRate.Size = new Size(100, 0x17);
            this.lblSalesTaxRate.TabIndex = 0x23;
            this.lblSalesTaxRate.Text = "Sales Tax Rate";
            this.lblSalesTaxRate.TextAlign = ContentAlignment.MiddleRight;
            this.cbSalesTaxRate.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbSalesTaxRate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSalesTaxRate.FormattingEnabled = true;
            this.cbSalesTaxRate.ItemHeight = 20;
            this.cbSalesTaxRate.Location = new Point(0x75, 120);
            this.cbSalesTaxRate.Name = "cbSalesTaxRate";
            this.cbSalesTaxRate.NonSelectableForeColor = Color.Gray;
            this.cbSalesTaxRate.Size = new Size(0x149, 0x1a);
            this.cbSalesTaxRate.TabIndex = 6;
            this.cbSalesTaxRate.SelectedIndexChanged += new EventHandler(this.cbSalesTaxRate_SelectedIndexChanged);
            this.groupBox2.Controls.Add(this.udStrike);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.udSetUp);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new Point(11, 0xd3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(0x247, 0x35);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Minimum set-up and strike times for this item / service";
            this.udStrike.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.udStrike.Location = new Point(0x175, 0x13);
            this.udStrike.Maximum = new decimal(new int[] { 720, 0, 0, 0 });
            this.udStrike.Name = "udStrike";
            this.udStrike.Size = new Size(0x29, 20);
            this.udStrike.TabIndex = 14;
            this.udStrike.ValueChanged += new EventHandler(this.udStrike_ValueChanged);
            this.label8.BackColor = Color.Transparent;
            this.label8.Location = new Point(420, 0x10);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x4d, 0x17);
            this.label8.TabIndex = 0x24;
            this.label8.Text = "minutes";
            this.label8.TextAlign = ContentAlignment.MiddleLeft;
            this.label7.BackColor = Color.Transparent;
            this.label7.Location = new Point(0x9a, 0x10);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x4d, 0x17);
            this.label7.TabIndex = 0x23;
            this.label7.Text = "minutes";
            this.label7.TextAlign = ContentAlignment.MiddleLeft;
            this.label6.BackColor = Color.Transparent;
            this.label6.Location = new Point(290, 0x10);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x4d, 0x17);
            this.label6.TabIndex = 0x22;
            this.label6.Text = "Strike";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            this.udSetUp.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.udSetUp.Location = new Point(0x6b, 0x13);
            this.udSetUp.Maximum = new decimal(new int[] { 720, 0, 0, 0 });
            this.udSetUp.Name = "udSetUp";
            this.udSetUp.Size = new Size(0x29, 20);
            this.udSetUp.TabIndex = 13;
            this.udSetUp.ValueChanged += new EventHandler(this.udSetUp_ValueChanged);
            this.label5.BackColor = Color.Transparent;
            this.label5.Location = new Point(0x17, 0x10);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x4d, 0x17);
            this.label5.TabIndex = 0x20;
            this.label5.Text = "Set-up";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            this.groupBox1.Controls.Add(this.tbRateCharge);
            this.groupBox1.Controls.Add(this.cbNoCharge);
            this.groupBox1.Controls.Add(this.cbBasis);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new Point(11, 0x98);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x247, 0x35);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Charge for this item / service";
            this.tbRateCharge.AllowBlank = false;
            this.tbRateCharge.AllowNegative = false;
            this.tbRateCharge.AllowPercent = false;
            this.tbRateCharge.ControlType = CWEditFormatCharType.NumericOnly;
            this.tbRateCharge.DecimalPlaces = 2;
            this.tbRateCharge.Location = new Point(0x6a, 20);
            this.tbRateCharge.Name = "tbRateCharge";
            this.tbRateCharge.SelectAllOnFocus = true;
            this.tbRateCharge.Size = new Size(0x48, 20);
            this.tbRateCharge.TabIndex = 9;
            this.tbRateCharge.Text = "0.00";
            this.tbRateCharge.Leave += new EventHandler(this.tbRateCharge_Leave);
            this.cbNoCharge.AutoSize = true;
            this.cbNoCharge.Location = new Point(0x14f, 20);
            this.cbNoCharge.Name = "cbNoCharge";
            this.cbNoCharge.Size = new Size(0x84, 0x11);
            this.cbNoCharge.TabIndex = 11;
            this.cbNoCharge.Text = "No charge for this item";
            this.cbNoCharge.UseVisualStyleBackColor = true;
            this.cbNoCharge.CheckedChanged += new EventHandler(this.cbNoCharge_CheckedChanged);
            this.cbBasis.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBasis.FormattingEnabled = true;
            this.cbBasis.Items.AddRange(new object[] { "per hour", "per use", "per head" });
            this.cbBasis.Location = new Point(0xc1, 0x13);
            this.cbBasis.Name = "cbBasis";
            this.cbBasis.Size = new Size(0x79, 0x15);
            this.cbBasis.TabIndex = 10;
            this.cbBasis.SelectedIndexChanged += new EventHandler(this.cbBasis_SelectedIndexChanged);
            this.label3.BackColor = Color.Transparent;
            this.label3.Location = new Point(0x18, 0x10);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x4d, 0x17);
            this.label3.TabIndex = 0x1f;
            this.label3.Text = "Charge";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            this.btnCreate.Location = new Point(0x75, 0x18a);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new Size(0x8d, 0x17);
            this.btnCreate.TabIndex = 0x15;
            this.btnCreate.Text = "Create Item / Service";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
            this.btnNewClass.Location = new Point(0x1c4, 60);
            this.btnNewClass.Name = "btnNewClass";
            this.btnNewClass.Size = new Size(130, 0x17);
            this.btnNewClass.TabIndex = 3;
            this.btnNewClass.Text = "Add Group...";
            this.btnNewClass.UseVisualStyleBackColor = true;
            this.btnNewClass.Click += new EventHandler(this.btnNewClass_Click);
            this.cbClass.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbClass.FormattingEnabled = true;
            this.cbClass.ItemHeight = 20;
            this.cbClass.Location = new Point(0x75, 0x39);
            this.cbClass.Name = "cbClass";
            this.cbClass.NonSelectableForeColor = Color.Gray;
            this.cbClass.Size = new Size(0x149, 0x1a);
            this.cbClass.TabIndex = 2;
            this.cbClass.SelectedIndexChanged += new EventHandler(this.cbClass_SelectedIndexChanged);
            this.btnDelete.Location = new Point(441, 0x18a);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(0x8d, 0x17);
            this.btnDelete.TabIndex = 0x16;
            this.btnDelete.Text = "Delete Item / Service";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnNewIcon.Location = new Point(0x1c4, 0x5c);
            this.btnNewIcon.Name = "btnNewIcon";
            this.btnNewIcon.Size = new Size(130, 0x17);
            this.btnNewIcon.TabIndex = 5;
            this.btnNewIcon.Text = "Edit Images ...";
            this.btnNewIcon.UseVisualStyleBackColor = true;
            this.btnNewIcon.Click += new EventHandler(this.btnNewIcon_Click);
            this.label1.BackColor = Color.Transparent;
            this.label1.Location = new Point(11, 0x59);
            this.label1.Name = "label1";
            this.label1.Size = new Size(100, 0x17);
            this.label1.TabIndex = 0x1b;
            this.label1.Text = "Image";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.cbIcon.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbIcon.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbIcon.FormattingEnabled = true;
            this.cbIcon.ItemHeight = 20;
            this.cbIcon.Location = new Point(0x75, 0x59);
            this.cbIcon.Name = "cbIcon";
            this.cbIcon.NonSelectableForeColor = Color.Gray;
            this.cbIcon.Size = new Size(0x149, 0x1a);
            this.cbIcon.TabIndex = 4;
            this.cbIcon.SelectedIndexChanged += new EventHandler(this.cbIcon_SelectedIndexChanged);
            this.cbArchived.AutoSize = true;
            this.cbArchived.Location = new Point(0x75, 0x173);
            this.cbArchived.Name = "cbArchived";
            this.cbArchived.Size = new Size(0x44, 0x11);
            this.cbArchived.TabIndex = 20;
            this.cbArchived.Text = "Archived";
            this.cbArchived.UseVisualStyleBackColor = true;
            this.cbArchived.CheckedChanged += new EventHandler(this.cbArchived_CheckedChanged);
            this.tbName.Location = new Point(0x75, 0x19);
            this.tbName.MaxLength = 50;
            this.tbName.Name = "tbName";
            this.tbName.Size = new Size(0x149, 20);
            this.tbName.TabIndex = 1;
            this.tbName.Leave += new EventHandler(this.tbName_Leave);
            this.label2.BackColor = Color.Transparent;
            this.label2.Location = new Point(11, 0x37);
            this.label2.Name = "label2";
            this.label2.Size = new Size(100, 0x17);
            this.label2.TabIndex = 16;
            this.label2.Text = "Item Group";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            this.label4.BackColor = Color.Transparent;
            this.label4.Location = new Point(11, 0x16);
            this.label4.Name = "label4";
            this.label4.Size = new Size(100, 0x17);
            this.label4.TabIndex = 14;
            this.label4.Text = "Item Name";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
            this.lblTitle.Location = new Point(3, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(596, 20);
            this.lblTitle.TabIndex = 0x19;
            this.lblTitle.Text = "Hireable Item / Service: xxxx";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.tabControl1);
            base.Controls.Add(this.lblTitle);
            base.Name = "EditHireableItemView";
            base.Size = new Size(0x25e, 0x21e);
            base.Controls.SetChildIndex(this.pnlDrawing, 0);
            base.Controls.SetChildIndex(this.lblTitle, 0);
            base.Controls.SetChildIndex(this.tabControl1, 0);
            base.Controls.SetChildIndex(this.btnClose, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.udStrike.EndInit();
            this.udSetUp.EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Guarded by LoadingData because LoadIntoListView checks items while it fills the list,
        /// which raises this event. Locations are saved through SaveLocations rather than Save. The
        /// summary text is then refreshed, and a warning appears once the last location is
        /// unchecked.
        /// </summary>
        private void lvLocations_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (this.LoadingData)
            {
                return;
            }
            this.Extra.SetLocation(e.Item.Tag as LocationData, e.Item.Checked);
            if (this.Extra.ID > 0)
            {
                this.Extra.SaveLocations("Locations");
            }
            this.tbLocations.Text = this.Extra.LocationText;
            this.CheckNoLocations();
        }

        /// <summary>
        /// The list works as a pop-up: it hides when focus leaves it, and also when the tab
        /// background is clicked.
        /// </summary>
        private void lvLocations_Leave(object sender, EventArgs e)
        {
            this.lvLocations.Visible = false;
        }

        private void LoadClasses()
        {
            MainForm.DataSystem.ExtraClasses.LoadIntoCWImageComboBox(this.cbClass, true);
        }

        private void LoadImages()
        {
            MainForm.DataSystem.Images.LoadIntoCWImageComboBox(this.cbIcon, true, true);
        }

        /// <summary>
        /// Fills the checked list from Extra.Locations under LoadingData, then shows the list and
        /// focuses it so that its Leave handler can hide it again.
        /// </summary>
        private void LoadLocations()
        {
            this.lvLocations.SmallImageList = MainForm.UserImages;
            this.LoadingData = true;
            MainForm.DataSystem.Locations.LoadIntoListView(this.lvLocations, this.Extra.Locations, false);
            this.lvLocations.Visible = true;
            this.lvLocations.Focus();
            this.LoadingData = false;
        }

        /// <summary>
        /// The inserted entry shifts every loaded rate down by one, so any FindObject call must
        /// come after this insert.
        /// </summary>
        private void LoadSalesTaxRates()
        {
            MainForm.DataSystem.SalesTaxRates.LoadIntoCWImageComboBox(this.cbSalesTaxRate, true);
            this.cbSalesTaxRate.Items.Insert(0, new CWImageComboBoxItem("Inherit from parent"));
        }

        /// <summary>
        /// Called by both constructors before Reload. Fills all three lookup combos under
        /// LoadingData, so no selection change is saved.
        /// </summary>
        public void Initialise()
        {
            this.LoadingData = true;
            this.LoadImages();
            this.LoadClasses();
            this.LoadSalesTaxRates();
            this.LoadingData = false;
        }

        /// <summary>
        /// Branches on the record's state. With ID 0 it is a new record and only Create is enabled.
        /// If its group is not archived, the view is editable. If its group is archived and the
        /// view is not already read-only, a dialog is shown: Cancel reduces the group combo to that
        /// one archived group, so it can still be selected, and makes the view read-only. Yes asks
        /// for the group to be reactivated and reloads the groups. Any other result changes
        /// nothing.
        /// </summary>
        public void Reload()
        {
            this.LoadingData = true;
            this.lblTitle.Text = "Hireable Item / Service: " + this.Extra.Name;
            if (this.Extra.ID == 0)
            {
                this.btnDelete.Enabled = false;
                this.btnCreate.Enabled = true;
            }
            else if (!this.Extra.Class.Archived)
            {
                this.SetReadOnly(false);
                this.btnDelete.Enabled = true;
                this.btnCreate.Enabled = false;
                this.tbLocations.ReadOnly = true;
            }
            else if (!this.IsReadOnly)
            {
                EditingChildOfArchivedItemDialog dialog = new EditingChildOfArchivedItemDialog();
                DialogResult result = dialog.ShowDialog("hireable item/service", this.Extra.Name);
                if (result == DialogResult.Cancel)
                {
                    this.cbClass.Items.Clear();
                    this.cbClass.Items.Add(new CWImageComboBoxItem(this.Extra.Class.Name, this.Extra.Class.IconImage.InternalImage, this.Extra.Class));
                    this.SetReadOnly(true);
                }
                else if (result == DialogResult.Yes)
                {
                    base.RequestAction(this.Extra.Class, "data.extraclass.activate");
                    this.LoadClasses();
                }
            }
            // Visibility follows the user's rights and is separate from the Enabled state that
            // SetReadOnly controls.
            this.btnCreate.Visible = MainForm.DataSystem.User.HireableItemRights.CanCreate;
            this.btnDelete.Visible = MainForm.DataSystem.User.HireableItemRights.CanDelete;
            this.btnNewClass.Visible = MainForm.DataSystem.User.HireableItemClassRights.CanCreate;
            this.btnNewIcon.Visible = MainForm.DataSystem.User.ImageRights.CanEdit;
            this.btnAddSalesTaxRate.Visible = MainForm.DataSystem.User.SalesTaxRateRights.CanCreate;
            this.tbName.Text = this.Extra.Name;
            this.cbClass.SelectedIndex = this.cbClass.FindObject(this.Extra.Class);
            this.cbIcon.SelectedIndex = this.cbIcon.FindObject(this.Extra.IconImage);
            this.cbSalesTaxRate.SelectedIndex = this.cbSalesTaxRate.FindObject(this.Extra.SalesTaxRate);
            this.cbArchived.Checked = this.Extra.Archived;
            this.tbRateCharge.Text = this.Extra.Charge.ToString("#,##0.00");
            this.cbBasis.SelectedIndex = (int) this.Extra.Basis;
            // Extra.SetUpMins must lie within the box's range of 0 to 720, or setting Value throws
            // ArgumentOutOfRangeException.
            if (this.udSetUp.Value != this.Extra.SetUpMins)
            {
                this.udSetUp.Value = this.Extra.SetUpMins;
            }
            if (this.udStrike.Value != this.Extra.StrikeMins)
            {
                this.udStrike.Value = this.Extra.StrikeMins;
            }
            // Assigning this index raises cbAvailability's handler, which updates the count box's
            // visibility even though LoadingData is set.
            this.cbAvailability.SelectedIndex = (int) this.Extra.Available;
            this.tbNumAvailable.Text = this.Extra.NumAvailable.ToString();
            // This likewise runs cbMoveability's handler, which shows or hides the location
            // controls.
            this.cbMoveability.SelectedIndex = (int) this.Extra.Moveable;
            this.tbLocations.Text = this.Extra.LocationText;
            this.LoadingData = false;
            // These fallbacks run after LoadingData is cleared, so the handlers store the first
            // entry in Extra and save it when the record is stored.
            if ((this.cbClass.SelectedIndex == -1) && (this.cbClass.Items.Count > 0))
            {
                this.cbClass.SelectedIndex = 0;
            }
            if ((this.cbIcon.SelectedIndex == -1) && (this.cbIcon.Items.Count > 0))
            {
                this.cbIcon.SelectedIndex = 0;
            }
            if ((this.cbSalesTaxRate.SelectedIndex == -1) && (this.cbSalesTaxRate.Items.Count > 0))
            {
                this.cbSalesTaxRate.SelectedIndex = 0;
            }
            // Applied after the rights checks, so it hides the tax controls even for users who may
            // create rates.
            if (!MainForm.Globals.SalesTaxRegistered)
            {
                this.cbSalesTaxRate.Visible = false;
                this.lblSalesTaxRate.Visible = false;
                this.btnAddSalesTaxRate.Visible = false;
            }
            // A stored charge of exactly 0.0 means "no charge".
            this.cbNoCharge.Checked = this.Extra.Charge == 0.0;
        }

        /// <summary>
        /// Called by the base view with a field tag. Saves only records that are already stored.
        /// </summary>
        protected override void SaveDataObject(string ActionData)
        {
            if (this.Extra.ID > 0)
            {
                this.Extra.Save(ActionData);
            }
        }

        /// <summary>
        /// Saves with the "Create" tag. Unlike btnCreate_Click, it does not add Extra to
        /// DataSystem.Extras.
        /// </summary>
        protected override void CreateDataObject()
        {
            this.Extra.Save("Create");
        }

        protected override void SetControls()
        {
        }

        /// <summary>
        /// Disables every editing control. Close, Create and Delete are left alone. The location
        /// list cannot be opened because its "&gt;" button is disabled.
        /// </summary>
        protected override void SetControlsToReadOnly()
        {
            this.tbName.Enabled = false;
            this.cbClass.Enabled = false;
            this.btnNewClass.Enabled = false;
            this.cbIcon.Enabled = false;
            this.btnNewIcon.Enabled = false;
            this.cbSalesTaxRate.Enabled = false;
            this.btnAddSalesTaxRate.Enabled = false;
            this.tbRateCharge.Enabled = false;
            this.cbBasis.Enabled = false;
            this.cbNoCharge.Enabled = false;
            this.udSetUp.Enabled = false;
            this.udStrike.Enabled = false;
            this.cbAvailability.Enabled = false;
            this.tbNumAvailable.Enabled = false;
            this.cbMoveability.Enabled = false;
            this.btnShowLocations.Enabled = false;
            this.cbArchived.Enabled = false;
        }

        /// <summary>
        /// Mirrors SetControlsToReadOnly exactly, so the two lists must be kept in step.
        /// </summary>
        protected override void SetControlsToReadWrite()
        {
            this.tbName.Enabled = true;
            this.cbClass.Enabled = true;
            this.btnNewClass.Enabled = true;
            this.cbIcon.Enabled = true;
            this.btnNewIcon.Enabled = true;
            this.cbSalesTaxRate.Enabled = true;
            this.btnAddSalesTaxRate.Enabled = true;
            this.tbRateCharge.Enabled = true;
            this.cbBasis.Enabled = true;
            this.cbNoCharge.Enabled = true;
            this.udSetUp.Enabled = true;
            this.udStrike.Enabled = true;
            this.cbAvailability.Enabled = true;
            this.tbNumAvailable.Enabled = true;
            this.cbMoveability.Enabled = true;
            this.btnShowLocations.Enabled = true;
            this.cbArchived.Enabled = true;
        }

        /// <summary>
        /// Does nothing; Extra is set only by the constructors.
        /// </summary>
        protected override void SetDataObject(PremisesData data)
        {
        }

        private void tabDetails_Click(object sender, EventArgs e)
        {
            this.lvLocations.Visible = false;
        }

        /// <summary>
        /// Acts only when the text differs from the stored name, and updates the title at the same
        /// moment.
        /// </summary>
        private void tbName_Leave(object sender, EventArgs e)
        {
            if (!this.LoadingData && (this.tbName.Text != this.Extra.Name))
            {
                this.Extra.Name = this.tbName.Text;
                this.lblTitle.Text = "Hireable Item / Service: " + this.Extra.Name;
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("Name");
                }
            }
        }

        /// <summary>
        /// An unchanged number does nothing. Zero on an Asset item brings a warning but is still
        /// stored and saved.
        /// </summary>
        private void tbNumAvailable_Leave(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                int num = CWString.StrToInt(this.tbNumAvailable.Text);
                if (num != this.Extra.NumAvailable)
                {
                    if ((num == 0) && (this.Extra.Available == AvailabilityType.Asset))
                    {
                        MessageBox.Show("You have set the number available for this hireable item / service to zero.\n\nYou will not be able to use this hireable item / service unless the number available is set to at least 1.", "Zero availability warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    this.Extra.NumAvailable = num;
                    if (this.Extra.ID > 0)
                    {
                        this.Extra.Save("NumAvailable");
                    }
                }
            }
        }

        /// <summary>
        /// The text is always reformatted with the culture's separators, so "1234.5" becomes
        /// "1,234.50". The record is saved only when the parsed value differs from the stored
        /// charge.
        /// </summary>
        private void tbRateCharge_Leave(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                double charge = CWString.StrToDouble(this.tbRateCharge.Text);
                this.tbRateCharge.Text = charge.ToString("#,##0.00");
                if (charge != this.Extra.Charge)
                {
                    this.Extra.Charge = charge;
                    if (this.Extra.ID > 0)
                    {
                        this.Extra.Save("Charge");
                    }
                }
            }
        }

        /// <summary>
        /// The box's decimal value is cast to whole minutes. The box steps by 5 and is bounded to 0
        /// to 720.
        /// </summary>
        private void udSetUp_ValueChanged(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                this.Extra.SetUpMins = (int) this.udSetUp.Value;
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("SetUpMins");
                }
            }
        }

        /// <summary>
        /// Same as set-up, but stored in StrikeMins and saved under the "StrikeMins" tag.
        /// </summary>
        private void udStrike_ValueChanged(object sender, EventArgs e)
        {
            if (!this.LoadingData)
            {
                this.Extra.StrikeMins = (int) this.udStrike.Value;
                if (this.Extra.ID > 0)
                {
                    this.Extra.Save("StrikeMins");
                }
            }
        }
    }
}
