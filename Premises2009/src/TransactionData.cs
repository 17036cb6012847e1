/*
 * Holds one transaction tied to a customer, account, invoice and payment, and reads and writes it
 * in the Transaction table. Objects come either from an ID, which runs a query, or from an
 * existing row; both paths go through LoadData, which looks up the customer and account in
 * MainForm.DataSystem. DoGetParam returns the fields as text by parameter name, and passes dotted
 * names on to the related object. Save and Delete both finish by calling UpdateBalance(true) on
 * the linked customer, if there is one.
 */
using System;
using System.Text;
using CWSystem2;
using GarleLia;
using System.Windows.Forms;
using System.Data;
using CWReport;
using CWAccounting.UK;

namespace Premises2009
{
    public class TransactionData:PremisesData
    {
        public DateTime TransDate=DateTime.Today;
        public string Reference="";
        public CustomerData Customer;
        public int InvoiceID=0;
        public double Amount;
        public int PaymentID=0;
        public AccountData Account;
        public TransactionType TransType;
        public int TransactionRef=0;  //0 if unknown, else the ID of a Transaction
        public VATBox SalesTaxType;
        public bool Handled;
        public TransactionData()
        {
        }
        /// <summary>
        /// If the query returns null or no rows, the object keeps its default field values and
        /// LoadData never runs.
        /// </summary>
        public TransactionData(int ID):base()
        {
            DataSet DS=CWDatabase.GetDataSet("SELECT * FROM Transaction WHERE TransactionID = "+ID.ToString());
            if(DS==null)
            {
                return;
            }
            if(DS.Tables[0].Rows.Count==0)
            {
                return;
            }
            LoadData(DS.Tables[0].Rows[0]);
        }
        public TransactionData(DataRow row):base()
        {
            LoadData(row);
        }
        /// <summary>
        /// The Memo column is stored in the inherited Name field, and Save writes Name back to
        /// Memo.
        /// </summary>
        public void LoadData(DataRow row)
        {
            ID=CWDatabase.GetInt(row,"TransactionID");
            SetCustomer(CWDatabase.GetInt(row,"CustomerID"));
            InvoiceID=CWDatabase.GetInt(row,"InvoiceID");
            Amount=CWDatabase.GetDouble(row,"Amount");
            Name=CWDatabase.GetString(row,"Memo");
            TransDate=CWDatabase.GetDateTime(row,"TransDate");
            Reference=CWDatabase.GetString(row,"Reference");
            PaymentID=CWDatabase.GetInt(row, "PaymentID");
            Account=MainForm.DataSystem.Accounts.Find(CWDatabase.GetInt(row,"AccountID"));
            TransactionRef=CWDatabase.GetInt(row,"TransactionRef");
            // These two columns are read last, so if reading either one throws, the exception is
            // swallowed. Every field above is already set, and any field in this block not yet
            // assigned keeps its earlier value.
            try
            {
                TransType=(TransactionType)CWDatabase.GetInt(row,"TransactionType");
                SalesTaxType=(VATBox)CWDatabase.GetInt(row,"VATBox");
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// Queries again using the current ID. A missing row leaves the fields unchanged instead of
        /// clearing them.
        /// </summary>
        public void Reload()
        {
            DataSet DS=CWDatabase.GetDataSet("SELECT * FROM Transaction WHERE TransactionID = "+ID.ToString());
            if(DS==null)
            {
                return;
            }
            if(DS.Tables[0].Rows.Count==0)
            {
                return;
            }
            LoadData(DS.Tables[0].Rows[0]);
        }
        public void SetCustomer(int CustomerID)
        {
            Customer=MainForm.DataSystem.Customers.Find(CustomerID);
        }
        /// <summary>
        /// Exact names are checked first. Any other name with a dot after its first character is
        /// split at the first dot. For example, "Customer.Name" gives ObjName "Customer" and Field
        /// "Name", which is then passed to Customer.GetParam.
        /// </summary>
        protected override string DoGetParam(string ParamName)
        {
            if(ParamName=="Amount")
            {
                return Amount.ToString("0.00");
            }
            if(ParamName=="Memo")
            {
                return Name.ToString();
            }
            if(ParamName=="TransDate")
            {
                // The date comes day first with the time included; TransDateText below drops the
                // time and uses a month abbreviation.
                return TransDate.ToString("dd/MM/yyyy HH:mm:ss");
            }
            if(ParamName=="TransDateText")
            {
                return TransDate.ToString("dd MMM yyyy");
            }
            if(ParamName=="Reference")
            {
                return Reference;
            }
            if(ParamName=="InvoiceID")
            {
                return InvoiceID.ToString();
            }
            if(ParamName=="PaymentID")
            {
                return PaymentID.ToString();
            }
            if(ParamName=="TransactionRef")
            {
                return TransactionRef.ToString();
            }
            if(ParamName=="TransactionType")
            {
                return TransType.ToString();
            }
            if(ParamName=="Customer")
            {
                if(Customer==null)
                {
                    return "";
                }
                return Customer.Name;
            }
            if(ParamName=="VATBox")
            {
                return VAT.GetVATBoxDescription(SalesTaxType);
            }
            int pos=ParamName.IndexOf(".");
            if(pos>0)
            {
                string ObjName=ParamName.Substring(0,pos);
                string Field=ParamName.Substring(pos+1);
                CWTabDropTreeData MyData=null;
                if(ObjName=="Customer")
                {
                    MyData=Customer;
                }
                if(ObjName=="Account")
                {
                    MyData=Account;
                }
                // Invoice and Payment objects are created again through DataSystem on every call,
                // from the stored IDs.
                if(ObjName=="Invoice")
                {
                    MyData=MainForm.DataSystem.CreateInvoiceData(InvoiceID);
                }
                if(ObjName=="Payment")
                {
                    MyData=MainForm.DataSystem.CreatePaymentData(PaymentID);
                }
                // An unknown prefix, or a related object that is null, gives an empty string
                // rather than the unknown-field text.
                if(MyData==null)
                {
                    return "";
                }
                return MyData.GetParam(Field);
            }
            // Only names that match nothing and have no usable dot get here.
            return "(unknown field)";
        }
        public override void Save(string ActionData)
        {
            // The action is chosen before Execute, because Execute replaces ID. A record with ID 0
            // is reported as New even though it now has a new ID.
            CWTabDropTreeDataActionType Action=CWTabDropTreeDataActionType.New;
            if(ID>0)
            {
                Action=CWTabDropTreeDataActionType.Change;
            }
            CWTabDropTreeDataSaveInfo SI=new CWTabDropTreeDataSaveInfo("Transaction","TransactionID",ID);
            // Customer and Account are passed as objects, not as IDs.
            SI.AddField("CustomerID",Customer);
            SI.AddField("InvoiceID",InvoiceID);
            SI.AddField("Amount",Amount);
            SI.AddField("Memo",Name);
            SI.AddField("TransDate",TransDate);
            SI.AddField("Reference",Reference);
            SI.AddField("PaymentID",PaymentID);
            SI.AddField("AccountID",Account);
            SI.AddField("TransactionRef",TransactionRef);
            SI.AddField("TransactionType",(int)TransType);
            SI.AddField("VATBox",(int)SalesTaxType);
            ID=SI.Execute();
            // A null ActionData saves the record without calling DoAction.
            if(ActionData!=null)
            {
                DoAction(Action,ActionData);
            }
            if(Customer!=null)
            {
                Customer.UpdateBalance(true);
            }
        }

        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // Reloads when this item is the one acted on, or on any Detail action.
            if(Item==this || Action==CWTabDropTreeDataActionType.Detail)
            {
                Reload();
            }
        }
        public override string ToSortString()
        {
            // The sort key is the date and then the memo. For example, 5 March 2009 with "Rent"
            // gives "20090305Rent", so items sort by day first and then by memo text.
            return TransDate.ToString("yyyyMMdd")+Name;
        }
        /// <summary>
        /// The row is deleted only when it has a positive ID, but the customer balance update runs
        /// either way. The object in memory keeps its ID and field values.
        /// </summary>
        public void Delete()
        {
            if(ID>0)
            {
                CWDatabase.ExecuteQuery("DELETE FROM Transaction WHERE TransactionID = "+ID.ToString());
            }
            if(Customer!=null)
            {
                Customer.UpdateBalance(true);
            }
        }
    }
}
