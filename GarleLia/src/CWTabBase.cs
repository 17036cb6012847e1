/*
 * A collapsible panel that paints an 18-pixel gradient title bar with a caption and hosts an inner
 * control beneath it. Subclasses assign the inner control to fInternalControl. Colors, font and
 * text color left at their defaults are taken from the CWTabSet given to setParent, which also
 * passes that set's image list on to SetImageList. Subclasses override LoadFromDatabase,
 * SetImageList, DoReload and DoReloadEx. Setting Index raises RequestSort, and CanAddItem lets
 * ItemAdded subscribers reject rows while loading.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using CWSystem2;

namespace GarleLia
{
	public class CWTabBase : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		protected System.Windows.Forms.Control fInternalControl;
		private CWTabSet fParent;
		private CWTabDatabaseDefinition fDBConnection;
		/// <summary>
		/// Only stored and exposed here; no code in this class reads them.
		/// </summary>
		private int fMinTabHeight = 100;
		private int fMaxTabHeight = 1000;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CWTabBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CWTabBase";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.CWTabBase_Paint);
			this.Resize += new System.EventHandler(this.CWTabBase_Resize);
			this.EnabledChanged += new System.EventHandler(this.CWTabBase_EnabledChanged);
			this.ResumeLayout(false);

		}
		#endregion
		
		public System.Windows.Forms. Control InternalControl
		{
			get{
				return fInternalControl;
			}
		}

		/// <summary>
		/// Returns the CWTabSet given to setParent rather than the containing control; Paint reads
		/// it for fallback styling.
		/// </summary>
		public CWTabSet Parent
		{
			get{
				return fParent;
			}
		}

		public CWTabDatabaseDefinition DBConnection
		{
			get{
				return fDBConnection;
			}
			set{
				fDBConnection = value;
			}
		}

		public int MinTabHeight
		{
			get { return fMinTabHeight;}
			set { fMinTabHeight = value;}
		}

		public int MaxTabHeight
		{
			get { return fMaxTabHeight;}
			set { fMaxTabHeight = value;}
		}

		/// <summary>
		/// Passing null clears the set but leaves the current image list unchanged.
		/// </summary>
		public void setParent(CWTabSet parent)
		{
			fParent = parent;
			if(parent!=null)
			{
				SetImageList(parent.ImageList,parent.ImageIndexOffset);
			}
		}

		private static readonly System.Drawing.Font fDefaultBarFont = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold);
		private System.Drawing.Font fBarFont = fDefaultBarFont; 
		public System.Drawing.Font BarFont 
		{
			get {
				return fBarFont;
			}
			set {
				fBarFont = value; Invalidate();
			}
		}



		protected string fText = "";
		private int fIndent = 8; 
		/// <summary>
		/// Transparent means take the color from the parent set when painting.
		/// </summary>
		private System.Drawing.Color fBarColorTop = System.Drawing.Color.Transparent;
		private System.Drawing.Color fBarColorBottom = System.Drawing.Color.Transparent;
		private System.Drawing.Color fBarColorDisabled = System.Drawing.Color.Gray;
		
		/// <summary>
		/// The base returns Tag; subclasses may override to return something tied to their
		/// selection.
		/// </summary>
		public virtual object GetSelectedTag()
		{
			return Tag;
		}

		
		public CWTabBase()
		{

			InitializeComponent();
		}
		
		public string BarText
		{
			get{
				return fText;
			}
			set{
				fText = value; this.Invalidate();
			}
		}

		public int Indent
		{
			get { return fIndent;}
			set { fIndent = value; Invalidate();}
		}

		public System.Drawing.Color BarColorTop
		{
			get{ return fBarColorTop;}
			set{ fBarColorTop = value; Invalidate();}
		}

		public System.Drawing.Color BarColorBottom
		{
			get{ return fBarColorBottom;}
			set{ fBarColorBottom = value; Invalidate();}
		}

		public System.Drawing.Color BarColorBDisabled
		{
			get{ return fBarColorDisabled;}
			set{ fBarColorDisabled = value; Invalidate();}
		}



		private void CWTabBase_Paint(object sender, PaintEventArgs e)
		{
			Color TopColor = fBarColorTop;
			// With no parent set, a Transparent color stays Transparent and the bar is filled with
			// it.
			if (TopColor == Color.Transparent)
				if (Parent != null)
					TopColor = Parent.BarColorTop;
			Color BottomColor = fBarColorBottom;
			if (BottomColor == Color.Transparent)
				if (Parent != null)
					BottomColor = Parent.BarColorBottom;

			System.Drawing.Font drawFont = this.BarFont;
			// Font has no == overload, so the set's font is used only when BarFont holds the
			// Control.DefaultFont instance itself or the default bar font instance.
			if (drawFont == Control.DefaultFont || drawFont == fDefaultBarFont)
				if (Parent!=null)
					drawFont = Parent.BarFont;

			System.Drawing.Color drawFontColor = this.ForeColor;
			if (drawFontColor == Control.DefaultForeColor)
				if (Parent!=null)
					drawFontColor = Parent.ForeColor;
			
			// A disabled panel uses its own disabled color and ignores the parent set.
			if (this.Enabled)
			{
				using (LinearGradientBrush barBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, 18), TopColor, BottomColor))
					e.Graphics.FillRectangle(barBrush, new Rectangle(0, 0, Width, 18));
			}
			else
			{
				using (SolidBrush B = new SolidBrush(this.fBarColorDisabled))
					e.Graphics.FillRectangle(B, new Rectangle(0, 0, Width, 18));
			}
			// Lines at y 18 and 19 close the bar; the caption box is 20 high, starts at Indent and
			// loses Indent from its width, e.g. Indent 8 on a 200-wide panel gives 192.
			using (Pen blackPen = new Pen(Color.Black, 1))
				e.Graphics.DrawLine(blackPen, 0, 18, Width, 18);
			using (Pen silverPen = new Pen(Color.Silver, 1))
				e.Graphics.DrawLine(silverPen, 0, 19, Width, 19);
			
			using (StringFormat StringF = new StringFormat())
			using (SolidBrush textBrush = new SolidBrush(drawFontColor))
			{
			StringF.LineAlignment = StringAlignment.Center;
			StringF.Trimming = StringTrimming.EllipsisCharacter;
			e.Graphics.DrawString(this.BarText, drawFont, textBrush,
				new Rectangle(Indent, 0, Width - Indent, 20),
				StringF);
			}
		}

		private void CWTabBase_Resize(object sender, EventArgs e)
		{
			// Collapsing the panel to 20 pixels or less leaves only the title bar and hides the
			// inner control.
			if (fInternalControl != null)
				fInternalControl.Visible = (this.Height > 20);
		}

		public virtual bool LoadFromDatabase()
		{
			return false;
		}

		public virtual void SetImageList(System.Windows.Forms.ImageList list,int Offset)
		{
		}
		
		/// <summary>
		/// DoReload always runs before DoReloadEx, which here receives the caller's arguments.
		/// </summary>
		public void Reload(CWTabSetReloadEventArgs ex)
		{
			DoReload();
			DoReloadEx(ex);
		}

		public void Reload()
		{
			DoReload();
			// DoReloadEx is given null, so overrides must allow for missing arguments.
			DoReloadEx(null);
		}

		protected virtual void DoReloadEx(CWTabSetReloadEventArgs ex)
		{
		}

		protected virtual void DoReload()
		{
		}
		
		private int fIndex = 0;
		public int Index
		{
			get { return fIndex;}
			// Raises RequestSort on every assignment, even when the value has not changed.
			set { fIndex = value;
			if (OnRequestSort!=null)
				OnRequestSort(this, new EventArgs());}
		}

		private EventHandler OnRequestSort;
		public event EventHandler RequestSort
		{
			add { OnRequestSort += value;}
			remove { OnRequestSort -= value;}
		}

		private CWTabItemAddedEventHandler OnItemAdded;
		public event CWTabItemAddedEventHandler ItemAdded
		{
			add { OnItemAdded += value;}
			remove { OnItemAdded -= value;}
		}

		
		
		/// <summary>
		/// With no subscribers every row is accepted; otherwise all subscribers share one args
		/// object, and the abortAdd value left after they run decides.
		/// </summary>
		protected bool CanAddItem(Object newObject, DataRow row)
		{
			if (OnItemAdded == null)
				return true;
			CWTabItemAddedEventArgs e = new CWTabItemAddedEventArgs(newObject, row);
			OnItemAdded(this, e);
			return !e.abortAdd;
		}

		/// <summary>
		/// Repaints so the bar switches between gradient and disabled fill.
		/// </summary>
		private void CWTabBase_EnabledChanged(object sender, EventArgs e)
		{
			this.Invalidate();
		}
	}
}
