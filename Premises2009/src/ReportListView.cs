/*
 * A tab view that only hosts the reports control. It has no data object, so its data and read-only
 * overrides do nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GarleLia;
using CWSystem2;
using CWAccounting.UK;

namespace Premises2009
{
	/// <summary>
	/// Summary description for ReportListView.
	/// </summary>
	public class ReportListView : TabView
	{
		private System.ComponentModel.IContainer components;
		private CWReportsControl cwReportsControl1;

		public ReportListView()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && ( components != null) )
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			cwReportsControl1 = new GarleLia.CWReportsControl();
			SuspendLayout();
			//
			// cwReportsControl1
			//
			cwReportsControl1.Anchor = ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			cwReportsControl1.Location = new Point(0, 0);
			cwReportsControl1.Name = "cwReportsControl1";
			cwReportsControl1.OpenInWindow = true;
			cwReportsControl1.ReportWindowText = "Premises 2009";
			cwReportsControl1.Size = new Size(150, 150);
			cwReportsControl1.TabIndex = 1;
			cwReportsControl1.TemplatesDirectory = "C:\\";
			cwReportsControl1.Load += new EventHandler(cwReportsControl1_Load);
			//
			// ReportListView
			//
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(cwReportsControl1);
			Name = "ReportListView";
			Paint += new PaintEventHandler(ReportListView_Paint);
			Controls.SetChildIndex(pnlDrawing, 0);
			Controls.SetChildIndex(cwReportsControl1, 0);
			ResumeLayout(false);

		}
		#endregion

		protected override void SetDataObject( PremisesData data )
		{
		}

		protected override void SetControls()
		{
		}

		protected override void SaveDataObject( string ActionData )
		{
		}

		protected override void CreateDataObject()
		{
		}

		protected override void SetControlsToReadOnly()
		{
		}

		protected override void SetControlsToReadWrite()
		{
		}

		private void ReportListView_Paint(object sender, PaintEventArgs e)
		{

		}

		/// <summary>
		/// Replaces the designer's placeholder folder with the shared Templates folder before
		/// Intialise runs, so initialisation uses the shared templates.
		/// </summary>
		private void cwReportsControl1_Load(object sender, EventArgs e)
		{
			cwReportsControl1.TemplatesDirectory = MainForm.Globals.SharedDataPath + "Templates\\";
			cwReportsControl1.Intialise();
		}
	}

}
