/*
 * A CMS API request whose result is an integer services data version.
 */
namespace Hive.Cms.Api
{
    public interface IServicesDataVersionRequest : IApiRequest
    {
        int ServicesDataVersion { get; }
    }
}
