namespace SynoTia.Services.Entities.Prices
{
    public class Subscription
    {
    }
}
