/*
 * Result codes: Ok through Busy take the values 0 to 3, and the error codes start at 100.
 */
namespace Facebook.Unity
{
    public enum FBResultCode
    {
        Ok,
        Cancelled,
        Failed,
        Busy,
        UnknownError = 100,
        FormatError = 101,
        AuthenticationError = 102,
        AccessTokenExpiredError = 103
    }
}
