/*
 * Maps a LocationFeatureClassType value to its display name by indexing a fixed name array.
 */
namespace Premises2009
{
    class LocationFeatureClassTypeString
    {
        public static string ToString(LocationFeatureClassType type)
        {
            string[] names = new string[] { "Normal", "Mutually-exclusive" };
            return names[(int)type];
        }
    }
}
