/*
 * Holds one report column's name, width, field and single-letter codes for format, alignment,
 * showing and totalling, plus running totals.
 */
using CWSystem2;

namespace GarleLia {
    public class CWReportColumnData {
        public string Name = "Untitled";
        public int Width = 100;
        public string Field = "[None]";
        public string Format = "T";
        public string Alignment = "L";
        public string ShowColumn = "N";
        public string TotalFlag = "N";

        /// <summary>
        /// Totals are kept in both double and int form at three levels: total, subtotal and sum of
        /// subtotals. Nothing here updates or resets them.
        /// </summary>
        public double TotalDouble = 0.0;    // Total for grand total columns
        public int TotalInt = 0;
        public double SubTotalDouble = 0.0;
        public int SubTotalInt = 0;
        public double SumSubTotalDouble = 0.0;
        public int SumSubTotalInt = 0;
        public bool FIRSTcolumn = false;
        public string PrevEntry = "$$$$$$";

        public CWReportColumnData( string ColumnName, int ColumnWidth, string ColumnField, string ColumnFormat,
                                   string ColumnAlignment, string ColumnShowColumn, string ColumnTotalFlag ) {
            Name = ColumnName;
            Width = ColumnWidth;
            Field = ColumnField;
            Format = ColumnFormat;
            Alignment = ColumnAlignment;
            ShowColumn = ColumnShowColumn;
            TotalFlag = ColumnTotalFlag;
        }

        /// <summary>A shown text column, left-aligned and not totalled.</summary>
        public CWReportColumnData( string ColumnName, int ColumnWidth, string ColumnField )
            : this( ColumnName, ColumnWidth, ColumnField, "T", "L", "Y", "N" ) {
        }
    }
}
