/*
 * Per-service update outcomes; Undefined is zero and marks an unset result.
 */
namespace Hive.Cms
{
    public enum ServiceUpdaterResult
    {
        Undefined,
        Ok,
        Failed,
        UnhandledException
    }
}
