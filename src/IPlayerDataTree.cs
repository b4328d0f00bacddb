/// <summary>
/// Reads and writes 32- and 64-bit integers by path; reads default to -1.
/// </summary>
public interface IPlayerDataTree
{
    int OptInt32FromPath(string path, int defaultValue = -1);

    long OptInt64FromPath(string path, long defaultValue = -1);

    void SetInt32ToPath(string path, int value);

    void SetInt64ToPath(string path, long value);
}
