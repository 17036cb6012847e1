/*
 * Models one hireable extra on a booking, built either from a location, item and booking ID or
 * from a database row, and priced from the item's charge basis. The row constructor resolves the
 * location, item and tax-rate IDs through the MainForm.DataSystem lookups, then marks the item as
 * selected. DoGetParam turns fields into display strings and hands dotted names such as
 * "Location.X" to the linked location or item. GetPrice multiplies the charge by hours, occupants
 * or plain quantity, then may add tax.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CWAccounting.UK ;
using GarleLia ;
using CWReport ;
using CWSystem2 ;

namespace Premises2009 {
    public class HiredItemData : PremisesData {

        public LocationData   Location = null ;
        public HireableItemData Extra = null ;
        public int          BookingID ;

        public int          Qty = 1 ;
        /// <summary>
        /// Both times start as CWDateTime.UnassignedDate; Hourly pricing subtracts them, so they
        /// need real values before GetPrice is called for an hourly item.
        /// </summary>
        public DateTime  StartTime = CWDateTime.UnassignedDate ;
        public DateTime  EndTime = CWDateTime.UnassignedDate ;
        public bool       Selected = false;

        public double    BaseRate = 0;
        public double    TotalRate = 0;
        public SalesTaxRateData SalesTaxRate ;
        public double SalesTaxPercentage = 0 ;

        public HiredItemData(LocationData location, HireableItemData extra, int BookingID )
        {
            // This constructor does not look up a rate; it starts with freshly created tax-rate
            // data.
            this.SalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData() ;
            this.Location  = location;
            this.Extra = extra;
            this.BookingID = BookingID ;  
        }

        public HiredItemData(DataRow row)
        {
            this.Location = MainForm.DataSystem.Locations.Find(CWDatabase.GetInt(row, "LocationID"));
            this.Extra  = MainForm.DataSystem.Extras.Find(CWDatabase.GetInt(row, "HireableItemID"));
            this.BookingID = CWDatabase.GetInt(row, "BookingID");
            this.StartTime  = CWDatabase.GetDateTime(row ,"StartTime") ;
            this.EndTime    = CWDatabase.GetDateTime(row ,"EndTime") ;
            this.Qty     = CWDatabase.GetInt(row,"Qty") ;
            this.BaseRate = CWDatabase.GetDouble(row, "BaseRate");
            this.TotalRate = CWDatabase.GetDouble(row, "TotalRate");
            // The tax percentage comes from its own column and is kept apart from the rate object
            // set on the next line.
            this.SalesTaxPercentage = CWDatabase.GetDouble(row, "VATPercentage");
            SetSalesTaxRate(CWDatabase.GetInt(row, "VATRateID"));

            // Post-condition
            this.Selected = true;

        }

        // important for LookUpData box
        protected override string DoGetParam(string ParamName)
        {

            if (ParamName == "BookingID")
                return this.BookingID.ToString();
            if (ParamName == "StartTime") 
                return this.StartTime.ToString("dd/MM/yyyy HH:mm:ss");
            if (ParamName == "EndTime") 
                return this.EndTime.ToString("dd/MM/yyyy HH:mm:ss");
            if (ParamName == "Times")
                return this.StartTime.ToString("HH:mm") + " - " + this.EndTime.ToString("HH:mm"); ;
            if (ParamName == "Qty")
                return Qty.ToString();
            if (ParamName == "BaseRate")
                return BaseRate.ToString("0.00");
            if (ParamName == "TotalRate")
                return TotalRate.ToString("0.00");
            if (ParamName == "VATPercentage")
                return SalesTaxPercentage.ToString("0.00") +"%" ;

            // For "Location.Name", posn is 8, giving table "Location" and field "Name"; a leading
            // dot gives posn 0 and skips this branch.
            int posn = ParamName.IndexOf(".");
            if (posn > 0)
            {
                string Tablename = ParamName.Substring(0, posn );
                string FieldName = ParamName.Substring(posn + 1);
                CWTabDropTreeData data =null;
                if (Tablename == "Location")
                {
                   data = this.Location ;
                }
                if (Tablename == "Extra")
                {
                    data = this.Extra;
                }

                // An unrecognised table name, or a link that was never found, both end up here as
                // "(null)".
                if (data == null)
                    return "(null)";
                else
                    return data.GetParam(FieldName);
            }

            return "(unknown field)";
        }

        public void SetSalesTaxRate(int SalesTaxRateID)
        {
            this.SalesTaxRate = MainForm.DataSystem.SalesTaxRates.Find(
                                  SalesTaxRateID);
            // When the ID matches no stored rate, new rate data is created so that SalesTaxRate is
            // not left null.
            if (this.SalesTaxRate == null)
                this.SalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData();

        }

        // include all taxes (VAT) in the price
        public double GetPrice(BookingData booking)
        {
            return GetPrice(booking, true); // default inclusive seems realistic
        }

        //
        // tax may be excluded, and each part is rounded off
        public double GetPrice(BookingData booking, bool InclusiveOfSalesTax )
        {
            TimeSpan duration ;

            double price = 0;
            // Extra must be set; a basis not listed below leaves the price at 0.
            switch (this.Extra.Basis)
            {
                case ChargeBasis.Hourly:
                    duration = this.EndTime.Subtract(this.StartTime);
                    // Rounding happens before the quantity is applied: a charge of 10 from 09:00
                    // to 11:30 gives 2.5 hours, rounded 25, and Qty 2 gives 50.
                    price = Qty * CWNumeric.RoundOff(this.Extra.Charge * duration.TotalHours);
                    break;
                case ChargeBasis.PerHead:
                    price = Qty * CWNumeric.RoundOff(this.Extra.Charge * booking.Occupants);
                    break;
                case ChargeBasis.PerUse:
                    // Unlike the other two cases, this product is not rounded.
                    price = this.Extra.Charge * Qty ;
                    break;
                default : break ;
            }

            // Tax is added only when both the caller asks for it and the business is registered;
            // it uses the item's own rate, not the stored SalesTaxRate or SalesTaxPercentage, and
            // the tax is rounded separately before being added.
            if (InclusiveOfSalesTax)
                if (MainForm.Globals.SalesTaxRegistered)
                    price += CWNumeric.RoundOff(price * this.Extra.GetSalesTaxRate());

            return price;

        }

    }

}
