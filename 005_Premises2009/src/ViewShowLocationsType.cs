namespace Premises2009 {
	public enum ViewShowLocationsType {
		All = 0,
		Selected = 1
	}
}
