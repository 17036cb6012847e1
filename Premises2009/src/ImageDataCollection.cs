using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>Collection of ImageData objects</summary>
	public class ImageDataCollection : CWTabDropTreeDataCollection
	{
		CWTabDropTreeDataActionHandler eventHandler;

        /// <summary>Default constructor</summary>
        public ImageDataCollection()
        {
            this.NumericSort = true;
        }
		/// <summary>Collection accessor</summary>
		public new ImageData this[int index]
		{
			get { return (ImageData)this.List[index]; }
			set { this.List[index]=value; }
		}

		/// <summary>Add method</summary>
		/// <param name="value">image to add</param>
		public void Add(ImageData value)
		{
			this.List.Add(value);
		}

		/// <summary>Contains method</summary>
		/// <param name="value">image to check</param>
		/// <returns>True if the item is in the collection</returns>
		public bool Contains( ImageData value )
		{
			return this.List.Contains( value );
		}

		/// <summary>IndexOf method</summary>
		/// <param name="value">Image to check</param>
		/// <returns>Index</returns>
		public int IndexOf( ImageData value )
		{
			return	this.List.IndexOf( value );
		}

		/// <summary>Insert method</summary>
		/// <param name="index">position to insert</param>
		/// <param name="value">value to insert</param>
		public void Insert( int index, ImageData value )
		{
			this.List.Insert( index, value );
		}

		/// <summary>Remove method</summary>
		/// <param name="value">value to remove</param>
		public void Remove( ImageData value )
		{
			this.List.Remove( value );
		}

		/// <summary>LoadAll method</summary>
		/// <param name="eventHandler">Event to execute with new image</param>
		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			this.eventHandler = eventHandler;
			List.Clear();

			// Read these from the system images

			for(int n=0; n<MainForm.SystemImages.Images.Count; n++)
			{
				ImageData item = ImageData.FromSystemBitmap(n);
				List.Add(item);
			}

			// Add user images to the end

			string sql = "SELECT * FROM Image ORDER BY ImageIndex";
			DataSet set = CWDatabase.GetDataSet(sql);
			if (set==null)
				return;
			for (int i=0; i<set.Tables[0].Rows.Count; i++)
			{
				ImageData item =  new ImageData(set.Tables[0].Rows[i]);
				item.Action += eventHandler;			
				List.Add(item);
			}
		}

		/// <summary>GetMaxID method</summary>
		/// <returns>Highest ID in collection</returns>
		public int GetMaxID()
		{
			int max = 0;
			for(int n=0; n<this.Count; n++)
			{
				if (this[n].ID > max)
					max = this[n].ID;
			}
			return max;
		}

		/// <summary>Find method</summary>
		/// <param name="ID">ID to find</param>
		/// <returns>the object or null if not found</returns>
		public ImageData Find(int ID)
		{
			for (int n=0; n<this.Count; n++)
			{
				if (this[n].ID == ID)
					return this[n];
			}
			return null;
		}	
		
		/// <summary>Load into a combo box</summary>
		/// <param name="combo">CWImageComboBox</param>
		/// <param name="IncludeSystemImages">true = also add system images</param>
		public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool IncludeSystemImages)
		{
            this.LoadIntoCWImageComboBox(combo, IncludeSystemImages, false);
		}
        /// <summary>Load into a combo box</summary>
        /// <param name="combo">CWImageComboBox</param>
        /// <param name="IncludeSystemImages">true = also add system images</param>
        /// <param name="IgnoreArchived">true = ignore archived images</param>
        public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool IncludeSystemImages, bool IgnoreArchived)
        {
            combo.Items.Clear();
            for (int n = 0; n < this.Count; n++)
            {
                if (this[n].Archived == false || IgnoreArchived == false)
                {
                    if (IncludeSystemImages || this[n].ID > 0)
                    {
                        CWImageComboBoxItem item = new CWImageComboBoxItem();
                        this[n].LoadIntoCWImageComboBoxItem(item);
                        combo.Items.Add(item);
                    }
                }
            }
        }
        /// <summary>Load into a list box</summary>
        /// <param name="listbox">CWImageListBox</param>
        /// <param name="IncludeSystemImages">true = also add system images</param>
        public void LoadIntoCWImageListBox(CWImageListBox listbox, bool IncludeSystemImages)
        {
            this.LoadIntoCWImageListBox(listbox, IncludeSystemImages, false);
        }
        /// <summary>Load into a list box</summary>
        /// <param name="listbox">CWImageListBox</param>
        /// <param name="IncludeSystemImages">true = also add system images</param>
        /// <param name="IgnoreArchived">true = ignore archived images</param>
        public void LoadIntoCWImageListBox(CWImageListBox listbox, bool IncludeSystemImages, bool IgnoreArchived)
        {
            listbox.Items.Clear();
            for (int n = 0; n < this.Count; n++)
            {
                if (this[n].Archived == false || IgnoreArchived == false)
                {
                    if (IncludeSystemImages || this[n].ID > 0)
                    {
                        CWImageComboBoxItem item = new CWImageComboBoxItem();
                        this[n].LoadIntoCWImageComboBoxItem(item);
                        listbox.Items.Add(item);
                    }
                }
            }
        }

		/// <summary>Delete this item</summary>
		public void Delete(ImageData ImageData)
		{
			ImageData.Delete(this);
		}
	}
}
