/*
 * Serves as a shared base for Razor components. It exposes injected services as protected members
 * so that derived pages can use them without declaring their own injections. These include JS
 * interop, navigation, HTTP, authentication state and local storage. It also adds a helper that
 * wraps async handlers.
 */
using Blazored.LocalStorage;
using SynoTia.Components.Expaction;
using SynoTia.Services;
using SynoTia.Services.Canstract;
using SynoTia.Services.Sessions;
using SynoTia.Services.Utiliteis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Reflection.Metadata.Ecma335;
using System.Text.Json;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;
using SynoTia.Services.INavigationServices;

namespace SynoTia.Components.Layout
{
    public class AppComponnetBase : ComponentBase
    {
        [AutoInject]
        protected Toast toast;
        [Inject] protected IJSRuntime JSRuntime { get; set; }
        [Inject] protected NavigationManager NavigationManager { get; set; }
        [Inject] protected IsAuthentication IsAuthentication { get; set; }
        [Inject] protected IPubSubService PubSubServices { get; set; }
        [Inject] protected HttpClient HttpClient { get; set; }
        [Inject] protected AuthenticationStateProvider authStateProvider { get; set; }
        [Inject] protected INavigationService NavigationService { get; set; }
        [Inject] protected ILocalStorageService StorageService { get; set; }
        /// <summary>
        /// Returns a new delegate instead of running func now. When invoked, it awaits func and
        /// catches and discards every exception, so awaiting it always completes normally whether
        /// func succeeded or threw.
        /// </summary>
        public virtual Func<Task> WrapHandled(Func<Task> func)
        {
            return async () =>
            {

                try
                {
                    await func();
                }
                catch (Exception)
                {
                }
            };
        }

    }
}
