/*
 * In-app product kinds, with hexadecimal values 0 to 2.
 */
namespace Hive.InAppPurchases
{
    public enum InAppProductType
    {
        Undefined = 0x00,
        Consumable = 0x01,
        NonConsumable = 0x02,
    }
}
