/*
 * Payment contract that creates a payment request and verifies a payment, each returning the model
 * type it receives.
 */
using System.Threading.Tasks;

namespace SynoTia.Services.Payment
{
    public interface IPayment
    {
        Task<PaymentRequest> PaymentRequestAsync(PaymentRequest model);
        Task<PaymentVerification> PaymentVerificationAsync(PaymentVerification model);
    }
}
