/*
 * Origin of game center data: Init, Local or Remote, with Init as zero.
 */
namespace Hive.GameCenter
{
    public enum DataSource
    {
        Init,
        Local,
        Remote
    }
}
