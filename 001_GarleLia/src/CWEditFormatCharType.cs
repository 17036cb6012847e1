/*
 * Declares a two-value enumeration separating normal characters from number characters.
 */
namespace GarleLia
{
	using System.Windows.Forms;

	public enum CWEditFormatCharType
	{
		ftNormal,
		ftNumber
	}
}
