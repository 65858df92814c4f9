/*
 * Serves the /videos page. It fetches the video list, shuffles a copy of it and marks the first
 * entry. It then hands the rendered items to a browser script after each render. The loading flag
 * is cleared in a finally block, so the page renders even when the fetch fails. The back action
 * calls a second script before going home, and disposal releases the timer once, guarded by a
 * flag.
 */
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using SynoTia.Services.DTOs.VideoModel;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Timers;
using System.Threading.Tasks;

namespace SynoTia.Components.Insta
{
    [Layout(typeof(LayoutEmpty))]
    [Route("/videos")]
    public partial class VideoPost : AppComponnetBase
    {
        [Inject] private IJSRuntime JS { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        private List<VideoModel> videos = new();
        private bool isPageLoading = true;

        private System.Timers.Timer timer;
        private int counter = 0;
        private bool _disposed = false;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                StartTimer();
                isPageLoading = true;
                // A null response becomes an empty list, so the code below can assume the list is
                // not null.
                var allVideos = await HttpClient.GetFromJsonAsync<List<VideoModel>>("GetAllVideo") ?? new List<VideoModel>();
                await Task.Run(() =>
                {
                    videos = RandomizeVideoList(allVideos);
                });
                if (videos.Any())
                {
                    for (int i = 0; i < videos.Count; i++)
                    {
                        // Only index 0 ends up true; every other entry is set to false, which
                        // overwrites any flag that came from the server.
                        videos[i].IsFirstVideo = (i == 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("خطا در دریافت ویدیوها: " + ex.Message);
                // Any failure leaves an empty list rather than partial data.
                videos = new List<VideoModel>();
            }
            finally
            {
                // Runs on success and on failure, so the loading state always clears before the
                // final render.
                isPageLoading = false;
                await InvokeAsync(StateHasChanged);
            }
        }

        private void StartTimer()
        {
        }

        private async void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_disposed) return;
            counter++;
            await InvokeAsync(StateHasChanged);
        }

        private List<VideoModel> RandomizeVideoList(List<VideoModel> originalList)
        {
            // Null, empty or single-item input is returned as the same instance, not copied.
            if (originalList == null || originalList.Count <= 1)
                return originalList;

            var random = new Random();
            // Works on a copy, so the caller's list keeps its order.
            var shuffledList = originalList.ToList();

            // Fisher–Yates shuffle: each position i swaps with a random j from 0 to i. For three
            // items, i=2 picks j from 0 to 2, then i=1 picks j from 0 to 1, so each of the six
            // orders is equally likely.
            for (int i = shuffledList.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                (shuffledList[i], shuffledList[j]) = (shuffledList[j], shuffledList[i]);
            }

            return shuffledList;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not only the first, so the script is called again each
            // time.
            InitializeReelsAsync();
            await base.OnAfterRenderAsync(firstRender);
        }

        private async Task InitializeReelsAsync()
        {
            try
            {
                await Task.Delay(150);
                await JS.InvokeVoidAsync("initReels");
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("خطا در راه‌اندازی Reels: " + ex.Message);
            }
        }

        private async Task GoBack()
        {
            try
            {
                // If the script call throws, the catch block still navigates home, so the user
                // leaves the page either way.
                await JS.InvokeVoidAsync("reinitReels");
                NavigationManager.NavigateTo("/", false, false);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("خطا در بازگشت: " + ex.Message);
                NavigationManager.NavigateTo("/", false, false);
            }
        }

        public async ValueTask DisposeAsync()
        {
            // Makes repeated calls do nothing once disposal has finished.
            if (_disposed) return;
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
            _disposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
