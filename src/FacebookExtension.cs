using UnityEngine;

/// <summary>
/// Facebook extension settings.
/// </summary>
[System.Serializable]
public sealed class FacebookExtension : AppProfileExtension
{
	/// <summary>
	/// This extension may be disabled in the app profile.
	/// </summary>
	public override bool CanDisable { get { return true; } }
}
