/*
 * Sender-and-args event handler for in-app purchase events.
 */
namespace Hive.InAppPurchases
{
    public delegate void InAppEventHandler(object sender, InAppEventArgs args);
}
