/*
 * Holds one payment record and moves it to and from the Payment table. Every constructor first
 * gives Method a default: the first known payment method, or a newly created one if none exist.
 * LoadData then overwrites it from the row. Allocation is separate: LoadAllocation fills it and
 * SaveAllocation replaces its stored rows. Save writes the payment, then updates its transactions,
 * then raises the add or edit action. DoGetParam supplies display text for fields and dotted paths
 * into Method and Customer.
 */
using System;
using System.Text;
using GarleLia;
using CWSystem2;
using System.Data;
using System.Windows.Forms;

namespace Premises2009
{
    public class PaymentData : PremisesData
    {
        public PaymentMethodData Method;
        public double OriginalAmount;
        public double Amount;
        public CustomerData Customer;
        public DateTime PaymentDate = DateTime.Today;
        public string Reference = "";
        public bool IsRefund = false;
        public ReceiptStatus Status = ReceiptStatus.Cleared;

        public PaymentData() {
            if (MainForm.DataSystem.PaymentMethods.Count > 0) Method = MainForm.DataSystem.PaymentMethods[0];
            else Method = MainForm.DataSystem.CreatePaymentMethodData();
        }
        public PaymentData(int ID)
        {
            if (MainForm.DataSystem.PaymentMethods.Count > 0) Method = MainForm.DataSystem.PaymentMethods[0];
            else Method = MainForm.DataSystem.CreatePaymentMethodData();

            DataSet dataSet = CWDatabase.GetDataSet("SELECT * FROM Payment WHERE PaymentID = " + ID.ToString());
            // A missing result or row leaves the defaults in place, and ID keeps its default.
            if (dataSet == null) return;
            if (dataSet.Tables[0].Rows.Count == 0) return;
            LoadData(dataSet.Tables[0].Rows[0]);
        }
        public PaymentData(DataRow row)
        {
            if (MainForm.DataSystem.PaymentMethods.Count > 0) Method = MainForm.DataSystem.PaymentMethods[0];
            else Method = MainForm.DataSystem.CreatePaymentMethodData();

            LoadData(row);
        }
        public void LoadData(DataRow row)
        {
            ID = CWDatabase.GetInt(row, "PaymentID");
            OriginalAmount = CWDatabase.GetDouble(row, "OriginalAmount");
            Amount = CWDatabase.GetDouble(row, "Amount");
            // A customer ID not found in the loaded customers leaves Customer as whatever Find
            // returns.
            Customer = MainForm.DataSystem.Customers.Find(CWDatabase.GetInt(row, "CustomerID"));
            PaymentDate = CWDatabase.GetDateTime(row, "PaymentDate");
            Reference = CWDatabase.GetString(row, "Reference");
            IsRefund = MainForm.StrToBool(CWDatabase.GetString(row, "IsRefund"));
            Name = CWDatabase.GetString(row, "Memo");

            // An unknown method ID falls back to the same default used by the constructors.
            SetPaymentMethod(CWDatabase.GetInt(row, "Method"));

            try
            {
                // If reading the Status column throws, Status keeps its previous value, which is
                // Cleared on a new object.
                Status = (ReceiptStatus)(CWDatabase.GetInt(row, "Status"));
            }
            catch (Exception) { }

            Name = CWDatabase.GetString(row, "Memo");
        }
        /// <summary>
        /// False until LoadAllocation has run on this instance.
        /// </summary>
        public bool AllocationLoaded;
        public PaymentAllocationDataCollection Allocation = new PaymentAllocationDataCollection();
        public void LoadAllocation()
        {
            // Clearing first stops repeated loads from duplicating allocation entries.
            Allocation.Clear();
            Allocation.LoadAllForPayment(this);
            AllocationLoaded = true;
        }
        
