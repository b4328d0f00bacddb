/*
 * A Windows standalone profile holding default screen settings, 1920 by 1080, full screen at
 * native resolution, all hidden from the inspector.
 */
using UnityEngine;
using Hive;
using Hive.Application;
using Hive.Json;

/// <summary>
/// Support for platform windows standalone.
/// </summary>
[AppProfileEntry("Standalone - Windows")]
public sealed class WindowsStandaloneAppProfile : AppProfile
{
	[HideInInspector]
	public bool ForceToApplyResolution;

	[HideInInspector]
	public bool DefaultIsFullScreen = true;

	[HideInInspector]
	public bool DefaultIsNativeResolution = true;

	[HideInInspector]
	public int DefaultScreenHeight = 1080;

	[HideInInspector]
	public int DefaultScreenWidth = 1920;

	public WindowsStandaloneAppProfile()
	{
	}
}
