namespace Hive.Cms.Api
{
    /// <summary>
    /// Defines HiveCms API client.
    /// </summary>
    public interface IHiveCmsClient
    {
        /// <summary>
        /// Creates a request for the services data.
        /// </summary>
        /// <returns>The services data request.</returns>
        IServicesDataRequest CreateServicesDataRequest();

        /// <summary>
        /// Creates a request for the services data version.
        /// </summary>
        /// <returns>The services data version request.</returns>
        IServicesDataVersionRequest CreateServicesDataVersionRequest();
    }
}
