/*
 * Fetches a list of projects from the server and keeps the full list plus a random pick of up to
 * four. The fetch runs in a background task started during initialization, so the component first
 * renders with empty lists and re-renders once the data arrives. GoToPage navigates without using
 * its project ID.
 */
using SynoTia.Services.DTOs.Products;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace SynoTia.Components.Pages.HomePages
{
    public partial class FourPage : Layout.AppComponnetBase
    {
        /// <summary>
        /// Games keeps the whole response; CurrentGames is the random subset taken from it.
        /// </summary>
        List<ProjectViewModel> Games = new();
        List<ProjectViewModel> CurrentGames = new();

        private Random _random = new();

        protected override async Task OnInitializedAsync()
        {
            // This task is not awaited, so initialization finishes without waiting for the fetch;
            // LoadDataFromServer catches its own exceptions.
            _ = Task.Run(async () =>
            {
                await Task.Delay(100);
                await this.LoadDataFromServer();
                // Task.Run continues off the renderer's context, so StateHasChanged is marshalled
                // back through InvokeAsync.
                await InvokeAsync(StateHasChanged);
            });
            await base.OnInitializedAsync();
        }
        private async Task GoToPage(string topage, int? Project_ID = null)
        {
            try
            {
                NavigationManager.NavigateTo(topage ?? "");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in GoToPage: {ex.Message}");
            }
        }
        private async Task LoadDataFromServer()
        {
            try
            {
                var response = await HttpClient.GetFromJsonAsync<List<ProjectViewModel>>("GetProjectTenCategoryApp/9");
                // A null response becomes an empty list; when it is empty, CurrentGames keeps its
                // previous value.
                Games = response ?? new List<ProjectViewModel>();
                if (Games.Any())
                {
                    if (Games.Count > 4)
                    {
                        // Sorting by random keys shuffles the list, so 9 projects yield 4 distinct
                        // ones picked at random.
                        CurrentGames = Games.OrderBy(x => _random.Next()).Take(4).ToList();
                    }
                    else
                        CurrentGames = Games.ToList();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error loading data: {ex.Message}");
            }
        }
    }
}
