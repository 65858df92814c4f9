/*
 * Builds the home page as a Blazor component whose markup is written by hand in BuildRenderTree: a
 * stories strip, a grid of frequently used tools, category tiles, a conversion section, an
 * other-tools section and a login prompt modal. On initialization it reads the signed-in state and
 * fills the project lists from cached home data. If online, it then refreshes them from the server
 * in the background and starts two timers: one re-renders every second, the other tries a silent
 * server refresh every two minutes. Each load path writes DataService's keyed dictionary into the
 * per-section list fields that the render reads. Tool clicks go through HandleItemClick, which
 * either opens the login modal or navigates, and Dispose stops the timers and connectivity
 * monitoring.
 */
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using SynoTia.Components.Pages.HomePages;
using SynoTia.Services.DTOs;
using SynoTia.Services.DTOs.Admin;
using SynoTia.Services.DTOs.Products;
using SynoTia.Services.ICacheServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using System.Timers;
using static SynoTia.Components.Pages.Accounts.Favorites;

namespace SynoTia.Components.Pages
{
    /// <summary>
    /// Reachable at /home. Because BuildRenderTree is overridden directly, any change to the markup
    /// must keep the sequence numbers unique and constant per source position, or the diffing
    /// between renders breaks.
    /// </summary>
    [Route("/home")]
    public class Home : AppComponnetBase, IDisposable
    {        // دسته بندی

        /// <summary>
        /// Category tiles for the category section; only the first eight are rendered. Filled from
        /// the cache in LoadFromCacheOnly and replaced in LoadDataAsync.
        /// </summary>
        private List<CategoryModel> category = new();
        // برنامه ها و ابزارهای نما
        private List<ProjectViewModel> starApp = new();

        // برای بازی ها
        private List<ProjectViewModel> Games = new();
        //تبدیل و هوش مصنوعی
        private List<ProjectViewModel> ConvertAndAi = new();
        //profrssion 1
        private List<ProjectViewModel> OneProject = new();
        //3
        private List<ProjectViewModel> ThreeProject = new();
        //4
        private List<ProjectViewModel> FourProject = new();
        //5 
        private List<ProjectViewModel> FiveProject = new();
        //9
        private List<ProjectViewModel> nineProject = new();


        /// <summary>
        /// Concatenation of the section lists, used only by the other-tools section, which shows
        /// its first four items. The order of concatenation therefore decides which projects appear
        /// there.
        /// </summary>
        private List<ProjectViewModel> _allProjects = new();




        /// <summary>
        /// Stories fetched during the cache load and handed to the initializeStories JavaScript
        /// function.
        /// </summary>
        private List<StoryModel> stories = new();



        /// <summary>
        /// Set from connectivity changes and after a failed LoadDataAsync.
        /// </summary>
        private bool isOffline = false;

        /// <summary>
        /// Fires every second only to force a re-render. It is created in StartTimer and disposed
        /// in Dispose.
        /// </summary>
        private System.Timers.Timer? timer;
        /// <summary>
        /// Fires every two minutes and triggers SilentUpdate when online and no smart update is
        /// running.
        /// </summary>
        private System.Timers.Timer? autoUpdateTimer;
        /// <summary>
        /// Incremented on each tick of the one-second timer.
        /// </summary>
        private int counter = 0;
        /// <summary>
        /// Read once during initialization. HandleItemClick uses it to decide whether a project
        /// that requires authentication opens the login modal.
        /// </summary>
        private bool _isLoggedIn;

        /// <summary>
        /// Blazor CSS isolation attribute, added as a value-less attribute to every element (and
        /// written literally inside the markup strings) so that the component's scoped styles
        /// match. Changing it here without changing the markup strings would split the elements
        /// between two scopes.
        /// </summary>
        private const string CssScope = "b-72v7mpq5rl";

        /// <summary>
        /// Services supplied by dependency injection. They are set before OnInitializedAsync runs,
        /// so every lifecycle method can use them.
        /// </summary>
        [Inject]
        private DataService DataService { get; set; }

