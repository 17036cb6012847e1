/*
 * Builds a list of charge summary entries for one booking from per-location, per-slot charge data.
 * GetChargeSummary walks the booking's slots in time order. ProcessCharge merges each slot's
 * charges into entries, so a charge over consecutive slots becomes one time range with summed
 * rates. Supplements, hired extras, deposits and retainers are then appended as separate entries.
 * The NoCharge flag, set through SetAll, replaces all of this with a single zero-rate entry.
 */
using System;

namespace Premises2009
{
    public class BookingCharges
    {
        /// <summary>
        /// One entry per location; each holds per-slot charges plus supplement, deposit and
        /// retainer lists read by GetChargeSummary.
        /// </summary>
        public BookingLocationChargeDataCollection Locations;
        public double BasicCharge;

        /// <summary>
        /// Persists from the last SetAll call until the next one, and is read by every later
        /// GetChargeSummary.
        /// </summary>
        bool NoCharge = false;
        /// <summary>
        /// Recomputed at the start of each GetChargeSummary from the booking's customer, then read
        /// by ProcessCharge for that call.
        /// </summary>
        bool NoSalesTax = false;

        public ChargeSummaryDataCollection GetChargeSummary(BookingData booking)
        {
            ChargeSummaryDataCollection chargeSummary = new ChargeSummaryDataCollection();

            int startq = LocationChargeData.GetQuarterFromTime(booking.BookingStart.TimeOfDay);
            // End quarter minus one is the last slot the booking occupies. Example: if start maps
            // to quarter 36 and end to quarter 40, endq is 39 and q runs 0 to 3, four slots.
            int endq = LocationChargeData.GetQuarterFromTime(booking.BookingEnd.TimeOfDay) - 1;

            NoSalesTax = false;
            if (booking.Customer != null) NoSalesTax = booking.Customer.NoSalesTax;

            // The early return skips supplements, hired extras, deposits and retainers, so a
            // no-charge booking lists only this one entry.
            if (NoCharge) {
                LocationChargeData nc = MainForm.DataSystem.CreateLocationChargeData();                nc.Name = "Customer is not charged";
                nc.Charge = 0;

                ChargeSummaryData cs = new ChargeSummaryData(nc);
                cs.Ranges.Add(
                    new ChargeSummaryRangeData(
                        booking.BookingStart.TimeOfDay,
                        booking.BookingEnd.TimeOfDay
                    )
                );
                cs.Ongoing = true;
                cs.Stopped = false;
                cs.TotalRate = 0;
                cs.BaseRate = 0;

                chargeSummary.Add(cs);

                return chargeSummary;
            }

            
            // Slots are indexed from zero relative to the booking start, so Slots[q] must exist
            // for every q up to endq - startq.
            for (int q = 0; q <= endq - startq; q++)
            {
                TimeSpan time = LocationChargeData.GetTimeFromQuarter(q+startq);

                // Marks every running entry as stopped; ProcessCharge clears the mark for entries
                // charged again in this slot, and the pass below closes the rest.
                for (int i = 0; i < chargeSummary.Count; i++)
                {
                    if (chargeSummary[i].Ongoing) chargeSummary[i].Stopped = true;
                }
                for (int i = 0; i < Locations.Count; i++)
                {
                    BookingSlotChargeData cd = Locations[i].Slots[q];
                    ProcessCharge(Locations[i].Location, cd.BaseCharge, cd.Rate, time, chargeSummary, cd.BaseRate);
                    for (int j = 0; j < cd.Supplements.Count; j++) ProcessCharge(Locations[i].Location, cd.Supplements[j].BaseCharge, cd.Supplements[j].Rate, time, chargeSummary, cd.Supplements[j].BaseRate);
                }

                for (int i = 0; i < chargeSummary.Count; i++)
                {
                    ChargeSummaryData cs = chargeSummary[i];
                    if (cs.Ongoing && cs.Stopped)
                    {
                        // An entry not charged in this slot ends at this slot's start time, which
                        // is the end of the last slot that charged it.
                        cs.Ranges[cs.Ranges.Count - 1].End = time;
                        cs.Ongoing = false;
                        cs.Stopped = false;
                    }
                }
            }
            // Entries still running after the last slot are closed at the booking's own end time
            // rather than at a slot boundary.
            TimeSpan end = booking.BookingEnd.TimeOfDay;
            for (int i = 0; i < chargeSummary.Count; i++)
            {
                ChargeSummaryData cs = chargeSummary[i];
                if (cs.Ongoing) {
                    cs.Ranges[cs.Ranges.Count - 1].End = end;
                    cs.Ongoing = false;
                    cs.Stopped = false;
                }
            }

            for (int loc = 0; loc < Locations.Count; loc++)
            {
                for (int i = 0; i < Locations[loc].Supplements.Count; i++)
                {
                    BookingSlotChargeData d = Locations[loc].Supplements[i];
                    ChargeSummaryData s = new ChargeSummaryData(d.BaseCharge);
                    s.TotalRate = d.Rate;
                    s.BaseRate = d.BaseRate;
                    s.Locations.Add(Locations[loc].Location);
                    // Supplements and retainers take different global sales tax rates; deposits
                    // get no SalesTaxRate set here.
                    if (MainForm.Globals.SalesTaxRegistered && !NoSalesTax) s.SalesTaxRate = MainForm.Globals.HireSalesTaxRate;
                    chargeSummary.Add(s);
                }
            }

            for (int i = 0; i < booking.HiredExtras.Count; i++)
            {
                HiredItemData hi = booking.HiredExtras[i];
                // Only the time of day is compared. An extra outside the booking's hours is
                // clamped by assigning the booking's start or end, which changes the hired item
                // itself.
                if (hi.StartTime.TimeOfDay < booking.BookingStart.TimeOfDay) hi.StartTime = booking.BookingStart;
                if (hi.EndTime.TimeOfDay > booking.BookingEnd.TimeOfDay) hi.EndTime = booking.BookingEnd;

                ChargeSummaryData cs = new ChargeSummaryData(hi);
                cs.BaseRate = hi.Extra.Charge;
                cs.TotalRate = hi.GetPrice(booking, false);
                if (MainForm.Globals.SalesTaxRegistered && !NoSalesTax) cs.SalesTaxRate = hi.Extra.GetEffectiveSalesTaxRate();
                cs.Ranges.Add(new ChargeSummaryRangeData(hi.StartTime.TimeOfDay, hi.EndTime.TimeOfDay));
                cs.Quantity = hi.Qty;
                cs.Locations.Add(hi.Location);
                chargeSummary.Add(cs);
            }

            for (int loc = 0; loc < Locations.Count; loc++)
            {
                for (int i = 0; i < Locations[loc].Deposits.Count; i++)
                {
                    BookingSlotChargeData d = Locations[loc].Deposits[i];
                    ChargeSummaryData s = new ChargeSummaryData(d.BaseCharge);
                    s.TotalRate = d.Rate;
                    s.BaseRate = d.BaseRate;
                    s.Locations.Add(Locations[loc].Location);
                    chargeSummary.Add(s);
                }
            }

            for (int loc = 0; loc < Locations.Count; loc++)
            {
                for (int i = 0; i < Locations[loc].Retainers.Count; i++)
                {
                    BookingSlotChargeData d = Locations[loc].Retainers[i];
                    ChargeSummaryData s = new ChargeSummaryData(d.BaseCharge);
                    s.TotalRate = d.Rate;
                    s.BaseRate = d.BaseRate;
                    s.Locations.Add(Locations[loc].Location);
                    if (MainForm.Globals.SalesTaxRegistered && !NoSalesTax) s.SalesTaxRate = MainForm.Globals.RetainerSalesTaxRate;
                    chargeSummary.Add(s);
                }
            }

            return chargeSummary;
        }

