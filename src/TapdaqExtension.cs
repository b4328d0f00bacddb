/*
 * Serializable app profile extension that holds AppId and ClientKey strings; its CanDisable always
 * returns true.
 */
using System;
using Hive;
using Hive.Ads;

[Serializable]
public sealed class TapdaqExtension : AppProfileExtension
{
    public string AppId;
    public string ClientKey;

    public override bool CanDisable
    {
        get
        {
            return true;
        }
    }
}
