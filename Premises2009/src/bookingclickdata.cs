/*
 * Carries a location, a customer and start and end times; both times begin as
 * CWDateTime.UnassignedDate until set.
 */
using System;
using CWSystem2;
using GarleLia;

namespace Premises2009
{
    public class BookingClickData : PremisesData
    {
        public LocationData location;
        public CustomerData customer;
        public DateTime bookingStart = CWDateTime.UnassignedDate;
        public DateTime bookingEnd = CWDateTime.UnassignedDate;

        public BookingClickData() { }
    }
}
