/*
 * Callback receiving the result selected in an alert dialog.
 */
namespace Hive.NativeDialogs
{
    public delegate void AlertDialogDelegate(AlertDialogResult result);
}
