/*
 * Subscription lengths; the default underlying values are 0, 1 and 2, in declaration order.
 */
namespace SynoTia.Services.Entities.Prices
{
    public enum SubscriptionType
    {
        OneMonth,
        TwoMonths,
        ThreeMonths
    }
}
