using UnityEngine;
using Hive.Application;
using Hive.Json;

/// <summary>
/// Support for platform Android.
/// </summary>
public class AndroidAppProfile : AppProfile
{
	[HideInInspector]
	public int BundleVersionCode = 1;
	
	public AndroidAppProfile()
	{
	}
	
	public string GetSharedFilesProviderAuthorities()
	{
		// Example: BundleId "com.a.b" gives "com.a.b.hive.sharedfilesprovider", which the native
		// share dialog receives as its file provider authority.
		return (BundleId + ".hive.sharedfilesprovider");
	}
}

/// <summary>
/// App profile extension.
/// </summary>
public abstract class AppProfileExtension : Hive.Application.AppProfileExtension
{
	protected AppProfileExtension()
	{
	}
}
