/*
 * Twelve timeline spans, ordered from shortest to longest, with codes 0 to 11 following that
 * order.
 */
namespace Premises2009 {
	public enum TimeLineSpan {
		hours6 = 0,
		hours12 = 1,
		hours24 = 2,
		days2 = 3,
		days4 = 4,
		days7 = 5,
		days14 = 6,
		months1 = 7,
		months2 = 8,
		months3 = 9,
		months6 = 10,
		year1 = 11
	}
}
