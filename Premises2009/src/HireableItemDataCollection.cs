/*
 * Holds the hireable items (extras) as a typed list loaded from the HireableItem table, and fills
 * combo boxes, list boxes and list views with them. LoadAll rebuilds the list and hooks each
 * item's Action event to the caller's handler. The Location overload of LoadIntoListView adds one
 * row per item and allowed location, grouped by location, and ticks the rows already hired for a
 * booking. The same file holds a header control that paints the column titles for the item
 * availability rows at fixed pixel positions.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CWAccounting;
using Premises2009;
using GarleLia;
using CWSystem2;
using System.Collections.Generic;

namespace Premises2009
{
	public class HireableItemDataCollection : CWTabDropTreeDataCollection
	{
		public HireableItemDataCollection()
			:base()
		{
			// Set on the base collection at creation, before any items are added.
			NumericSort = true;
		}
		
		public HireableItemData this[int index]
		{
			get
			{
				return (HireableItemData)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		public void Add(HireableItemData value)
		{
			this.List.Add(value);
		}
		
		public bool Contains(HireableItemData value)
		{
			return this.List.Contains(value);
		}
		
		public int IndexOf(HireableItemData value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, HireableItemData value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(HireableItemData value)
		{
			this.List.Remove(value);
		}
		
		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			string sql = "SELECT * FROM HireableItem ORDER BY HireableItemName";
			
			DataSet ds = CWDatabase.GetDataSet(sql);
			// A failed query leaves the current list untouched instead of emptying it.
			if (ds == null) return;
			
			List.Clear();
			
			for (int i=0; i<ds.Tables[0].Rows.Count; i++)
			{
				HireableItemData item = new HireableItemData(ds.Tables[0].Rows[i]);
				// Each loaded item reports its actions to the handler the caller passed in.
				item.Action += eventHandler;
				
				List.Add(item);
			}
		}
		
		/// <summary>
		/// Gives 0 for an empty list or when no ID is above 0.
		/// </summary>
		public int GetMaxID()
		{
			int max = 0;
			
			for (int i=0; i<this.Count; i++)
				if (this[i].ID > max) max = this[i].ID;
				
			return max;
		}
		
		/// <summary>
		/// Linear search by ID; returns null when no item matches.
		/// </summary>
		public HireableItemData Find(int ID)
		{
			for (int i=0; i<this.Count; i++)
				if (this[i].ID == ID)
					return this[i];
			
			return null;
			
		}
		
		public void LoadIntoCWImageComboBox(CWImageComboBox combo)
		{
			combo.Items.Clear();
			
			for (int i=0; i<this.Count; i++)
				combo.Items.Add(new CWImageComboBoxItem(this[i].Name, this[i].IconImage.InternalImage, this[i]));
		}
		
		/// <summary>
		/// Unlike the overload above, this one does not clear the combo; it appends only the
		/// children of ParentID at the given indent, so repeated calls can build a tree. With
		/// IgnoreArchived true, archived items are skipped.
		/// </summary>
		public void LoadIntoCWImageComboBox(CWImageComboBox combo, int Indentation, int ParentID, bool IgnoreArchived)
		{		
			for (int i=0; i<this.Count; i++)
			{
				if (this[i].ParentID == ParentID)
				{
					if (!IgnoreArchived || !this[i].Archived)
					{
						CWImageComboBoxItem item = new CWImageComboBoxItem(this[i].Name, this[i].IconImage.InternalImage, this[i]);
						item.ItemIndent = Indentation;
						combo.Items.Add(item);
					}
				}
			}
		}
		
		public void LoadIntoCWImageListBox(CWImageListBox listbox)
		{
			listbox.Items.Clear();
			
			for (int i=0; i<this.Count; i++)
				listbox.Items.Add(new CWImageComboBoxItem(this[i].Name, this[i].IconImage.InternalImage, this[i]));
		}
		
		public void LoadIntoListView(ListView view)
		{
			LoadIntoListView(view, null);
		}
		
		public void LoadIntoListView(ListView View, HireableItemDataCollection CheckedExtras)
		{
			View.Items.Clear();
			
			for (int i=0; i<this.Count; i++)
			{
				ListViewItem item = new ListViewItem(this[i].Name);
				item.ImageIndex = this[i].ImageID;
				item.Tag = this[i];
				
				// Without a CheckedExtras list every check box keeps its default state.
				if (CheckedExtras != null) item.Checked = CheckedExtras.Contains(this[i]);
				
				View.Items.Add(item);
			}
		}
		
		/// <summary>
		/// Lists each unarchived item once for every location in Locations that it may be used in,
		/// grouped under the location's name. Fixed items and items movable anywhere pair with
		/// every given location; any other item pairs only with its own locations that are also in
		/// Locations. An empty Locations list leaves the view empty.
		/// </summary>
		public void LoadIntoListView(ListView View, HiredItemDataCollection CheckedExtras, LocationDataCollection Locations, BookingData Booking)
		{	
			View.Items.Clear();
			if (Locations.Count == 0) return;
			
			for (int i=0; i<this.Count; i++)
			{
				HireableItemData extra = this[i];

				if (!extra.Archived)
				{				
					if (extra.Moveable == MoveableType.not_moveable || extra.Moveable == MoveableType.moveable_anywhere)
					{
						//Can be in any location
						for (int y=0; y<Locations.Count; y++)
							AddPairing(View, extra, Locations[y], CheckedExtras, Booking);
					}
					else
					{
						//Can only be in certain locations
						for (int y=0; y<extra.Locations.Count; y++)
						{
							LocationData loc = extra.Locations[y];
							
							if (Locations.Contains(loc))
								AddPairing(View, extra, loc, CheckedExtras, Booking);
						}
					}
				}
			}
		}
		
		private void AddPairing(ListView View, HireableItemData Extra, LocationData Location, HiredItemDataCollection CheckedExtras, BookingData Booking)
		{
			ListViewGroup group = CWListView2.FindGroup(View, Location.Name, true);
			
			ListViewItem item = new ListViewItem(Extra.Name, group);
			item.ImageIndex = Extra.ImageID;
			item.Tag = Extra;
			
			// A row is ticked when this exact location, item and booking are in the hired list, so
			// the same item can be ticked in one location and not another.
			if (CheckedExtras != null) item.Checked = CheckedExtras.Contains(Location, Extra, Booking);
			
			View.Items.Add(item);
		}

		public void Delete(HireableItemData item)
		{
			item.Delete(this);
		}
		
		/// <summary>
		/// Builds a new collection of the items hired for a booking by looking up each
		/// BookingHiredItem row's item ID in the main Extras list; a failed query gives an empty
		/// collection.
		/// </summary>
		public static HireableItemDataCollection GetExtrasForBooking(int BookingID)
		{
			HireableItemDataCollection newExtras = new HireableItemDataCollection();
			
			DataSet ds = CWDatabase.GetDataSet("SELECT * FROM BookingHiredItem WHERE BookingID = " + BookingID.ToString());
			if (ds != null)
				for (int i=0; i<ds.Tables[0].Rows.Count; i++)
				{
					newExtras.Add(MainForm.DataSystem.Extras.Find(CWDatabase.GetInt(ds.Tables[0].Rows[i], "HireableItemID")));
				}
			
			return newExtras;
		}
	
		public override string	ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
			for (int i=0; i<Count; i++)
			{
				// Every name is prefixed with ", " and the first prefix is removed afterwards, so
				// two items give "Chairs, Tables" and none give "(none)".
				sb.Append(", ");
				sb.Append(this[i].Name);
			}
			
			if (sb.Length == 0) return "(none)";

			sb.Remove(0,2);
			
			return sb.ToString();
		}
		
		public int CountInClass(HireableItemClassData Class)
		{
			return CountInClass(Class, false);
		}
		
		/// <summary>
		/// Matches the class by reference; with ActiveOnly false archived items are counted too,
		/// with true they are left out.
		/// </summary>
		public int CountInClass(HireableItemClassData Class, bool ActiveOnly)
		{
			int Count = 0;
			
			for (int i=0; i<this.Count; i++)
			{
				if (this[i].Class == Class)
				{
					if (!this[i].Archived || !ActiveOnly)
					{
						Count++;
					}
				}
			}
			
			return Count;
		}
		
		/// <summary>
		/// Same counting rule as CountInClass, applied to the item's sales tax rate.
		/// </summary>
		public int CountUsesSalesTaxRate(SalesTaxRateData SalesTaxRate, bool ActiveOnly)
		{
			int Count = 0;
			
			for (int i=0; i<this.Count; i++)
			{
				if (this[i].SalesTaxRate == SalesTaxRate)
				{
					if (!this[i].Archived || !ActiveOnly)
					{
						Count++;
					}
				}
			}
			
			return Count;
		}		
	}

	public class HireableItemTimeBarsHeaderControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Created with the control and replaced only through HeaderFont.
		/// </summary>
		private System.Drawing.Font fHeaderFont = new System.Drawing.Font("Arial", 8, FontStyle.Bold);

		#region "Designer"
		
		private System.ComponentModel.IContainer components;
		
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// HireableItemTimeBarsHeaderControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "HireableItemTimeBarsHeaderControl";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.HireableItemTimeBarsHeaderControl_Paint);
			this.ResumeLayout(false);
		}
		#endregion

		public HireableItemTimeBarsHeaderControl()
		{	
			InitializeComponent();
		}
		
		public System.Drawing.Font HeaderFont
		{
			get {return fHeaderFont;}
			// Invalidate makes the new font show on the next paint.
			set {fHeaderFont = value; this.Invalidate();}
		}

		/// <summary>
		/// Each title is centred over its column with a 2-pixel rule at y 15 inset 2 pixels on both
		/// sides: Item 0 to 158, Availability 158 to 584, Price 584 to 670, Avail 670 to 716 and
		/// Qty 716 to 760. These widths must match the rows drawn below the header.
		/// </summary>
		private void HireableItemTimeBarsHeaderControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			StringFormat formatFar = new StringFormat();
			formatFar.Alignment = StringAlignment.Far;
			formatFar.LineAlignment = StringAlignment.Center;
			formatFar.Trimming = StringTrimming.EllipsisCharacter;
			
			StringFormat formatCenter = new StringFormat();
			formatCenter.Alignment = StringAlignment.Center;
			formatCenter.LineAlignment = StringAlignment.Center;
			formatCenter.Trimming = StringTrimming.EllipsisCharacter;
			
			Brush textBrush = new SolidBrush(this.ForeColor);
			Pen LinePen = new Pen(Color.Black, 2);
            g.DrawString("Item", fHeaderFont, textBrush, new RectangleF(0, 0, 158, 14), formatCenter);
			g.DrawLine(LinePen, 2, 15, 156, 15);

            g.DrawString("Availability", fHeaderFont, textBrush, new RectangleF(158, 0, 426, 14), formatCenter);
			g.DrawLine(LinePen, 160, 15, 582, 15);
            g.DrawString("Price", fHeaderFont, textBrush, new RectangleF(584, 0, 86, 14), formatCenter);
			g.DrawLine(LinePen, 586, 15, 668, 15);
            g.DrawString("Avail", fHeaderFont, textBrush, new RectangleF(670, 0, 46, 14), formatCenter);
			g.DrawLine(LinePen, 672, 15, 714, 15);
            g.DrawString("Qty", fHeaderFont, textBrush, new RectangleF(716, 0, 44, 14), formatCenter);
			g.DrawLine(LinePen, 718, 15, 758, 15);
			// The pen, brush and formats are made anew on each paint, so each one is disposed
			// here.
			LinePen.Dispose();
			textBrush.Dispose();
			formatCenter.Dispose();
			formatFar.Dispose();
		}
	}
}
