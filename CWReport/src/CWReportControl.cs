namespace CWReport
{
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using CWSystem2;
	using GarleLia;
	using ColumnData = GarleLia.CWReportColumnData;

	#region Delegates

	public delegate void CommandActionEvent(object sender, CWCommandActionEventArgs e);

	#endregion

	public class ListData
	{
		public string ListName="";
		public ArrayList arrValues=new ArrayList();

		public ListData(string listName)
		{
			this.ListName=listName;
		}
	}

	public class CWReportControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private ArrayList arrCols=new ArrayList();

        // Variables for the initialisation of the query.
		public string SQLQuery="";

		private System.Windows.Forms.ListView lvReport;

		public CWReportControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		// Define a report column
		public void AddColumn(string Header, int Width, string FieldName)
		{
			lvReport.Columns.Add(Header, Width, HorizontalAlignment.Left);
			arrCols.Add(new ColumnData(Header, Width, FieldName));
		}

		// Create the report from the initialised values
		public void CreateReport()
		{
            lvReport.Items.Clear();

			DataSet ds=CWDatabase.GetDataSet(SQLQuery);
			if(ds==null) return;

			for(int i=0; i<ds.Tables[0].Rows.Count; i++)
			{
				DataRow row=ds.Tables[0].Rows[i];
				ArrayList arrItems=new ArrayList();

				ListViewItem item=null;
				for(int j=0; j<arrCols.Count; j++)
				{
					ColumnData cd=(ColumnData)arrCols[j];

					string s="";
					if(cd.Field.Substring(0,1)!="[") s=CWDatabase.GetString(row, cd.Field);
					arrItems.Add(s);

					if(j==0) item=new ListViewItem(s);
					else item.SubItems.Add(s);
				}

				lvReport.Items.Add(item);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) if (components != null) components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvReport = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// lvReport
			// 
			this.lvReport.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lvReport.Location = new System.Drawing.Point(0, 8);
			this.lvReport.Name = "lvReport";
			this.lvReport.Size = new System.Drawing.Size(640, 488);
			this.lvReport.TabIndex = 0;
			this.lvReport.View = System.Windows.Forms.View.Details;
			// 
			// ReportControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lvReport);
			this.Name = "ReportControl";
			this.Size = new System.Drawing.Size(648, 504);
			this.ResumeLayout(false);

		}
		#endregion

		private void lnkTop_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
		}
	}
}
