/*
 * Three location-selection modes numbered 1 to 3; no member is zero.
 */
namespace Premises2009
{
	/// <summary>Locations selection mode</summary>
	public enum DiaryViewShowLocations	
	{
        all = 1,
        SQL = 2,
        selection = 3
	}
}
