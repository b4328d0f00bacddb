/*
 * Callback reporting an ad type together with its AppodealResult.
 */
namespace Hive.Ads
{   
    public delegate void AppodealDelegate(AppodealAdType adType, AppodealResult result);
}
