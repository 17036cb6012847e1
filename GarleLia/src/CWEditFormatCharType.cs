/*
 * Declares a two-value enumeration separating normal characters from number characters. The
 * program's forms also name the number type Currency, CurrencyFormat, Decimal and NumericOnly;
 * these are the same value as ftNumber, each field setting its own DecimalPlaces.
 */
namespace GarleLia
{
	using System.Windows.Forms;

	public enum CWEditFormatCharType
	{
		ftNormal,
		ftNumber,
		Currency = ftNumber,
		CurrencyFormat = ftNumber,
		Decimal = ftNumber,
		NumericOnly = ftNumber
	}
}
