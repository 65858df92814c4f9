namespace SynoTia.Services.Payment
{
    public class PaymentRequest
    {
    }
}
