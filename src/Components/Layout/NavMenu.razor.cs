/*
 * Renders the sidebar menu modal and an admin-only story upload modal, and keeps the signed-in
 * user's details in shared state. OnInitializedAsync calls GetTokenAsync, which reads the stored
 * token, parses its UserID claim, fetches the user and wallet balance, and publishes them through
 * SettingMore.UserBasicDetail and UserSeessionDTo. The render methods read those values back.
 * After the first render, a PROFILEUPDATED subscription repeats that load, and Dispose removes the
 * subscription. AuthorizeView blocks choose between the profile and guest headers and gate the
 * role-only links. UploadFile posts the chosen file as multipart form data and reports the outcome
 * through the captured Toast and UploadMessage.
 */
using SynoTia.Components.Expaction;
using SynoTia.Services.DTOs;
using SynoTia.Services.Entities.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.JSInterop;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Headers;
using System.Net.Http.Json;

namespace SynoTia.Components.Layout
{
    public class NavMenu : AppComponnetBase, IDisposable
    {
        /// <summary>
        /// Absolute base for the upload endpoint and profile images. The user and balance lookups
        /// use relative paths instead, resolved against HttpClient's own base address.
        /// </summary>
        private const string ApiBaseUrl = "https://api.toolbox.example";
        /// <summary>
        /// Added with no value to every element built here. The same token also appears literally
        /// in each markup string, so both must stay identical for the scoped CSS to match.
        /// </summary>
        private const string ScopeId = "b-giufdgy1c3";

        #region Upload story

        /// <summary>
        /// Current user record, filled by GetTokenAsync or by a PROFILEUPDATED payload. Its
        /// FullName gates uploads and its ProfileImageName picks the avatar.
        /// </summary>
        private User _user = new User();

        /// <summary>
        /// File picked in the story modal; HandleFileSelected sets it and CloseModal clears it.
        /// </summary>
        private IBrowserFile? SelectedFile;
        /// <summary>
        /// Status text shown both in a toast and in the modal's alert box, which renders only while
        /// this is non-empty.
        /// </summary>
        private string? UploadMessage;
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes. A file of exactly that size passes the check in
        /// UploadFile; one byte more is rejected.
        /// </summary>
        const long MaxFileSize = 5 * 1024 * 1024;

        /// <summary>
        /// Sent as the title, link and linkText form fields; CloseModal resets all three to empty
        /// strings.
        /// </summary>
        private string Title = "";
        private string Link = "";
        private string LinkText = "";

        /// <summary>
        /// Bound to InputFile.OnChange. It keeps the event's File and clears any earlier status, so
        /// the alert stays hidden until the next upload attempt.
        /// </summary>
        private void HandleFileSelected(InputFileChangeEventArgs e)
        {
            SelectedFile = e.File;
            UploadMessage = null;
        }

