/*
 * This provider builds the app's authentication state from a JWT. GetAuthenticationStateAsync
 * reads "Token" from local storage, parses it and creates a principal with UserID, Token and role
 * claims under the "JwtAuth" type. Any failure along the way yields the shared anonymous
 * principal. UpdateAuthenticationState reads the token from UserSeessionDTo.Token instead and
 * pushes the resulting state through NotifyAuthenticationStateChanged.
 */
using SynoTia.Services.DTOs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace SynoTia.Services.Authentication
{
    public class CustomAuthenticationStateProvider : AuthenticationStateProvider
    {
        [Inject]
        protected Blazored.LocalStorage.ILocalStorageService _localStorage { get; set; }

        /// <summary>
        /// A ClaimsIdentity without an authentication type reports IsAuthenticated as false, so
        /// this principal counts as signed out.
        /// </summary>
        private ClaimsPrincipal _anonymous = new ClaimsPrincipal(new ClaimsIdentity());
        public CustomAuthenticationStateProvider(Blazored.LocalStorage.ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
        }
        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            try
            {
                // A missing key becomes the literal "Token", which the check below treats the same
                // as an empty value.
                string result = await _localStorage.GetItemAsStringAsync("Token") ?? "Token";
                // This strips the quotes left by JSON string storage; for example, "\"abc\""
                // becomes abc.
                var tokenText = result.Trim('"');
                if (tokenText != null && tokenText != "" && tokenText != "Token")
                {
                    var token = new JwtSecurityTokenHandler()?.ReadToken(tokenText) as JwtSecurityToken;
                    // If the UserID or Role claim is absent, FirstOrDefault returns null and
                    // .Value throws. The catch block then returns the anonymous state, as it also
                    // does for a malformed token.
                    var UID = token.Claims.FirstOrDefault(u => u.Type == "UserID").Value;
                    var UserRole = token.Claims.FirstOrDefault(u => u.Type == "Role").Value;

                    return await Task.FromResult(new AuthenticationState(
                        new ClaimsPrincipal(
                            new ClaimsIdentity(
                                new List<Claim> {
                                        new Claim("UserID", UID),
                                        new Claim("Token", tokenText),
                                        new Claim(ClaimTypes.Role, UserRole),
                                }, "JwtAuth"))));
                }

                return await Task.FromResult(new AuthenticationState(_anonymous));

            }
            catch
            {
                return await Task.FromResult(new AuthenticationState(_anonymous));
            }


        }

        /// <summary>
        /// Reads the token from UserSeessionDTo.Token and notifies listeners with a principal built
        /// from its claims, or with the anonymous state when there is no token.
        /// </summary>
        public async Task UpdateAuthenticationState()
        {
            // Unlike GetAuthenticationStateAsync, this method reads the token from UserSeessionDTo
            // rather than from local storage.
            string result = UserSeessionDTo.Token;
            if (result == null || result == "")
            {
                NotifyAuthenticationStateChanged(Task.FromResult(new AuthenticationState(_anonymous)));
                return;
            }

            // Add claims
            var token = new JwtSecurityTokenHandler()?.ReadToken(result) as JwtSecurityToken;
            // If the token is not a JwtSecurityToken, the method returns without notifying, so
            // listeners keep their previous state.
            if (token is null) return;
            // There is no try block here, so a missing claim throws to the caller instead of
            // producing the anonymous state.
            var UID = token?.Claims.FirstOrDefault(u => u.Type == "UserID").Value;
            var UserRole = token?.Claims.FirstOrDefault(u => u.Type == "Role").Value;

            var claimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new List<Claim> {
                                            new Claim("UserID", UID),
                                            new Claim("Token", result),
                                            new Claim(ClaimTypes.Role, UserRole),
        }, "JwtAuth"));
            //  Change auth state of app adding claims
            NotifyAuthenticationStateChanged(Task.FromResult(new AuthenticationState(claimsPrincipal)));
        }
    }
}
