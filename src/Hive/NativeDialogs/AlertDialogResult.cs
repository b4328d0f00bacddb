/*
 * Dialog results; Ok and Yes share the value 1, so they can't be told apart.
 */
namespace Hive.NativeDialogs
{
    public enum AlertDialogResult
    {
        None = 0x00,
        Ok = 0x01,
        Yes = 0x01,
        No = 0x02,
        Cancel = 0x03
    }
}
