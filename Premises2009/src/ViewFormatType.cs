/*
 * View layouts with fixed codes: four diary spans, from one day to one month, then the timeline.
 */
namespace Premises2009 {
	public enum ViewFormatType {
		Diary1Day = 0,
		Diary2Day = 1,
		Diary7Day = 2,
		Diary1Month = 3,
		TimeLine = 4
	}
}
