/*
 * A static rate dialog reached through a lazily created instance. Here that instance is always the
 * dummy, so Supported is false and Show does nothing.
 */
using UnityEngine;
using Hive;

namespace Hive.NativeDialogs
{
	public abstract class RateDialog
	{
		private static RateDialog _instance;

		protected abstract bool SupportedImpl{ get; }

		protected abstract void ShowImpl();

		protected RateDialog()
		{
		}

		private static RateDialog Instance
		{
			get
			{
				if (_instance == null)
				{
					// The first use throws until HiveFoundation has started.
					HiveFoundation.AssertStarted();
					_instance = new RateDialog_Dummy();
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

		public static void Show()
		{
			Instance.ShowImpl();
		}
	}

	class RateDialog_Dummy : RateDialog
	{
		public RateDialog_Dummy()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return false;
			}
		}

		protected override void ShowImpl()
		{
		}
	}
}
