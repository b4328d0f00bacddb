/*
 * Callback passing an achievement and the DataSource it came from.
 */
namespace Hive.GameCenter
{
    public delegate void AchievementEventHandler(GcAchievement achievement, DataSource source);
}
