/*
 * Holds the charge lines for one booking (location charges and hired items) and sums them in
 * several ways: totals, hire-only amounts, deposits, retainers and sales tax per rate.
 * LoadForBooking builds a collection from a booking's saved charge rows and hired extras. When a
 * saved tax percentage no longer matches the current rate, it creates a copy of that rate and
 * keeps it in tempSalesTaxRates, which GetSalesTaxSummary then reports alongside the system rates.
 * ShowInListView may first append a discount or surcharge line so the total meets the booking's
 * desired amount. It then optionally deletes and rewrites the booking's BookingCharge rows and
 * fills a grouped ListView with lines and totals. Tax registration, the hire tax rate and the
 * currency symbol all come from MainForm.Globals.
 */
using System;
using GarleLia;
using CWSystem2;
using CWReport;
using CWAccounting.UK;

namespace Premises2009
{
	/// <summary>
	/// Strongly typed collection of ChargeSummaryData
	/// </summary>

	public class ChargeSummaryDataCollection : CWTabDropTreeDataCollection
	{
		#region GetAmount methods
		/// <summary>
		/// Defaults to the tax-inclusive total and counts every charge line, whatever its ID.
		/// </summary>
		public double GetTotal()
		{
			return GetTotal(true, false);
		}

		public double GetTotal(bool InclusiveOfSalesTax)
		{
			return GetTotal(InclusiveOfSalesTax, false);
		}

		/// <summary>
		/// Adds TotalRate for charge lines of type Hourly, Period, Surcharge, Minimum or Maximum,
		/// plus every hired-item line; deposit and retainer lines never count. Tax is added per
		/// line from that line's own SalesTaxRate, without rounding: a 100.00 line at 20% adds
		/// 120.00. With ExcludeUserDiscount set, charge lines whose Charge.ID is not positive are
		/// skipped.
		/// </summary>
		public double GetTotal(bool InclusiveOfSalesTax, bool ExcludeUserDiscount)
		{
			double tempAmount = 0;

			for(int count=0; count < base.Count; count++)
			{
				if(this[count].Charge != null)
					switch(this[count].Charge.RateType)
					{
						case LocationChargeType.Hourly:
						case LocationChargeType.Period:
						case LocationChargeType.Surcharge:
						case LocationChargeType.Minimum:
						case LocationChargeType.Maximum:
							if(this[count].Charge.ID > 0 || !ExcludeUserDiscount)
							{
								tempAmount += this[count].TotalRate;

								if(InclusiveOfSalesTax && this[count].SalesTaxRate != null)
									tempAmount += this[count].TotalRate * ( this[count].SalesTaxRate.RatePercent / 100 );
							}

							break;
					}
				
				// This check is separate from the charge switch above, so a hired item counts
				// whether or not the line also carries a Charge.
				if(this[count].HiredItem != null)
				{
					tempAmount += this[count].TotalRate;

					if(InclusiveOfSalesTax && this[count].SalesTaxRate != null)
						tempAmount += this[count].TotalRate * ( this[count].SalesTaxRate.RatePercent / 100 );
				}
			}

			return tempAmount;
		}

		/// <summary>
		/// Unlike GetTotal(), the default here leaves tax out.
		/// </summary>
		public double GetHireAmount()
		{
			return GetHireAmount(false, false);
		}

		public double GetHireAmount(bool InclusiveOfSalesTax)
		{
			return GetHireAmount(InclusiveOfSalesTax, false);
		}

		/// <summary>
		/// Sums only the hire-type location charges and never hired items. Tax is applied once to
		/// the whole sum, using the global hire rate rather than each line's rate, and only when
		/// the business is tax-registered. For example, 200.00 at 20% becomes RoundOff(240.00).
		/// </summary>
		public double GetHireAmount(bool InclusiveOfSalesTax, bool ExcludeUserDiscount)
		{
			double tempAmount = 0;

			for(int count=0; count < base.Count; count++)
			{
				if(this[count].Charge != null)
					switch(this[count].Charge.RateType)
					{
						case LocationChargeType.Hourly:
						case LocationChargeType.Period:
						case LocationChargeType.Surcharge:
						case LocationChargeType.Minimum:
						case LocationChargeType.Maximum:
							if(this[count].Charge.ID > 0 || !ExcludeUserDiscount)
								tempAmount += this[count].TotalRate;
							break;
					}
			}

			if(InclusiveOfSalesTax &&
				MainForm.Globals.SalesTaxRegistered &&
				MainForm.Globals.HireSalesTaxRate != null)
				tempAmount = CWNumeric.RoundOff( tempAmount * ( 1 + MainForm.Globals.HireSalesTaxRate.RatePercent / 100 ) );

			return tempAmount;
		}

