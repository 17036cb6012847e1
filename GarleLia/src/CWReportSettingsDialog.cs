/*
 * Edits a report's settings before it is run again: which columns show and how wide they are, the
 * period, and for a custom period the start and end dates (an unticked date is open-ended). The
 * caller sets reportSettings before ShowDialog; OK writes the choices back into it, Cancel leaves
 * it alone. DateChanged tells whether the period or the dates changed, so that the report must be
 * made again rather than only re-laid out. A date at or past CWDateTime.UnassignedDate counts as
 * unset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CWSystem2;

namespace GarleLia
{
	public class CWReportSettingsDialog : System.Windows.Forms.Form
	{
		public CWReportSettings reportSettings;
		public bool DateChanged = false;

		private ListView lvColumns;
		private ColumnHeader chName;
		private ColumnHeader chWidth;
		private Label lblWidth;
		private NumericUpDown nudWidth;
		private Label lblPeriod;
		private ComboBox cbPeriod;
		private Label lblStart;
		private DateTimePicker dtStart;
		private Label lblEnd;
		private DateTimePicker dtEnd;
		private Button btnOK;
		private Button btnCancel;

		public CWReportSettingsDialog()
		{
			InitializeComponent();
			// Names are added in the enum's value order, so a combo index equals the enum value
			// only while the values run 0, 1, 2 in order; Load, the period handler and OK all cast
			// between the two on that basis.
			cbPeriod.Items.AddRange(Enum.GetNames(typeof(CWReportPeriodEnum)));
		}

		private void CWReportSettingsDialog_Load(object sender, EventArgs e)
		{
			// With no settings the column list stays empty and no period is selected.
			if (reportSettings == null)
				return;
			foreach (CWReportColumnData cd in reportSettings.arrCols)
			{
				ListViewItem item = new ListViewItem(cd.Name);
				item.SubItems.Add(cd.Width.ToString());
				item.Checked = (cd.ShowColumn == "Y");
				lvColumns.Items.Add(item);
			}
			cbPeriod.SelectedIndex = (int)reportSettings.Period;
			SetPicker(dtStart, reportSettings.StartDate);
			SetPicker(dtEnd, reportSettings.EndDate);
			cbPeriod_SelectedIndexChanged(null, null);
		}

		private static void SetPicker(DateTimePicker picker, DateTime date)
		{
			// The range test comes first because assigning a Value outside MinDate..MaxDate
			// throws; an unset or out-of-range date leaves the picker unticked and showing today.
			picker.Checked = (date >= picker.MinDate && date < CWDateTime.UnassignedDate && date <= picker.MaxDate);
			picker.Value = picker.Checked ? date : DateTime.Today;
		}

		private static DateTime GetPicker(DateTimePicker picker)
		{
			// Drops the time of day; an unticked picker gives back the unset marker.
			return picker.Checked ? picker.Value.Date : CWDateTime.UnassignedDate;
		}

		private static bool SameDate(DateTime a, DateTime b)
		{
			// Any two unset dates count as equal even when their exact values differ, so reading
			// back an unticked picker is not seen as a change.
			if (a >= CWDateTime.UnassignedDate && b >= CWDateTime.UnassignedDate)
				return true;
			return a == b;
		}

		private void cbPeriod_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool custom = (cbPeriod.SelectedIndex == (int)CWReportPeriodEnum.Custom);
			dtStart.Enabled = custom;
			dtEnd.Enabled = custom;
		}

		private void lvColumns_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The width box is clamped into its 0 to 2000 range before assignment, which would
			// otherwise throw; a stored width of 2500 shows as 2000.
			nudWidth.Enabled = (lvColumns.SelectedItems.Count == 1);
			if (nudWidth.Enabled)
				nudWidth.Value = Math.Max(nudWidth.Minimum, Math.Min(nudWidth.Maximum, CWString.StrToInt(lvColumns.SelectedItems[0].SubItems[1].Text)));
		}

		private void nudWidth_ValueChanged(object sender, EventArgs e)
		{
			// Setting the box's value on selection also lands here and rewrites a clamped width
			// into the row.
			if (lvColumns.SelectedItems.Count == 1)
				lvColumns.SelectedItems[0].SubItems[1].Text = ((int)nudWidth.Value).ToString();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (reportSettings != null)
			{
				// Rows are matched to columns by index, relying on Load having added them in the
				// same order.
				for (int i = 0; i < lvColumns.Items.Count && i < reportSettings.arrCols.Count; i++)
				{
					CWReportColumnData cd = (CWReportColumnData)reportSettings.arrCols[i];
					cd.ShowColumn = lvColumns.Items[i].Checked ? "Y" : "N";
					cd.Width = CWString.StrToInt(lvColumns.Items[i].SubItems[1].Text);
				}
				CWReportPeriodEnum period = (CWReportPeriodEnum)cbPeriod.SelectedIndex;
				DateChanged = (period != reportSettings.Period);
				reportSettings.Period = period;
				// For any other period the stored dates are left as they were.
				if (period == CWReportPeriodEnum.Custom)
				{
					DateTime start = GetPicker(dtStart);
					DateTime end = GetPicker(dtEnd);
					if (!SameDate(start, reportSettings.StartDate) || !SameDate(end, reportSettings.EndDate))
						DateChanged = true;
					reportSettings.StartDate = start;
					reportSettings.EndDate = end;
				}
			}
			// The OK button sets no DialogResult of its own, so it is set here.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lvColumns = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chWidth = new System.Windows.Forms.ColumnHeader();
			this.lblWidth = new System.Windows.Forms.Label();
			this.nudWidth = new System.Windows.Forms.NumericUpDown();
			this.lblPeriod = new System.Windows.Forms.Label();
			this.cbPeriod = new System.Windows.Forms.ComboBox();
			this.lblStart = new System.Windows.Forms.Label();
			this.dtStart = new System.Windows.Forms.DateTimePicker();
			this.lblEnd = new System.Windows.Forms.Label();
			this.dtEnd = new System.Windows.Forms.DateTimePicker();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// lvColumns
			// 
			this.lvColumns.CheckBoxes = true;
			this.lvColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.chName, this.chWidth });
			this.lvColumns.FullRowSelect = true;
			this.lvColumns.HideSelection = false;
			this.lvColumns.Location = new System.Drawing.Point(12, 12);
			this.lvColumns.MultiSelect = false;
			this.lvColumns.Name = "lvColumns";
			this.lvColumns.Size = new System.Drawing.Size(300, 200);
			this.lvColumns.TabIndex = 0;
			this.lvColumns.View = System.Windows.Forms.View.Details;
			this.lvColumns.SelectedIndexChanged += new System.EventHandler(this.lvColumns_SelectedIndexChanged);
			this.chName.Text = "Column (ticked = shown)";
			this.chName.Width = 210;
			this.chWidth.Text = "Width";
			this.chWidth.Width = 60;
			// 
			// lblWidth, nudWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(12, 221);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(90, 20);
			this.lblWidth.Text = "Column width:";
			this.nudWidth.Enabled = false;
			this.nudWidth.Location = new System.Drawing.Point(108, 218);
			this.nudWidth.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
			this.nudWidth.Name = "nudWidth";
			this.nudWidth.Size = new System.Drawing.Size(80, 20);
			this.nudWidth.TabIndex = 1;
			this.nudWidth.ValueChanged += new System.EventHandler(this.nudWidth_ValueChanged);
			// 
			// lblPeriod, cbPeriod
			// 
			this.lblPeriod.Location = new System.Drawing.Point(12, 251);
			this.lblPeriod.Name = "lblPeriod";
			this.lblPeriod.Size = new System.Drawing.Size(90, 20);
			this.lblPeriod.Text = "Period:";
			this.cbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPeriod.Location = new System.Drawing.Point(108, 248);
			this.cbPeriod.Name = "cbPeriod";
			this.cbPeriod.Size = new System.Drawing.Size(204, 21);
			this.cbPeriod.TabIndex = 2;
			this.cbPeriod.SelectedIndexChanged += new System.EventHandler(this.cbPeriod_SelectedIndexChanged);
			// 
			// lblStart, dtStart, lblEnd, dtEnd
			// 
			this.lblStart.Location = new System.Drawing.Point(12, 281);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(90, 20);
			this.lblStart.Text = "From:";
			this.dtStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtStart.CustomFormat = "dd-MMM-yyyy";
			this.dtStart.Location = new System.Drawing.Point(108, 278);
			this.dtStart.Name = "dtStart";
			this.dtStart.ShowCheckBox = true;
			this.dtStart.Size = new System.Drawing.Size(204, 20);
			this.dtStart.TabIndex = 3;
			this.lblEnd.Location = new System.Drawing.Point(12, 311);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(90, 20);
			this.lblEnd.Text = "To:";
			this.dtEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtEnd.CustomFormat = "dd-MMM-yyyy";
			this.dtEnd.Location = new System.Drawing.Point(108, 308);
			this.dtEnd.Name = "dtEnd";
			this.dtEnd.ShowCheckBox = true;
			this.dtEnd.Size = new System.Drawing.Size(204, 20);
			this.dtEnd.TabIndex = 4;
			// 
			// btnOK, btnCancel
			// 
			this.btnOK.Location = new System.Drawing.Point(156, 342);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(237, 342);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// CWReportSettingsDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(324, 377);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lvColumns, this.lblWidth, this.nudWidth, this.lblPeriod, this.cbPeriod,
				this.lblStart, this.dtStart, this.lblEnd, this.dtEnd, this.btnOK, this.btnCancel });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CWReportSettingsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Report settings";
			this.Load += new System.EventHandler(this.CWReportSettingsDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
