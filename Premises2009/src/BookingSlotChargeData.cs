namespace Premises2009
{
    /// <summary>The charge for one quarter-hour slot of one location in a booking (or a whole-booking supplement, deposit or retainer); never saved</summary>
    public class BookingSlotChargeData : PremisesData
    {
        public LocationChargeData BaseCharge;
        public int Priority;
        public double Rate;
        public double BaseRate;
        public BookingSlotChargeDataCollection Supplements = new BookingSlotChargeDataCollection();

        public BookingSlotChargeData()
        {
        }

        public BookingSlotChargeData(LocationChargeData BaseCharge, int Priority, double Rate, double BaseRate)
        {
            this.BaseCharge = BaseCharge;
            this.Priority = Priority;
            this.Rate = Rate;
            this.BaseRate = BaseRate;
        }
    }
}
