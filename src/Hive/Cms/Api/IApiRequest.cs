using System.Collections;

namespace Hive.Cms.Api
{
    /// <summary>
    /// Defines a CMS API request.
    /// </summary>
    public interface IApiRequest
    {
        /// <summary>
        /// Determines whether request succeeded.
        /// </summary>
        bool Success { get; }

        /// <summary>
        /// Gets the result code.
        /// </summary>
        /// <value>The result code.</value>
        ApiResultCode ResultCode { get; }

        /// <summary>
        /// Sends this instance request.
        /// </summary>
        /// <returns>The send.</returns>
        IEnumerator Send();
    }
}
