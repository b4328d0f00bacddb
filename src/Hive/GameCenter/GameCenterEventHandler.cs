/*
 * Sender-and-args event handler for game center events.
 */
namespace Hive.GameCenter
{
    public delegate void GameCenterEventHandler(object sender, GameCenterEventArgs args);
}
