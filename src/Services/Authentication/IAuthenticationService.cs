/*
 * Contract for signing in, which returns a string; registering a user, which returns a success
 * flag; and signing out.
 */
using SynoTia.Services.DTOs;
using System.Threading.Tasks;

namespace SynoTia.Services.Authentication
{
    public interface IAuthenticationService
    {
        Task<string> SignIn(SignInRequestDto dto);

        Task<bool> Register(UserDto dto);

        public Task SignOut();
    }
}
