/*
 * Internal callback receiving a request id and a string message.
 */
namespace Hive
{
    internal delegate void StringResponseHandler(int requestId, string message);

}
