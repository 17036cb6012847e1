/*
 * Paints one item by filling its background, using the selection colour when Selected is set, and
 * then letting a CWTemplate draw its content over it. The SetTemplate overloads load a template
 * file, optionally bound to a data row and tree data. Only the three-argument overload and Clear
 * repaint. Callers can size the control from the template's requested dimensions.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWTemplateControl : System.Windows.Forms.UserControl
	{
		#region Forms Generated
		private System.ComponentModel.IContainer components;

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
			this.SuspendLayout();
			// 
			// CWTemplateControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CWTemplateControl";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.CWTemplateControl_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Taken from the loaded template, so they are meaningful only after SetTemplate.
		/// </summary>
		public int RequestedWidth { get { return fTemplate.RequestedWidth; } }
		public int RequestedHeight { get { return fTemplate.RequestedHeight; } }

		private CWTemplate fTemplate = new CWTemplate();
		private bool fSelected = false;
		public bool Selected
		{
			get { return fSelected; }
			set
			{	
				fSelected = value;
				Invalidate();
			}
		}

		private Color fSelectedColor = Color.Yellow;
		public Color SelectedColor
		{
			get { return fSelectedColor; }
			set
			{
				fSelectedColor = value;
				Invalidate();
			}
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Does not call Invalidate, so the new template shows only at the next repaint.
		/// </summary>
		public void SetTemplate(string TemplateFileName)
		{
			fTemplate.LoadTemplate(TemplateFileName);
		}

		public void SetTemplate(string TemplateFileName, DataRow row)
		{
			fTemplate.LoadTemplate(TemplateFileName, row);
		}

		public void SetTemplate(string TemplateFileName, DataRow row, CWTabDropTreeData data)
		{
			fTemplate.LoadTemplate(TemplateFileName, row, data);
			Invalidate();
		}
		#endregion

		public CWTemplateControl()
		{
			InitializeComponent();
		}

		private void CWTemplateControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Brush b;
			if (Selected)
				b = new SolidBrush(fSelectedColor);
			else
				b = new SolidBrush(BackColor);
			// The background fill comes first so that the template drawing sits on the selection
			// colour.
			e.Graphics.FillRectangle(b, ClientRectangle);
			b.Dispose();
			if (fTemplate != null)
				fTemplate.DrawFromTemplate(e.Graphics, ClientRectangle);
		}

		public void Clear()
		{
			fTemplate.Clear();
			Invalidate();
		}
	}
}