		/// <summary>
		/// Gives the same result as GetTotal(InclusiveOfSalesTax, true): charge lines need a
		/// positive Charge.ID, while hired items always count. Tax is added per line and not
		/// rounded.
		/// </summary>
		public double GetCalcAmount(bool InclusiveOfSalesTax)
		{
			double tempAmount = 0;

			for(int count=0; count < base.Count; count++)
			{
				if(this[count].Charge != null && this[count].Charge.ID > 0)
					switch(this[count].Charge.RateType)
					{
						case LocationChargeType.Hourly:
						case LocationChargeType.Period:
						case LocationChargeType.Surcharge:
						case LocationChargeType.Minimum:
						case LocationChargeType.Maximum:
							tempAmount += this[count].TotalRate;

							if(InclusiveOfSalesTax && this[count].SalesTaxRate != null)
								tempAmount += this[count].TotalRate * ( this[count].SalesTaxRate.RatePercent / 100 );
							break;
					}
				
				if(this[count].HiredItem != null)
				{
					tempAmount += this[count].TotalRate;

					if(InclusiveOfSalesTax && this[count].SalesTaxRate != null)
						tempAmount += this[count].TotalRate * ( this[count].SalesTaxRate.RatePercent / 100 );
				}
			}

			return tempAmount;
		}

		/// <summary>
		/// Hired-item lines only, before tax.
		/// </summary>
		public double GetExtraAmount()
		{
			double tempAmount = 0;

			for(int count=0; count < base.Count; count++)
			{
				if(this[count].HiredItem != null)
					tempAmount += this[count].TotalRate;
			}

			return tempAmount;
		}

		/// <summary>
		/// Sums Deposit and DepositMinimum lines and then caps the sum at the tax-inclusive total.
		/// For example, deposits of 500.00 against a total of 300.00 give 300.00.
		/// </summary>
		public double GetDeposit()
		{
			double tempAmount = 0;

			for(int count=0; count < base.Count; count++)
				if(this[count].Charge != null)
					switch(this[count].Charge.RateType)
					{
						case LocationChargeType.Deposit:
						case LocationChargeType.DepositMinimum:
							tempAmount += this[count].TotalRate;
							break;
					}

			double totalAmount = GetTotal(true);
			if(tempAmount > totalAmount)
				tempAmount = totalAmount;

			return tempAmount;
		}

		/// <summary>
		/// Sums Retainer and RetainerMinimum lines; unlike GetDeposit, no cap is applied.
		/// </summary>
		public double GetRetainer()
		{
			double tempAmount = 0;

			for(int count=0; count < base.Count; count++)
				if(this[count].Charge != null)
					switch(this[count].Charge.RateType)
					{
						case LocationChargeType.Retainer:
						case LocationChargeType.RetainerMinimum:
							tempAmount += this[count].TotalRate;
							break;
					}

			return tempAmount;
		}

		/// <summary>
		/// Matches lines by rate reference, not by name or percentage, and includes any kind of
		/// line that carries the rate. The percentage is applied once to the summed amount and then
		/// rounded. For example, lines of 10.00 and 5.00 at 20% give RoundOff(3.00).
		/// </summary>
		public double GetSalesTax(SalesTaxRateData rate)
		{
			double tempAmount = 0;

			for(int count=0; count < base.Count; count++)
			{
				if(this[count].SalesTaxRate == rate)
					tempAmount += this[count].TotalRate;
			}

			return CWNumeric.RoundOff( tempAmount * rate.RatePercent / 100 );
		}

		/// <summary>
		/// Covers only the rates in MainForm.DataSystem.SalesTaxRates. A line whose rate object is
		/// not in that collection adds nothing here.
		/// </summary>
		public double GetSalesTax()
		{
			double tempAmount = 0;

			for(int count=0; count < MainForm.DataSystem.SalesTaxRates.Count; count++)
				tempAmount += GetSalesTax( MainForm.DataSystem.SalesTaxRates[count] );

			return tempAmount;
		}

		/// <summary>
		/// System rates are added first and the booking's copied rates second, so summary lines
		/// come out in that order. A rate used by no line gets no entry.
		/// </summary>
		public SalesTaxSummaryLineCollection GetSalesTaxSummary()
		{
			SalesTaxSummaryLineCollection result = new SalesTaxSummaryLineCollection();

			this.AddSalesTaxSummary(result, MainForm.DataSystem.SalesTaxRates);
			this.AddSalesTaxSummary(result, this.tempSalesTaxRates);

			return result;
		}

		/// <summary>
		/// For each rate, collects the TotalRate of every line holding that exact rate object. A
		/// summary line is added only if at least one line matched, so a rate whose lines sum to
		/// zero still appears.
		/// </summary>
		private void AddSalesTaxSummary(SalesTaxSummaryLineCollection summary, SalesTaxRateDataCollection rates)
		{
			for(int count=0; count < rates.Count; count++)
			{
                SalesTaxRateData ratecol = rates[count];
			    
				bool gotOne = false;
				double amount = 0;

				for(int i=0; i < this.Count; i++)
				{
					if(this[i].SalesTaxRate == ratecol)
					{
						amount += this[i].TotalRate;
						gotOne = true;
					}
				}

				if(gotOne)
					summary.Add( new SalesTaxSummaryLine(amount, ratecol) );
			}
		}

