/*
 * A drop-down filled from a database query. Setting the connection string, SQL, display field or
 * result field reloads the items, and rows are read only once all four are non-empty. Each row of
 * the first table becomes a CWComboDataItem that pairs display text with a data string, so callers
 * can select or look up an item by either one. When focus leaves the box, typed text that matches
 * an item exactly, ignoring case, selects it. A prefix match may be offered as an abbreviation,
 * and otherwise InvalidData can reject the entry.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GarleLia
{
	public class CWDBComboBox : ComboBox
	{
		private System.ComponentModel.Container components = null;
		private string fSQLString="";
		private string fConnectionString="";
		private string fDisplayField="";
		private string fResultField="";

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event CWInvalidDataEventHandler InvalidData;

		private bool fAutoExpandAbbreviations=false;
		public bool AutoExpandAbbreviations
		{
			get {return fAutoExpandAbbreviations;}
			set {fAutoExpandAbbreviations=value;}
		}


		public string SQLString
		{
			get {return fSQLString;}
			set {fSQLString=value;LoadData();}
		}

		public string ConnectionString
		{
			get {return fConnectionString;}
			set {fConnectionString=value;LoadData();}
		}

		public string DisplayField
		{
			get {return fDisplayField;}
			set {fDisplayField=value;LoadData();}
		}

		public string ResultField
		{
			get {return fResultField;}
			set {fResultField=value;LoadData();}
		}

		private void LoadData()
		{
			Items.Clear();
			// Items are cleared first, so if any setting is empty the list stays empty.
			if (fConnectionString=="" || fSQLString=="" || fDisplayField=="" | fResultField=="") return;
			// If the connection fails or the query returns no dataset, the list stays empty and no
			// error is raised.
			if (CWSystem2.CWDatabase.OpenConnection(fConnectionString)==false) return;
			var ds=CWSystem2.CWDatabase.GetDataSet(fSQLString);
			if (ds==null) return;
			if (ds.Tables.Count==0) return;
			for (int q=0;q<ds.Tables[0].Rows.Count;q++)
			{
				var row=ds.Tables[0].Rows[q];
				var cd=new CWComboDataItem();
				cd.Text=CWSystem2.CWDatabase.GetString(row,fDisplayField);
				cd.DataString=CWSystem2.CWDatabase.GetString(row,fResultField);
				Items.Add(cd);
			}
		}
		public CWDBComboBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// At construction all settings are empty, so this only clears the list; data loads
			// once the properties are set.
			LoadData();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		public string GetSelectedData()
		{
			// Assumes the selected item is a CWComboDataItem; any other type makes the cast throw.
			if (this.SelectedIndex==-1) return "";
			if (SelectedItem==null) return "";
			var ci=(CWComboDataItem)this.SelectedItem;
			return ci.DataString;
		}

		public void SetText(string NewText,bool AllowIfNotInList)
		{
			// The match ignores case; when there is no match and AllowIfNotInList is false, the
			// current text and selection stay unchanged.
			var i=FindTextExact(NewText);
			if (i==-1)
			{
				if (AllowIfNotInList) Text=NewText;
			}
			else this.SelectedIndex=i;
		}

        public Int32 AddItem(String Text, String Data)
        {
            CWComboDataItem NewItem=new CWComboDataItem();
            NewItem.Text = Text;
            NewItem.DataString = Data;
            return this.Items.Add(NewItem);
        }

        public void RefreshData()
        {
            LoadData();
        }

        public void SetFromData(String Data, Boolean AvoidBlank)
        {
            // FindData returns -1 when nothing matches, which clears the selection; AvoidBlank
            // then selects the first item, and that requires the list to hold at least one item.
            this.SelectedIndex = FindData(Data);
            if (this.SelectedIndex == -1)
            {
                if (AvoidBlank) this.SelectedIndex = 0;
            }
        }

        public void SetFromData(String Data)
        {
            this.SetFromData(Data, false);
        }

        /// <summary>
        /// Strings are compared by value and case matters; the first matching item wins.
        /// </summary>
        public Int32 FindData(String Data)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                CWComboDataItem CurItem = (CWComboDataItem)Items[i];
                if (CurItem != null)
                {
                    if (CurItem.DataString == Data) return i;
                }
            }
            return -1;
        }
        public String StringFromData(String Data)
        {
            int x = this.FindData(Data);
            // Returns the display text for the given data string, or an empty string when no item
            // matches.
            if (x == -1) return "";
            CWComboDataItem CurItem = (CWComboDataItem)Items[x];
            if (CurItem == null) return "";
            return CurItem.Text;
        }

		public int FindTextExact(string TextToFind)
		{
			// Both sides are upper-cased, so "abc" matches an item "ABC"; items must all be
			// CWComboDataItem with non-null Text.
			string FindText2 = TextToFind.ToUpper();
            for(int i = 0; i < Items.Count; i++) 
            {
				var CurItem = (CWComboDataItem)Items[i];
				var CurItemText = CurItem.Text.ToUpper();
				if (CurItemText == FindText2) return i;
            }
            return -1;
		}
		public int FindText(string TextToFind)
		{
			// An empty string would be a prefix of every item, so it is rejected outright.
			if (TextToFind=="") return -1;
			// An exact match takes priority over prefix matches; with items "Street" then "Str",
			// typing "str" returns "Str" even though "Street" comes first.
			var i=this.FindTextExact(TextToFind);
			if (i>-1) return i;
			var FindText2=TextToFind.ToUpper();
			for (int a=0;a<Items.Count;a++)
			{
				var CurItem=(CWComboDataItem)Items[a];
				var CurItemText=CurItem.Text.ToUpper();
				if (CurItemText.IndexOf(FindText2)==0) return a;
			}
			return -1;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.Leave += new EventHandler(DBComboBox_Leave);
		}
		#endregion

		private void DBComboBox_Leave(object sender, EventArgs e)
		{
			// Empty text is accepted without any check.
			if (this.Text=="") return;
			var i=this.FindTextExact(this.Text);
			if (i==-1)
			{
				i=this.FindText(this.Text);
				// A prefix match is offered only when AutoExpandAbbreviations is on; if the user
				// answers No, the entry goes on to the InvalidData check like any unmatched text.
				if (i>-1 && this.fAutoExpandAbbreviations)
				{
					var cd=(CWComboDataItem)this.Items[i];
					var msg="Would you like to replace '"+this.Text+"' with '"+cd.Text+"'?";
					if (MessageBox.Show(msg,"Is this an abbreviation?",MessageBoxButtons.YesNo)==DialogResult.Yes)
					{
						this.SelectedIndex=i;
						return;
					}
				}
				if (this.InvalidData!=null)
				{
					var ea=new CWInvalidDataEventArgs();
					// bAllow starts true, and a handler sets it to false to reject the entry; a
					// rejected entry takes focus back with the typed text left as it was.
					ea.bAllow=true;
					ea.newText=this.Text;
					this.InvalidData(this,ea);
					if (ea.bAllow==false)
					{
						this.Focus();
						return;
					}
				}
			}
			else this.SelectedIndex=i;
		}
	}
}
