/*
 * An iOS rate dialog that reports itself as supported and shows by calling a native function
 * linked in through __Internal.
 */
using Hive;
using Hive.NativeDialogs;
using UnityEngine;
using System.Runtime.InteropServices;

namespace Hive.NativeDialogs
{
	class RateDialog_iOS : RateDialog
	{
		public RateDialog_iOS()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return true;
			}
		}

		protected override void ShowImpl()
		{
			hiveRateDialog_show();
		}

		#region Native

		[DllImport("__Internal")]
		static extern void hiveRateDialog_show();

		#endregion
	}
}