		/// <summary>
		/// Compares by reference, so a copied rate with the same name is not treated as the same
		/// rate.
		/// </summary>
		public bool IsSalesTaxRateUsed(SalesTaxRateData rate)
		{
			for(int count=0; count < this.Count; count++)
			{
				if(this[count].SalesTaxRate == rate)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the first line whose Charge is the same object, or null if there is none.
		/// </summary>
		public ChargeSummaryData Find(LocationChargeData Charge)
		{
			for(int count=0; count < this.Count; count++)
				if(this[count].Charge == Charge)
					return this[count];

			return null;
		}

		#endregion

		#region Collection Methods
		// Item property

		public new ChargeSummaryData this[int index]
		{	
			// Casts the stored object; an element of another type throws InvalidCastException
			// here.
			get {
				return (ChargeSummaryData)List[index];	
			}
			set	{	
				List[index] = value;
			}
		}

		// Add method
			
		public void Add(ChargeSummaryData value)
		{	
			List.Add(value);
		}
			
		// Contains method

		public bool Contains(ChargeSummaryData value)
		{
			return List.Contains(value);
		}

		// IndexOf method

		public int IndexOf(ChargeSummaryData value)
		{	
			return List.IndexOf(value);
		}
			
		// Insert method
		
		public void Insert(int index, ChargeSummaryData value)
		{	
			List.Insert(index, value);
		}
			
		// Remove method
	
		public void Remove(ChargeSummaryData value)
		{	
			List.Remove(value);
		}

		#endregion

		#region Misc routines

		/// <summary>
		/// Runs in a fixed order: adjust the lines toward the desired amount, optionally clear the
		/// saved rows, then build each display line and save it, then add totals, tax, grand total,
		/// deposit and balance. The adjustment line is added to this collection itself, so later
		/// calls to GetTotal include it.
		/// </summary>
		public void ShowInListView(System.Windows.Forms.ListView view, BookingData booking, bool SaveToDatabase)
		{
			// adjust the summary to meet the desired booking amount

			if(!booking.UseCalcAmount)
			{
				// Compares the desired amount with the tax-inclusive total. A desired 300.00
				// against a total of 360.00 gives -60.00, which means a discount.
				double tempAmount = booking.DesiredAmount - this.GetTotal();

				if(tempAmount < 0)
				{
					// Caps the discount at the tax-inclusive hire amount from charges with a
					// positive ID, so the discount cannot exceed the location hire. Hired items
					// are not part of this cap.
					double tempDiscMax = this.GetHireAmount(true, true);

					if(-tempAmount > tempDiscMax)
						tempAmount = -tempDiscMax;

					LocationChargeData tempCharge = MainForm.DataSystem.CreateLocationChargeData();
					// Converts the gross adjustment to net, because GetTotal later adds tax on
					// this line. For example, -60.00 at 20% becomes -50.00, and -50.00 plus 10.00
					// of tax restores -60.00.
					if(MainForm.Globals.SalesTaxRegistered &&
						MainForm.Globals.HireSalesTaxRate != null)
						tempAmount = CWNumeric.RoundOff( tempAmount / (1 + MainForm.Globals.HireSalesTaxRate.RatePercent / 100) );

					tempCharge.Charge = tempAmount;
					tempCharge.Name = "User-defined discount";
					tempCharge.RateType = LocationChargeType.Surcharge;

					ChargeSummaryData tempChargeSummary = new ChargeSummaryData(tempCharge);
					// TotalRate is set directly, so this line does not depend on any rate
					// calculation in ChargeSummaryData.
					tempChargeSummary.TotalRate = tempAmount;
					if(MainForm.Globals.SalesTaxRegistered)
						tempChargeSummary.SalesTaxRate = MainForm.Globals.HireSalesTaxRate;

					// The discount line is shown but never written to BookingCharge. The surcharge
					// line below does not set this flag, so it is saved.
					tempChargeSummary.DoNotPersist = true;

					this.Add(tempChargeSummary);
				}

				// After the discount branch tempAmount is still zero or negative, so this branch
				// runs only when the desired amount is above the total.
				if(tempAmount > 0)
				{
					LocationChargeData tempCharge = MainForm.DataSystem.CreateLocationChargeData();
					if(MainForm.Globals.SalesTaxRegistered &&
						MainForm.Globals.HireSalesTaxRate != null)
						tempAmount = CWNumeric.RoundOff( tempAmount / (1 + MainForm.Globals.HireSalesTaxRate.RatePercent / 100) );

					tempCharge.Charge = tempAmount;
					tempCharge.Name = "User-defined surcharge";
					tempCharge.RateType = LocationChargeType.Surcharge;

					ChargeSummaryData tempChargeSummary = new ChargeSummaryData(tempCharge);
					tempChargeSummary.TotalRate = tempAmount;
					if(MainForm.Globals.SalesTaxRegistered)
						tempChargeSummary.SalesTaxRate = MainForm.Globals.HireSalesTaxRate;
				
					this.Add(tempChargeSummary);
				}
			}

			// All of the booking's rows are deleted first, so the inserts below replace the whole
			// saved set.
			if(SaveToDatabase)
			{
				//-------------------------------------
				// clear all old records for booking
				//-------------------------------------
				CWDatabase.ExecuteQuery("DELETE FROM BookingCharge WHERE BookingID = " + booking.ID.ToString());
			}

			DateTime depositDueBy = booking.GetDepositDueBy();
			DateTime balanceDueBy = booking.GetBalanceDueBy();
			bool depositShown = true;
			// When the deposit is due on or after the balance date, live deposit lines get no
			// group and Section stays -1. They are then neither shown, saved nor added to
			// DepositAmount.
			if( depositDueBy.Date >= balanceDueBy.Date )
				depositShown = false;

			// Only the items are cleared; the groups created below are added to the view on each
			// call.
			view.Items.Clear();

			System.Windows.Forms.ListViewGroup hiregroup = new System.Windows.Forms.ListViewGroup("Location hire");
			System.Windows.Forms.ListViewGroup extrasgroup = new System.Windows.Forms.ListViewGroup("Hireable items");
			System.Windows.Forms.ListViewGroup saleGroup = new System.Windows.Forms.ListViewGroup(MainForm.Globals.SalesTaxName);
			System.Windows.Forms.ListViewGroup retainergroup = new System.Windows.Forms.ListViewGroup("Retainer");
			System.Windows.Forms.ListViewGroup totalsgroup = new System.Windows.Forms.ListViewGroup("TOTALS");
			System.Windows.Forms.ListViewGroup depositgroup = new System.Windows.Forms.ListViewGroup("Deposit and due dates");
			
			// This sets the display order of the groups: hire, extras, retainer, tax, totals,
			// deposit.
			view.Groups.Add(hiregroup);
			view.Groups.Add(extrasgroup);
			view.Groups.Add(retainergroup);			
			view.Groups.Add(saleGroup);			
			view.Groups.Add(totalsgroup);
			view.Groups.Add(depositgroup);

			// Counts the rows actually inserted, so saved Index values run 0, 1, 2 with no gaps
			// for skipped lines.
			int		SavedIndex = 0;
			// Section codes used here are 0 for hire, 2 for retainer and 5 for deposit. A value of
			// -1 means the line is not saved.
			int		Section = 0;

			double	HireAmount = 0;
			double	ExtraAmount = 0;
			double	SaleAmount = 0;
			double	RetainerAmount = 0;
			double	DepositAmount = 0;

			for(int count=0; count < this.Count; count++)
			{
				ChargeSummaryData summary = this[count];
				string tempDescription = "";
				string tempParam = "";
				string tempRate = "";
				string tempQty = "";
				string tempTotal = "";
				int tempImage = -1;
				System.Windows.Forms.ListViewGroup tempGroup = null;
				bool tempFormat = false;
				Section = -1;

				if(summary.Charge != null)
				{
					tempDescription = summary.Charge.Name;
					tempImage = summary.Charge.ImageID;

					// Lines reloaded by LoadForBooking show their stored text. Only sections 0, 2
					// and 5 get a group and count toward totals; any other section is still saved
					// but not shown.
					if(summary.UseTextValues)
					{
						tempParam = summary.DescriptionText;
						tempRate = summary.RateText;
						tempQty = summary.QtyText;
						tempTotal = summary.TotalText;
						Section = summary.Section;

						switch(summary.Section)
						{
							case 0:
								tempGroup = hiregroup;
								HireAmount += summary.TotalRate;
								break;
							case 2:
								tempGroup = retainergroup;
								RetainerAmount += summary.TotalRate;
								break;
							case 5:
								tempGroup = depositgroup;
								DepositAmount += summary.TotalRate;
								break;
						}
					}
					else
					{
						// Live lines build their text from the charge. Rate types not listed in
						// this switch leave the group null and Section at -1.
						switch(summary.Charge.RateType)
						{
							case LocationChargeType.Hourly:
							case LocationChargeType.Period:
							case LocationChargeType.Surcharge:
							case LocationChargeType.Minimum:
							case LocationChargeType.Maximum:
							{
								// Joins each time range, for example "09:00 - 12:00, 14:00 -
								// 17:00", and sums the elapsed time, which is 6 hours in that
								// example.
								System.Text.StringBuilder tempRangeStr = new System.Text.StringBuilder(255);
								TimeSpan tempTimeElapsed = new TimeSpan(0,0,0);
								for(int range=0; range<summary.Ranges.Count; range++)
								{
									ChargeSummaryRangeData tempRange = summary.Ranges[range];
									if(range > 0)
										tempRangeStr.Append(", ");
									tempRangeStr.Append(string.Format("{0:00}:{1:00} - {2:00}:{3:00}"
										,tempRange.Start.Hours, tempRange.Start.Minutes
										,tempRange.End.Hours, tempRange.End.Minutes));

									tempTimeElapsed += tempRange.End - tempRange.Start;
								}

								// If multiple locations then multiply time elapsed
								if(summary.Locations.Count > 1)
									tempTimeElapsed = CWDateTime.MultiplyByScalar(tempTimeElapsed, summary.Locations.Count);

								tempParam = summary.Locations.ToString() + ": " + tempRangeStr.ToString();

								tempRate = summary.Charge.GetParam("Charge");
								
								if(summary.Charge.RateType == LocationChargeType.Hourly)
									tempQty = string.Format("{0:00}:{1:00}", tempTimeElapsed.Hours, tempTimeElapsed.Minutes);

								// For a surcharge the Qty column shows the base amount the
								// surcharge applies to.
								if(summary.Charge.RateType == LocationChargeType.Surcharge)
									tempQty = MainForm.Globals.CurrencySymbol + summary.BaseRate.ToString("0.00");

								HireAmount += summary.TotalRate;
								tempTotal = MainForm.Globals.CurrencySymbol + summary.TotalRate.ToString("0.00");
								tempGroup = hiregroup;
								Section = 0;

							}
								break;
							case LocationChargeType.Deposit:
							case LocationChargeType.DepositMinimum:
							
								if(depositShown)
								{
								if(summary.Charge.RateType == LocationChargeType.Deposit)
									tempParam = "Deposit for " + summary.Locations.ToString();
								else
									tempParam = "Minimum deposit for " + summary.Locations.ToString();
								
								// For a percentage deposit, Rate shows the percent and Qty shows
								// the base amount. For a fixed deposit, Rate shows the money
								// amount and Qty stays blank.
								if(summary.Charge.ChargeIsPercent)
								{
									double tempD = summary.Charge.Charge;
									tempRate = tempD.ToString("0.00") + "%";
									tempQty = MainForm.Globals.CurrencySymbol + summary.BaseRate.ToString("0.00");
								}
								else
								{
									tempRate = MainForm.Globals.CurrencySymbol + summary.Charge.Charge.ToString("0.00") + " ";
									tempQty = "";
								}
									
								tempTotal = MainForm.Globals.CurrencySymbol + summary.TotalRate.ToString("0.00") + " ";
								tempGroup = depositgroup;
								Section = 5;
								DepositAmount += summary.TotalRate;
								// Deposit lines are drawn in italics.
								tempFormat = true;
								}
								break;
							case LocationChargeType.Retainer:
							case LocationChargeType.RetainerMinimum:
							
								if(summary.Charge.RateType == LocationChargeType.Retainer)
									tempParam = "Retainer for " + summary.Locations.ToString();
								else
									tempParam = "Minimum retainer for " + summary.Locations.ToString();

								if(summary.Charge.ChargeIsPercent)
								{
									double tempD = summary.Charge.Charge;
									tempRate = tempD.ToString("0.00") + "%";
									tempQty = MainForm.Globals.CurrencySymbol + summary.BaseRate.ToString("0.00");
								}
								else
								{
									tempRate = MainForm.Globals.CurrencySymbol + summary.Charge.Charge.ToString("0.00") + " ";
									tempQty = "";
								}

								tempTotal = MainForm.Globals.CurrencySymbol + summary.TotalRate.ToString("0.00");
								tempGroup = retainergroup;
								Section = 2;
								RetainerAmount += summary.TotalRate;
								break;
						}
					}

					// write to database

					if(SaveToDatabase && !summary.DoNotPersist && Section > -1)
					{
						// Text fields have single quotes doubled before they go into the SQL.
						// Total is written with two decimals. A line with no tax rate stores 0 for
						// both the rate ID and the percentage. Hired items are not saved here;
						// LoadForBooking rebuilds them from booking.HiredExtras.
						string query = "INSERT INTO BookingCharge (BookingID, Index, ChargeID, DescriptionText, RateText" +
							", QtyText, TotalText, Total, Section, VATRateID, VATPercentage) VALUES (" +
							booking.ID +
							", " + SavedIndex +
							", " + summary.Charge.ID +
							", '" + tempParam.Replace("'","''") +
							"', '" + tempRate.Replace("'","''") +
							"', '" + tempQty.Replace("'","''") +
							"', '" + tempTotal.Replace("'","''") +
							"', " + summary.TotalRate.ToString("0.00") +
							", " + Section +
							", " + (summary.SalesTaxRate == null ? 0 : summary.SalesTaxRate.ID) +
							", " + (summary.SalesTaxRate == null ? 0 : summary.SalesTaxRate.RatePercent).ToString("0.00") + ")";
					
						CWDatabase.ExecuteQuery(query);
						SavedIndex++;
					}
				}

				if(summary.HiredItem != null && booking != null)
				{
					if(summary.Quantity > 1)
						tempDescription = summary.HiredItem.Extra.Name + " x" + summary.Quantity;
					else
						tempDescription = summary.HiredItem.Extra.Name;

					tempImage = summary.HiredItem.Extra.ImageID;
					// The displayed total and ExtraAmount come from GetPrice, not from this line's
					// TotalRate.
					double itemCost = summary.HiredItem.GetPrice(booking, false);

					tempTotal = MainForm.Globals.CurrencySymbol + itemCost.ToString("0.00");

					System.Text.StringBuilder tempParamStr = new System.Text.StringBuilder(256);
					TimeSpan tempTimeElapsed = new TimeSpan(0,0,0);

					switch(summary.HiredItem.Extra.Basis)
					{
						case ChargeBasis.Hourly:
							// Only the first range is shown. With no ranges, the rate and quantity
							// stay blank.
							if(summary.Ranges.Count > 0)
							{

								tempParam = summary.Locations.ToString() + ": " + string.Format("{0:00}:{1:00} - {2:00}:{3:00}"
									,summary.Ranges[0].Start.Hours
									,summary.Ranges[0].Start.Minutes
									,summary.Ranges[0].End.Hours
									,summary.Ranges[0].End.Minutes);
							
								tempTimeElapsed = summary.Ranges[0].End - summary.Ranges[0].Start;

								tempRate = MainForm.Globals.CurrencySymbol + summary.HiredItem.Extra.Charge.ToString("0.00") + " ph";
								tempQty = string.Format("{0:00}:{1:00}", tempTimeElapsed.Hours, tempTimeElapsed.Minutes);
							}

							break;
						// These branches read Ranges[0] directly; lines built by LoadForBooking
						// always carry exactly one range.
						case ChargeBasis.PerHead:
							tempParam = summary.Locations.ToString() + ": " + string.Format("{0:00}:{1:00} - {2:00}:{3:00}"
								,summary.Ranges[0].Start.Hours
								,summary.Ranges[0].Start.Minutes
								,summary.Ranges[0].End.Hours
								,summary.Ranges[0].End.Minutes);
							tempRate = MainForm.Globals.CurrencySymbol + summary.HiredItem.Extra.Charge.ToString("0.00") + " pp";
							// A per-head price is shown against the booking's occupant count.
							tempQty = booking.Occupants.ToString();
							break;

						case ChargeBasis.PerUse:
							tempParam = summary.Locations.ToString() + ": " + string.Format("{0:00}:{1:00} - {2:00}:{3:00}"
								,summary.Ranges[0].Start.Hours
								,summary.Ranges[0].Start.Minutes
								,summary.Ranges[0].End.Hours
								,summary.Ranges[0].End.Minutes);
							tempRate = MainForm.Globals.CurrencySymbol + summary.HiredItem.Extra.Charge.ToString("0.00");
							tempQty = "";
							break;
					}

					tempGroup = extrasgroup;
					ExtraAmount += itemCost;
				}

				if(tempGroup != null)
				{
					System.Windows.Forms.ListViewItem temp = new System.Windows.Forms.ListViewItem(tempDescription);
					// Charge and extra image IDs are offset past the system images in the shared
					// image list.
					temp.ImageIndex = tempImage + MainForm.SystemImages.Images.Count;
					temp.SubItems.Add(tempParam);
					temp.SubItems.Add(tempRate);
					temp.SubItems.Add(tempQty);
					temp.SubItems.Add(tempTotal);
					temp.Group = tempGroup;
					if(tempFormat)
						temp.Font = new System.Drawing.Font(view.Font,System.Drawing.FontStyle.Italic);

					view.Items.Add(temp);
				}
			}

			// Compares the deposits with everything owed. If hire 100.00, tax 20.00 and deposit
			// 150.00 give -30.00, a note shows -30.00 and DepositAmount drops to 120.00, capping
			// the deposit at the total.
			double oldTotal = HireAmount + ExtraAmount + RetainerAmount + this.GetSalesTax() - DepositAmount;

			// Need to check total deposit value cannot exceed total amount of hire.
			if( oldTotal < 0 )
			{
				System.Windows.Forms.ListViewItem note = new System.Windows.Forms.ListViewItem("");
				note.SubItems.Add("Deposit limited to total amount of hire");
				note.SubItems.Add("");
				note.SubItems.Add("");
				note.SubItems.Add(MainForm.Globals.CurrencySymbol + oldTotal.ToString("0.00") + " ");

				note.Font = new System.Drawing.Font(view.Font,System.Drawing.FontStyle.Italic);
				note.Group = depositgroup;
				view.Items.Add(note);

				DepositAmount += oldTotal;
			}

			// Write out summary details to list

			System.Windows.Forms.ListViewItem summaryitem;
			summaryitem = new System.Windows.Forms.ListViewItem("");
			summaryitem.SubItems.Add("");
			summaryitem.SubItems.Add("");
			summaryitem.SubItems.Add("TOTAL");
			summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + HireAmount.ToString("0.00"));
			summaryitem.Font = new System.Drawing.Font(view.Font,System.Drawing.FontStyle.Bold);
			summaryitem.Group = hiregroup;
			view.Items.Add(summaryitem);

			summaryitem = new System.Windows.Forms.ListViewItem("");
			summaryitem.SubItems.Add("Hire");
			summaryitem.SubItems.Add("");
			summaryitem.SubItems.Add("");
			summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + HireAmount.ToString("0.00"));
			summaryitem.Group = totalsgroup;
			view.Items.Add(summaryitem);

			// Extras totals appear when the booking has hired extras, judged by
			// booking.HiredExtras rather than by the lines in this collection.
			if(booking.HiredExtras.Count > 0)
			{
				summaryitem = new System.Windows.Forms.ListViewItem("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("TOTAL");
				summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + ExtraAmount.ToString("0.00"));
				summaryitem.Group = extrasgroup;
				summaryitem.Font = new System.Drawing.Font(view.Font,System.Drawing.FontStyle.Bold);
				view.Items.Add(summaryitem);

				summaryitem = new System.Windows.Forms.ListViewItem("");
				summaryitem.SubItems.Add("Extras");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + ExtraAmount.ToString("0.00"));
				summaryitem.Group = totalsgroup;
				view.Items.Add(summaryitem);
			}