        [Inject]
        private ConnectivityService ConnectivityService { get; set; }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private VersionCheckService VersionCheckService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The try/finally makes sure isLoading is cleared and a render is requested even if
            // the auth check or cache load throws. Errors are only written to the console.
            try
            {
                // شروع نمایش لودینگ
                isLoading = true;
                // Forces a render with the loading state before the first await, so the page shows
                // something while the auth state and cache are read.
                StateHasChanged();

                // The signed-in flag is taken once here. A later sign-in or sign-out while the
                // page is open does not update _isLoggedIn.
                var authState = await authStateProvider.GetAuthenticationStateAsync();
                _isLoggedIn = authState.User.Identity?.IsAuthenticated ?? false;

                // 1. اول از کش لود کن (سریع)
                await LoadFromCacheOnly();

                // 2. چک آنلاین بودن و آپدیت در پس‌زمینه
                bool isConnected = ConnectivityService.IsConnected;
                // The server refresh is fire-and-forget. OnInitializedAsync does not wait for it,
                // so isLoading turns false as soon as the cached data is in place, and the fresher
                // data replaces it later.
                if (isConnected)
                {
                    // آپدیت در پس‌زمینه؛ داده‌ها روی Dispatcher کامپوننت عوض می‌شوند
                    _ = Task.Run(async () =>
                    {
                        // Task.Run puts the work on the thread pool, so InvokeAsync moves
                        // LoadDataFromServer back onto the component's dispatcher, where the list
                        // fields may be safely reassigned and a render requested.
                        await InvokeAsync(LoadDataFromServer);
                        await InvokeAsync(StateHasChanged);
                    });
                }
                // The timers start after the cache load and regardless of connectivity. The
                // auto-update handler checks connectivity itself on each tick.
                StartTimer();

                // راه‌اندازی آپدیت خودکار پس‌زمینه
                StartAutoUpdateTimer();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error: {ex.Message}");
            }
            finally
            {
                // Runs on success and on failure, so the loading state never stays on after
                // initialization.
                isLoading = false;
                StateHasChanged();
            }
        }
        /// <summary>
        /// Creates the two-minute timer. It repeats because AutoReset is true and starts as soon as
        /// Enabled is set.
        /// </summary>
        private void StartAutoUpdateTimer()
        {
            // 120000 ms equals 2 minutes. Dispose stops the timer when the page is left.
            autoUpdateTimer = new System.Timers.Timer(120000); // 2 دقیقه
            // Elapsed is raised on a thread-pool thread. The handler skips the tick when offline
            // or while PerformSmartUpdate holds isUpdating, and otherwise runs SilentUpdate
            // through InvokeAsync so it touches component state on the dispatcher.
            autoUpdateTimer.Elapsed += async (sender, e) =>
            {
                if (ConnectivityService.IsConnected && !isUpdating)
                {
                    await InvokeAsync(async () => await SilentUpdate());
                }
            };
            autoUpdateTimer.AutoReset = true;
            autoUpdateTimer.Enabled = true;
        }

