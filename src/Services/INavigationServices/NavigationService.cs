using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SynoTia.Services.INavigationServices
{
    public class NavigationService : INavigationService
    {
        private readonly NavigationManager _navigationManager;
        private readonly IJSRuntime _jsRuntime;

        public NavigationService(NavigationManager navigationManager, IJSRuntime jsRuntime)
        {
            _navigationManager = navigationManager;
            _jsRuntime = jsRuntime;
        }

        public async Task GoBackAsync() => await _jsRuntime.InvokeVoidAsync("history.back");

        public void NavigateTo(string uri, bool replace = false) => _navigationManager.NavigateTo(uri, replace: replace);
    }
}
