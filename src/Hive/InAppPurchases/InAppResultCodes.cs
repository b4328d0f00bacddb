/*
 * In-app purchase result codes; None is zero and Ok is one, followed by the failure reasons and
 * the exception kinds.
 */
namespace Hive.InAppPurchases
{
    public enum InAppResultCodes
    {
        None,
        Ok,
        Cancelled,
        Failed,
        NotSupported,
        ServiceUnavailabe,
        ItemUnavailable,
        ItemAlreadyOwned,
        VerificationFailed,
        CannotMakePayment,
        UnknownException,
        InvalidOperationException,
        BadRequestException
    }
}
