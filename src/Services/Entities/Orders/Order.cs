namespace SynoTia.Services.Entities.Orders
{
    public class Order
    {
    }
}
