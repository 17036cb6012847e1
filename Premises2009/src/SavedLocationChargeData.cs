/*
 * Records a charge line exactly as it was saved: the description, rate, quantity and total as
 * text, plus the section, the tax percentage and the numeric total. The DataRow constructor
 * resolves the charge and the sales tax rate by ID from the shared MainForm.DataSystem
 * collections. DoGetParam exposes the fields by name for templates, with HTML-safe versions of
 * some text fields and dotted names passed on to the linked objects.
 */
using System;
using System.Data;
using System.Text;
using CWSystem2;
using GarleLia;

namespace Premises2009
{
    public class SavedLocationChargeData : PremisesData
    {
        public LocationChargeData Charge;
        public SalesTaxRateData SalesTaxRate;
        public string DescriptionText = "";
        public string RateText = "";
        public string QtyText = "";
        public string TotalText = "";
        public int Section;
        public double SalesTaxPercentage;
        public double Total;

        /// <summary>
        /// A new record gets a fresh sales tax rate object from the factory, while Charge stays
        /// null.
        /// </summary>
        public SavedLocationChargeData()
        {
            SalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData();
        }

        /// <summary>
        /// The database columns use the VAT names (VATRateID, VATPercentage), while the fields are
        /// named for sales tax.
        /// </summary>
        public SavedLocationChargeData(DataRow row)
        {
            Charge = MainForm.DataSystem.LocationCharges.Find(CWDatabase.GetInt(row, "ChargeID"));
            DescriptionText = CWDatabase.GetString(row, "DescriptionText");
            RateText = CWDatabase.GetString(row, "RateText");
            QtyText = CWDatabase.GetString(row, "QtyText");
            TotalText = CWDatabase.GetString(row, "TotalText");
            Section = CWDatabase.GetInt(row, "Section");
            SalesTaxRate = MainForm.DataSystem.SalesTaxRates.Find(CWDatabase.GetInt(row, "VATRateID"));
            SalesTaxPercentage = CWDatabase.GetDouble(row, "VATPercentage");
            Total = CWDatabase.GetDouble(row, "Total");
        }

        protected override string DoGetParam(string ParamName)
        {
            // Returns "(null)" when the charge ID matched no loaded charge.
            if (ParamName == "Charge")
            {
                if (Charge == null) return "(null)";
                return Charge.Name;
            }

            if (ParamName == "DescriptionText") return DescriptionText;
            if (ParamName == "RateText") return RateText;
            if (ParamName == "RateTextHTML") return CWString2.EnsureHTMLSafe(RateText);
            if (ParamName == "QtyText") return QtyText;
            if (ParamName == "QtyTextHTML") return CWString2.EnsureHTMLSafe(QtyText);
            if (ParamName == "TotalText") return TotalText;
            if (ParamName == "TotalTextHTML") return CWString2.EnsureHTMLSafe(TotalText);
            if (ParamName == "Section") return Section.ToString();

            if (ParamName == "VATRate" || ParamName == "SalesTaxRate")
            {
                if (SalesTaxRate == null) return "(null)";
                return SalesTaxRate.Name;
            }

            // Both the VAT and sales tax names give the same value, with two decimals and a
            // percent sign, for example 17.5 gives "17.50%".
            if (ParamName == "VATPercentage" || ParamName == "SalesTaxPercentage") return SalesTaxPercentage.ToString("0.00") + "%";
            if (ParamName == "Total") return Total.ToString("0.00");

            // A name such as "Charge.Name" splits into "Charge" and "Name", and the field part
            // goes to that object's GetParam. A leading dot (index 0) does not count, so such a
            // name falls through to "(unknown field)".
            int dotIndex = ParamName.IndexOf(".");
            if (dotIndex > 0)
            {
                string dataSet = ParamName.Substring(0, dotIndex);
                string field = ParamName.Substring(dotIndex + 1);

                CWTabDropTreeData Obj = null;
                if (dataSet == "Charge") Obj = Charge;
                if (dataSet == "VATRate" || dataSet == "SalesTaxRate") Obj = SalesTaxRate;

                // Returns "(null)" both for an unrecognised prefix and for a linked object that is
                // missing.
                if (Obj == null) return "(null)";
                return Obj.GetParam(field);
            }

            return "(unknown field)";
        }
    }
}
