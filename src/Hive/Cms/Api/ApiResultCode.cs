/*
 * CMS API result codes; Undefined is zero and marks an unset result.
 */
namespace Hive.Cms.Api
{
    public enum ApiResultCode
    {
        Undefined,
        Ok,
        BadRequest,
        UnexpectedResponse,
        FailedToLoad,
        FailedToParse,
        UnknownError
    }
}
