/*
 * Tests of the Hive local notification, alert dialog and share dialog wrappers. After
 * StartFoundation, each test checks what reached the org.hive.foundation classes aliased Device:
 * the scheduled notifications, the dialog on screen with its tapped button, and the shared text
 * and PNG bytes. Dialog answers come back through a later frame, so those tests call Run before
 * checking.
 */
using System;
using System.Collections.Generic;
using Hive;
using Hive.NativeDialogs;
using UnityEngine;
using Xunit;
using Device = org.hive.foundation;

public class LocalNotificationsTests : HiveTest
{
    [Fact]
    public void ScheduleCancelAndCountReachThePhone()
    {
        // Count needs a started foundation; before that it throws.
        Assert.Throws<InvalidOperationException>(() => LocalNotifications.Count);
        StartFoundation();
        DateTime date = DateTime.UtcNow.AddHours(1);

        LocalNotifications.Schedule("a", "Come back", date);
        LocalNotifications.Schedule(new LocalNotification("b", "Title", "Text"), date.ToLocalTime());
        // Scheduling id "a" again replaces the first entry rather than adding one, which is why
        // the count is 2 and the text is "Replaced".
        LocalNotifications.Schedule("a", "Replaced", date);

        Assert.True(LocalNotifications.Supported);
        Assert.Equal(2, LocalNotifications.Count);
        Device.localnotifications.LocalNotifications.Notification a = Device.localnotifications.LocalNotifications.Scheduled["a"];
        // The two-string overload gives no title, and the test expects "Hive Test" as the title
        // used in that case.
        Assert.Equal("Hive Test", a.Title);
        Assert.Equal("Replaced", a.Text);
        // The expected value is the date in whole Unix seconds times 1000, so any sub-second part
        // of the date is dropped. Notification b was passed the same instant as local time and
        // must give the same milliseconds.
        Assert.Equal(new DateTimeOffset(date).ToUnixTimeSeconds() * 1000, a.UtcMillis);
        Assert.Equal(a.UtcMillis, Device.localnotifications.LocalNotifications.Scheduled["b"].UtcMillis);

        LocalNotifications.Cancel("a");
        Assert.Equal(1, LocalNotifications.Count);
        LocalNotifications.CancelAll();
        Assert.Equal(0, LocalNotifications.Count);
    }

    [Fact]
    public void ADateNowOrPastIsDroppedWithAWarning()
    {
        StartFoundation();

        // A local time one second ago and a UTC time five minutes ago are both dropped, and the
        // warning is logged.
        LocalNotifications.Schedule("a", "Late", DateTime.Now.AddSeconds(-1));
        LocalNotifications.Schedule(new LocalNotification("b"), DateTime.UtcNow.AddMinutes(-5));

        Assert.Equal(0, LocalNotifications.Count);
        Assert.Contains("Warning: Failed to schedule notification", Log.ToString());
    }
}

public class AlertDialogTests : HiveTest
{
    [Fact]
    public void TheTappedButtonReachesTheCallbackOnALaterFrame()
    {
        StartFoundation();
        List<AlertDialogResult> results = new List<AlertDialogResult>();

        AlertDialog.Show("Title", "Text", AlertDialogButtons.YesNoCancel, results.Add);
        // The tap happens at once, but the callback stays empty until the next frame delivers the
        // result.
        Device.dialogs.AlertDialog.Tap("Cancel");

        Assert.Empty(results);
        Run();
        Assert.Equal(new[] { AlertDialogResult.Cancel }, results);
        Assert.True(AlertDialog.Supported);
    }

    [Fact]
    public void ADialogWithoutTitleOrCallbackIsShown()
    {
        StartFoundation();

        // With only text given, the dialog is expected to have a null title and a single "OK"
        // button.
        AlertDialog.Show("Text only");
        Device.dialogs.AlertDialog.Dialog dialog = Device.dialogs.AlertDialog.OnScreen[0];
        Device.dialogs.AlertDialog.Tap("OK");
        Run();

        Assert.Null(dialog.Title);
        Assert.Equal("Text only", dialog.Text);
        Assert.Equal(new[] { "OK" }, dialog.Buttons);
    }
}

public class ShareDialogTests : HiveTest
{
    [Fact]
    public void TextAndImageAreSharedAsPng()
    {
        StartFoundation();

        ShareDialog.Show("Text only");
        // Four calls give three shares: empty text with no image records nothing. A text-only
        // share has no PNG, and an image-only share has null text.
        ShareDialog.Show(null, new Texture2D(4, 2));
        ShareDialog.Show("Both", new Texture2D(1, 1));
        ShareDialog.Show("", null);

        List<Device.dialogs.ShareDialog.Share> shared = Device.dialogs.ShareDialog.Shared;
        Assert.True(ShareDialog.Supported);
        Assert.Equal(3, shared.Count);
        Assert.Null(shared[0].Png);
        Assert.Null(shared[1].Text);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, shared[1].Png[0..4]);
        // Bytes 16 to 19 follow the 8-byte signature and the IHDR length and type, so they hold
        // the width big-endian: 4 here.
        Assert.Equal(4, (shared[1].Png[16] << 24) | (shared[1].Png[17] << 16) | (shared[1].Png[18] << 8) | shared[1].Png[19]);
        Assert.Equal("Both", shared[2].Text);
        // This is the authorities string that the Google Play profile derives from the bundle id.
        Assert.Equal("com.hive.test.hive.sharedfilesprovider", shared[2].FileProviderAuthorities);
    }
}
