/*
 * Typed list of one payment's PaymentAllocationData. LoadAllForPayment fills it from the database
 * and hooks each item to MainForm.DataSystem's action handler. The invoice lookups match by
 * invoice ID, not by reference, so an InvoiceData created separately for the same record still
 * matches. SaveAll applies Save to each item. DeleteAll applies Delete to each item, then
 * recomputes the balance of every invoice that had an allocation.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CWAccounting;
using Premises2009;
using GarleLia;
using System.Collections.Generic;
using CWSystem2;

namespace Premises2009
{	
	public class PaymentAllocationDataCollection : CWTabDropTreeDataCollection
	{
		public PaymentAllocationData this[int index]
		{
			get
			{
				return (PaymentAllocationData)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		public void Add(PaymentAllocationData value)
		{
			this.List.Add(value);
		}
		
		public bool Contains(PaymentAllocationData value)
		{
			return this.List.Contains(value);
		}
		
		public bool ContainsAllocationTo(InvoiceData Invoice)
		{
			for (int i=0; i<this.Count; i++)
				if (this[i].Invoice != null && this[i].Invoice.ID == Invoice.ID) return true;
			
			return false;
		}
		
		public double GetAmountPaidOnInvoice(InvoiceData Invoice)
		{
			// Returns the first matching allocation's amount only, so a second allocation to the
			// same invoice is not added in; 0 when none matches.
			for (int i=0; i<this.Count; i++)
				if (this[i].Invoice != null && this[i].Invoice.ID == Invoice.ID) return this[i].Amount;
			
			return 0;
		}
		
		public int IndexOf(PaymentAllocationData value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, PaymentAllocationData value)
		{
			this.List.Insert(index, value);
		}
		
		public void Remove(PaymentAllocationData value)
		{
			this.List.Remove(value);
		}
		
		public void LoadAllForPayment(PaymentData Payment)
		{
			if (Payment == null) return;
			
			string sql = "SELECT * FROM PaymentAllocation WHERE PaymentID = " + Payment.ID.ToString();
			
			DataSet ds = CWDatabase.GetDataSet(sql);
			// A null data set keeps the current items; the list is cleared only after the query
			// returns.
			if (ds == null) return;
			
			List.Clear();
			
			for (int i=0; i<ds.Tables[0].Rows.Count; i++)
			{
				PaymentAllocationData item = new PaymentAllocationData(ds.Tables[0].Rows[i]);
				item.Action += MainForm.DataSystem.DataSystemData_InternalAction;
				
				List.Add(item);
			}
		}
		
		public bool Delete(PaymentAllocationData value)
		{
			if (!Contains(value)) return false;
			
			value.Delete(this);
			
			return true;
		}
		
		public void SaveAll(string ActionData)
		{
			for (int i=0; i<this.Count; i++)
				this[i].Save(ActionData);
		}
		
		public void DeleteAll()
		{
			List<int> invoicesHadAllocation = new List<int>();
			
			for (int i=0; i<this.Count; i++)
			{
				if (this[i].Invoice != null && !invoicesHadAllocation.Contains(this[i].Invoice.ID))
					invoicesHadAllocation.Add(this[i].Invoice.ID);
				
				// Passing null keeps the item in the list while the loop indexes it; Clear empties
				// the list afterwards.
				this[i].Delete(null);
			}
		
			Clear();
		
			for (int i=0; i<invoicesHadAllocation.Count; i++)
			{
				InvoiceData invoice = MainForm.DataSystem.CreateInvoiceData(invoicesHadAllocation[i]);
				invoice.UpdateBalance();
			}
		}
	}
}