			if(RetainerAmount > 0)
			{
				summaryitem = new System.Windows.Forms.ListViewItem("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("TOTAL");
				summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + RetainerAmount.ToString("0.00"));
				summaryitem.Group = retainergroup;
				summaryitem.Font = new System.Drawing.Font(view.Font,System.Drawing.FontStyle.Bold);
				view.Items.Add(summaryitem);

				summaryitem = new System.Windows.Forms.ListViewItem("");
				summaryitem.SubItems.Add("Retainer");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + RetainerAmount.ToString("0.00"));
				summaryitem.Group = totalsgroup;
				view.Items.Add(summaryitem);
			}

			

			// This starts before tax; tax is added only in the registered branch below. When not
			// registered, the grand total carries no tax.
			double totalAmount = HireAmount + ExtraAmount + RetainerAmount;

			// If we are registered, show total amounts and VAT information
			if(MainForm.Globals.SalesTaxRegistered)
			{
				double totalSaleAmount = 0;

				summaryitem = new System.Windows.Forms.ListViewItem("");
				summaryitem.SubItems.Add("Total before " + MainForm.Globals.SalesTaxName);
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + totalAmount.ToString("0.00"));
				summaryitem.Group = totalsgroup;
				summaryitem.Font = new System.Drawing.Font(view.Font, System.Drawing.FontStyle.Bold);
				view.Items.Add(summaryitem);

