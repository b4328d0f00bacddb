using System;
using UnityEngine;
using Hive.Json;

namespace Hive
{
	/// <summary>
	/// Hive foundation.
	/// </summary>
	public abstract class HiveFoundation : FoundationBase
	{
		private bool _started;

		protected abstract void StartImpl();

		protected HiveFoundation()
		{
		}

		public static HiveFoundation Instance
		{
			get
			{
				// The Android foundation on the device, the dummy in the editor and elsewhere.
#if UNITY_ANDROID && !UNITY_EDITOR
				return FoundationBase.GetFoundationInstance<Foundation_Android>();
#else
				return FoundationBase.GetFoundationInstance<Foundation_Dummy>();
#endif
			}
		}

		public bool Started
		{
			get
			{
				return _started;
			}
		}

		public void Start()
		{
			// Start runs only once; after a failure it may be called again, because _started stays
			// false.
			if (_started)
			{
				return;
			}

			try
			{
				StartImpl();
				// Set only when StartImpl finished without throwing, so AssertStarted fails after
				// a start that threw.
				_started = true;
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogException(ex);
			}
		}

		public static void AssertStarted()
		{
			if (!Instance.Started)
			{
				throw new InvalidOperationException("Operation failed due Foundation is not started yet");
			}
		}
	}

	/// <summary>
	/// Foundation for Android platform.
	/// </summary>
	class Foundation_Android : HiveFoundation
	{
		private AndroidJavaClass _foundationClass;

		public Foundation_Android()
		{
		}

		void Awake()
		{
			_foundationClass = new AndroidJavaClass("org.hive.foundation.Foundation");
		}

		protected override void StartImpl()
		{
			GooglePlayAppProfile profile = AppProfile.GooglePlay;

			// The file provider authorities and the public key are sent before the native start
			// call.
			_foundationClass.CallStatic("setShareDialogFileProviderAuthorities", profile.GetSharedFilesProviderAuthorities());

			string encodedApplicationPublicKey = profile.EncodedApplicationPublicKey;

			// The key is sent only when one is configured.
			if (!String.IsNullOrEmpty(encodedApplicationPublicKey))
			{
				_foundationClass.CallStatic("setEncodedApplicationPublicKey", encodedApplicationPublicKey);
			}

			_foundationClass.CallStatic("start");
		}

		public override LogLevel LogLevel
		{
			get
			{
				// Each access creates a new Java class wrapper.
				AndroidJavaClass log = new AndroidJavaClass("org.hive.foundation.Log");
				return (LogLevel)log.CallStatic<int>("getLevel");
			}

			set
			{
				AndroidJavaClass log = new AndroidJavaClass("org.hive.foundation.Log");
				log.CallStatic("setLevel", (int)value);
			}
		}

		public override string InternalStoragePath
		{
			get
			{
				return _foundationClass.CallStatic<string>("getInternalStoragePath");
			}
		}

		public override string ExternalStoragePath
		{
			get
			{
				return _foundationClass.CallStatic<string>("getExternalStoragePath");
			}
		}
	}

	/// <summary>
	/// Dummy foundation for Unity editor and unsupported platforms.
	/// </summary>
	class Foundation_Dummy : HiveFoundation
	{
		public Foundation_Dummy()
		{
		}

		protected override void StartImpl()
		{
		}

		public override LogLevel LogLevel
		{
			get
			{
				return LogLevel.None;
			}

			set
			{
			}
		}
	}
}
