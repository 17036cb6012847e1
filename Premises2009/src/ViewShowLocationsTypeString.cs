/*
 * Maps a ViewShowLocationsType value to its display text by using it as an array index.
 */
namespace Premises2009 {
    class ViewShowLocationsTypeString {
        public static string ToString(ViewShowLocationsType type) {
            string[] results = { "All", "Selected" };
            return results[(int)type];
        }
    }
}
