using System;
using UnityEngine;
using Hive;

namespace Hive
{
	public class LocalNotification
	{
		private string _identifier;

		public LocalNotification(string identifier)
		{
			_identifier = identifier;
			// The title defaults to the product name from the active app profile.
			Title = AppProfile.Instance.ProductName;
		}

		public LocalNotification(string identifier, string text)
		{
			_identifier = identifier;
			Title = AppProfile.Instance.ProductName;
			Text = text;
		}

		public LocalNotification(string identifier, string title, string text)
		{
			_identifier = identifier;
			Title = title;
			Text = text;
		}

		public string Identifier
		{
			get
			{
				return _identifier;
			}
		}

		public string Title
		{
			get;
			set;
		}

		public string Text
		{
			get;
			set;
		}
	}

	public abstract class LocalNotifications
	{
		private static LocalNotifications _instance;

		protected abstract bool SupportedImpl { get; }
		protected abstract void RequestPermissionsImpl();
		protected abstract void ScheduleImpl(LocalNotification notification, DateTime date);
		protected abstract void CancelImpl(string identifier);
		protected abstract void CancelAllImpl();
		protected abstract int CountImpl { get; }

		protected LocalNotifications()
		{
		}

		private static LocalNotifications Instance
		{
			get
			{
				// Created lazily on first use and only after the foundation has started; before
				// that AssertStarted throws.
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();
#if UNITY_ANDROID && !UNITY_EDITOR
					_instance = new LocalNotifications_Android();
#else
					_instance = new LocalNotifications_Dummy();
#endif
				}

				return _instance;
			}
		}

		public static bool Supported
		{
			get
			{
				return Instance.SupportedImpl;
			}
		}

		public static void RequestPermissions()
		{
			Instance.RequestPermissionsImpl();
		}

		public static void Schedule(LocalNotification notification, DateTime date)
		{
			// Dates are compared in UTC so local and UTC DateTime values are treated alike; dates
			// at or before now are dropped with a warning.
			if (date.ToUniversalTime() <= DateTime.UtcNow)
			{
				Debug.LogWarning("Failed to schedule notification because specified date is less than or equal to DateTime.Now");
				return;
			}

			Instance.ScheduleImpl(notification, date);
		}

		public static void Schedule(string identifier, string text, DateTime date)
		{
			if (date.ToUniversalTime() <= DateTime.UtcNow)
			{
				Debug.LogWarning("Failed to schedule notification because specified date is less than or equal to DateTime.Now");
				return;
			}

			Instance.ScheduleImpl(new LocalNotification(identifier, text), date);
		}

		public static void Cancel(string identifier)
		{
			Instance.CancelImpl(identifier);
		}

		public static void CancelAll()
		{
			Instance.CancelAllImpl();
		}

		public static int Count
		{
			get
			{
				return Instance.CountImpl;
			}
		}
	}

	class LocalNotifications_Android : LocalNotifications
	{
		AndroidJavaClass _class = new AndroidJavaClass("org.hive.foundation.localnotifications.LocalNotifications");

		public LocalNotifications_Android()
		{
		}

		protected override bool SupportedImpl
		{
			get { return true; }
		}

		protected override void RequestPermissionsImpl()
		{
		}

		protected override void ScheduleImpl(LocalNotification notification, DateTime date)
		{
			// Java expects milliseconds, hence the Unix seconds value times 1000.
			_class.CallStatic("schedule", notification.Identifier, notification.Title, notification.Text, DateTimeExtension.ToUnixTimestamp(date) * 1000L);
		}

		protected override void CancelImpl(string identifier)
		{
			_class.CallStatic("cancel", identifier);
		}

		protected override void CancelAllImpl()
		{
			_class.CallStatic("cancelAll");
		}

		protected override int CountImpl
		{
			get
			{
				return _class.CallStatic<int>("count");
			}
		}
	}

	/// <summary>
	/// Dummy LocalNotifications for Unity and unsupported platforms.
	/// </summary>
	class LocalNotifications_Dummy : LocalNotifications
	{
		public LocalNotifications_Dummy()
		{
		}

		protected override bool SupportedImpl
		{
			get { return false; }
		}

		protected override void RequestPermissionsImpl()
		{
		}

		protected override void ScheduleImpl(LocalNotification notification, DateTime date)
		{
		}

		protected override void CancelImpl(string identifier)
		{
		}

		protected override void CancelAllImpl()
		{
		}

		protected override int CountImpl
		{
			get { return 0; }
		}
	}
}
