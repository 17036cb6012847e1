/*
 * Hosts the Acrobat ActiveX viewer in a maximised form to show or print a PDF. Setting Filename
 * loads the file into the viewer straight away, so it must be set before Print. PrintForm builds
 * the form without showing it, loads the file and prints. Resize keeps the viewer filling the
 * client area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AxAcroPDFLib;
using CWSystem2;

namespace GarleLia
{
	public class CWShowPDFForm : System.Windows.Forms.Form
	{
		#region Forms Generated
		private System.ComponentModel.Container components = null;
		private AxAcroPDFLib.AxAcroPDF axAcroPDF1;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CWShowPDFForm));
			this.axAcroPDF1 = new AxAcroPDFLib.AxAcroPDF();
			((System.ComponentModel.ISupportInitialize)(this.axAcroPDF1)).BeginInit();
			this.SuspendLayout();
			// 
			// axAcroPDF1
			// 
			this.axAcroPDF1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.axAcroPDF1.Enabled = true;
			this.axAcroPDF1.Location = new System.Drawing.Point(0, 0);
			this.axAcroPDF1.Name = "axAcroPDF1";
			this.axAcroPDF1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axAcroPDF1.OcxState")));
			this.axAcroPDF1.Size = new System.Drawing.Size(704, 572);
			this.axAcroPDF1.TabIndex = 0;
			this.axAcroPDF1.OnError += new System.EventHandler(this.axAcroPDF1_OnError);
			// 
			// CWShowPDFForm
			// 
			this.ClientSize = new System.Drawing.Size(704, 573);
			this.Controls.Add(this.axAcroPDF1);
			this.Name = "CWShowPDFForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PDF Viewer";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Resize += new System.EventHandler(this.CWShowPDFForm_Resize);
			((System.ComponentModel.ISupportInitialize)(this.axAcroPDF1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private string fFilename;

		public CWShowPDFForm()
		{
			InitializeComponent();
			CWCore.ResizeFormFonts(this);
		}

		public string Filename
		{
			get { return fFilename; }
			set
			{
				// The name is stored before loading, so the getter returns it whether or not
				// LoadFile succeeds.
				fFilename = value;
				axAcroPDF1.LoadFile(value);
			}
		}

		public void Print()
		{
			axAcroPDF1.Print();
		}

		public static void PrintForm(string filename)
		{
			// The form is never shown; the ActiveX control only needs to exist for loading and
			// printing.
			using (CWShowPDFForm a = new CWShowPDFForm())
			{
				a.Filename = filename;
				a.Print();
			}
		}

		private void axAcroPDF1_OnError(object sender, System.EventArgs e)
		{
		}

		private void CWShowPDFForm_Resize(object sender, System.EventArgs e)
		{
			axAcroPDF1.Width = ClientRectangle.Width;
			axAcroPDF1.Height = ClientRectangle.Height;
		}
	}
}
