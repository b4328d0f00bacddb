// Stand-in of the device's Java side of the foundation plug-in (org.hive.foundation): a plain phone
// that keeps what it is sent. Callbacks reach C# on a later frame through Engine.Post.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace org.hive.foundation
{
    public static class Foundation
    {
        /// <summary>
        /// What the foundation was sent, for a test to read.
        /// </summary>
        public static string ShareDialogFileProviderAuthorities;
        public static string EncodedApplicationPublicKey;
        public static bool Started;

        public static void setShareDialogFileProviderAuthorities(string authorities)
        {
            ShareDialogFileProviderAuthorities = authorities;
        }

        public static void setEncodedApplicationPublicKey(string key)
        {
            EncodedApplicationPublicKey = key;
        }

        public static void start()
        {
            Started = true;
        }

        public static string getInternalStoragePath()
        {
            return Folder("HIVE_INTERNAL_STORAGE", "internal");
        }

        public static string getExternalStoragePath()
        {
            return Folder("HIVE_EXTERNAL_STORAGE", "external");
        }

        /// <summary>
        /// A setting of the device: the environment variable, else the default.
        /// </summary>
        internal static string Setting(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private static string Folder(string setting, string name)
        {
            string path = Setting(setting, Path.Combine(Path.GetTempPath(), "hive-device", name));
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class Log
    {
        private static int _level;

        public static int getLevel()
        {
            return _level;
        }

        public static void setLevel(int level)
        {
            _level = level;
        }
    }
}

namespace org.hive.foundation.localnotifications
{
    public static class LocalNotifications
    {
        public class Notification
        {
            public string Title;
            public string Text;
            public long UtcMillis;
        }

        /// <summary>
        /// The phone's schedule by identifier, for a test to read.
        /// </summary>
        public static readonly Dictionary<string, Notification> Scheduled = new Dictionary<string, Notification>();

        public static void schedule(string identifier, string title, string text, long utcMillis)
        {
            Scheduled[identifier] = new Notification { Title = title, Text = text, UtcMillis = utcMillis };
        }

        public static void cancel(string identifier)
        {
            Scheduled.Remove(identifier);
        }

        public static void cancelAll()
        {
            Scheduled.Clear();
        }

        public static int count()
        {
            return Scheduled.Count;
        }
    }
}

namespace org.hive.foundation.dialogs
{
    public static class AlertDialog
    {
        private static readonly string[][] ButtonSets =
        {
            new[] { "OK" },
            new[] { "OK", "Cancel" },
            new[] { "Yes", "No" },
            new[] { "Yes", "No", "Cancel" },
        };

        public class Dialog
        {
            public string Title;
            public string Text;
            public string[] Buttons;
            internal AndroidJavaProxy Callback;
        }

        /// <summary>
        /// The dialogs on screen, the newest last.
        /// </summary>
        public static readonly List<Dialog> OnScreen = new List<Dialog>();

        public static void show(string title, string text, int buttons, AndroidJavaProxy callback)
        {
            OnScreen.Add(new Dialog { Title = title, Text = text, Buttons = ButtonSets[buttons], Callback = callback });
        }

        /// <summary>
        /// Stand-in call: the person taps a button of the newest dialog; its result (OK and Yes 1,
        /// No 2, Cancel 3) reaches the callback on the next frame.
        /// </summary>
        public static void Tap(string button)
        {
            Dialog dialog = OnScreen[OnScreen.Count - 1];
            if (Array.IndexOf(dialog.Buttons, button) < 0)
            {
                throw new ArgumentException("The dialog has no button " + button);
            }
            OnScreen.Remove(dialog);
            int result = (button == "Cancel") ? 3 : (button == "No") ? 2 : 1;
            Engine.Post(() => dialog.Callback.Invoke("onResult", new object[] { result }));
        }
    }

    public static class ShareDialog
    {
        public class Share
        {
            public string Text;
            public byte[] Png;
            public string FileProviderAuthorities;
        }

        /// <summary>
        /// Everything shared so far, for a test to read.
        /// </summary>
        public static readonly List<Share> Shared = new List<Share>();

        public static void show(string text, byte[] png)
        {
            Shared.Add(new Share { Text = text, Png = png, FileProviderAuthorities = Foundation.ShareDialogFileProviderAuthorities });
        }
    }
}