        /// <summary>
        /// Forces a server read of the home data, installs it and compares the old section sizes
        /// with the new ones to decide whether anything changed.
        /// </summary>
        private async Task SilentUpdate()
        {
            try
            {
                // دریافت تعداد فعلی از سرور
                var serverData = await DataService.LoadAllHomeData(forceRefresh: true);

                // A null or empty result leaves the current lists untouched, so a server that
                // returns nothing does not blank the page.
                if (serverData != null && serverData.Any())
                {
                    // مقایسه با تعداد فعلی
                    var currentCounts = new Dictionary<int, int>
                    {
                        [1] = OneProject.Count,
                        [2] = starApp.Count,
                        [3] = ThreeProject.Count,
                        [4] = FourProject.Count,
                        [5] = FiveProject.Count,
                        [6] = Games.Count,
                        [7] = ConvertAndAi.Count,
                        [8] = nineProject.Count
                    };

                    // The counts were captured in currentCounts just above, before the lists are
                    // replaced here. Capturing them after this call would compare the new data
                    // with itself.
                    AssignDataToCategories(serverData);

                    bool hasChanges = false;

                    // بررسی تغییرات
                    foreach (var category in serverData)
                    {
                        // Only keys 1 to 8 are compared. Other keys in the server data are
                        // ignored, and a key missing from the server data is not counted as a
                        // change. Example: OneProject had 5 items and the server sends key 1 with
                        // 6, so hasChanges becomes true and the loop stops at the first
                        // difference.
                        if (currentCounts.ContainsKey(category.Key))
                        {
                            if (currentCounts[category.Key] != category.Value.Count)
                            {
                                hasChanges = true;
                                break;
                            }
                        }
                    }

                    // When every compared count matches, only the last-update time is refreshed
                    // and a render is requested.
                    if (!hasChanges)
                    {
                        // فقط زمان آپدیت رو بروز کن
                        lastUpdateTime = DateTime.Now.ToString("HH:mm:ss");
                        StateHasChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Silent update error: {ex.Message}");
            }

        }

        /// <summary>
        /// Fills the page from DataService without forcing a refresh, so stored data can appear
        /// before any server round trip. Errors are logged and leave whatever was loaded so far.
        /// </summary>
        private async Task LoadFromCacheOnly()
        {
            try
            {
                // A null or empty dictionary keeps the initial empty lists.
                var allData = await DataService.LoadAllHomeData(forceRefresh: false);

                if (allData != null && allData.Any())
                {
                    AssignDataToCategories(allData);
                }

                // لود سریع از کش
                category = await DataService.GetCategories(forceRefresh: false);
                // همچنین برای داستان ها
                stories = await DataService.GetStories(forceRefresh: true);
                // The stories list is passed to JavaScript through JS interop, where it is
                // serialized as JSON. The call is skipped when there are no stories.
                if (stories != null && stories.Any())
                {
                    await JSRuntime.InvokeVoidAsync("initializeStories", stories);

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Cache load error: {ex.Message}");
            }
        }

        // 3. متد لود از سرور
        private async Task LoadDataFromServer()
        {
            // Any exception is written to the console and leaves the previously shown data in
            // place.
            try
            {
                // با یک درخواست HTTP واحد، همه اطلاعات را بگیرید
                var allData = await DataService.LoadAllHomeData(forceRefresh: true);

                // The lists and the update time change only when the server returns at least one
                // category.
                if (allData != null && allData.Any())
                {
                    AssignDataToCategories(allData);

                    lastUpdateTime = DateTime.Now.ToString("HH:mm:ss");
                    // Runs on the dispatcher because OnInitializedAsync calls this method through
                    // InvokeAsync.
                    StateHasChanged();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Server load error: {ex.Message}");
            }
        }
        /// <summary>
        /// Rebuilds categoryCounts from the given dictionary, one entry per key with that list's
        /// size. Keys outside 1 to 8 are included too, and keys absent from the dictionary
        /// disappear because of the Clear.
        /// </summary>
        private void UpdateCategoryCounts(Dictionary<int, List<ProjectViewModel>> data)
        {
            categoryCounts.Clear();
            foreach (var item in data)
            {
                categoryCounts[item.Key] = item.Value.Count;
            }
        }

        /// <summary>
        /// Records the current size of each section list, with the current time, through
        /// VersionCheckService. Failures are only logged, so a failed save does not stop
        /// PerformSmartUpdate.
        /// </summary>
        private async Task SaveCurrentCounts()
        {
            try
            {
                // The entry ids follow the order 1 to 7 and then 9, and nineProject's count is
                // saved under id 9.
                var counts = new List<VersionCheckService.CategoryCountModel>
        {
            new() { CategoryId = 1, ItemCount = OneProject.Count, LastUpdate = DateTime.Now },
            new() { CategoryId = 2, ItemCount = starApp.Count, LastUpdate = DateTime.Now },
            new() { CategoryId = 3, ItemCount = ThreeProject.Count, LastUpdate = DateTime.Now },
            new() { CategoryId = 4, ItemCount = FourProject.Count, LastUpdate = DateTime.Now },
            new() { CategoryId = 5, ItemCount = FiveProject.Count, LastUpdate = DateTime.Now },
            new() { CategoryId = 6, ItemCount = Games.Count, LastUpdate = DateTime.Now },
            new() { CategoryId = 7, ItemCount = ConvertAndAi.Count, LastUpdate = DateTime.Now },
            new() { CategoryId = 9, ItemCount = nineProject.Count, LastUpdate = DateTime.Now }
        };

                await VersionCheckService.SaveCategoriesCount(counts);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error saving counts: {ex.Message}");
            }
        }
        /// <summary>
        /// Asks VersionCheckService whether any stored category count differs. If one does, it
        /// fetches the changed ids, sets the banner message and flag, and updates those categories.
        /// </summary>
        private async Task CheckForContentChanges()
        {
            try
            {
                // چک تغییرات دسته‌ها
                var hasChanges = await VersionCheckService.HasAnyCategoryChanged();

                // Without changes nothing is rendered or altered.
                if (hasChanges)
                {
                    var changedCategories = await VersionCheckService.GetChangedCategories();

                    // آپدیت خودکار تغییرات
                    hasNewContent = true;
                    updateMessage = $"📢 {changedCategories.Count} دسته جدید دارند!";
                    // A changed flag with an empty id list still sets the message and flag, but no
                    // categories are fetched.
                    if (changedCategories.Count > 0)
                    {
                        await PerformSmartUpdate(changedCategories);
                    }

                    StateHasChanged();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error checking changes: {ex.Message}");
            }
        }
        /// <summary>
        /// Refetches only the categories whose ids are given, one request at a time, then rebuilds
        /// the combined list, saves the new counts and shows a toast.
        /// </summary>
        private async Task PerformSmartUpdate(List<int> changedCategories)
        {
            // isUpdating keeps two smart updates from running at once. The auto-update timer also
            // checks it before starting SilentUpdate.
            if (isUpdating) return;

            isUpdating = true;
            // There is no catch here: an exception from a fetch, the save or the toast propagates
            // to the caller, while the finally still clears isUpdating so later updates are not
            // blocked.
            try
            {
                foreach (var catId in changedCategories)
                {
                    // Ids 1 to 8 replace the matching list. Any other id is still fetched, but the
                    // switch discards its result.
                    var updatedItems = await DataService.UpdateSingleCategory(catId, true);

                    switch (catId)
                    {
                        case 1: OneProject = updatedItems; break;
                        case 2: starApp = updatedItems; break;
                        case 3: ThreeProject = updatedItems; break;
                        case 4: FourProject = updatedItems; break;
                        case 5: FiveProject = updatedItems; break;
                        case 6: Games = updatedItems; break;
                        case 7: ConvertAndAi = updatedItems; break;
                        case 8: nineProject = updatedItems; break;
                    }
                }

                // This rebuild concatenates seven lists and does not include nineProject.
                _allProjects = OneProject
                    .Concat(Games)
                    .Concat(FiveProject)
                    .Concat(FourProject)
                    .Concat(starApp)
                    .Concat(ThreeProject)
                    .Concat(ConvertAndAi)
                    .ToList();


                // ذخیره تعداد جدید
                await SaveCurrentCounts();

                // نمایش نتیجه
                await ShowUpdateNotification(changedCategories);

                // ریست flags
                hasNewContent = false;

                // hasNewContent is cleared before this render, so the banner state set in
                // CheckForContentChanges is gone by the time the page redraws.
                StateHasChanged();
            }
            finally
            {
                isUpdating = false;
            }
        }

        private async Task ShowUpdateNotification(List<int> changedCategories)
        {
            var message = $"✨ {changedCategories.Count} دسته بروزرسانی شد!";

            // Calls a JavaScript showToast function with the message, the "info" kind and 2000 as
            // the third argument.
            await JSRuntime.InvokeVoidAsync("showToast", message, "info", 2000);
        }
        /// <summary>
        /// Key-to-field map: 1 OneProject, 2 starApp, 3 ThreeProject, 4 FourProject, 5 FiveProject,
        /// 6 Games, 7 ConvertAndAi, 8 nineProject. A missing key leaves that field as a new empty
        /// list, not null, so Take and Count in the render never throw. The lists from the
        /// dictionary are assigned by reference, not copied.
        /// </summary>
        private void AssignDataToCategories(Dictionary<int, List<ProjectViewModel>> data)
        {
            OneProject = data.ContainsKey(1) ? data[1] : new List<ProjectViewModel>();
            starApp = data.ContainsKey(2) ? data[2] : new List<ProjectViewModel>();
            ThreeProject = data.ContainsKey(3) ? data[3] : new List<ProjectViewModel>();
            FourProject = data.ContainsKey(4) ? data[4] : new List<ProjectViewModel>();
            FiveProject = data.ContainsKey(5) ? data[5] : new List<ProjectViewModel>();
            Games = data.ContainsKey(6) ? data[6] : new List<ProjectViewModel>();
            ConvertAndAi = data.ContainsKey(7) ? data[7] : new List<ProjectViewModel>();
            nineProject = data.ContainsKey(8) ? data[8] : new List<ProjectViewModel>();

            // The order here (OneProject first) decides the other-tools section: with four or more
            // items in OneProject, only those items appear there.
            _allProjects = OneProject
                .Concat(Games)
                .Concat(FiveProject)
                .Concat(FourProject)
                .Concat(starApp)
                .Concat(ThreeProject)
                .Concat(ConvertAndAi)
                .Concat(nineProject)
                .ToList();

            // Keeps categoryCounts in step with the dictionary just installed.
            UpdateCategoryCounts(data);
        }
        /// <summary>
        /// Loads categories, stories and home data together and writes the section lists.
        /// OnConnectivityChanged uses it to reload after the connection comes back.
        /// </summary>
        private async Task LoadDataAsync(bool forceRefresh = false)
        {
            try
            {
                // لود دسته‌بندی‌ها
                var categoriesTask = DataService.GetCategories(forceRefresh);
                // All three tasks are started before any await, so the requests run concurrently
                // instead of one after another.
                var storiesTask = DataService.GetStories(forceRefresh: true);
                // لود پروژه‌ها
                var allProjectsTask = DataService.LoadAllHomeData(forceRefresh);

                // همزمان اجرا کن
                await Task.WhenAll(categoriesTask, storiesTask, allProjectsTask);

                // Task.WhenAll has already completed, so these awaits only unwrap the results. If
                // any task failed, WhenAll has already thrown into the catch.
                category = await categoriesTask;
                stories = await storiesTask;
                var allData = await allProjectsTask;

                // تقسیم داده‌ها به دسته‌ها
                OneProject = allData.ContainsKey(1) ? allData[1] : new List<ProjectViewModel>();
                // Only keys 1 to 7 are written here. nineProject and categoryCounts keep their
                // previous values in this path.
                starApp = allData.ContainsKey(2) ? allData[2] : new List<ProjectViewModel>();
                ThreeProject = allData.ContainsKey(3) ? allData[3] : new List<ProjectViewModel>();
                FourProject = allData.ContainsKey(4) ? allData[4] : new List<ProjectViewModel>();
                FiveProject = allData.ContainsKey(5) ? allData[5] : new List<ProjectViewModel>();
                Games = allData.ContainsKey(6) ? allData[6] : new List<ProjectViewModel>();
                ConvertAndAi = allData.ContainsKey(7) ? allData[7] : new List<ProjectViewModel>();

                // لیست کلی
                _allProjects = OneProject
                    .Concat(Games)
                    .Concat(FiveProject)
                    .Concat(FourProject)
                    .Concat(starApp)
                    .Concat(ThreeProject)
                    .Concat(ConvertAndAi)
                    .ToList();
                // The time uses a 24-hour HH:mm:ss format, for example 14:05:09.
                lastUpdateTime = DateTime.Now.ToString("HH:mm:ss");
                // فقط در صورت نیاز لاگ نمایش داده شود

                if (!forceRefresh && ConnectivityService.IsConnected)
                {
                    // لاگ فقط برای درخواست‌های جدید
                    await JSRuntime.InvokeVoidAsync("console.log", "Data refreshed from server");
                }
            }
            catch (Exception ex)
            {
                // On any failure the page is marked offline, and the lists keep whatever was
                // assigned before the exception.
                Console.WriteLine($"Error loading data: {ex.Message}");

                isOffline = true;
                if (category.Count == 0)
                {
                    var count = _allProjects.Count;

                }
            }
        }

        /// <summary>
        /// Handler for ConnectivityService.ConnectivityChanged, which Dispose unsubscribes. It may
        /// be raised off the dispatcher, so its UI work goes through InvokeAsync.
        /// </summary>
        private void OnConnectivityChanged(object sender, bool isConnected)
        {
            // به‌روزرسانی وضعیت آنلاین/آفلاین
            isOffline = !isConnected;

            // رفرش UI
            InvokeAsync(async () =>
            {
                // اگر دوباره آنلاین شدیم، داده‌ها را فقط یک‌بار بارگذاری کنیم
                if (isConnected && !isOffline)
                {
                    // A reconnect forces a full refresh of categories, stories and projects before
                    // the page redraws.
                    await LoadDataAsync(forceRefresh: true);
                }
                // Runs whether or not a reload happened, so the offline flag is reflected right
                // away.
                StateHasChanged();
            });
        }
        /// <summary>
        /// Drives a re-render once per second through OnTimerElapsed until Dispose stops it.
        /// </summary>
        private void StartTimer()
        {
            timer = new System.Timers.Timer(1000); // 1 second interval
            timer.Elapsed += OnTimerElapsed;
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        /// <summary>
        /// async void is the form the Elapsed event accepts. InvokeAsync marshals the render
        /// request onto the dispatcher because the timer fires on a thread-pool thread.
        /// </summary>
        private async void OnTimerElapsed(Object? sender, ElapsedEventArgs e)
        {
            counter++;
            await InvokeAsync(StateHasChanged); // شبیه observe() در Vue
        }

        /// <summary>
        /// JavaScript interop can run only after the DOM exists, so the sliders are set up here
        /// rather than during initialization.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                // The Swiper sliders are initialized once, on the first render only, so repeated
                // renders do not initialize them again.
                if (firstRender)
                {
                    await JSRuntime.InvokeVoidAsync("initializeSwiperBanner");
                    await JSRuntime.InvokeVoidAsync("initializeSwiperCreators");

                }
                // Runs after every render because sections and images can be re-rendered with new
                // data. The jQuery Lazy plugin then loads images that carry the lazy class from
                // their data-src attribute.
                await JSRuntime.InvokeVoidAsync("eval", "$(function () { $('.lazy').Lazy(); });");
            }

            catch (Exception ex)
            {
                // JavaScript errors are logged and do not stop the base call below.
                Console.WriteLine($"Error in OnAfterRenderAsync: {ex.Message}");
            }

            await base.OnAfterRenderAsync(firstRender);
        }


        /// <summary>
        /// The success toast is shown only for a success status; an error status shows the same
        /// error toast as a failed request.
        /// </summary>
        public async Task PostFlower(int Project_ID)
        {
            try
            {
                // The favorite pairs the clicked project with the user id from the session object.
                // It is posted as JSON to the AddFavorite path relative to HttpClient's base
                // address.
                FavlowerViewModel favorite = new FavlowerViewModel
                {
                    ProjectID = Project_ID,
                    UserID = UserSeessionDTo.UserID,

                };
                var response = await HttpClient.PostAsJsonAsync("AddFavorite", favorite);
                // Throws for any non-success status, which sends control to the catch and its
                // error toast.
                response.EnsureSuccessStatusCode();

                toast.Show("با موفقیت به علاقه مندی های شما اضافه شد");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in PostFlower: {ex.Message}");
                toast.Show("خطا در ارتباط با سرور", "خطا");
            }


        }

        /// <summary>
        /// Navigates inside the Blazor router without a full page reload. With an id the path gets
        /// it as a trailing segment: topage "/game" and id 12 give "/game/12". Without an id,
        /// topage is used as is.
        /// </summary>
        private async Task GoToPage(string topage, int? Project_ID = null)
        {
            try
            {
                if (Project_ID == null)
                {
                    NavigationManager.NavigateTo(topage, forceLoad: false);
                }
                else
                {
                    NavigationManager.NavigateTo($"{topage}/{Project_ID}", forceLoad: false);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error in GoToPage: {ex.Message}");
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The Toast component comes first so that its reference is captured on the first
            // render.
            builder.OpenComponent<Toast>(0);
            // Captures the Toast instance into toast, which PostFlower uses. Before the first render
            // completes, toast is not set yet.
            builder.AddComponentReferenceCapture(1, value => toast = (Toast)value);
            builder.CloseComponent();

            // The wrapper and content divs are opened here and closed only after the other-tools
            // section, so every section below is nested inside them.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "id", "wrapper");
            builder.AddAttribute(4, CssScope);
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "id", "content");
            builder.AddAttribute(7, CssScope);
            builder.AddMarkupContent(8, "<div class=\"space-sticky\" b-72v7mpq5rl></div>");

            // داستان ها
            builder.OpenElement(9, "section");
            // Stories section. It renders only the add-story button, which opens the #mdllAddStory
            // modal through Bootstrap's data attributes. The container with id stories is what the
            // initializeStories call addresses.
            builder.AddAttribute(10, "class", "margin-t-20 margin-b-10 stories-section");
            builder.AddAttribute(11, CssScope);
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "display-stories");
            builder.AddAttribute(14, CssScope);
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "swiper myStories");
            builder.AddAttribute(17, CssScope);
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "swiper-wrapper wrapper-stories");
            builder.AddAttribute(20, "id", "stories");
            builder.AddAttribute(21, CssScope);
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "swiper-slide space");
            builder.AddAttribute(24, CssScope);
            builder.OpenElement(25, "button");
            builder.AddAttribute(26, "type", "button");
            builder.AddAttribute(27, "class", "btn add-my-story");
            builder.AddAttribute(28, "data-bs-toggle", "modal");
            builder.AddAttribute(29, "data-bs-target", "#mdllAddStory");
            builder.AddAttribute(30, CssScope);
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "my_img");
            builder.AddAttribute(33, CssScope);
            builder.OpenElement(34, "img");
            builder.AddAttribute(35, "class", "lazy");
            // The profile image URL is built only when the user has a non-empty profile image
            // name; otherwise the local /icon.png is used. It goes into data-src, so the Lazy
            // plugin loads it after render.
            builder.AddAttribute(36, "data-src", !string.IsNullOrEmpty(SettingMore.UserBasicDetail?.ProfileImageName)
                ? "https://api.tools-portal.example/images/" + SettingMore.UserBasicDetail.ProfileImageName
                : "/icon.png");
            builder.AddAttribute(37, "alt", "my story");
            builder.AddAttribute(38, CssScope);
            // This chain of closes ends the img, the my_img div, the button, the slide, the
            // wrapper, the swiper, the display div and the section, in that order.
            builder.CloseElement();
            builder.AddMarkupContent(39, "<div class=\"icon\" b-72v7mpq5rl><i class=\"ri-add-fill\" b-72v7mpq5rl></i></div>");
            builder.CloseElement();
            builder.AddMarkupContent(40, "<div class=\"display-text\" b-72v7mpq5rl><span b-72v7mpq5rl>داستان های من</span></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // ابزارهای پرکاربرد
            builder.OpenElement(41, "section");
            builder.AddAttribute(42, "class", "unSwiper-cards mt-4");
            builder.AddAttribute(43, CssScope);
            builder.AddMarkupContent(44, "<div class=\"un-title-default\" b-72v7mpq5rl><div class=\"text\" b-72v7mpq5rl><h2 b-72v7mpq5rl>⚡ ابزارهای پرکاربرد</h2>\r\n                    <p b-72v7mpq5rl>جدیدترین و محبوب\u200Cترین ابزارهای روز دنیا</p></div>\r\n                <div class=\"un-block-right\" b-72v7mpq5rl><a href=\"CategoryDetails\" class=\"icon-back visited\" aria-label=\"iconBtn\" b-72v7mpq5rl><i class=\"ri-arrow-drop-left-line\" b-72v7mpq5rl></i></a></div></div>");
            // A region gives RenderToolGrid its own sequence-number space, so it can restart at 0
            // without clashing with the numbers used here.
            builder.OpenRegion(45);
            RenderToolGrid(builder, starApp.Take(4), "professional-icon-box-blue");
            builder.CloseRegion();
            builder.CloseElement();

            // A child component rendered between the tools and category sections, with no
            // parameters.
            builder.OpenComponent<DateHomePage>(46);
            builder.CloseComponent();

            // دسته بندی
            builder.AddMarkupContent(47, "<div class=\"un-title-default mt-3\" b-72v7mpq5rl><div class=\"text\" b-72v7mpq5rl><h2 b-72v7mpq5rl>دسته بندی</h2>\r\n                <p b-72v7mpq5rl>دسته بندی های منتخب</p></div>\r\n            <div class=\"un-block-right\" b-72v7mpq5rl><a href=\"/CategoryDetails\" class=\"icon-back visited\" aria-label=\"iconBtn\" b-72v7mpq5rl><i class=\"ri-arrow-drop-left-line\" b-72v7mpq5rl></i></a></div></div>");
            builder.OpenElement(48, "section");
            builder.AddAttribute(49, "class", "mt-3");
            builder.AddAttribute(50, CssScope);
            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "tools-grid");
            builder.AddAttribute(53, CssScope);
            // Shows at most eight categories. Each tile links to /CategoryDetails/ followed by the
            // category id and uses ImageCategory as the icon's CSS class.
            foreach (var cat in category.Take(8))
            {
                // Inside the loop each iteration reuses the same sequence numbers, which is how a
                // render tree marks repeated content from one source position.
                builder.OpenElement(54, "a");
                builder.AddAttribute(55, "class", "tool-item");
                builder.AddAttribute(56, "href", "/CategoryDetails/" + cat.Category_ID.ToString());
                builder.AddAttribute(57, "style", "text-decoration:none");
                builder.AddAttribute(58, CssScope);
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "professional-icon-box");
                builder.AddAttribute(61, "data-category", cat.CategoryName);
                builder.AddAttribute(62, CssScope);
                builder.OpenElement(63, "i");
                builder.AddAttribute(64, "class", cat.ImageCategory);
                builder.AddAttribute(65, CssScope);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "info");
                builder.AddAttribute(68, CssScope);
                builder.OpenElement(69, "strong");
                builder.AddAttribute(70, "class", "name");
                builder.AddAttribute(71, CssScope);
                builder.AddContent(72, cat.CategoryName);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // تبدیل
            builder.OpenElement(73, "section");
            builder.AddAttribute(74, "class", "margin-t-20 unList-creatores");
            builder.AddAttribute(75, CssScope);
            builder.AddMarkupContent(76, "<div class=\"un-title-default\" b-72v7mpq5rl><div class=\"text\" b-72v7mpq5rl><h2 b-72v7mpq5rl>\u200Cتبدیل</h2>\r\n            <p b-72v7mpq5rl>\u200C\u200C خدمات ما</p></div>\r\n        <div class=\"un-block-right\" b-72v7mpq5rl><a href=\"CategoryDetails\" class=\"icon-back\" aria-label=\"iconBtn\" b-72v7mpq5rl><i class=\"ri-arrow-drop-left-line\" b-72v7mpq5rl></i></a></div></div>");
            builder.OpenRegion(77);
            // The conversion section shows the first four items of nineProject, the list filled
            // from key 8.
            RenderToolGrid(builder, nineProject.Take(4), "professional-icon-box-green");
            builder.CloseRegion();
            builder.CloseElement();

