/*
 * Edits the signed-in user's profile at /edit-profile inside the empty layout. On initialization
 * it copies the session's user ID into the model and fetches the stored user. The form fields bind
 * directly into that model, and the footer button sends it back with a PUT. Either upload button
 * reads the chosen file, shows it at once as a base64 preview, posts it as multipart data, and
 * then refetches the user so the cover follows the new image name. Results appear through the
 * captured toast. Uploads and successful saves also publish PROFILEUPDATED with the model so other
 * subscribers can refresh.
 */
using SynoTia.Components.Layout;
using SynoTia.Services.DTOs;
using SynoTia.Services.Entities.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Headers;
using System.Net.Http.Json;

namespace SynoTia.Components.Profile;

[Layout(typeof(Expaction.LayoutEmpty))]
[Route("/edit-profile")]
public class UserProfile : AppComponnetBase
{
    /// <summary>
    /// Scoped-CSS attribute that is added to each element built here so that the component's scoped
    /// selectors match. The markup strings below repeat the same attribute literally, so changing
    /// this value also means changing every one of those strings.
    /// </summary>
    private const string CssScope = "b-v4ab413tqo";
    /// <summary>
    /// Prefix for the stored profile image name. BuildRenderTree joins it with ProfileImageName to
    /// form the cover URL.
    /// </summary>
    private const string ImageBaseUrl = "https://api.toolbox.example/images/";
    /// <summary>
    /// Cover shown while ProfileImageName is null or empty, for example before the first fetch
    /// completes.
    /// </summary>
    private const string DefaultCoverImage = "/images/other/20.jpg";

    /// <summary>
    /// Starts as an empty User so the first render, which can run before the fetch finishes, has an
    /// object to bind the fields to.
    /// </summary>
    private User userModel = new();
    /// <summary>
    /// Data URL for the local preview. While it is empty, the picture area shows a placeholder
    /// sentence instead.
    /// </summary>
    private string uploadedImageUrl = string.Empty;
    private string messageClass = "alert-info";
    /// <summary>
    /// A second client with its own base address, used only by UpdateProfile. Reads and uploads go
    /// through the inherited HttpClient instead, so the two can target different hosts.
    /// </summary>
    HttpClient client = new()
    { BaseAddress = new("https://api.toolbox.example") };
    private string updateMessage = default!;

    protected override async Task OnInitializedAsync()
    {
        // The ID has to be in place before the fetch, because GetUserRefresh builds its request
        // URI from userModel.UserID.
        userModel.UserID = UserSeessionDTo.UserID;
        await GetUserRefresh();
        await base.OnInitializedAsync();


    }

    /// <summary>
    /// Loads the current user by ID and triggers a re-render. Initialization calls it, and so does
    /// a successful upload so that the new ProfileImageName reaches the cover image.
    /// </summary>
    private async Task GetUserRefresh()
    {
        try
        {
            var user = await HttpClient.GetFromJsonAsync<User>(requestUri: $"GetUserID/{userModel.UserID}");
            // A null JSON body is replaced by a new User, so the bindings and the cover logic
            // never dereference null.
            userModel = user ?? new User();
        }
        catch { }
        await InvokeAsync(() => StateHasChanged());
    }

    async Task SendEmail()
    {

    }

