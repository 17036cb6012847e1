/*
 * Holds sales tax rate records as a typed list over the base collection. LoadAll replaces the
 * contents with one record per row of the VATRate table, sorted by rate name, and wires each
 * record's Action event to the caller's handler. Find looks items up by a linear scan and returns
 * the first match. Delete passes removal to the item itself. LoadIntoCWImageComboBox turns the
 * list into labelled combo entries.
 */
using System;
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public class SalesTaxRateDataCollection : CWTabDropTreeDataCollection
	{
		public SalesTaxRateData this[int index]
		{
			get { return (SalesTaxRateData) List[index]; }
			set { List[index] = value; }
		}

		public void Add(SalesTaxRateData value)
		{
			List.Add(value);
		}

		public bool Contains(SalesTaxRateData value)
		{
			return List.Contains(value);
		}

		public int IndexOf(SalesTaxRateData value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, SalesTaxRateData value)
		{
			List.Insert(index, value);
		}

		public void Remove(SalesTaxRateData value)
		{
			List.Remove(value);
		}

		public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
		{
			string		sqlcmd = "SELECT * FROM VATRate ORDER BY RateName";

			DataSet data = CWDatabase.GetDataSet(sqlcmd);
			// When the query gives no data set, the current list is left as it was rather than
			// cleared.
			if (data == null)
				return; // error

			List.Clear();
			for (int i=0; i<data.Tables[0].Rows.Count; i++)
			{
				SalesTaxRateData item = new SalesTaxRateData(data.Tables[0].Rows[i]);
				item.Action += eventHandler;
				List.Add(item);
			}
		}

		public SalesTaxRateData Find(string SalesTaxRateName, bool CaseSensitive)
		{
			for(int i=0; i<Count; i++)
			{
				if (String.Compare(this[i].Name, SalesTaxRateName, !CaseSensitive) == 0)
					return this[i];
			}
			return null; // not found
		}

		public SalesTaxRateData Find(int ID)
		{
			for(int i=0; i<Count; i++)
			{
				if (this[i].ID == ID)
					return this[i];
			}
			return null; // not found
		}

		/// <summary>
		/// Returns false without touching anything when the record is not in this list.
		/// </summary>
		public bool Delete(SalesTaxRateData value)
		{
			if (Contains(value))
			{
				value.Delete(this);
				return true;
			}
			return false;
		}

		public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool IgnoreArchived)
		{
			combo.Items.Clear();
			for (int i=0; i<Count; i++)
			{
				// Archived records are skipped only when IgnoreArchived is true.
				if (IgnoreArchived == true && this[i].Archived == true)
					continue;
				// The label shows the rate to two decimals, so a record named Standard at rate 5
				// reads "Standard (5.00 %)". Each item carries the record itself.
				CWImageComboBoxItem item = new CWImageComboBoxItem(this[i].Name + " (" + this[i].RatePercent.ToString("0.00") + " %)", this[i].IconImage.InternalImage, this[i]);
				combo.Items.Add(item);
			}
		}
	}
}