				// The summary includes the copied historic rates, so tax lines reflect the
				// percentages saved with the booking.
				SalesTaxSummaryLineCollection tempTaxRates = this.GetSalesTaxSummary();

				for(int count=0; count<tempTaxRates.Count; count++)
				{
					System.Windows.Forms.ListViewItem taxitem;
					taxitem = new System.Windows.Forms.ListViewItem(tempTaxRates[count].SalesTaxRate.Name);
					taxitem.ImageIndex = tempTaxRates[count].SalesTaxRate.ImageID + MainForm.SystemImages.Images.Count;
					taxitem.SubItems.Add("Relevant amount " + MainForm.Globals.CurrencySymbol + tempTaxRates[count].RelevantAmount.ToString("0.00"));
					taxitem.SubItems.Add(tempTaxRates[count].SalesTaxRate.RatePercent.ToString("0.00") + "%");
					taxitem.SubItems.Add("");
					taxitem.SubItems.Add(MainForm.Globals.CurrencySymbol + tempTaxRates[count].SalesTaxAmount.ToString("0.00"));
					taxitem.Group = saleGroup;
					view.Items.Add(taxitem);

					totalSaleAmount += tempTaxRates[count].SalesTaxAmount;
				}

				summaryitem = new System.Windows.Forms.ListViewItem("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("TOTAL");
				summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + totalSaleAmount.ToString("0.00"));
				summaryitem.Group = saleGroup;
				summaryitem.Font = new System.Drawing.Font(view.Font, System.Drawing.FontStyle.Bold);
				view.Items.Add(summaryitem);

