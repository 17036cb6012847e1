/*
 * Holds UserData objects in a typed collection over the base List. LoadAll refills it from the
 * User table, ordered by UserName, and attaches the given action handler to each user. Lookups and
 * filters are linear scans. GetEnabled returns a new collection holding the same user objects.
 */
using System;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public class UserDataCollection : CWTabDropTreeDataCollection
	{

		public UserData this[int index] {
			get {return (UserData)this.List[index];}
			set {this.List[index] = value;}
		}

		public void Add(UserData value) {
			this.List.Add(value);
		}

		public bool Contains(UserData value) {
			return this.List.Contains(value);
		}

		public int IndexOf(UserData value) {
			return this.List.IndexOf(value);
		}

		public void Insert(int index, UserData value) {
			this.List.Insert(index,value);
		}

		public void Remove(UserData value) {
			this.List.Remove(value);
		}

		/// <summary>
		/// If the query returns null, the current contents are kept; otherwise the list is cleared
		/// before the rows are added.
		/// </summary>
		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler) {
			string SQLCmd = "SELECT * FROM User ORDER BY UserName";
			System.Data.DataSet UserDataSet = CWDatabase.GetDataSet(SQLCmd);
			if (UserDataSet == null) {
				return;
			}

			this.List.Clear();

            for (int i=0;i<UserDataSet.Tables[0].Rows.Count;i++) {
				UserData User = new UserData(UserDataSet.Tables[0].Rows[i]);
				User.Action += eventHandler;
				this.List.Add(User);
			}
		}

		public UserDataCollection GetEnabled() {
			UserDataCollection Result = new UserDataCollection();
			for (int i=0;i<this.Count;i++) {
				if (!this[i].IsDisabled)
					Result.Add(this[i]);
			}
			return Result;
		}

		public UserData Find(int UserID) {
			for (int i=0;i<this.Count;i++)
				if (this[i].ID == UserID) return this[i];
			return null;
		}

		/// <summary>
		/// Passes !CaseSensitive as ignoreCase, and the first name that matches wins.
		/// </summary>
		public UserData Find(string UserName, bool CaseSensitive) {
			for (int i=0;i<this.Count;i++)
				if (String.Compare(this[i].Name,UserName, !CaseSensitive) == 0) return this[i];
			return null;
		}

		/// <summary>
		/// Adds only the direct children of ParentID, all at the same indentation; deeper levels
		/// are not walked here.
		/// </summary>
		public void LoadIntoCWImageComboBox(int ParentID, GarleLia.CWImageComboBox combo, int Indentation) {
			
			for (int i=0;i<this.Count;i++) {
				if (this[i].ParentID == ParentID) {
					GarleLia.CWImageComboBoxItem ComboItem = new GarleLia.CWImageComboBoxItem(
						this[i].Name,this[i].IconImage.InternalImage, this[i]);
					ComboItem.ItemIndent = Indentation;
					combo.Items.Add(ComboItem);
				}
			}
		}


		/// <summary>
		/// Hands this collection to UserData.Delete, which does the actual removal.
		/// </summary>
		public void Delete(UserData User) {
			User.Delete(this);
		}
	}
}
