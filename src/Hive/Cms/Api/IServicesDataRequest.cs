/*
 * A CMS API request that takes per-service versions and returns the services data as a JsonObject.
 */
using Hive.Json;

namespace Hive.Cms.Api
{
    public interface IServicesDataRequest : IApiRequest
    {
        void AddServiceVersion(string serviceId, int version);

        int ServicesDataVersion { get; }

        JsonObject GetServicesData();
    }
}
