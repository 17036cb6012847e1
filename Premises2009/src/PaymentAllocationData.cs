/*
 * Maps one PaymentAllocation row to an object and back. The row constructor resolves PaymentID and
 * InvoiceID through MainForm.DataSystem. Save inserts or updates the row through
 * CWTabDropTreeDataSaveInfo, then raises the action. Delete removes the row, takes the item out of
 * the given collection and raises Deleted.
 */
using System;
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>The part of a payment allocated to one invoice; with no invoice it is the unallocated remainder</summary>
	public class PaymentAllocationData : PremisesData
	{
		public PaymentData Payment;
		public InvoiceData Invoice;
		public double Amount;

		public PaymentAllocationData()
		{
		}

		public PaymentAllocationData(DataRow row)
		{
			ID = CWDatabase.GetInt(row, "PaymentAllocationID");
			Amount = CWDatabase.GetDouble(row, "Amount");

			Payment = MainForm.DataSystem.CreatePaymentData(CWDatabase.GetInt(row, "PaymentID"));
			// A payment with ID 0 counts as none and becomes null, as does an invoice with ID 0
			// below.
			if (Payment.ID == 0) Payment = null;

			Invoice = MainForm.DataSystem.CreateInvoiceData(CWDatabase.GetInt(row, "InvoiceID"));
			if (Invoice.ID == 0) Invoice = null;
		}

		public PaymentAllocationData(PaymentData Payment, InvoiceData Invoice, double Amount)
		{
			this.Payment = Payment;
			this.Invoice = Invoice;
			this.Amount = Amount;
		}

		public override void Save(string ActionData)
		{
			CWTabDropTreeDataActionType actionType = CWTabDropTreeDataActionType.Created;
			// ID 0, as the other two constructors leave it, reports Created; a positive ID reports
			// Modified.
			if (ID > 0) actionType = CWTabDropTreeDataActionType.Modified;

			CWTabDropTreeDataSaveInfo save = new CWTabDropTreeDataSaveInfo("PaymentAllocation", "PaymentAllocationID", ID);
			save.AddField("PaymentID", Payment);
			save.AddField("InvoiceID", Invoice);
			save.AddField("Amount", Amount);
			ID = save.Execute();

			// the invoice's balance counts this allocation now (as DeleteAll recounts it when allocations go)
			if (Invoice != null) Invoice.UpdateBalance();

			if (ActionData != null) DoAction(actionType, ActionData);
		}

		public void Delete(PaymentAllocationDataCollection owner)
		{
			// An unsaved item (ID 0) has no row to delete, yet it is still removed from the owner
			// and reported as Deleted.
			if (ID > 0) CWDatabase.ExecuteQuery("DELETE FROM PaymentAllocation WHERE PaymentAllocationID = ?", new string[] { ID.ToString() });
			if (owner != null) owner.Remove(this);
			DoAction(CWTabDropTreeDataActionType.Deleted, "Deleted");
		}
	}
}
