using Hive;
using Hive.NativeDialogs;
using UnityEngine;

namespace Hive.NativeDialogs
{
	public abstract class AlertDialog
	{
		private static AlertDialog _instance;

		protected abstract bool SupportedImpl{ get; }

		protected abstract void ShowImpl(string title, string text, AlertDialogButtons buttons, AlertDialogDelegate callback);

		protected AlertDialog()
		{
		}

		private static AlertDialog Instance
		{
			get
			{
				// The first use before the foundation has started throws
				// InvalidOperationException.
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();
#if UNITY_ANDROID && !UNITY_EDITOR
					_instance = new AlertDialog_Android();
#else
					_instance = new AlertDialog_Dummy();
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

		public static void Show(string title, string text, AlertDialogButtons buttons = AlertDialogButtons.Ok, AlertDialogDelegate callback = null)
		{
			Instance.ShowImpl(title, text, buttons, callback);
		}

		public static void Show(string text, AlertDialogButtons buttons = AlertDialogButtons.Ok, AlertDialogDelegate callback = null)
		{
			Instance.ShowImpl(null, text, buttons, callback);
		}
	}

	class AlertDialog_Android : AlertDialog
	{
		AndroidJavaClass _class;

		public AlertDialog_Android()
		{
			_class = new AndroidJavaClass("org.hive.foundation.dialogs.AlertDialog");
		}

		protected override bool SupportedImpl
		{
			get
			{
				return true;
			}
		}

		protected override void ShowImpl(string title, string text, AlertDialogButtons buttons, AlertDialogDelegate callback)
		{
			// Each call wraps the callback in a new proxy that the Java side calls back through.
			_class.CallStatic("show", title, text, (int)buttons, new AlertDialogCallback(callback));
		}
	}

	class AlertDialogCallback : AndroidJavaProxy
	{
		AlertDialogDelegate _callback;

		public AlertDialogCallback(AlertDialogDelegate callback) : base("org.hive.foundation.dialogs.AlertDialogCallback")
		{
			_callback = callback;
		}

		/// <summary>
		/// Called from Java by name through AndroidJavaProxy; the int is cast directly to
		/// AlertDialogResult.
		/// </summary>
		void onResult(int result)
		{
			if (_callback != null)
			{
				_callback((AlertDialogResult)result);
			}
		}
	}

	/// <summary>
	/// Dummy AlertDialog.
	/// </summary>
	class AlertDialog_Dummy : AlertDialog
	{
		public AlertDialog_Dummy()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return false;
			}
		}

		protected override void ShowImpl(string title, string text, AlertDialogButtons buttons, AlertDialogDelegate callback)
		{
			// Unsupported platforms report None at once, so callers are not left waiting.
			if (callback != null)
			{
				callback(AlertDialogResult.None);
			}
		}
	}
}
