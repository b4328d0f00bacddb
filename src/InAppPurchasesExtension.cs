/*
 * Serializable settings for the in-app purchases extension, which can be disabled, with two
 * receipt-verifier toggles filtered to iOS profiles.
 */
using UnityEngine;
using Hive;
using Hive.InAppPurchases;
using Hive.Application;

/// <summary>
/// InAppPurchases extension settings.
/// </summary>
[System.Serializable]
public sealed class InAppPurchasesExtension : AppProfileExtension
{
	[AppProfileFilter(ProfileType = typeof(IosAppProfile)), ToggleLeft ("Enable iTunes Receipt Verifier")]
	public bool EnableItunesReceiptVerifier;

	/// <summary>
	/// Local verification is on by default, while the iTunes verifier starts off.
	/// </summary>
	[AppProfileFilter(ProfileType = typeof(IosAppProfile)), ToggleLeft]
	public bool EnableLocalReceiptVerifier = true;

	public override bool CanDisable { get { return true; } }
}
