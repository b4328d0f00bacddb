/*
 * Outcomes of a CMS update run, with Undefined as the zero default.
 */
namespace Hive.Cms
{
    public enum HiveCmsUpdaterResult
    {
        Undefined,
        Ok,
        Aborted,
        FailedWithException,
        FailedToRequestServicesData,
        ServicesDataIsNull
    }
}