        /// <summary>
        /// Checks run in order: no file, then size, then an empty FullName. Each failure sets a
        /// message, shows it and returns before any request is made. The file is then posted as
        /// multipart form data to UploadStoryItem, with the escaped full name and the user id in
        /// the path. The response status decides which message is shown.
        /// </summary>
        private async Task UploadFile()
        {
            if (SelectedFile == null)
            {
                UploadMessage = "هیچ استوری انتخاب نشده است.";
                toast.Show(UploadMessage, "");
                return;
            }

            if (SelectedFile.Size > MaxFileSize)
            {
                UploadMessage = "حجم استوری بیشتر از حد مجاز (5 مگابایت) است.";
                toast.Show(UploadMessage, "");
                return;
            }

            try
            {

                // The full name is part of the request path, so an empty one stops the upload
                // here.
                if (_user.FullName == null || _user.FullName == "")
                {
                    toast.Show("پروفایل و نام کاربری شما خالی میباشد", "");
                    return;
                }

                // Read from the session that GetTokenAsync fills from the token's UserID claim.
                int user_id = UserSeessionDTo.UserID;

                var content = new MultipartFormDataContent();
                // OpenReadStream takes the same limit and throws for a larger stream, so the
                // earlier check and this limit must change together. The await using keeps the
                // stream open until PostAsync has sent it.
                await using var fileStream = SelectedFile.OpenReadStream(MaxFileSize);
                var fileContent = new StreamContent(fileStream);
                // Passes the browser-reported content type on to the file part.
                fileContent.Headers.ContentType = new MediaTypeHeaderValue(SelectedFile.ContentType);

                content.Add(fileContent, "file", SelectedFile.Name);
                content.Add(new StringContent(Title), "title");
                content.Add(new StringContent(user_id.ToString()), "userId");
                content.Add(new StringContent(Link), "link");
                content.Add(new StringContent(LinkText), "linkText");

                // EscapeDataString stops spaces or slashes in the name from breaking the path; for
                // example, "first last" becomes first%20last.
                var response = await HttpClient.PostAsync($"{ApiBaseUrl}/UploadStoryItem/{Uri.EscapeDataString(_user.FullName)}/{user_id}", content);

                if (response.IsSuccessStatusCode)
                {
                    UploadMessage = "استوری با موفقیت آپلود شد!";

                    toast.Show(UploadMessage, "");

                }
                else
                {
                    // The error body is read as raw text and shown after the status name, for
                    // example "BadRequest - ..." following the prefix.
                    var error = await response.Content.ReadAsStringAsync();
                    UploadMessage = $"خطا: {response.StatusCode} - {error}";
                    toast.Show(UploadMessage, "");
                }
            }
            catch (Exception ex)
            {
                // Catches network failures and the OpenReadStream size exception alike, and shows
                // the exception's message.
                UploadMessage = "خطا در ارسال فایل: " + ex.Message;
                toast.Show(UploadMessage, "");
            }
        }

        /// <summary>
        /// Returns the upload form to its starting values: no file, no message and empty text
        /// fields.
        /// </summary>
        private void CloseModal()
        {
            UploadMessage = null;
            SelectedFile = null;
            Title = "";
            Link = "";
            LinkText = "";
        }



