/// <summary>
/// Player data exposing a path-based tree, plus a way to mark it dirty.
/// </summary>
public interface IPlayerData
{
    IPlayerDataTree Data { get; }

    void SetDirty();
}
