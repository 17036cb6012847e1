namespace CWAccounting.UK
{
	/// <summary>Routines for UK VAT</summary>
	public class VAT
	{
		/// <summary>The descriptions, one per VATBox value</summary>
		public static string[] values = { "Standard", "Output tax", "Non-standard" };

		/// <summary>Converts from VAT box to its description</summary>
		public static string GetVATBoxDescription(VATBox box)
		{
			return values[(int)box];
		}
	}
}
