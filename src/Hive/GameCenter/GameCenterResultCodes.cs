/*
 * Game center result codes; None is zero, Ok is one, and the members from UnknownException on name
 * exception kinds.
 */
namespace Hive.GameCenter
{
    public enum GameCenterResultCodes
    {
        None,
        Ok,
        Failed,
        NotSupported,
        Busy,
        UnknownException,
        NotAvailableException,
        NotAuthenticatedException,
        InvalidStateException,
        BadRequestException
    }
}