            // دیگر ابزارها
            builder.OpenElement(78, "section");
            builder.AddAttribute(79, "class", "margin-t-20 unList-creatores");
            builder.AddAttribute(80, CssScope);
            builder.AddMarkupContent(81, "<div class=\"un-title-default\" b-72v7mpq5rl><div class=\"text\" b-72v7mpq5rl><h2 b-72v7mpq5rl>دیگر ابزارهای ما</h2>\r\n            <p b-72v7mpq5rl>با ابزارهای متنوع ما می\u200Cتوانید تجربه\u200Cای کارآمد و بهینه داشته باشید.</p></div>\r\n        <div class=\"un-block-right\" b-72v7mpq5rl><a href=\"CategoryDetails\" class=\"icon-back\" aria-label=\"iconBtn\" b-72v7mpq5rl><i class=\"ri-arrow-drop-left-line\" b-72v7mpq5rl></i></a></div></div>");
            builder.OpenRegion(82);
            // Shows the first four items of the combined list, so its content depends on the
            // concatenation order used when _allProjects was built.
            RenderToolGrid(builder, _allProjects.Take(4), "professional-icon-box");
            builder.CloseRegion();
            builder.CloseElement();

            // These closes end the content div and then the wrapper div opened at the top.
            builder.CloseElement();
            builder.CloseElement();

