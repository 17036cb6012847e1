/*
 * A list box in which every entry is a CWTemplate linked to a CWTabDropTreeData item and draws
 * itself. AddItem builds a template from TemplateFile and the item and appends it. MeasureItem
 * sizes each row and DrawItem hands painting to the template, both wired in InitializeComponent.
 * SelectedIndexChanged keeps SelectedTemplate in step with the selection. FindLinkedItem and both
 * SetSelectedItem overloads find entries by linked item or its ID.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CWSystem2;

namespace GarleLia
{
	public class CWTemplateListBox :System.Windows.Forms.ListBox
	{

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set only by the SelectedIndexChanged handler; null while nothing is selected.
		/// </summary>
		private CWTemplate fSelectedTemplate;
		public CWTemplate SelectedTemplate 
		{ 
			get {return fSelectedTemplate;}
		}


		/// <summary>
		/// Read by AddItem for each new template, so changing it later leaves existing entries as
		/// they were.
		/// </summary>
		private string fTemplateFile = ""; 
		[System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string TemplateFile
		{
			get { return fTemplateFile;}
			set { fTemplateFile = value;}
		}


		/// <summary>
		/// Compares by reference and returns the first match, or null when no entry links to item.
		/// </summary>
		public CWTemplate FindLinkedItem(CWTabDropTreeData item)
		{
			for (int X=0; X<Items.Count; X++)
			{
				CWTemplate T = Items[X] as CWTemplate;
            
				if (T.LinkedItem == item)
					return T;
			}
        
			return null;
		}

		/// <summary>
		/// OwnerDrawVariable makes the list raise MeasureItem per item, so each template can choose
		/// its own row size.
		/// </summary>
		public CWTemplateListBox()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			//Ensure materials have proper event calls
			this.DrawMode = DrawMode.OwnerDrawVariable;
		}
		
		

		public CWTemplate AddItem(CWTabDropTreeData item)
		{
			CWTemplate new_template = new CWTemplate(this.fTemplateFile, item);
			this.Items.Add(new_template);
			// Sets the link that FindLinkedItem and SetSelectedItem compare against.
			new_template.LinkedItem = item;
			return new_template;
		}

		private void CWTemplateListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Skips draw requests outside the item range, such as index -1.
			if ((e.Index < 0) | (e.Index >= Items.Count))
				return;

			CWTemplate Item = Items[e.Index] as CWTemplate;
			
			e.DrawBackground();
			Item.DrawFromTemplate(e.Graphics, e.Bounds);
			// This is a flag test, so the focus rectangle is requested whenever Selected is among
			// the state flags.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				e.DrawFocusRectangle();
		}

		private void CWTemplateListBox_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			// Defaults are set first, so an out-of-range index or a non-template entry still gets
			// a 32-pixel row at full width.
			e.ItemHeight = 32;
			e.ItemWidth = this.Width;
            


			if ((e.Index < 0) | (e.Index >= Items.Count))
				return;

			CWTemplate Item = Items[e.Index] as CWTemplate;
            
			if (Item == null)
				return;

			// Any negative value keeps the default; for example RequestedHeight 50 gives a
			// 50-pixel row, while -1 leaves 32.
			if (Item.RequestedHeight > -1) e.ItemHeight = Item.RequestedHeight;
			if (Item.RequestedWidth > -1) e.ItemWidth = Item.RequestedWidth;

            

		}

		private void CWTemplateListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.SelectedIndex == -1)
			{
				fSelectedTemplate = null;
			}
			else
			{
				fSelectedTemplate = Items[this.SelectedIndex] as CWTemplate;
			}
		}

		/// <summary>
		/// With no match, SelectedIndex becomes -1, which clears SelectedTemplate through the
		/// change handler if the selection changes.
		/// </summary>
		public void SetSelectedItem(CWTabDropTreeData item)
		{
			for (int X=0; X<Items.Count; X++)
			{
				CWTemplate T = Items[X] as CWTemplate;
            
				if (T.LinkedItem == item)
				{
					SelectedIndex = X;
					return;
				}

			}

			SelectedIndex = -1;
		}

		/// <summary>
		/// Same search as the overload above, but compares LinkedItem.ID with itemID.
		/// </summary>
		public void SetSelectedItem(int itemID)
		{
			for (int X=0; X<Items.Count; X++)
			{
				CWTemplate T = Items[X] as CWTemplate;
            
				if (T.LinkedItem.ID == itemID)
				{
					SelectedIndex = X;
					return;
				}

			}

			SelectedIndex = -1;
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.CWTemplateListBox_DrawItem);
			this.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.CWTemplateListBox_MeasureItem);
			this.SelectedIndexChanged += new System.EventHandler(this.CWTemplateListBox_SelectedIndexChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
