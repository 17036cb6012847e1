/*
 * Represents one RetainerCreditInfo record: an amount withheld, the reason for withholding, and
 * the booking and invoice it belongs to. LoadForInvoice queries by invoice and builds the object
 * through the DataRow constructor. Save writes the fields back and keeps the returned key in ID,
 * so a later Save edits the record instead of creating a new one.
 */
using System.Data;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public class RetainerCreditInfoData : PremisesData
	{
		public double AmountWithheld;
		public string ReasonForWithholding="";
		public int BookingID;
		public int InvoiceID;

		public RetainerCreditInfoData()
		{}

		/// <summary>
		/// Returns null both when no DataSet comes back and when no row matches; if several rows
		/// share the invoice, only the first is used.
		/// </summary>
		static public RetainerCreditInfoData LoadForInvoice(int InvoiceID) {
			DataSet Data = CWDatabase.GetDataSet("SELECT * FROM RetainerCreditInfo WHERE InvoiceID = " + InvoiceID);
			if (Data == null) {
				return null;
			}
			if (Data.Tables[0].Rows.Count == 0) {
				return null;
			}
			RetainerCreditInfoData RetainerCreditInfo = new RetainerCreditInfoData(Data.Tables[0].Rows[0]);
			return RetainerCreditInfo;
		}

		public RetainerCreditInfoData(DataRow row):base()
		{
			this.ID = CWDatabase.GetInt(row, "RetainerCreditInfoID");
			this.InvoiceID = CWDatabase.GetInt(row, "InvoiceID");
			this.AmountWithheld = CWDatabase.GetDouble(row, "AmountWithheld");
			this.ReasonForWithholding = CWDatabase.GetString(row, "ReasonForWithholding");
			this.BookingID = CWDatabase.GetInt(row, "BookingID");
		}


		/// <summary>
		/// Names not matched here, including "ID", give "(Unknown field)"; AmountWithheld is shown
		/// with two decimals, so 12.5 becomes "12.50".
		/// </summary>
		protected override string DoGetParam(string ParamName) {

			if (ParamName == "InvoiceID") {
				return this.InvoiceID.ToString();
			}

			if (ParamName == "AmountWithheld") {
				return this.AmountWithheld.ToString("0.00");
			}

			if (ParamName == "ReasonForWithholding") {
				return this.ReasonForWithholding;
			}

			if (ParamName == "BookingID") {
				return this.BookingID.ToString();
			}

			return "(Unknown field)";
		}


		/// <summary>
		/// New or Edit is decided before Execute overwrites ID, so a first save raises a New
		/// action; nothing is raised when ActionData is null.
		/// </summary>
		public override void Save(string ActionData) {
			CWTabDropTreeDataActionType ActionType = CWTabDropTreeDataActionType.New;
			if (this.ID > 0) {
				ActionType = CWTabDropTreeDataActionType.Edit;
			}

			CWTabDropTreeDataSaveInfo SaveInfo = new CWTabDropTreeDataSaveInfo("RetainerCreditInfo","RetainerCreditInfoID",this.ID);

			SaveInfo.AddField("AmountWithheld",this.AmountWithheld);
			SaveInfo.AddField("ReasonForWithholding",this.ReasonForWithholding);
			SaveInfo.AddField("BookingID",this.BookingID);
			SaveInfo.AddField("InvoiceID",this.InvoiceID);
			
			this.ID = SaveInfo.Execute();

			if (ActionData != null) {
				this.DoAction(ActionType,ActionData);
			}
		}

	}
}