    /// <summary>
    /// Handles the InputFile change from either upload button. Each exit path sets the message,
    /// shows the toast and re-renders.
    /// </summary>
    async Task UploadImage(InputFileChangeEventArgs e)
    {
        try
        {
            var file = e.File;

            if (file == null)
            {
                messageClass = "alert-danger";
                updateMessage = "فایلی انتخاب نشده است.";
                toast.Show(updateMessage, messageClass);
                await InvokeAsync(StateHasChanged);
                return;
            }

            // 512000 bytes is the accepted limit. A 600000-byte file is rejected here with a
            // message, whereas OpenReadStream would otherwise throw once more than its maximum had
            // been read.
            if (file.Size > 512000)
            {
                messageClass = "alert-danger";
                updateMessage = "حجم فایل بیشتر از حد مجاز است.";
                toast.Show(updateMessage, messageClass);
                await InvokeAsync(StateHasChanged);
                return;
            }

            // The same limit is passed again because OpenReadStream enforces its own maximum. A
            // lower value here would break reads of files that passed the check above.
            using var stream = file.OpenReadStream(512000);
            using var ms = new MemoryStream();

            await stream.CopyToAsync(ms);

            // The bytes are buffered once and used both for the preview and for the upload body.
            var bytes = ms.ToArray();
            var base64String = Convert.ToBase64String(bytes);

            // The image/jpeg type is fixed whatever the file's real format. The preview is
            // rendered before the upload starts, so the user sees it even if the upload later
            // fails.
            uploadedImageUrl = $"data:image/jpeg;base64,{base64String}";
            await InvokeAsync(StateHasChanged);

            var content = new MultipartFormDataContent();
            // The server receives the bytes in a form field named file, under the original file
            // name.
            content.Add(new ByteArrayContent(bytes), "file", file.Name);

            // ارسال فایل به سرور
            var response = await HttpClient.PostAsync($"/api/Attachment/UploadProfileImage/{userModel.UserID}", content);

            if (response.IsSuccessStatusCode)
            {
                // Refetching replaces userModel, so field edits that have not been saved are
                // overwritten by the server copy.
                await GetUserRefresh();
                messageClass = "alert-success";
                updateMessage = "تصویر با موفقیت آپلود شد.";
                toast.Show(updateMessage, messageClass);
            }
            else
            {
                messageClass = "alert-danger";
                updateMessage = "آپلود تصویر ناموفق بود.";
                toast.Show(updateMessage, messageClass);
            }

            // This runs after both success and failure, so subscribers receive the model even when
            // the upload was rejected.
            PubSubServices.Publish("PROFILEUPDATED", userModel);

            await InvokeAsync(StateHasChanged);
        }
        catch (Exception ex)
        {
            messageClass = "alert-danger";
            updateMessage = "خطا در آپلود تصویر: " + ex.Message;
            toast.Show(updateMessage, messageClass);
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Saves the whole model, including every bound field, through the separate client.
    /// </summary>
    private async Task UpdateProfile()
    {
        try
        {

            var token = UserSeessionDTo.Token;
            if (!string.IsNullOrEmpty(token))
            {
                // The header is stored on the shared client's defaults, so it stays for later
                // calls from this component. Without a token, any header set earlier is left in
                // place.
                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", token);
            }

            // The body is the full userModel serialized as JSON; the ID appears in both the path
            // and the body.
            var response = await client.PutAsJsonAsync(requestUri: $"/UpdateUser/{userModel.UserID}", value: userModel);

            if (response.IsSuccessStatusCode)
            {
                messageClass = "alert-success";
                updateMessage = "اطلاعات با موفقیت به\u200cروزرسانی شد.";
                toast.Show(updateMessage, messageClass);

                // Only a successful save notifies subscribers.
                PubSubServices.Publish("PROFILEUPDATED", userModel);

                // Because the handler is an EventCallback bound to this component, Blazor also
                // re-renders after it finishes, so the failure branches still show their state.
                await InvokeAsync(StateHasChanged);
            }
            else
            {
                messageClass = "alert-danger";
                updateMessage = "خطا در به\u200cروزرسانی اطلاعات.";
                toast.Show(updateMessage, messageClass);
            }
        }
        catch (Exception ex)
        {
            messageClass = "alert-danger";
            updateMessage = "خطا در به\u200cروزرسانی اطلاعات: " + ex.Message;
            toast.Show(updateMessage, messageClass);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Example: an empty ProfileImageName gives DefaultCoverImage, while "a.jpg" gives
        // ImageBaseUrl followed by a.jpg. The result feeds both the webp source and the img
        // fallback.
        var coverImage = string.IsNullOrEmpty(userModel.ProfileImageName)
            ? DefaultCoverImage
            : ImageBaseUrl + userModel.ProfileImageName;

        builder.AddMarkupContent(0, "<header class=\"default heade-sticky\" b-v4ab413tqo><div class=\"un-title-page go-back\" b-v4ab413tqo><a href=\"Account\" class=\"icon visited\" b-v4ab413tqo><i class=\"ri-arrow-drop-right-line\" b-v4ab413tqo></i></a>\r\n        <h1 b-v4ab413tqo>ویرایش پروفایل</h1></div></header>\r\n");

        // The toast is opened as a child component so its instance can be captured for the
        // handlers above.
        builder.OpenComponent<Expaction.Toast>(1);
        // toast is assigned only after the first render has completed, so it is null before then.
        builder.AddComponentReferenceCapture(2, component => toast = (Expaction.Toast)component);
        builder.CloseComponent();
        builder.AddMarkupContent(3, " \r\n");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "id", "content");
        // Added as a name-only attribute, which emits the scope marker with no value.
        builder.AddAttribute(6, CssScope);
        builder.AddMarkupContent(7, "<div class=\"space-sticky\" b-v4ab413tqo></div>\r\n    \r\n    ");

        // Cover image and profile picture
        builder.OpenElement(8, "section");
        builder.AddAttribute(9, "class", "un-creator-ptofile");
        builder.AddAttribute(10, CssScope);
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "head");
        builder.AddAttribute(13, CssScope);

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "cover-image d-flex align-items-center justify-content-center overlay");
        builder.AddAttribute(16, CssScope);
        builder.OpenElement(17, "picture");
        builder.AddAttribute(18, CssScope);
        builder.OpenElement(19, "source");
        builder.AddAttribute(20, "srcset", coverImage);
        builder.AddAttribute(21, "type", "image/webp");
        builder.AddAttribute(22, CssScope);
        builder.CloseElement();
        builder.AddMarkupContent(23, "\r\n                    ");
        builder.OpenElement(24, "img");
        builder.AddAttribute(25, "src", coverImage);
        builder.AddAttribute(26, "alt", "تصویر کاور");
        builder.AddAttribute(27, CssScope);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(28, "\r\n                ");
        // The region gives the helper its own sequence space, so its 0–10 numbers cannot collide
        // with those of the parent. That is also why the same helper can be called twice, here and
        // again at sequence 61.
        builder.OpenRegion(29);
        // This button and the camera button below both call UploadImage, which posts to the
        // profile image endpoint.
        RenderUploadButton(builder, "btn btn-upload-text",
            "\r\n                        <span b-v4ab413tqo>بارگذاری عکس کاور</span>");
        builder.CloseRegion();
        builder.CloseElement();
        // Sequence numbers jump from 29 to 41 on purpose; they only need to be fixed per source
        // position and ascending, not continuous.
        builder.AddMarkupContent(41, "\r\n            ");

        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "text-user-creator");
        builder.AddAttribute(44, CssScope);
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "d-flex align-items-center");
        builder.AddAttribute(47, CssScope);
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "user-img d-flex align-items-center justify-content-center position-relative");
        builder.AddAttribute(50, CssScope);
        builder.OpenElement(51, "picture");
        builder.AddAttribute(52, CssScope);
        // Preview and placeholder use different sequence numbers, so the diff treats switching
        // between them as replacing one node with another.
        if (!string.IsNullOrEmpty(uploadedImageUrl))
        {
            builder.OpenElement(53, "img");
            builder.AddAttribute(54, "src", uploadedImageUrl);
            builder.AddAttribute(55, "alt", "پیش\u200cنمایش تصویر پروفایل");
            builder.AddAttribute(56, "class", "img-thumbnail");
            builder.AddAttribute(57, "style", "max-width: 150px; max-height: 150px;");
            builder.AddAttribute(58, CssScope);
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(59, "<p class=\"text-muted\" b-v4ab413tqo>تصویری انتخاب نشده است.</p>");
        }
        builder.CloseElement();
        builder.AddMarkupContent(60, "\r\n                        ");
        builder.OpenRegion(61);
        RenderUploadButton(builder, "btn btn-upload-icon",
            "\r\n\r\n                                <div class=\"icon\" b-v4ab413tqo><i class=\"ri-camera-line\" b-v4ab413tqo></i></div>");
        builder.CloseRegion();
        builder.CloseElement();
        builder.AddMarkupContent(73, "\r\n                    ");
        // This text asks for up to 1MB, but UploadImage rejects anything over 512000 bytes.
        builder.AddMarkupContent(74, "<div class=\"text\" b-v4ab413tqo><h3 class=\"size-15 weight-500\" b-v4ab413tqo>بارگذاری عکس پروفایل</h3>\r\n                        <p class=\"size-11 weight-400\" b-v4ab413tqo>ما توصیه می\u200cکنیم از فرمت JPG، PNG، SVG، WEBP یا GIF با ابعاد 300x300px و حداکثر اندازه 1MB استفاده کنید</p></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(75, "\r\n\r\n    ");

        // Profile form
        builder.OpenElement(76, "section");
        builder.AddAttribute(77, "class", "padding-20 form-edit-profile margin-b-20");
        builder.AddAttribute(78, CssScope);

        builder.OpenElement(79, "div");
        builder.AddAttribute(80, "class", "form-group");
        builder.AddAttribute(81, CssScope);
        builder.AddMarkupContent(82, "<label b-v4ab413tqo>نام کامل</label>\r\n            ");
        builder.OpenRegion(83);
        // The lambda writes into whatever userModel is current when the change event fires, so
        // edits land in the refetched object too.
        RenderBoundField(builder, "input", "text", "form-control", null, "نام کاربری را وارد کنید",
            userModel.FullName, value => userModel.FullName = value);
        builder.CloseRegion();
        builder.AddMarkupContent(90, "\r\n            ");
        builder.AddMarkupContent(91, "<div class=\"size-11 color-text form-text\" b-v4ab413tqo>نام کامل برای سایر کاربران قابل مشاهده نیست</div>");
        builder.CloseElement();
        builder.AddMarkupContent(92, "\r\n        ");

        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "form-group");
        builder.AddAttribute(95, CssScope);
        builder.AddMarkupContent(96, "<label b-v4ab413tqo>نام نمایشی</label>\r\n            ");
        builder.OpenRegion(97);
        RenderBoundField(builder, "input", "text", "form-control", null, "نام نمایشی خود را وارد کنید",
            userModel.UserName, value => userModel.UserName = value);
        builder.CloseRegion();
        builder.CloseElement();
        builder.AddMarkupContent(104, "\r\n        ");

        builder.OpenElement(105, "div");
        builder.AddAttribute(106, "class", "form-group");
        builder.AddAttribute(107, CssScope);
        builder.AddMarkupContent(108, "<label b-v4ab413tqo>توضیحات</label>\r\n            ");
        builder.OpenRegion(109);
        // A textarea takes no type but gets three rows; the helper skips attributes whose
        // arguments are null.
        RenderBoundField(builder, "textarea", null, "form-control", "3", "داستان خود را با دنیا به اشتراک بگذارید!",
            userModel.Description, value => userModel.Description = value);
        builder.CloseRegion();
        builder.CloseElement();
        builder.AddMarkupContent(116, "\r\n        ");

        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "form-group");
        builder.AddAttribute(119, CssScope);
        builder.AddMarkupContent(120, "<label b-v4ab413tqo>آدرس ایمیل</label>\r\n            ");
        builder.OpenRegion(121);
        RenderBoundField(builder, "input", "email", "form-control ", null, "ایمیل خود را وارد کنید",
            userModel.Email, value => userModel.Email = value);
        builder.CloseRegion();
        builder.AddMarkupContent(128, "<button class=\"btn btn-primary p-2 \" style=\"width:100%;margin-top:8px\" b-v4ab413tqo>ارسال کد</button>\r\n            ");
        builder.AddMarkupContent(129, "<div class=\"size-11 color-red form-text\" b-v4ab413tqo>به این آدرس ایمیل کد تایید ارسال میشه برای فعال سازی</div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(130, "\r\n\r\n    <div class=\"space-sticky-footer\" b-v4ab413tqo></div>\r\n\r\n    ");

        // Footer with the save button
        builder.OpenElement(131, "footer");
        builder.AddAttribute(132, "class", "footer-pages-forms");
        builder.AddAttribute(133, CssScope);
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "content");
        builder.AddAttribute(136, CssScope);
        builder.AddMarkupContent(137, "<div class=\"links-clear-data\" b-v4ab413tqo><a href=\"page-collectibles-details.html\" class=\"link-clear visited\" b-v4ab413tqo><i class=\"ri-close-circle-line\" b-v4ab413tqo></i>\r\n                    <span b-v4ab413tqo>حذف همه</span></a></div>\r\n            ");
        builder.OpenElement(138, "a");
        // EventCallback.Factory.Create with this as the receiver makes Blazor re-render the
        // component once the save task completes.
        builder.AddAttribute<MouseEventArgs>(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateProfile));
        builder.AddAttribute(140, "aria-label", "پروفایل");
        builder.AddAttribute(141, "class", "btn btn-bid-items visited");
        builder.AddAttribute(142, CssScope);
        builder.AddMarkupContent(143, "<p b-v4ab413tqo>به\u200cروزرسانی پروفایل</p>\r\n                ");
        builder.AddMarkupContent(144, "<div class=\"ico\" b-v4ab413tqo><i class=\"ri-arrow-drop-left-line\" b-v4ab413tqo></i></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds a button that wraps an InputFile, so clicking the visible label opens the file
    /// picker. Callers must wrap this in a region, because the sequence numbers start again at 0.
    /// </summary>
    private void RenderUploadButton(RenderTreeBuilder builder, string buttonClass, string labelMarkup)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "position-absolute");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "type", "button");
        builder.AddAttribute(5, "class", buttonClass);
        builder.AddAttribute(6, CssScope);
        builder.OpenComponent<InputFile>(7);
        // Each InputFile gets its own callback to UploadImage; the handler cannot tell which
        // button was used.
        builder.AddComponentParameter(8, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, UploadImage));
        builder.AddComponentParameter(9, "class", "form-control");
        builder.CloseComponent();
        // The label is raw markup, so callers must include the scope attribute themselves.
        builder.AddMarkupContent(10, labelMarkup);
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderBoundField(RenderTreeBuilder builder, string element, string? type, string cssClass,
        string? rows, string placeholder, string? value, Action<string?> setter)
    {
        builder.OpenElement(0, element);
        if (type != null)
        {
            builder.AddAttribute(1, "type", type);
        }
        builder.AddAttribute(2, "class", cssClass);
        if (rows != null)
        {
            builder.AddAttribute(3, "rows", rows);
        }
        builder.AddAttribute(4, "placeholder", placeholder);
        // FormatValue turns a null value into an empty attribute rather than the text "null".
        builder.AddAttribute(5, "value", BindConverter.FormatValue(value));
        // The binder fires on onchange, meaning when the field commits, usually on blur, not on
        // each keystroke. It then calls the setter with the converted string.
        builder.AddAttribute<ChangeEventArgs>(6, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
        // Marks value as updated by the browser event, so the next diff does not overwrite what
        // the user typed with the value from the older render.
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(7, CssScope);
        builder.CloseElement();
    }
}
