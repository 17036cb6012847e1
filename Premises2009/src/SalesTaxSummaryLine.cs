using System;
using GarleLia;
using CWSystem2;
using System.Management;

namespace Premises2009
{
    /// <summary>
    /// Data for a summary sales tax line item
    /// </summary>
	public class SalesTaxSummaryLine:PremisesData
	{
        #region Properties (3) 

        /// <summary>
        /// The amount all the items charged at the same rate of VAT/sales tax
        /// </summary>
        public double RelevantAmount
        {
            get { return fRelevantAmount; }
            set { fRelevantAmount = value; if (fSalesTaxRate != null) CalculateSalesTax(); }
        }

        /// <summary>
        /// Sales tax rate summarised for.
        /// </summary>
        public SalesTaxRateData SalesTaxRate
        {
            get { return fSalesTaxRate; }
            set { fSalesTaxRate = value; CalculateSalesTax(); }
        }

        /// <summary>
        /// VAT value of items charged at this rate of VAT/sales tax.
        /// </summary>
        public double SalesTaxAmount
        {
            get { return fSalesTaxAmount; }
        }

        #endregion Properties 

        #region Fields (3) 

        private SalesTaxRateData fSalesTaxRate;
        private double fRelevantAmount;
        private double fSalesTaxAmount;

        #endregion Fields 

        #region Constructors (2) 

        public SalesTaxSummaryLine()
		{
		}

        public SalesTaxSummaryLine(double RelevantAmount, SalesTaxRateData SalesTaxRate)
        {
            fRelevantAmount = RelevantAmount;
            fSalesTaxRate = SalesTaxRate;
            CalculateSalesTax();
        }

        #endregion Constructors 

        #region Methods (2) 

        // Protected Methods (1) 

        protected override string DoGetParam(string ParamName)
        {
            // retrieve data field from the data...
            if (ParamName == "RelevantAmount")
            {
                return RelevantAmount.ToString("0.00");
            }
            else if (ParamName == "VATAmount" || ParamName == "SalesTaxAmount")
            {
                return SalesTaxAmount.ToString("0.00");
            }
            else
            {
                // does the field come through two layers of commands? e.g. MyObject.Name
                int pl = ParamName.IndexOf(".");
                if (pl > 0)
                {
                    string ObjectName = ParamName.Substring(0, pl);
                    string FieldName = ParamName.Substring(pl + 1);
                    CWTabDropTreeData Data = null;
                    if (ObjectName == "VATRate" || ObjectName == "SalesTaxRate")
                    {
                        Data = SalesTaxRate;
                    }
                    if (Data == null)
                    {
                        return "(null)";
                    }
                    else
                    {
                        return Data.GetParam(FieldName);
                    }
                }
                else
                {
                    return "(unknown field)";
                }
            }
        }

        // Private Methods (1) 

        private void CalculateSalesTax()
        {
            fSalesTaxAmount = CWNumeric.RoundOff(RelevantAmount * SalesTaxRate.RatePercent / 100);
        }

        #endregion Methods 
	}
}
