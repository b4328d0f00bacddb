/*
 * A static share dialog that hands text and an optional image to a Java class. Show drops calls
 * that have neither text nor image and then uses a lazily created instance, made only after
 * HiveFoundation has started. That instance is the Android one on every platform, and TextureToPng
 * turns the image into PNG bytes first.
 */
using System;
using UnityEngine;
using Hive;
using Hive.NativeDialogs;

namespace Hive.NativeDialogs
{
	public abstract class ShareDialog
	{
		private static ShareDialog _instance;

		protected abstract bool SupportedImpl{ get; }

		protected abstract void ShowImpl(string text, Texture2D tex);

		protected ShareDialog()
		{
		}

		private static ShareDialog Instance
		{
			get
			{
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();
					// Built on first use, whatever the platform.
					_instance = new ShareDialog_Android();
				}

				return _instance;
			}
		}

		/// <summary>
		/// Both a null texture and a failed encode, which is logged, yield null, so the Java side
		/// receives no image.
		/// </summary>
		protected byte[] TextureToPng(Texture2D tex)
		{
			if (tex == null)
			{
				return null;
			}

			byte[] bytes = null;

			try
			{
				bytes = tex.EncodeToPNG();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}

			return bytes;
		}

		public static bool Supported
		{
			get
			{
				return Instance.SupportedImpl;
			}
		}

		public static void Show(string text, Texture2D tex = null)
		{
			// Nothing is shown when there is neither text nor a texture, but an empty text with a
			// texture is still shared.
			if (String.IsNullOrEmpty(text) && tex == null)
			{
				return;
			}

			Instance.ShowImpl(text, tex);
		}
	}
}

namespace Hive.NativeDialogs
{
	class ShareDialog_Android : ShareDialog
	{
		AndroidJavaClass _class;

		public ShareDialog_Android()
		{
			_class = new AndroidJavaClass("org.hive.foundation.dialogs.ShareDialog");
		}

		protected override bool SupportedImpl
		{
			get
			{
				return true;
			}
		}

		protected override void ShowImpl(string text, Texture2D tex)
		{
			// The image goes to Java as PNG bytes, or null when there is none.
			_class.CallStatic("show", text, TextureToPng(tex));
		}
	}
}
