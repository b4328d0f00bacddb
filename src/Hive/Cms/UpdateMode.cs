/*
 * Update trigger mode; Auto is zero and is therefore the default value.
 */
namespace Hive.Cms
{
    public enum UpdateMode
    {
        Auto,
        Manual
    }
}
