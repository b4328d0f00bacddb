/*
 * Button sets for an alert dialog, with values 0 to 3.
 */
namespace Hive.NativeDialogs
{
    public enum AlertDialogButtons
    {
        Ok = 0x00,
        OkCancal = 0x01,
        YesNo = 0x02,
        YesNoCancel = 0x03,
    }
}
