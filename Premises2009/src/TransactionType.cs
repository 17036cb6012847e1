/*
 * Four transaction kinds with implicit codes 0 to 3, so reordering them changes their numeric
 * values.
 */
namespace Premises2009
{
    public enum TransactionType
    {
        Invoice, CreditNote, Payment, Refund
    }
}
