/*
 * Turns a MoveableType into its display label by using the enum's integer value as an index into
 * values, and returns "unknown" for any value outside 0 to 3.
 */
using System;

namespace Premises2009
{
    public class MoveableTypeString
    {
        public static string[] values = { "Fixed, all locations", "Fixed, listed locations", "Moveable, all locations", "Moveable, listed locations" };
        public static string ToString(MoveableType type)
        {
            try
            {
                // An out-of-range value throws IndexOutOfRangeException here, which the catch
                // below turns into "unknown".
                return values[(int)type];
            }
            catch (Exception)
            {
            }
            return "unknown";
        }
    }
}
