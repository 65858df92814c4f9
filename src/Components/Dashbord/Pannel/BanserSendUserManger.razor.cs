/*
 * Runs a routed Blazor page that lists records from a web API and lets the user add, edit and
 * delete them through a modal form. OnAfterRenderAsync starts the first load, and LoadUsers fills
 * the users list that the table renders. The form edits currentUser, a detached copy of a row or a
 * blank record. HandleFileUpload keeps the picked file and builds a preview, and HandleSave posts
 * or puts the fields and that file as multipart form data. A successful save or delete reloads the
 * whole list. Every visible change is driven by the private fields, so each handler that changes
 * them asks for a re-render.
 */
namespace SynoTia.Components.Dashbord.Pannel
{
    using Blazored.LocalStorage;
    using SynoTia.Components.Layout;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Threading.Tasks;

    /// <summary>
    /// The page is reached at the "/banser" path and builds its markup in code through
    /// BuildRenderTree rather than from a markup file.
    /// </summary>
    [Route("/banser")]
    public class BanserSendUserManger : AppComponnetBase
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Rows shown in the table; it is replaced wholesale by each successful LoadUsers call,
        /// never edited in place.
        /// </summary>
        private List<BanserSendUser> users = new List<BanserSendUser>();
        /// <summary>
        /// Model bound to the EditForm; an Id of 0 marks a new record, which picks both the dialog
        /// title and POST over PUT when saving.
        /// </summary>
        private BanserSendUser currentUser = new BanserSendUser();
        /// <summary>
        /// Starts true so the first render shows the spinner until LoadUsers finishes.
        /// </summary>
        private bool isLoading = true;
        private bool showModal = false;
        private bool isSaving = false;
        /// <summary>
        /// Holds a base64 data URL of the resized picked image; while non-null it takes precedence
        /// over the stored image in the dialog.
        /// </summary>
        private string previewImageUrl;
        /// <summary>
        /// The original picked file, not the resized preview; HandleSave uploads this file as is.
        /// </summary>
        private IBrowserFile? selectedFile;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are literals tied to source position so Blazor can diff renders;
            // repeating them across loop iterations is expected, and they must not be computed at
            // run time.
            builder.OpenComponent<EditForm>(0);
            builder.AddComponentParameter(1, "Model", currentUser);
            // HandleSave runs only after DataAnnotations validation of currentUser passes, so an
            // empty Name or an overlong field never reaches the API.
            builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleSave));
            builder.AddComponentParameter(3, "class", "needs-validation");
            // The novalidate attribute turns off the browser's own checks, leaving validation to
            // the DataAnnotationsValidator below.
            builder.AddComponentParameter(4, "novalidate", true);
            builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => childBuilder =>
            {
                childBuilder.OpenComponent<DataAnnotationsValidator>(6);
                childBuilder.CloseComponent();
                childBuilder.AddMarkupContent(7, "\r\n    ");
                childBuilder.OpenComponent<ValidationSummary>(8);
                childBuilder.CloseComponent();
                childBuilder.AddMarkupContent(9, "\r\n\r\n    \r\n    ");

                // پنجره ویرایش / افزودن
                childBuilder.OpenElement(10, "div");
                // The dialog is shown by toggling CSS classes from showModal rather than through
                // script, so hiding it is just a re-render with showModal false.
                childBuilder.AddAttribute(11, "class", showModal ? "modal fade show d-block" : "modal fade");
                childBuilder.AddAttribute(12, "tabindex", "-1");
                childBuilder.AddAttribute(13, "role", "dialog");
                childBuilder.AddAttribute(14, "style", "background-color: rgba(0,0,0,0.5);");
                childBuilder.OpenElement(15, "div");
                childBuilder.AddAttribute(16, "class", "modal-dialog modal-dialog-centered modal-lg");
                childBuilder.AddAttribute(17, "role", "document");
                childBuilder.OpenElement(18, "div");
                childBuilder.AddAttribute(19, "class", "modal-content");

                childBuilder.OpenElement(20, "div");
                childBuilder.AddAttribute(21, "class", "modal-header bg-primary text-white");
                childBuilder.OpenElement(22, "h5");
                childBuilder.AddAttribute(23, "class", "modal-title");
                childBuilder.AddMarkupContent(24, "<i class=\"fas fa-user-edit me-2\"></i>\r\n                        ");
                // The title has two variants: the first when currentUser.Id is 0 (new record), the
                // second when editing an existing one.
                childBuilder.AddContent(25, currentUser.Id == 0 ? "افزودن کاربر جدید" : "ویرایش کاربر");
                childBuilder.CloseElement();
                childBuilder.AddMarkupContent(26, "\r\n                    ");
                childBuilder.OpenElement(27, "button");
                childBuilder.AddAttribute(28, "type", "button");
                childBuilder.AddAttribute(29, "class", "btn-close btn-close-white");
                childBuilder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.AddMarkupContent(31, "\r\n\r\n                ");

                childBuilder.OpenElement(32, "div");
                childBuilder.AddAttribute(33, "class", "modal-body");
                childBuilder.OpenElement(34, "div");
                childBuilder.AddAttribute(35, "class", "row");
                childBuilder.OpenElement(36, "div");
                childBuilder.AddAttribute(37, "class", "col-md-8");

                childBuilder.OpenElement(38, "div");
                childBuilder.AddAttribute(39, "class", "mb-3");
                childBuilder.AddMarkupContent(40, "<label for=\"name\" class=\"form-label\">نام *</label>\r\n                                ");
                childBuilder.OpenComponent<InputText>(41);
                childBuilder.AddComponentParameter(42, "id", "name");
                childBuilder.AddComponentParameter(43, "class", "form-control");
                childBuilder.AddComponentParameter(44, "Value", currentUser.Name);
                // ValueChanged writes typed text straight into currentUser, and ValueExpression
                // names the same property so validation messages attach to this field.
                childBuilder.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { currentUser.Name = value; }));
                childBuilder.AddComponentParameter(46, "ValueExpression", (Expression<Func<string>>)(() => currentUser.Name));
                childBuilder.CloseComponent();
                childBuilder.AddMarkupContent(47, "\r\n                                ");
                childBuilder.OpenComponent<ValidationMessage<string>>(48);
                childBuilder.AddComponentParameter(49, "For", (Expression<Func<string>>)(() => currentUser.Name));
                childBuilder.CloseComponent();
                childBuilder.CloseElement();
                childBuilder.AddMarkupContent(50, "\r\n\r\n                            ");

                childBuilder.OpenElement(51, "div");
                childBuilder.AddAttribute(52, "class", "mb-3");
                childBuilder.AddMarkupContent(53, "<label for=\"description\" class=\"form-label\">توضیحات</label>\r\n                                ");
                childBuilder.OpenComponent<InputTextArea>(54);
                childBuilder.AddComponentParameter(55, "id", "description");
                childBuilder.AddComponentParameter(56, "class", "form-control");
                childBuilder.AddComponentParameter(57, "rows", "3");
                childBuilder.AddComponentParameter(58, "Value", currentUser.Description);
                childBuilder.AddComponentParameter(59, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { currentUser.Description = value; }));
                childBuilder.AddComponentParameter(60, "ValueExpression", (Expression<Func<string>>)(() => currentUser.Description));
                childBuilder.CloseComponent();
                childBuilder.CloseElement();
                childBuilder.AddMarkupContent(61, "\r\n\r\n                            ");

                childBuilder.OpenElement(62, "div");
                childBuilder.AddAttribute(63, "class", "mb-3");
                childBuilder.AddMarkupContent(64, "<label for=\"author\" class=\"form-label\">نویسنده</label>\r\n                                ");
                childBuilder.OpenComponent<InputText>(65);
                childBuilder.AddComponentParameter(66, "id", "author");
                childBuilder.AddComponentParameter(67, "class", "form-control");
                childBuilder.AddComponentParameter(68, "Value", currentUser.Author);
                childBuilder.AddComponentParameter(69, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { currentUser.Author = value; }));
                childBuilder.AddComponentParameter(70, "ValueExpression", (Expression<Func<string>>)(() => currentUser.Author));
                childBuilder.CloseComponent();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.AddMarkupContent(71, "\r\n\r\n                        ");

                childBuilder.OpenElement(72, "div");
                childBuilder.AddAttribute(73, "class", "col-md-4");
                childBuilder.OpenElement(74, "div");
                childBuilder.AddAttribute(75, "class", "card");
                childBuilder.AddMarkupContent(76, "<div class=\"card-header\"><label class=\"form-label\">تصویر کاربر</label></div>\r\n                                ");
                childBuilder.OpenElement(77, "div");
                childBuilder.AddAttribute(78, "class", "card-body text-center");
                // Image precedence: a fresh local preview wins, then the stored image path joined
                // to a fixed host prefix, then a placeholder icon.
                if (previewImageUrl != null)
                {
                    childBuilder.OpenElement(79, "img");
                    childBuilder.AddAttribute(80, "src", previewImageUrl);
                    childBuilder.AddAttribute(81, "class", "img-thumbnail mb-3");
                    childBuilder.AddAttribute(82, "style", "max-height: 200px; width: auto;");
                    childBuilder.AddAttribute(83, "alt", "Preview");
                    childBuilder.CloseElement();
                }
                else if (!string.IsNullOrEmpty(currentUser.Image))
                {
                    childBuilder.OpenElement(84, "img");
                    childBuilder.AddAttribute(85, "src", "https://api.toolstore.example/" + currentUser.Image);
                    childBuilder.AddAttribute(86, "class", "img-thumbnail mb-3");
                    childBuilder.AddAttribute(87, "style", "max-height: 200px; width: auto;");
                    childBuilder.AddAttribute(88, "alt", "Current Image");
                    childBuilder.CloseElement();
                }
                else
                {
                    childBuilder.AddMarkupContent(89, "<div class=\"bg-light rounded d-flex align-items-center justify-content-center\" style=\"height: 200px;\"><i class=\"fas fa-user-circle fa-5x text-secondary\"></i></div>");
                }
                childBuilder.OpenElement(90, "div");
                childBuilder.AddAttribute(91, "class", "mt-3");
                childBuilder.OpenComponent<InputFile>(92);
                // Picking a file only builds a preview here; nothing is uploaded until the form is
                // submitted.
                childBuilder.AddComponentParameter(93, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleFileUpload));
                // The accept filter only narrows the browser's file picker; it does not reject
                // other file types.
                childBuilder.AddComponentParameter(94, "accept", "image/*");
                childBuilder.AddComponentParameter(95, "class", "form-control");
                childBuilder.CloseComponent();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.AddMarkupContent(96, "\r\n\r\n                ");

                childBuilder.OpenElement(97, "div");
                childBuilder.AddAttribute(98, "class", "modal-footer");
                childBuilder.OpenElement(99, "button");
                childBuilder.AddAttribute(100, "type", "button");
                childBuilder.AddAttribute(101, "class", "btn btn-secondary");
                childBuilder.AddAttribute(102, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
                childBuilder.AddMarkupContent(103, "انصراف");
                childBuilder.CloseElement();
                childBuilder.AddMarkupContent(104, "\r\n                    ");
                childBuilder.OpenElement(105, "button");
                childBuilder.AddAttribute(106, "type", "submit");
                childBuilder.AddAttribute(107, "class", "btn btn-primary");
                // The submit button is disabled while a save is in flight, which blocks a second
                // submit before the first finishes.
                childBuilder.AddAttribute(108, "disabled", isSaving);
                if (isSaving)
                {
                    childBuilder.AddMarkupContent(109, "<span class=\"spinner-border spinner-border-sm me-1\" role=\"status\"></span>");
                }
                childBuilder.AddMarkupContent(110, "                        ذخیره تغییرات\r\n                    ");
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
                childBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(111, "\r\n\r\n\r\n");

            // لیست کاربران
            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "container-fluid mt-4");
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "card shadow");
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "card-header bg-primary text-white d-flex justify-content-between align-items-center");
            builder.AddMarkupContent(118, "<h5 class=\"mb-0\"><i class=\"fas fa-users me-2\"></i>\r\n                لیست کاربران بنسر\r\n            </h5>\r\n            ");
            builder.OpenElement(119, "button");
            builder.AddAttribute(120, "class", "btn btn-light");
            builder.AddAttribute(121, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowAddModal));
            builder.AddMarkupContent(122, "<i class=\"fas fa-plus me-1\"></i> کاربر جدید\r\n            ");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(123, "\r\n\r\n        ");

            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "class", "card-body");
            // Three states: spinner while loading, an info alert when the list is empty, otherwise
            // the table.
            if (isLoading)
            {
                builder.AddMarkupContent(126, "<div class=\"text-center py-5\"><div class=\"spinner-border text-primary\" role=\"status\"><span class=\"visually-hidden\">Loading...</span></div></div>");
            }
            else if (users.Count == 0)
            {
                builder.AddMarkupContent(127, "<div class=\"alert alert-info text-center\"><i class=\"fas fa-info-circle me-2\"></i>\r\n                    کاربری یافت نشد\r\n                </div>");
            }
            else
            {
                builder.OpenElement(128, "div");
                builder.AddAttribute(129, "class", "table-responsive");
                builder.OpenElement(130, "table");
                builder.AddAttribute(131, "class", "table table-hover table-striped");
                builder.AddMarkupContent(132, "<thead class=\"table-light\"><tr><th>تصویر</th>\r\n                                <th>نام</th>\r\n                                <th>توضیحات</th>\r\n                                <th>نویسنده</th>\r\n                                <th>عملیات</th></tr></thead>\r\n                        ");
                builder.OpenElement(133, "tbody");
                // Each row captures its own user variable, so the edit and delete buttons act on
                // that row's record.
                foreach (var user in users)
                {
                    builder.OpenElement(134, "tr");
                    builder.OpenElement(135, "td");
                    if (!string.IsNullOrEmpty(user.Image))
                    {
                        builder.OpenElement(136, "img");
                        builder.AddAttribute(137, "src", "https://api.toolstore.example/" + user.Image);
                        builder.AddAttribute(138, "class", "rounded-circle");
                        builder.AddAttribute(139, "style", "width: 50px; height: 50px; object-fit: cover");
                        builder.AddAttribute(140, "alt", user.Name);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddMarkupContent(141, "<div class=\"rounded-circle bg-light d-flex align-items-center justify-content-center\" style=\"width: 50px; height: 50px\"><i class=\"fas fa-user text-muted\"></i></div>");
                    }
                    builder.CloseElement();
                    builder.AddMarkupContent(142, "\r\n                                    ");
                    builder.OpenElement(143, "td");
                    builder.AddContent(144, user.Name);
                    builder.CloseElement();
                    builder.AddMarkupContent(145, "\r\n                                    ");
                    builder.OpenElement(146, "td");
                    // Descriptions longer than 50 characters are cut; for example a 120-character
                    // text shows its first 50 characters plus "...", 53 in all. A null description
                    // fails the comparison and renders as empty.
                    builder.AddContent(147, user.Description?.Length > 50 ? user.Description.Substring(0, 50) + "..." : user.Description);
                    builder.CloseElement();
                    builder.AddMarkupContent(148, "\r\n                                    ");
                    builder.OpenElement(149, "td");
                    builder.AddContent(150, user.Author);
                    builder.CloseElement();
                    builder.AddMarkupContent(151, "\r\n                                    ");
                    builder.OpenElement(152, "td");
                    builder.OpenElement(153, "div");
                    builder.AddAttribute(154, "class", "btn-group btn-group-sm");
                    builder.OpenElement(155, "button");
                    builder.AddAttribute(156, "class", "btn btn-outline-primary");
                    builder.AddAttribute(157, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowEditModal(user)));
                    builder.AddMarkupContent(158, "<i class=\"fas fa-edit\"></i>");
                    builder.CloseElement();
                    builder.AddMarkupContent(159, "\r\n                                            ");
                    builder.OpenElement(160, "button");
                    builder.AddAttribute(161, "class", "btn btn-outline-danger");
                    builder.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteUser(user.Id)));
                    builder.AddMarkupContent(163, "<i class=\"fas fa-trash-alt\"></i>");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
        }

        /// <summary>
        /// Loading begins only after the first render, so the initial spinner is already on screen
        /// during the fetch.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await LoadUsers();
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// State changed inside OnAfterRenderAsync does not re-render by itself, which is why
        /// StateHasChanged sits in the finally block.
        /// </summary>
        private async Task LoadUsers()
        {
            isLoading = true;
            try
            {
                // The list stays in its loading state for at least two seconds on every load,
                // including reloads after save and delete.
                await Task.Delay(2000); // تأخیر برای مثال

                // استفاده مستقیم از HttpClient
                var response = await HttpClient.GetFromJsonAsync<List<BanserSendUser>>("api/BanserSendUser");
                // A null body becomes an empty list, so the table shows the empty-state message
                // instead of failing.
                users = response ?? new List<BanserSendUser>();
            }
            catch (Exception ex)
            {
                // On failure the previous users list is kept and the error only goes to the
                // console; the spinner still clears in the finally block.
                Console.WriteLine($"Error loading users: {ex.Message}");
            }
            finally
            {
                isLoading = false;
                StateHasChanged();
            }
        }

        private void ShowAddModal()
        {
            currentUser = new BanserSendUser();
            previewImageUrl = null;
            selectedFile = null;
            showModal = true;
            StateHasChanged();
        }

        /// <summary>
        /// Copies the row into a new object so typing in the form does not change the listed row;
        /// Cancel discards the copy, and only a saved change appears after the reload.
        /// </summary>
        private void ShowEditModal(BanserSendUser user)
        {
            currentUser = new BanserSendUser
            {
                Id = user.Id,
                Name = user.Name,
                Description = user.Description,
                Author = user.Author,
                Image = user.Image
            };
            // Clearing the preview and file stops an image picked for one record from leaking into
            // the next one opened.
            previewImageUrl = null;
            selectedFile = null;
            showModal = true;
            StateHasChanged();
        }

        /// <summary>
        /// currentUser, the preview and the file are left as they are; ShowAddModal and
        /// ShowEditModal reset them before the next open.
        /// </summary>
        private void CloseModal()
        {
            showModal = false;
            StateHasChanged();
        }

        /// <summary>
        /// The preview uses a JPEG resized to at most 400 by 400, while selectedFile keeps the full
        /// original for upload.
        /// </summary>
        private async Task HandleFileUpload(InputFileChangeEventArgs e)
        {
            selectedFile = e.File;
            var resizedFile = await selectedFile.RequestImageFileAsync("image/jpeg", 400, 400);
            // The buffer is sized to the resized image, and ReadExactlyAsync fills it completely.
            // A resized image over 512000 bytes makes OpenReadStream throw, and nothing here
            // catches it.
            var buffer = new byte[resizedFile.Size];
            using var stream = resizedFile.OpenReadStream(maxAllowedSize: 512000);
            await stream.ReadExactlyAsync(buffer);
            // The bytes become an inline data URL, for example "data:image/jpeg;base64," followed
            // by the encoded image, so the preview needs no server round trip.
            previewImageUrl = $"data:image/jpeg;base64,{Convert.ToBase64String(buffer)}";
            StateHasChanged();
        }

        /// <summary>
        /// Blazor re-renders after the handler's first incomplete await, so the disabled button and
        /// spinner appear once the request is under way.
        /// </summary>
        private async Task HandleSave()
        {
            isSaving = true;
            try
            {
                using var formData = new MultipartFormDataContent();

                // افزودن فیلدهای متنی
                formData.Add(new StringContent(currentUser.Id.ToString()), "Id");
                // Null text fields are sent as empty strings, so each text part is always present
                // in the form body.
                formData.Add(new StringContent(currentUser.Name ?? ""), "Name");
                formData.Add(new StringContent(currentUser.Description ?? ""), "Description");
                formData.Add(new StringContent(currentUser.Author ?? ""), "Author");

                // افزودن فایل اگر انتخاب شده
                if (selectedFile != null)
                {
                    // The Image part is added only when a new file was picked, so editing without
                    // choosing a file sends no image. The stream allows 10 * 1024 * 1024 =
                    // 10,485,760 bytes, and a larger file throws during the send, which the catch
                    // below reports.
                    var fileContent = new StreamContent(selectedFile.OpenReadStream(10 * 1024 * 1024));
                    fileContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(selectedFile.ContentType);
                    formData.Add(fileContent, "Image", selectedFile.Name);
                }

                HttpResponseMessage response;

                // An Id of 0 creates through POST; any other Id updates through PUT, with the Id
                // also in the path.
                if (currentUser.Id == 0)
                {
                    // ایجاد کاربر جدید
                    response = await HttpClient.PostAsync("CreateBanserSendUserAsync", formData);
                }
                else
                {
                    // ویرایش کاربر موجود
                    response = await HttpClient.PutAsync($"UpdateBanserSendUserAsync/{currentUser.Id}", formData);
                }

                // On success the dialog closes and the list reloads; isSaving stays true until
                // that reload finishes.
                if (response.IsSuccessStatusCode)
                {
                    showModal = false;
                    await LoadUsers();
                }
                else
                {
                    // The server's response body is shown as is in a browser alert, and the dialog
                    // stays open so the input is not lost.
                    var errorContent = await response.Content.ReadAsStringAsync();
                    await JSRuntime.InvokeVoidAsync("alert", "خطا در ذخیره اطلاعات: " + errorContent);
                }
            }
            catch (Exception ex)
            {
                // Network errors and file-stream errors land here; the finally block still
                // re-enables the save button.
                await JSRuntime.InvokeVoidAsync("alert", "خطا: " + ex.Message);
            }
            finally
            {
                isSaving = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Nothing is sent unless the browser confirm returns true; a successful delete reloads the
        /// full list instead of removing the row locally.
        /// </summary>
        private async Task DeleteUser(int id)
        {
            var confirmed = await JSRuntime.InvokeAsync<bool>("confirm", "آیا از حذف این کاربر مطمئن هستید؟");
            if (!confirmed) return;

            try
            {
                var response = await HttpClient.DeleteAsync($"DeleteBanserSendUserAsync/{id}");

                if (response.IsSuccessStatusCode)
                {
                    await LoadUsers();
                }
                else
                {
                    var errorContent = await response.Content.ReadAsStringAsync();
                    await JSRuntime.InvokeVoidAsync("alert", "خطا در حذف کاربر: " + errorContent);
                }
            }
            catch (Exception ex)
            {
                await JSRuntime.InvokeVoidAsync("alert", "خطا: " + ex.Message);
            }
        }

        /// <summary>
        /// Form and list model; the attributes below drive the DataAnnotationsValidator in the
        /// form. Image holds a path that the page joins to a fixed host prefix and is not
        /// validated.
        /// </summary>
        public class BanserSendUser
        {
            public int Id { get; set; }

            /// <summary>
            /// Name is required and limited to 100 characters, so an empty or too-long name blocks
            /// OnValidSubmit.
            /// </summary>
            [Required(ErrorMessage = "نام الزامی است")]
            [StringLength(100, ErrorMessage = "نام نمی‌تواند بیش از 100 کاراکتر باشد")]
            public string Name { get; set; }

            /// <summary>
            /// Description may be empty but not longer than 500 characters; the list shows only its
            /// first 50.
            /// </summary>
            [StringLength(500, ErrorMessage = "توضیحات نمی‌تواند بیش از 500 کاراکتر باشد")]
            public string Description { get; set; }

            [StringLength(100, ErrorMessage = "نویسنده نمی‌تواند بیش از 100 کاراکتر باشد")]
            public string Author { get; set; }

            public string Image { get; set; }
        }
    }
}
