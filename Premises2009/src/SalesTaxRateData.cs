using System;
using System.Data;

using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>Sales tax rate with icons</summary>
	public class SalesTaxRateData : PremisesData
	{
		/// <summary>Percentage rate value</summary>
		public double RatePercent;

        /// <summary>Default constructor</summary>
        public SalesTaxRateData()
        {
            this.IconImage = MainForm.DataSystem.CreateImageData();
            this.Name = "New Rate";
        }

		/// <summary>Copy constructor</summary>
        public SalesTaxRateData(SalesTaxRateData copyFrom)
        {
			this.Name = copyFrom.Name;
			this.RatePercent = copyFrom.RatePercent;
			this.ImageID = copyFrom.ImageID;
            this.IconImage = copyFrom.IconImage;
			this.Archived = copyFrom.Archived;
		}

		/// <summary>Constructor</summary>
		/// <param name="ID">item ID</param>
        public SalesTaxRateData(int ID)
		{
            this.IconImage = MainForm.DataSystem.CreateImageData();
			this.ID = ID;
			this.Reload();
		}

		/// <summary>Constructor</summary>
		/// <param name="row">database record to create object from</param>
        public SalesTaxRateData(DataRow row)
		{
            this.IconImage = MainForm.DataSystem.CreateImageData();
			LoadData(row);
		}

		/// <summary>LoadData</summary>
		/// <param name="row">database record to create object from</param>
		public void LoadData(DataRow row)
		{
			this.ID = CWDatabase.GetInt(row, "VATRateID");
			this.Name = CWDatabase.GetString(row, "RateName");
			this.RatePercent = CWDatabase.GetDouble(row, "RatePercent");
			this.Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));
			this.SetImage(CWDatabase.GetInt(row, "ImageID"));
		}

		/// <summary>Reload data from database</summary>
		public void Reload()
		{
			DataSet set = CWDatabase.GetDataSet("SELECT * FROM VATRate WHERE VATRateID = " + this.ID);
			if (set == null)
				return;
			if (set.Tables[0].Rows.Count == 0)
				return;

            LoadData(set.Tables[0].Rows[0]);
		}

		protected override String DoGetParam(String ParamName)
		{
			if (ParamName == "RatePercent")
				return this.RatePercent.ToString("0.00") + "%";

			if(ParamName == "Image")
				return this.IconImage.Name;

			// check for sub-fields

			int n = ParamName.IndexOf('.');
			if (n > 0)
			{
				String sub0 = ParamName.Substring(0, n);
				String sub1 = ParamName.Substring(n+1);

                GarleLia.CWTabDropTreeData item = null;
                if (sub0 == "Image")
                    item = this.IconImage;

				if (item == null)
					return "(null)";

				return item.GetParam( sub1 );
			}
			
			return "(unknown field)";
		}

        protected override void BuildParamList()
        {
            this.AddParam("RatePercent");
            this.AddParam("Image");
        }

        public override void Save(string ActionData)
        {
			// Save changes to the database

            CWTabDropTreeDataActionType doaction = CWTabDropTreeDataActionType.New;
            if (this.ID > 0)
                doaction = CWTabDropTreeDataActionType.Save;

            CWTabDropTreeDataSaveInfo save = new CWTabDropTreeDataSaveInfo("VATRate", "VATRateID", this.ID);
			save.AddField("RateName", this.Name);
			save.AddField("RatePercent", this.RatePercent);
			save.AddField("Archived", this.Archived);
			save.AddField("ImageID", this.ImageID);
			this.ID = save.Execute();

			if (ActionData != null)
                this.DoAction(doaction, ActionData);
        }

        /// <summary>Pass action through to the collections</summary>
        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
        {
            if (Item == this || Action == CWTabDropTreeDataActionType.Clear)
                this.Reload();
        }

        /// <summary>ToSortString</summary>
        public override string ToSortString()
        {
            return this.Name;
        }

        /// <summary>Delete method</summary>
        /// <param name="owner">collection that owns this item</param>
        public void Delete(SalesTaxRateDataCollection owner)
        {
            // delete item from database

            if (this.ID != 0)
                CWSystem2.CWDatabase.ExecuteQuery("DELETE FROM VATRate WHERE VATRateID = " + this.ID);

            // remove from the collection

            owner.Remove(this);

            // notify

            base.DoAction(CWTabDropTreeDataActionType.Delete, "Deleted");
        }

        /// <summary>Returns true if the item is used on any invoice</summary>
        public bool UsedOnInvoices()
        {
            int n = InvoiceDataCollection.CountConditional("VATRateID = " + ID.ToString());
            return (n > 0);
        }

        
        /// <summary>Returns true if the item is used on any open invoice</summary>
        public bool UsedOnOpenInvoices()
        {
            int n = InvoiceDataCollection.CountConditional("VATRateID = " + ID.ToString() + " AND Status < 2");
            return (n > 0);
        }

		/// <summary>Returns true if the item is used on any booking</summary>
		public bool HasBeenUsed()
		{
            int n;

			// Used on booking?

            n = CWDatabase.GetSingleInt("SELECT COUNT(*) FROM BookingHiredItem WHERE VATRateID = " + ID.ToString());
            if (n > 0)
                return true;

            n = CWDatabase.GetSingleInt("SELECT COUNT(*) FROM BookingCharge WHERE VATRateID = " + ID.ToString());
            if (n > 0)
                return true;

            return false;	// nothing used on so fine
		}
	}
}
