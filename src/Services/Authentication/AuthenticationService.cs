/*
 * The sign-in and registration DTOs are serialized with Newtonsoft and posted as UTF-8 JSON to the
 * backend through a single HttpClient. SignIn reads a TokenModel from the response body, stores
 * its token in the static SettingMore.Token and returns it. SignOut clears that same field.
 */
using SynoTia.Services.DTOs;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text;

namespace SynoTia.Services.Authentication
{
    public class AuthenticationService : IAuthenticationService
    {
        [Inject]
        protected HttpClient _httpClient { get; set; } = new HttpClient();


        public async Task<string> SignIn(SignInRequestDto dto)
        {
            var signin = JsonConvert.SerializeObject(dto);
            var httpRespons = await _httpClient.PostAsync("https://api.backend.example/", new StringContent(signin, Encoding.UTF8, "application/json"));
            TokenModel? result = httpRespons.Content.ReadFromJsonAsync<TokenModel>().Result;
            // If the body deserializes to null, the stored and returned token are both null.
            SettingMore.Token = result?.Token;
            return result?.Token;
        }

        /// <summary>
        /// The result depends only on whether the response status indicates success; the response
        /// body is ignored.
        /// </summary>
        public async Task<bool> Register(UserDto dto)
        {
            var request = JsonConvert.SerializeObject(dto);
            var httpRespons = await _httpClient.PostAsync("https://api.backend.example", new StringContent(request, Encoding.UTF8, "application/json"));
            if ((httpRespons ?? new HttpResponseMessage()).IsSuccessStatusCode)
                return await Task.FromResult(true);
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Forgets the token that SignIn stored.
        /// </summary>
        public Task SignOut()
        {
            SettingMore.Token = null;
            return Task.CompletedTask;
        }


    }
}
