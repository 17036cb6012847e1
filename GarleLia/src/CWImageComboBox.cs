/*
 * A drop-down list drawn by the control itself, with a fixed row height of 20 pixels, that paints
 * each item with an optional 16x16 image, an indent and a color, and refuses items marked not
 * selectable. Objects that are not CWImageComboBoxItem are drawn as plain text and can always be
 * selected. On each selection change, DoChange compares the new index with the last accepted one
 * and goes back to the old index if the new item cannot be chosen; AfterSelection is raised
 * afterwards. FindObject finds an item by its Tag reference.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GarleLia
{
	/// <summary>
	/// Summary description for CWImageComboBox.
	/// </summary>
	public class CWImageComboBox : ComboBox
	{
		private System.ComponentModel.IContainer components;
		private Color fNonSelectableForeColor=Color.Gray;

		public Color NonSelectableForeColor
		{
			get {return fNonSelectableForeColor;}
			set {fNonSelectableForeColor=value;Invalidate();}
		}

		/// <summary>
		/// Index accepted before the current change, which DoChange uses to go back to; -1 means no
		/// earlier selection.
		/// </summary>
		private int LastSelectedIndex=-1;
		public CWImageComboBox()
		{
			InitializeComponent();
		}

		private void CWImageComboBox_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			e.ItemHeight=20;
		}

		private void CWImageComboBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			// Index is -1 when the box draws with no item, so only the background is cleared.
			if (e.Index==-1) return;

			var format = new StringFormat();
			format.LineAlignment=StringAlignment.Center;
			format.Trimming=StringTrimming.Character;
			Brush fg=new SolidBrush(e.ForeColor);
			Brush fgns=new SolidBrush(fNonSelectableForeColor);
			var it=this.Items[e.Index] as CWImageComboBoxItem;
			if (it==null)
			{
				// Text starts 20 pixels in, which leaves room for the 16-pixel image slot drawn at
				// an offset of 2.
				Rectangle r=new Rectangle(e.Bounds.Left+20,e.Bounds.Top,e.Bounds.Width-20,e.Bounds.Height);
				if (this.Items[e.Index]==null) e.Graphics.DrawString("(null)",e.Font,fg,r,format);
				else e.Graphics.DrawString(this.Items[e.Index].ToString(),e.Font,fg,r,format);
				if ((e.State & DrawItemState.Focus)==DrawItemState.Focus) e.DrawFocusRectangle();
			}
			else
			{
				if (it.TextColor!=Color.Transparent) { fg.Dispose(); fg=new SolidBrush(it.TextColor); }
				// Painting the control's back color over the highlight drawn by DrawBackground
				// keeps a non-selectable item from looking selected.
				if (!it.Selectable) using (var bb=new SolidBrush(this.BackColor)) e.Graphics.FillRectangle(bb,e.Bounds);
				// The indent shifts both image and text; for example, an indent of 10 puts the
				// image at Left+12 and the text at Left+30, and the text width shrinks by 30.
				Rectangle r=new Rectangle(e.Bounds.Left+20+it.ItemIndent,e.Bounds.Top,e.Bounds.Width-(20+it.ItemIndent),e.Bounds.Height);
				if (it.ItemImage!=null) e.Graphics.DrawImage(it.ItemImage,new Rectangle(e.Bounds.Left+2+it.ItemIndent,e.Bounds.Top+2,16,16));
				if (it.Selectable)
				{
					e.Graphics.DrawString(it.ItemText,e.Font,fg,r,format);
					if ((e.State & DrawItemState.Focus)==DrawItemState.Focus) e.DrawFocusRectangle();
				}
				else e.Graphics.DrawString(it.ItemText,e.Font,fgns,r,format);
			}
			fg.Dispose();
			fgns.Dispose();
			format.Dispose();
		}

		public int FindObject(object obj)
		{
			for (int t=0;t<this.Items.Count;t++)
			{
				var cs=this.Items[t] as CWImageComboBoxItem;
				if (cs!=null)
				{
					// Tag is compared with == on object, which is reference equality, so an equal
					// value in a different instance does not match; the first match wins.
					if (cs.Tag==obj) return t;
				}
			}
			return -1;
		}


		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event System.EventHandler AfterSelection;
		private void CWImageComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DoChange();
			// Raised after every change, including the nested change that DoChange causes when it
			// reverts.
			if (this.AfterSelection!=null)this.AfterSelection(this,new System.EventArgs());
		}

		private bool DoChange()
		{
			// Trace: the last accepted index is 2 and the user picks 5, which is not selectable.
			// LastSelectedIndex is set to -1, and setting SelectedIndex back to 2 runs this
			// handler again, which records 2 and accepts it.
			var LastIndex=LastSelectedIndex;
			LastSelectedIndex=this.SelectedIndex;
			if (this.SelectedIndex==-1) return true;
			var it=this.Items[this.SelectedIndex] as CWImageComboBoxItem;
			if (it==null) return true;
			if (it.Selectable) return true;
			LastSelectedIndex=-1;
			this.SelectedIndex=LastIndex;
			return false;
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CWImageComboBox
			// 
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ItemHeight = 20;
			this.Size = new System.Drawing.Size(121, 26);
			this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.CWImageComboBox_DrawItem);
			this.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.CWImageComboBox_MeasureItem);
			this.SelectedIndexChanged += new System.EventHandler(this.CWImageComboBox_SelectedIndexChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