            // مودال نیاز به ورود
            if (_showLoginModal)
            {
                builder.OpenElement(83, "div");
                builder.AddAttribute(84, "class", "modal transition-bottom screenFull defaultModal mdlladd__rate fade " + (_showLoginModal ? "show" : ""));
                builder.AddAttribute(85, "id", "mdllUploadItemLogout");
                builder.AddAttribute(86, "tabindex", "-1");
                builder.AddAttribute(87, "aria-labelledby", "exampleModalLabel");
                builder.AddAttribute(88, "style", _showLoginModal ? "display: block; background: rgba(0,0,0,0.5);" : "display: none;");
                // The value here is the bool false, and Blazor omits an attribute whose value is
                // false, so aria-hidden does not appear in the rendered markup.
                builder.AddAttribute(89, "aria-hidden", !_showLoginModal);
                builder.AddAttribute(90, CssScope);
                builder.OpenElement(91, "div");
                builder.AddAttribute(92, "class", "modal-dialog");
                builder.AddAttribute(93, CssScope);
                builder.OpenElement(94, "div");
                builder.AddAttribute(95, "class", "modal-content");
                builder.AddAttribute(96, CssScope);

                builder.OpenElement(97, "div");
                builder.AddAttribute(98, "class", "modal-header");
                builder.AddAttribute(99, CssScope);
                builder.AddMarkupContent(100, "<h1 class=\"title-modal\" b-72v7mpq5rl>🔐 نیاز به ورود</h1>\r\n                ");
                builder.OpenElement(101, "button");
                builder.AddAttribute(102, "type", "button");
                builder.AddAttribute(103, "class", "btn btnClose");
                // An EventCallback created with this as receiver makes Blazor re-render the
                // component after the handler runs, which is why CloseModal needs no
                // StateHasChanged of its own.
                builder.AddAttribute(104, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
                builder.AddAttribute(105, "aria-label", "Close");
                builder.AddAttribute(106, CssScope);
                builder.AddMarkupContent(107, "<i class=\"ri-close-fill\" b-72v7mpq5rl></i>");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(108, "div");
                builder.AddAttribute(109, "class", "modal-body");
                builder.AddAttribute(110, CssScope);
                builder.OpenElement(111, "div");
                builder.AddAttribute(112, "class", "content-upload-item text-center");
                builder.AddAttribute(113, CssScope);
                builder.OpenElement(114, "p");
                builder.AddAttribute(115, CssScope);
                builder.AddMarkupContent(116, "\r\n                        برای استفاده از ");
                builder.OpenElement(117, "strong");
                builder.AddAttribute(118, CssScope);
                // The project name comes from the item that opened the modal. The null-conditional
                // keeps the render from throwing if _selectedItem is null.
                builder.AddContent(119, _selectedItem?.ProjectName);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(120, "<p b-72v7mpq5rl>\r\n                        باید وارد حساب کاربری خود شوید.\r\n                    </p>");
                builder.AddMarkupContent(121, "<p class=\"text-muted\" style=\"font-size: 12px; color: #6c757d; margin-top: 10px;\" b-72v7mpq5rl>\r\n                        ⏱\uFE0F ثبت\u200Cنام فقط ۲۰ ثانیه طول می\u200Cکشه!\r\n                    </p>");
                builder.OpenElement(122, "div");
                builder.AddAttribute(123, "class", "grid_buttonUpload");
                builder.AddAttribute(124, CssScope);
                builder.OpenElement(125, "a");
                // Both buttons are anchors without href, so the click handlers alone decide what
                // happens.
                builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToLoginPage));
                builder.AddAttribute(127, "class", "btn btn-create bg-primary text-white margin-b-20");
                builder.AddAttribute(128, CssScope);
                builder.AddMarkupContent(129, "\r\n                            ورود / ثبت\u200Cنام\r\n                        ");
                builder.CloseElement();
                builder.OpenElement(130, "a");
                builder.AddAttribute(131, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
                builder.AddAttribute(132, "class", "btn btn-create bg-white border-solid border-snow text-dark");
                builder.AddAttribute(133, CssScope);
                builder.AddMarkupContent(134, "\r\n                            بعداً\r\n                        ");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(135, "<div class=\"modal-footer border-0\" b-72v7mpq5rl><div class=\"env-pb\" b-72v7mpq5rl></div></div>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Writes one tools-grid div with a clickable tile for each given project, using
        /// iconBoxClass for the icon container. It is called inside a region, so the sequence
        /// numbers start at 0 here.
        /// </summary>
        private void RenderToolGrid(RenderTreeBuilder builder, IEnumerable<ProjectViewModel> projects, string iconBoxClass)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "tools-grid");
            builder.AddAttribute(2, CssScope);
            // An empty sequence still produces the empty grid div.
            foreach (var item in projects)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "tool-item");
                // The foreach variable is new on each iteration, so each tile's lambda passes its
                // own project to HandleItemClick.
                builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleItemClick(item)));
                builder.AddAttribute(6, CssScope);
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", iconBoxClass);
                builder.AddAttribute(9, CssScope);
                builder.OpenElement(10, "i");
                builder.AddAttribute(11, "class", item.BoxIcon);
                builder.AddAttribute(12, CssScope);
                builder.CloseElement();
                builder.AddMarkupContent(13, "<div class=\"icon-glow\" b-72v7mpq5rl></div>");
                builder.CloseElement();
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "info");
                builder.AddAttribute(16, CssScope);
                builder.OpenElement(17, "strong");
                builder.AddAttribute(18, "class", "name");
                builder.AddAttribute(19, CssScope);
                builder.AddContent(20, item.ProjectName);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        #region  Dispose

        /// <summary>
        /// Stops the counter and auto-update timers, unsubscribes from the connectivity event and
        /// stops monitoring in the shared service. countCheckTimer is not touched here.
        /// </summary>
        public void Dispose()
        {
            // Stopping before disposing ends further Elapsed events from the one-second timer.
            timer?.Stop();
            timer?.Dispose();
            autoUpdateTimer?.Dispose();
            //فقط رویداد را unsubscribe کنید نه DisposeAsync کل سرویس را
            ConnectivityService.ConnectivityChanged -= OnConnectivityChanged;
            // این خط اضافه شود تا سرویس هم کاملاً متوقف شود
            ConnectivityService.StopMonitoring();
        }

        private bool _showLoginModal = false;
        private ProjectViewModel? _selectedItem;
        /// <summary>
        /// Decides what a tool click does. A project that requires authentication, clicked by a
        /// user who was not signed in when the page initialized, opens the login modal instead of
        /// navigating.
        /// </summary>
        private async Task HandleItemClick(ProjectViewModel item)
        {
            // اگر نیاز به ورود دارد و کاربر لاگین نیست
            if (item.RequireAuth && !_isLoggedIn)
            {
                // Storing the item lets the modal show the project name, and the EventCallback
                // re-render makes the modal appear.
                _selectedItem = item;
                _showLoginModal = true;
                return;
            }

            // در غیر این صورت مستقیماً به صفحه هدایت کن
            if (item.IsGame)
            {
                // برای بازی‌ها
                await GoToPage(item?.GameUrl, item?.Project_ID);
            }
            else
            {
                // برای سایر پروژه‌ها
                await GoToPage(item?.UrlToPage);
            }
        }

        /// <summary>
        /// Hides the modal and forgets the item. The EventCallback that calls it triggers the
        /// re-render.
        /// </summary>
        private void CloseModal()
        {
            _showLoginModal = false;
            _selectedItem = null;
        }

        private void CloseModalOnOutside()
        {
            _showLoginModal = false;
            _selectedItem = null;
        }

        private void StopPropagation(MouseEventArgs e)
        {
        }

        private async Task GoToLoginPage()
        {
            // The modal is hidden before navigating. _selectedItem is left set.
            _showLoginModal = false;
            await GoToPage("/login");
        }
        /// <summary>
        /// True from construction until OnInitializedAsync reaches its finally.
        /// </summary>
        private bool isLoading = true;
        private string? lastUpdateTime = "";
        /// <summary>
        /// Guard flag that PerformSmartUpdate sets and clears and that the auto-update timer reads.
        /// </summary>
        private bool isUpdating = false;
        private bool hasNewContent = false;
        private string? updateMessage = "";
        private System.Timers.Timer? countCheckTimer;
        /// <summary>
        /// Size of each keyed list from the last dictionary passed to AssignDataToCategories.
        /// </summary>
        private Dictionary<int, int> categoryCounts = new();




        #endregion
    }
}
