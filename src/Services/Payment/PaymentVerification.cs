namespace SynoTia.Services.Payment
{
    public class PaymentVerification
    {
    }
}
