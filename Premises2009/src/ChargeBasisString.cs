/*
 * Maps a ChargeBasis value to display text by using its integer value as an index into values.
 */
using System.Windows.Forms;
using System.Data.SqlClient
    ;

using GarleLia;
using CWSystem2;
using CWAccounting.UK;

namespace Premises2009 {
    public class ChargeBasisString {
        public static string[] values = {
										 "per hour",
										 "per use",
										 "per head"
										 };
        public static string ToString(ChargeBasis Basis) {
            return values[(int)Basis];
        }
    }
}