        /// <summary>
        /// Merges one slot charge into the summary. A null charge adds nothing, so that entry stays
        /// stopped for this slot. A new charge starts an entry and a range at time. A running entry
        /// adds Amount and BaseRate to its totals. An entry that paused earlier opens a second
        /// range, leaving a gap between them.
        /// </summary>
        private void ProcessCharge(LocationData location, LocationChargeData lcd, double Amount, TimeSpan time, ChargeSummaryDataCollection summary, double BaseRate)
        {
            if (lcd == null) return;
            ChargeSummaryData data = summary.Find(lcd);
            if (data == null)
            {
                data = new ChargeSummaryData(lcd);
                data.Ranges.Add(new ChargeSummaryRangeData(time, time));
                data.Ongoing = true;
                data.Stopped = false;
                data.TotalRate = Amount;
                data.BaseRate = BaseRate;
                if (MainForm.Globals.SalesTaxRegistered && !NoSalesTax) data.SalesTaxRate = MainForm.Globals.HireSalesTaxRate;
                data.Locations.Add(location);
                summary.Add(data);
            }
            else
            {
                if (data.Ongoing) {
                    data.Stopped = false;
                    data.TotalRate += Amount;
                    data.BaseRate += BaseRate;
                } else {
                    data.Ranges.Add(new ChargeSummaryRangeData(time, time));
                    data.Ongoing = true;
                    data.Stopped = false;
                    data.TotalRate += Amount;
                    data.BaseRate += BaseRate;
                }
            }
            // A charge found at several locations lists each location once.
            if (!data.Locations.Contains(location)) data.Locations.Add(location);
        }

        /// <summary>
        /// NumSlots must cover the longest slot span that GetChargeSummary will index.
        /// </summary>
        public BookingCharges(int NumLocations, int NumSlots)
        {
            Locations = new BookingLocationChargeDataCollection(NumLocations, NumSlots);
        }

        public double GetTotal()
        {
            double total = 0;
            // Sums each location's own total, so NoCharge has no effect on this figure.
            for (int i = 0; i < Locations.Count; i++) total += Locations[i].GetTotal();
            return total;
        }

        public void SetAll(double value)
        {
            // Calling this overload also turns NoCharge off.
            SetAll(value, false);
        }
        public void SetAll(double value, bool NoCharge)
        {
            this.NoCharge = NoCharge;
            for (int i = 0; i < Locations.Count; i++) Locations[i].SetAll(value);
        }
    }
}
