using Microsoft.AspNetCore.Components.Authorization;

namespace SynoTia.Services.Sessions
{
    /// <summary>
    /// Tells a page whether the current user is signed in, from the app's auth state.
    /// </summary>
    public class IsAuthentication
    {
        private readonly AuthenticationStateProvider _authStateProvider;

        public IsAuthentication(AuthenticationStateProvider authStateProvider)
        {
            _authStateProvider = authStateProvider;
        }

        public async Task<bool> IsAuthenticate()
        {
            var state = await _authStateProvider.GetAuthenticationStateAsync();
            return state.User.Identity?.IsAuthenticated == true;
        }
    }
}
