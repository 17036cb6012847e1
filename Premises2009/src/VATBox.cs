namespace CWAccounting.UK
{
	/// <summary>The VAT return box a transaction line counts towards (stored as an int in Transaction.VATBox)</summary>
	public enum VATBox
	{
		/// <summary>A standard line: customer and bank postings</summary>
		Standard1,

		/// <summary>VAT charged on sales</summary>
		OutputTax,

		/// <summary>Sales income, carrying no VAT itself</summary>
		NonStandard
	}
}