        #endregion
        /// <summary>
        /// Holds the Action returned by PubSubServices.Subscribe; it stays null until the first
        /// render has subscribed.
        /// </summary>
        private Action _unsubscribe;
        /// <summary>
        /// Subscribes on the first render only; Dispose removes the subscription.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                _unsubscribe = PubSubServices.Subscribe("PROFILEUPDATED", async payload =>
                {
                    // Null payloads are ignored. A payload of any type other than User makes the
                    // cast below throw.
                    if (payload == null)
                        return;

                    // If the stored token is valid, GetTokenAsync below replaces this again with
                    // the server's copy of the user. Without a token it returns early, and the
                    // published object stays.
                    _user = (User)payload;

                    await GetTokenAsync();                          // بازخوانی توکن/نقش و کاربر در کامپوننت
                    // The callback is not a Blazor event handler, so the component re-renders only
                    // through this explicit call.
                    StateHasChanged();
                });
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// The component renders again once this completes, so the profile header picks up the
        /// details that GetTokenAsync stored.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await GetTokenAsync();
            await base.OnInitializedAsync();
        }
        /// <summary>
        /// _unsubscribe is null when the component is disposed before its first render, hence the
        /// null-conditional call.
        /// </summary>
        public void Dispose()
        {
            _unsubscribe?.Invoke();
        }
        /// <summary>
        /// forceLoad true makes a full page load of /login rather than client-side routing.
        /// </summary>
        public void loginTo()
        {
            NavigationManager.NavigateTo("/login", true);
        }
        /// <summary>
        /// Clears the Token cookie through the JS setCookie function, then the shared user details,
        /// the session token and StorageService. It finishes by reloading / with forceLoad, so all
        /// in-memory state starts fresh.
        /// </summary>
        public async Task Loguot()
        {
            await JSRuntime.InvokeVoidAsync("setCookie", "Token", null, 30);
            SettingMore.UserBasicDetail = null;
            UserSeessionDTo.Token = null;
            await StorageService.ClearAsync();
            NavigationManager.NavigateTo("/", true);
        }

  
        /// <summary>
        /// Reads "Token" from storage. A missing key becomes the literal "Token", and surrounding
        /// double quotes are trimmed. That value is written to UserSeessionDTo.Token before any
        /// check, so the session holds "Token" when nothing is stored. For a real token, the method
        /// parses the UserID claim, fetches the user and the wallet balance, and stores a
        /// UserBasicDetail in SettingMore for the render methods. Any exception is only written to
        /// the console, and the previous UserBasicDetail stays in place.
        /// </summary>
        private async Task GetTokenAsync()
        {
     
            var token = (await StorageService.GetItemAsStringAsync("Token") ?? "Token").Trim('"');
          
            UserSeessionDTo.Token = token;
            try
            {
                if (  token != null && token != "" )
                {
                    // The fallback value means no token is stored; nothing is loaded or cleared in
                    // that case.
                    if (token == "Token")
                    {
                        return;
                    }

                    // ReadToken only parses the token. A malformed string throws and ends in the
                    // catch below, while a token that is not a JWT yields null here.
                    var jwt = new JwtSecurityTokenHandler().ReadToken(token) as JwtSecurityToken;
                    if (jwt == null) return;

                    // If the token has no UserID claim, FirstOrDefault returns null and .Value
                    // throws. A non-numeric value makes ToInt32 throw. The catch below handles
                    // both.
                    string userID = jwt.Claims.FirstOrDefault(u => u.Type == "UserID").Value;
                    UserSeessionDTo.UserID = Convert.ToInt32(userID);

                    // A relative path, resolved against HttpClient's base address. A null response
                    // leaves an empty User.
                    var userDb = await HttpClient.GetFromJsonAsync<User>("GetUserID/" + userID);

                    _user = userDb ?? new User();

                    // Convert.ToInt64 rounds the decimal to the nearest integer, with halves going
                    // to even: 1234.5 becomes 1234 and 1235.5 becomes 1236.
                    var balance = await HttpClient.GetFromJsonAsync<decimal>("GetBalanceWallet/" + userID);

                    // Only the first role name is kept; it is null when UserRoles is null or
                    // empty.
                    var uBasicDetail = new UserBasicDetail()
                    { 
                        Role = _user.UserRoles?.Select(a => a.RoleName).FirstOrDefault(),
                       Amount = Convert.ToInt64(balance),
                        Phone = _user.Phone,
                        FullName = _user.FullName,
                        ProfileImageName = _user.ProfileImageName,
                        GUIDPay = _user.GUIDPay,       
                    };  
                    // Shared state that BuildProfileHeader reads for name, phone and balance;
                    // Loguot sets it back to null.
                    SettingMore.UserBasicDetail = uBasicDetail;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        #region Layout

        /// <summary>
        /// Sequence numbers are fixed literals, and each helper owns a separate range (profile
        /// 18–52, guest 54–68, menu body 70–101, story modal 106–158). This keeps one number per
        /// source position across renders, as Blazor's diff expects.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Toast>(0);
            // Stores the rendered Toast instance in toast, which UploadFile uses to show messages.
            // The reference is set once this render has been applied.
            builder.AddComponentReferenceCapture(1, component => toast = (Toast)component);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "modal sidebarMenu -left fade");
            builder.AddAttribute(5, "id", "mdllSidebar-connected");
            builder.AddAttribute(6, "tabindex", "-1");
            builder.AddAttribute(7, "aria-labelledby", "exampleModalLabel");
            builder.AddAttribute(8, "aria-hidden", "true");
            builder.AddAttribute(9, ScopeId);
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-dialog modal-dialog-scrollable");
            builder.AddAttribute(12, ScopeId);
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-content");
            builder.AddAttribute(15, ScopeId);

            // The fragments ignore their AuthenticationState argument and return a helper as child
            // content. AuthorizeView shows the profile header to authenticated users and the guest
            // header to everyone else.
            RenderFragment<AuthenticationState> profileHeader = _ => BuildProfileHeader;
            RenderFragment<AuthenticationState> guestHeader = _ => BuildGuestHeader;
            builder.OpenComponent<AuthorizeView>(16);
            builder.AddAttribute(17, "Authorized", profileHeader);
            builder.AddAttribute(53, "NotAuthorized", guestHeader);
            builder.CloseComponent();
            builder.AddMarkupContent(69, "\r\n          \r\n            ");

            // Called directly, so its elements nest inside the modal-content div before the three
            // closes below.
            BuildMenuBody(builder);

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(102, "\r\n\r\n\r\n\r\n\r\n");

            // The story upload modal is placed in the page only for users in the admin role.
            RenderFragment<AuthenticationState> storyModal = _ => BuildStoryModal;
            builder.OpenComponent<AuthorizeView>(103);
            builder.AddComponentParameter(104, "Roles", "admin");
            builder.AddAttribute(105, "Authorized", storyModal);
            builder.CloseComponent();
        }

        private void BuildProfileHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "modal-header d-block pb-1");
            builder.AddAttribute(20, ScopeId);
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "un-user-profile");
            builder.AddAttribute(23, ScopeId);
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "image_user");
            builder.AddAttribute(26, ScopeId);
            // The null-conditional check covers a null _user as well as a missing image name.
            if (!string.IsNullOrEmpty(_user?.ProfileImageName))
            {
                // The same URL feeds both the webp source and the img element.
                var imageUrl = ApiBaseUrl + "/images/" + _user.ProfileImageName;
                builder.OpenElement(27, "picture");
                builder.AddAttribute(28, ScopeId);
                builder.OpenElement(29, "source");
                builder.AddAttribute(30, "srcset", imageUrl);
                builder.AddAttribute(31, "type", "image/webp");
                builder.AddAttribute(32, ScopeId);
                builder.CloseElement();
                builder.AddMarkupContent(33, "\r\n                                        ");
                builder.OpenElement(34, "img");
                builder.AddAttribute(35, "src", imageUrl);
                builder.AddAttribute(36, "alt", "image");
                builder.AddAttribute(37, ScopeId);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // Raw markup, so it carries the scope attribute literally instead of through
                // ScopeId.
                builder.AddMarkupContent(38, "<img src=\"/icon.png\" alt=\"default image\" class=\"default-avatar\" b-giufdgy1c3>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n                            ");

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "text-user");
            builder.AddAttribute(42, ScopeId);
            builder.OpenElement(43, "h3");
            builder.AddAttribute(44, ScopeId);
            // AddContent HTML-encodes the text; a null detail renders nothing.
            builder.AddContent(45, SettingMore.UserBasicDetail?.FullName);
            builder.CloseElement();
            builder.AddMarkupContent(46, "\r\n                                ");
            builder.OpenElement(47, "p");
            builder.AddAttribute(48, ScopeId);
            builder.AddContent(49, SettingMore.UserBasicDetail?.Phone);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(50, "\r\n\r\n                        ");

            builder.AddMarkupContent(51,
                "<button type=\"button\" class=\"btn btnClose\" data-bs-dismiss=\"modal\" aria-label=\"Close\" b-giufdgy1c3><i class=\"ri-close-fill\" b-giufdgy1c3></i></button>\r\n\r\n                        \r\n                        ");
            // The wallet balance (GetBalanceWallet) heads the card; "my profile" opens the profile
            // page (UserProfile).
            builder.AddMarkupContent(52,
                "<div class=\"cover-balance bgColor\" b-giufdgy1c3><div class=\"un-balance\" b-giufdgy1c3><div class=\"content-balance\" b-giufdgy1c3><div class=\"head-balance\" b-giufdgy1c3>" +
                $"<p b-giufdgy1c3>موجودی کیف پول</p><h3 b-giufdgy1c3>{(SettingMore.UserBasicDetail?.Amount ?? 0).ToString("N0", System.Globalization.CultureInfo.InvariantCulture)} تومان</h3></div></div></div>\r\n" +
                "                            <a href=\"/edit-profile\" class=\"btn btn-sm-size bg-white text-dark rounded-pill\" b-giufdgy1c3>\r\n" +
                "                                 پروفایل من\r\n" +
                "                            </a></div>");
            // Closes the modal-header div opened first in this method.
            builder.CloseElement();
        }

        /// <summary>
        /// AuthorizeView shows this to unauthenticated users; its login anchor calls loginTo on
        /// click.
        /// </summary>
        private void BuildGuestHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "modal-header");
            builder.AddAttribute(56, ScopeId);
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "welcome_em");
            builder.AddAttribute(59, ScopeId);
            builder.AddMarkupContent(60, "<h2 b-giufdgy1c3>به همه ابزار<span b-giufdgy1c3>.</span> خوش آمدید</h2>\r\n                            ");
            builder.AddMarkupContent(61,
                "<p b-giufdgy1c3>\r\n" +
                "                                برای استفاده بهتر از امکانات اپ، حتماً وارد حساب کاربری خود شوید!\r\n" +
                "                            </p>\r\n\r\n                            ");

            builder.OpenElement(62, "a");
            builder.AddAttribute(63, "class", "btn btn-md-size bg-primary text-white rounded-pill visited bgColor");
            builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, loginTo));
            builder.AddAttribute(65, ScopeId);
            builder.AddMarkupContent(66, "\r\n                                ورود به حساب کاربری\r\n                            ");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(67, "\r\n                        ");
            builder.AddMarkupContent(68,
                "<button type=\"button\" class=\"btn btnClose\" data-bs-dismiss=\"modal\" aria-label=\"بستن\" b-giufdgy1c3><i class=\"ri-close-fill\" b-giufdgy1c3></i></button>");
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the link list. The upload-video link shows for the article or admin role, because
        /// Roles is a comma-separated list where any one role matching is enough. The admin panel
        /// link shows for admin only, and logout shows for any authenticated user. The remaining
        /// items are static markup.
        /// </summary>
        private void BuildMenuBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "modal-body");
            builder.AddAttribute(72, ScopeId);
            builder.OpenElement(73, "ul");
            builder.AddAttribute(74, "class", "nav flex-column -active-links");
            builder.AddAttribute(75, ScopeId);

            builder.AddMarkupContent(76,
                "<li class=\"nav-item\" b-giufdgy1c3><a class=\"nav-link\" href=\"/Coffe\" b-giufdgy1c3><div class=\"icon_current\" b-giufdgy1c3><i class=\"ri-compass-line\" b-giufdgy1c3></i></div>\r\n" +
                "                            <div class=\"icon_active\" b-giufdgy1c3><i class=\"ri-compass-fill\" b-giufdgy1c3></i></div>\r\n" +
                "                            <span class=\"title_link\" b-giufdgy1c3>منو به یه قهوه دعوت کن</span></a></li>\r\n\r\n                    \r\n                  \r\n                    ");
            builder.AddMarkupContent(77, "<label class=\"title__label\" b-giufdgy1c3>سایر</label>\r\n\r\n                    ");

            RenderFragment<AuthenticationState> uploadVideoLink = _ => itemBuilder => itemBuilder.AddMarkupContent(81,
                "<li class=\"nav-item\" b-giufdgy1c3><a class=\"nav-link\" href=\"/upload-video\" b-giufdgy1c3><div class=\"icon_current\" b-giufdgy1c3><i class=\"ri-compass-line\" b-giufdgy1c3></i></div>\r\n" +
                "                                    <div class=\"icon_active\" b-giufdgy1c3><i class=\"ri-compass-fill\" b-giufdgy1c3></i></div>\r\n" +
                "                                    <span class=\"title_link\" b-giufdgy1c3>آپلود ویدیو </span></a></li>");
            builder.OpenComponent<AuthorizeView>(78);
            builder.AddComponentParameter(79, "Roles", "article,admin");
            builder.AddAttribute(80, "Authorized", uploadVideoLink);
            builder.CloseComponent();
            builder.AddMarkupContent(82, "\r\n\r\n                         ");

            RenderFragment<AuthenticationState> adminPanelLink = _ => itemBuilder => itemBuilder.AddMarkupContent(86,
                "<li class=\"nav-item\" b-giufdgy1c3><a class=\"nav-link\" href=\"/DashbordPannel\" b-giufdgy1c3><div class=\"icon_current\" b-giufdgy1c3><i class=\"ri-questionnaire-line\" b-giufdgy1c3></i></div>\r\n" +
                "                                    <div class=\"icon_active\" b-giufdgy1c3><i class=\"ri-questionnaire-fill\" b-giufdgy1c3></i></div>\r\n" +
                "                                    <span class=\"title_link\" b-giufdgy1c3>پنل ادمین</span></a></li>");
            builder.OpenComponent<AuthorizeView>(83);
            builder.AddComponentParameter(84, "Roles", "admin");
            builder.AddAttribute(85, "Authorized", adminPanelLink);
            builder.CloseComponent();
            builder.AddMarkupContent(87, "\r\n                    ");

            builder.AddMarkupContent(88,
                "<li class=\"nav-item\" b-giufdgy1c3><a class=\"nav-link\" href=\"/AboutUs\" b-giufdgy1c3><div class=\"icon_current\" b-giufdgy1c3><i class=\"ri-file-info-line\" b-giufdgy1c3></i></div>\r\n" +
                "                            <div class=\"icon_active\" b-giufdgy1c3><i class=\"ri-file-info-fill\" b-giufdgy1c3></i></div>\r\n" +
                "                            <span class=\"title_link\" b-giufdgy1c3>درباره همه ابزار</span></a></li>\r\n                    ");

            RenderFragment<AuthenticationState> logoutLink = _ => BuildLogoutLink;
            builder.OpenComponent<AuthorizeView>(89);
            builder.AddAttribute(90, "Authorized", logoutLink);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// An anchor without an href whose click runs Loguot; the inline cursor style keeps it
        /// looking clickable.
        /// </summary>
        private void BuildLogoutLink(RenderTreeBuilder builder)
        {
            builder.OpenElement(91, "li");
            builder.AddAttribute(92, "class", "nav-item");
            builder.AddAttribute(93, ScopeId);
            builder.OpenElement(94, "a");
            builder.AddAttribute(95, "class", "nav-link");
            builder.AddAttribute(96, "style", "cursor:pointer");
            builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Loguot));
            builder.AddAttribute(98, ScopeId);
            builder.AddMarkupContent(99, "<div class=\"icon_current\" b-giufdgy1c3><i class=\"ri-file-info-line\" b-giufdgy1c3></i></div>\r\n                                    ");
            builder.AddMarkupContent(100, "<div class=\"icon_active\" b-giufdgy1c3><i class=\"ri-file-info-fill\" b-giufdgy1c3></i></div>\r\n                                    ");
            builder.AddMarkupContent(101, "<span class=\"title_link\" b-giufdgy1c3>خروج از حساب</span>");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the admin modal for new stories. An alert shows UploadMessage when it is
        /// non-empty, InputFile reports the pick to HandleFileSelected, and the upload anchor runs
        /// UploadFile.
        /// </summary>
        private void BuildStoryModal(RenderTreeBuilder builder)
        {
            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "class", "modal sidebarMenu -left--fullScreen modal-filter fade");
            builder.AddAttribute(108, "id", "mdllAddStory");
            builder.AddAttribute(109, "tabindex", "-1");
            builder.AddAttribute(110, "aria-labelledby", "sidebarMenuLabel3");
            builder.AddAttribute(111, "aria-hidden", "true");
            builder.AddAttribute(112, ScopeId);
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "modal-dialog modal-dialog-scrollable");
            builder.AddAttribute(115, ScopeId);
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "modal-content");
            builder.AddAttribute(118, ScopeId);
            builder.AddMarkupContent(119,
                "<div class=\"modal-header\" b-giufdgy1c3><h3 class=\"title-modal\" b-giufdgy1c3>ایجاد استوری</h3>\r\n" +
                "                        <button type=\"button\" class=\"btn btnClose\" data-bs-dismiss=\"modal\" aria-label=\"Close\" b-giufdgy1c3><i class=\"ri-close-fill\" b-giufdgy1c3></i></button></div>\r\n                    ");

            builder.OpenElement(120, "div");
            builder.AddAttribute(121, "class", "modal-body");
            builder.AddAttribute(122, ScopeId);
            builder.OpenElement(123, "div");
            builder.AddAttribute(124, "class", "un-create-collectibles bg-white p-0");
            builder.AddAttribute(125, ScopeId);
            if (!string.IsNullOrEmpty(UploadMessage))
            {
                builder.OpenElement(126, "div");
                builder.AddAttribute(127, "class", "alert alert-info mt-3");
                builder.AddAttribute(128, ScopeId);
                builder.AddContent(129, UploadMessage);
                builder.CloseElement();
            }
            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", "form-group upload-form");
            builder.AddAttribute(132, ScopeId);
            builder.AddMarkupContent(133, "<h2 b-giufdgy1c3>Upload file</h2>\r\n                                ");
            builder.AddMarkupContent(134, "<p b-giufdgy1c3>Choose your file to upload</p>\r\n                                ");
            builder.OpenElement(135, "div");
            builder.AddAttribute(136, "class", "upload-input-form");
            builder.AddAttribute(137, ScopeId);
            builder.OpenComponent<InputFile>(138);
            builder.AddComponentParameter(139, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleFileSelected));
            builder.CloseComponent();
            builder.AddMarkupContent(140, "\r\n                                    ");
            builder.AddMarkupContent(141,
                "<div class=\"content-input\" b-giufdgy1c3><div class=\"icon\" b-giufdgy1c3><i class=\"ri-upload-cloud-line\" b-giufdgy1c3></i></div>\r\n" +
                "                                        <span b-giufdgy1c3>PNG, GIF, JPG, MP4 . Max 5 mb.</span></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(142, "\r\n                    ");

            builder.OpenElement(143, "div");
            builder.AddAttribute(144, "class", "modal-footer justify-content-center border-0 pt-2");
            builder.AddAttribute(145, ScopeId);
            builder.OpenElement(146, "div");
            builder.AddAttribute(147, "class", "footer-pages-forms");
            builder.AddAttribute(148, ScopeId);
            builder.OpenElement(149, "div");
            builder.AddAttribute(150, "class", "content");
            builder.AddAttribute(151, ScopeId);
            // The cancel button only dismisses the modal through Bootstrap attributes. It does not
            // call CloseModal, so the chosen file and the message remain.
            builder.AddMarkupContent(152,
                "<div class=\"links-clear-data\" b-giufdgy1c3><button type=\"button\" class=\"btn link-clear\" data-bs-toggle=\"modal\" data-bs-dismiss=\"modal\" b-giufdgy1c3><i class=\"ri-close-circle-line\" b-giufdgy1c3></i>\r\n" +
                "                                        <span b-giufdgy1c3>لغو</span></button></div>\r\n                                ");
            builder.OpenElement(153, "a");
            builder.AddAttribute(154, "class", "btn btn-bid-items");
            builder.AddAttribute(155, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UploadFile));
            builder.AddAttribute(156, ScopeId);
            builder.AddMarkupContent(157, "<p b-giufdgy1c3>آپلود استوری</p>\r\n                                    ");
            builder.AddMarkupContent(158, "<div class=\"ico\" b-giufdgy1c3><i class=\"ri-arrow-drop-right-line\" b-giufdgy1c3></i></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion
    }
}
