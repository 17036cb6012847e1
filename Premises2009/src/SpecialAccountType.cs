/*
 * Fixed integer codes name special account roles; None is 0, the value an unset field holds.
 */
namespace Premises2009 {
	public enum SpecialAccountType {
		None = 0,
		AccountsReceivable = 1,
		SalesTaxControl = 2,
		HireIncome = 3,
		UndepositedFunds = 4,
		DefaultBank = 5,
		PettyCash = 6,
		RetainerLiability = 7,
		RetainersWithheld = 8,
		HireableItemIncome = 9
	}
}
