/*
 * Holds one charge line for a premises summary: a location charge or hired item, its quantities,
 * rates, text overrides and sales tax rate. DoGetParam exposes these values by name as strings.
 * Dotted names are passed on to the linked charge, hired item or tax rate object.
 */
using System;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	/// <summary>
	/// Summary description for ChargeSummaryData.
	/// </summary>
	public class ChargeSummaryData : PremisesData
	{
		public LocationChargeData Charge;
		public HiredItemData HiredItem;
		public bool Ongoing=true;
		public ChargeSummaryRangeDataCollection Ranges=new ChargeSummaryRangeDataCollection();
		public int Quantity=1;
		public bool Stopped;
		public LocationDataCollection Locations=new LocationDataCollection();
		public double TotalRate;
		public double BaseRate;
		public string DescriptionText="";
		public string RateText="";
		public string QtyText="";
		public string TotalText="";
        public SalesTaxRateData SalesTaxRate;
		public bool UseTextValues;
		public int Section;
        public bool DoNotPersist;

		/// <summary>
		/// Each constructor gets SalesTaxRate from MainForm.DataSystem. The charge or hired item
		/// that is not passed in stays null.
		/// </summary>
		public ChargeSummaryData()
		{
			SalesTaxRate=MainForm.DataSystem.CreateSalesTaxRateData();
		}

		public ChargeSummaryData(LocationChargeData Charge)
		{
			SalesTaxRate=MainForm.DataSystem.CreateSalesTaxRateData();
			this.Charge=Charge;
		}
		public ChargeSummaryData(HiredItemData HiredItem)
		{
			SalesTaxRate=MainForm.DataSystem.CreateSalesTaxRateData();
			this.HiredItem=HiredItem;
		}

		protected override string DoGetParam(string ParamName)
		{
			// Rates are formatted to two decimals, so a TotalRate of 12.5 gives "12.50".
			if(ParamName=="TotalRate") return TotalRate.ToString("0.00");
			if(ParamName=="BaseRate") return BaseRate.ToString("0.00");
			if(ParamName=="Quantity") return Quantity.ToString();
			if(ParamName=="Locations") return Locations.ToString();
			if(ParamName=="UseTextValues") return CWString2.BoolToYesNo(UseTextValues);
			if(ParamName=="DescriptionText") return DescriptionText;
			if(ParamName=="DescriptionTextHTML") return CWString2.EnsureHTMLSafe(DescriptionText);
			if(ParamName=="RateText") return RateText;
			if(ParamName=="RateTextHTML") return CWString2.EnsureHTMLSafe(RateText);
			if(ParamName=="QtyText") return QtyText;
			if(ParamName=="QtyTextHTML") return CWString2.EnsureHTMLSafe(QtyText);
			if(ParamName=="TotalText") return TotalText;
			if(ParamName=="TotalTextHTML") return CWString2.EnsureHTMLSafe(TotalText);
			if(ParamName=="Section") return Section.ToString();
			// Only a dot after the first character splits the name, at the first dot.
			// "HiredItem.X.Y" passes "X.Y" to HiredItem.GetParam, while ".X" falls through to
			// "(unknown field)".
			int i=ParamName.IndexOf(".");
			if(i>0)
			{
				string prefix=ParamName.Substring(0,i);
				string suffix=ParamName.Substring(i+1);
				CWTabDropTreeData d=null;
				if(prefix=="Charge") d=Charge;
				if(prefix=="HiredItem") d=HiredItem;
				// "VATRate" and "SalesTaxRate" both resolve to the same object.
				if(prefix=="VATRate") d=SalesTaxRate;
				if(prefix=="SalesTaxRate") d=SalesTaxRate;

				// An unrecognised prefix also leaves d null, so "Foo.Bar" returns "(null)" rather
				// than "(unknown field)".
				if(d==null) return "(null)";
				return d.GetParam(suffix);
			}
			return "(unknown field)";
		}
	}
}
