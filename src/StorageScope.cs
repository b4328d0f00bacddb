/// <summary>
/// Storage scope selector: Active, Backup or Temp, where Active is zero and the default.
/// </summary>
public enum StorageScope
{
    Active,
    Backup,
    Temp
}