        public void SetPaymentMethod(int PaymentMethodID)
        {
            Method = MainForm.DataSystem.PaymentMethods.Find(PaymentMethodID);
            if (Method == null) {
                if (MainForm.DataSystem.PaymentMethods.Count > 0) Method = MainForm.DataSystem.PaymentMethods[0];
                else Method = MainForm.DataSystem.CreatePaymentMethodData();
            }
        }
        /// <summary>
        /// When the row is gone, the object keeps its current values instead of being reset.
        /// </summary>
        public void Reload() {
            DataSet dataSet = CWDatabase.GetDataSet("SELECT * FROM Payment WHERE PaymentID = " + ID.ToString());
            if (dataSet == null) return;
            if (dataSet.Tables[0].Rows.Count == 0) return;
            LoadData(dataSet.Tables[0].Rows[0]);
        }

        protected override string DoGetParam(string ParamName)
        {
            if (ParamName == "Method") return Method.Name;
            if (ParamName == "Status") return ReceiptStatusString.ToString(Status);
            // Amounts use two decimals, e.g. 12.5 becomes "12.50".
            if (ParamName == "OriginalAmount") return OriginalAmount.ToString("0.00");
            if (ParamName == "Amount") return Amount.ToString("0.00");
            if (ParamName == "PaymentDate") return PaymentDate.ToString("dd MMM yyyy");
            if (ParamName == "IsRefund") return CWString2.BoolToYesNo(IsRefund);

            // "Customer.Name" splits into prefix "Customer" and "Name", which is passed to that
            // object's GetParam. A leading dot (i == 0) is not treated as a path.
            int i = ParamName.IndexOf(".");
            if (i > 0)
            {
                string p = ParamName.Substring(0, i);
                string restOfName = ParamName.Substring(i + 1);

                CWTabDropTreeData data = null;
                if (p == "Method") data = Method;
                if (p == "Customer") data = Customer;

                // An unknown prefix or a null Customer gives an empty string, while an unknown
                // plain name gives "(unknown field)".
                if (data == null) return "";
                return data.GetParam(restOfName);
            }
            return "(unknown field)";
        }

        public void SaveAllocation(string ActionData) {
            // Every stored allocation row for this payment is deleted before the collection is
            // saved, so the saved set replaces the old one.
            string cmd = "DELETE FROM PaymentAllocation WHERE PaymentID = " + ID.ToString();
            CWDatabase.ExecuteQuery(cmd);
            Allocation.SaveAll(ActionData);
        }
        
        public override void Save(string ActionData)
        {
            CWTabDropTreeDataActionType actionType = CWTabDropTreeDataActionType.Add;
            // A positive ID means the row already exists, so the action raised afterwards is Edit
            // rather than Add.
            if (ID > 0) actionType = CWTabDropTreeDataActionType.Edit;

            CWTabDropTreeDataSaveInfo save = new CWTabDropTreeDataSaveInfo("Payment", "PaymentID", ID);
            save.AddField("Method", Method);
            save.AddField("Status", (int)Status);
            save.AddField("OriginalAmount", OriginalAmount);
            save.AddField("Amount", Amount);
            save.AddField("CustomerID", Customer);
            save.AddField("PaymentDate", PaymentDate);
            save.AddField("Reference", Reference);
            save.AddField("IsRefund", IsRefund);
            save.AddField("Memo", Name);
            // Execute returns the row's ID, so a new payment has its ID before transactions are
            // handled.
            ID = save.Execute();

            TransactionDataCollection.HandlePaymentTransactions(this);

            // A null ActionData saves without raising an action.
            if (ActionData != null) DoAction(actionType, ActionData);
        }

        /// <summary>
        /// Reload the data from the database
        /// </summary>
        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // Reloads when this payment changed, and on any delete action whatever item it
            // concerns.
            if (Item == this || Action == CWTabDropTreeDataActionType.Delete) Reload();
        }

        public override string ToSortString()
        {
            return Name;
        }
        public void Delete()
        {
            // Transactions are deleted even for an unsaved payment; the Payment row is deleted
            // only when ID is positive.
            TransactionDataCollection.DeletePaymentTransactions(this);

            if (ID > 0) {
                string query = String.Format("DELETE FROM Payment WHERE PaymentID = {0}", ID);
                CWSystem2.CWDatabase.ExecuteQuery(query);
            }
        }
    }
}