				summaryitem = new System.Windows.Forms.ListViewItem("");
				summaryitem.SubItems.Add(MainForm.Globals.SalesTaxName);
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + totalSaleAmount.ToString("0.00"));
				summaryitem.Group = totalsgroup;
				view.Items.Add(summaryitem);

				totalAmount += totalSaleAmount;
			}

			// Finally show grand total for booking
			summaryitem = new System.Windows.Forms.ListViewItem("");
			summaryitem.SubItems.Add("Grand Total");
			summaryitem.SubItems.Add("");
			summaryitem.SubItems.Add("");
			summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + totalAmount.ToString("0.00"));
			summaryitem.Group = totalsgroup;
			summaryitem.Font = new System.Drawing.Font(view.Font,System.Drawing.FontStyle.Bold);
			view.Items.Add(summaryitem);

			if(DepositAmount > 0)
			{
				summaryitem = new System.Windows.Forms.ListViewItem("");
				summaryitem.SubItems.Add("Total deposit due by " + booking.GetDepositDueBy().ToString("dd MMM yyyy"));
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add("");
				summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + DepositAmount.ToString("0.00") + " ");
				summaryitem.Group = depositgroup;
				summaryitem.Font = new System.Drawing.Font(view.Font,System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
				view.Items.Add(summaryitem);
			}

			// The balance is the grand total less the deposit, which may already have been capped
			// above.
			double balanceAmount = totalAmount - DepositAmount;

			summaryitem = new System.Windows.Forms.ListViewItem("");
			summaryitem.SubItems.Add("Balance due by " + balanceDueBy.ToString("dd MMM yyyy"));
			summaryitem.SubItems.Add("");
			summaryitem.SubItems.Add("");
			summaryitem.SubItems.Add(MainForm.Globals.CurrencySymbol + balanceAmount.ToString("0.00") + " ");
			summaryitem.Group = depositgroup;
			summaryitem.Font = new System.Drawing.Font(view.Font,System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
			view.Items.Add(summaryitem);
		}

		// make sure temp tax rates not duplicated for booking
		private SalesTaxRateData FindTempSalesTaxRate(SalesTaxRateData SalesTaxRate, double Percentage)
		{
			// Matches on name and the exact stored percentage, so each name and percentage pair
			// gets a single copy.
			for(int i=0; i<this.tempSalesTaxRates.Count; i++)
			{
				if(this.tempSalesTaxRates[i].Name == SalesTaxRate.Name &&
					this.tempSalesTaxRates[i].RatePercent == Percentage)
					return this.tempSalesTaxRates[i];
			}

			return null;
		}

		/// <summary>
		/// Builds a collection from saved data without recomputing charges. Saved charge lines get
		/// UseTextValues, so ShowInListView reuses their stored text, section and total. Hired
		/// extras become lines with one location and one range taken from their start and end times
		/// of day.
		/// </summary>
		public static ChargeSummaryDataCollection LoadForBooking(BookingData booking)
		{
			ChargeSummaryDataCollection newdat = new ChargeSummaryDataCollection();

			// The saved rows are loaded once and cached on the booking, so later calls reuse them.
			if(booking.SavedLocationCharges == null)
				booking.SavedLocationCharges = SavedLocationChargeDataCollection.LoadForBooking(booking);

			for(int count = 0; count < booking.SavedLocationCharges.Count; count++)
			{
				SavedLocationChargeData saved = booking.SavedLocationCharges[count];
				ChargeSummaryData tempData = new ChargeSummaryData(saved.Charge);
				tempData.DescriptionText = saved.DescriptionText;
				tempData.RateText = saved.RateText;
				tempData.QtyText = saved.QtyText;
				tempData.TotalText = saved.TotalText;
				tempData.TotalRate = saved.Total;
				
				// Work out sales tax rate
				if(saved.SalesTaxRate != null)
				{
					// The current rate object is reused only when its percentage still equals the
					// saved one. Otherwise a copy at the saved percentage is used; for example, a
					// rate now at 20 but saved at 17.5 gets a 17.5 copy.
					if(saved.SalesTaxRate.RatePercent == saved.SalesTaxPercentage)
					{
						tempData.SalesTaxRate = saved.SalesTaxRate;				
					}
					else
					{
						// try and load same rate already been used
						tempData.SalesTaxRate = newdat.FindTempSalesTaxRate(saved.SalesTaxRate, saved.SalesTaxPercentage);
						if(tempData.SalesTaxRate == null)
						{
							SalesTaxRateData tempSalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData(saved.SalesTaxRate);
							tempSalesTaxRate.RatePercent = saved.SalesTaxPercentage;
							newdat.tempSalesTaxRates.Add( tempSalesTaxRate );
							tempData.SalesTaxRate = tempSalesTaxRate;
						}
					}
				}

				tempData.Section = saved.Section;
				// This flag makes ShowInListView take the branch that reuses the stored text.
				tempData.UseTextValues = true;
				
				newdat.Add(tempData);				
			}

			for(int count = 0; count < booking.HiredExtras.Count; count++)
			{
				HiredItemData saved = booking.HiredExtras[count];
				ChargeSummaryData tempData = new ChargeSummaryData(saved);
				tempData.HiredItem = saved;
				tempData.BaseRate = saved.BaseRate;
				tempData.Locations.Add(saved.Location);
				tempData.Quantity = saved.Qty;
				// Only the time-of-day part is kept, so the date of the start and end times is
				// dropped.
				tempData.Ranges.Add( new ChargeSummaryRangeData(saved.StartTime.TimeOfDay, saved.EndTime.TimeOfDay) );

				tempData.TotalRate = saved.TotalRate;

				// Work out sales tax rate
				if(saved.SalesTaxRate != null)
				{
					if(saved.SalesTaxRate.RatePercent == saved.SalesTaxPercentage)
					{
						tempData.SalesTaxRate = saved.SalesTaxRate;				
					}
					else
					{
						// try and load same rate already been used
						tempData.SalesTaxRate = newdat.FindTempSalesTaxRate(saved.SalesTaxRate, saved.SalesTaxPercentage);
						if(tempData.SalesTaxRate == null)
						{
							SalesTaxRateData tempSalesTaxRate = MainForm.DataSystem.CreateSalesTaxRateData(saved.SalesTaxRate);
							tempSalesTaxRate.RatePercent = saved.SalesTaxPercentage;
							newdat.tempSalesTaxRates.Add( tempSalesTaxRate );
							tempData.SalesTaxRate = tempSalesTaxRate;
						}
					}
				}
				newdat.Add(tempData);				
			}
			
			return newdat;
		}

		/// <summary>
		/// Rate copies created by LoadForBooking for this booking; GetSalesTaxSummary reports them
		/// after the system rates.
		/// </summary>
		private SalesTaxRateDataCollection tempSalesTaxRates = new SalesTaxRateDataCollection();

		#endregion
	}

	/// <summary>
	/// Carries a single public action value of type BookingEventActionType.
	/// </summary>
	public class BookingEventActionArgs
	{
		public BookingEventActionType action;
	}
}
