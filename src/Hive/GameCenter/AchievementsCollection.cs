/*
 * A GameCenter objects collection whose items are GcAchievement; it adds no members.
 */
namespace Hive.GameCenter
{
	public class AchievementsCollection : GameCenterObjectsCollection<GcAchievement>
	{
	}
}
