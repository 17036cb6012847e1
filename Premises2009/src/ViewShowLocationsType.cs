/*
 * Chooses which locations a view shows; AllLocations aliases All, so both are 0 and compare equal.
 */
namespace Premises2009 {
	public enum ViewShowLocationsType {
		All = 0,
		AllLocations = All,
		Selected = 1
	}
}
