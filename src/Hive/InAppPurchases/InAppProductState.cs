/*
 * Product freshness state, where OutOfDate is zero and so is the default.
 */
namespace Hive.InAppPurchases
{
    public enum InAppProductState
    {
        OutOfDate,
        Updated,
    }
}
