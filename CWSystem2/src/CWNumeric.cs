using System;

namespace CWSystem2
{
    public class CWNumeric
    {
        // Adds delta to a colour channel, kept within 0..255
        static public int AddBYTE(int value, int delta)
        {
            return Math.Max(0, Math.Min(255, value + delta));
        }

        // Money rounding: two decimal places, halves away from zero
        static public double RoundOff(double value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        static public int HexToInt(string hex)
        {
            return Convert.ToInt32(hex, 16);
        }
    }
}
