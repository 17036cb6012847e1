using System;

namespace Premises2009
{
	/// <summary>Type of nominal account</summary>
	public enum AccountType
	{
        /// <summary>Money the business does not yet own. This is usually matched with a loan or equity. Money owed to the business by its customers is also an asset. In the vast majority of cases the words, “asset”, “cash”, and “bank” are synonymous</summary>
        Asset = 1,

        /// <summary>Money the business owes to others</summary>
        Liability = 2,
		
        /// <summary>Any sort of account representing income from sales of good or hiring out of equipment</summary>
        Income = 3,

		/// <summary>Some form of management accounting and these words here are used for what ever the business feels most appropriate. In the case of Premises, the expenditures are used as the defaults for Book Out Charges to hireable items</summary>
		Expenditure = 4,
	}
}
