/*
 * Holds one time-of-day span from Start to End within a charge summary entry; both default to
 * midnight when unset.
 */
using System;
using GarleLia;
using CWSystem2;

namespace Premises2009 {
    public class ChargeSummaryRangeData {
        public TimeSpan Start = new TimeSpan(0,0,0);
        public TimeSpan End = new TimeSpan(0,0,0);
        public ChargeSummaryRangeData() { }
        public ChargeSummaryRangeData(TimeSpan Start, TimeSpan End) {
            this.Start = Start;
            this.End = End;
        }
    }
}
