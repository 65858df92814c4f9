/*
 * Renders a task dashboard for the current user by building the render tree by hand: a header with
 * a task count, status badges, summary cards, a list of task cards and one Bootstrap modal for
 * creating or editing a task. LoadTasks fetches the user's tasks from the server into Tasks, and
 * CalculateStats turns that list into the counter fields the tree reads. SelectedTask is the one
 * shared edit buffer. CreateNewTask or EditTask fills it, the modal inputs write into it, and
 * HandleFileUpload may set its FileUrl and keep UploadedFile. SaveTask then sends it as multipart
 * form data. After each successful server change, the list is reloaded or patched locally and
 * CalculateStats runs again before the page re-renders.
 */
using SynoTia.Components.Layout;
using SynoTia.Services.DTOs;
using SynoTia.Services.Extations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Globalization;
using System.Net.Http.Json;

namespace SynoTia.Components.Pages.Tasks
{
    /// <summary>
    /// HttpClient and JSRuntime are not declared in this class, so the members used throughout come
    /// from AppComponnetBase.
    /// </summary>
    public class TaskDashbord : AppComponnetBase
    {

        /// <summary>
        /// Replaced as a whole by LoadTasks, which substitutes an empty list for a null response,
        /// so rendering can call Any and OrderBy on it without a null check.
        /// </summary>
        private List<TodoTask> Tasks = new List<TodoTask>();
        /// <summary>
        /// Edit buffer behind the modal. A TaskID of 0 means create mode; any other value means the
        /// modal edits that task. SaveTask and the modal title both branch on this.
        /// </summary>
        private TodoTask SelectedTask = new TodoTask();
        /// <summary>
        /// File chosen in the modal. SaveTask attaches it as the "File" part when it is not null.
        /// CreateNewTask and EditTask clear it so a file from an earlier edit is not carried over.
        /// </summary>
        private IBrowserFile UploadedFile;
        /// <summary>
        /// Copied from UserSeessionDTo in LoadTasks. It selects which tasks are fetched and becomes
        /// the owner of tasks made by CreateNewTask.
        /// </summary>
        private int UserID;

        //  محاسبات آماری
        private int TotalTasks;
        /// <summary>
        /// The counters below are written only by CalculateStats and read only while rendering, so
        /// they are stale until CalculateStats runs after a change to Tasks.
        /// </summary>
        private int CompletedCount;
        private int InProgressCount;
        private int PendingCount;
        /// <summary>
        /// Whole-number percentage from 0 to 100, used both as the progress bar width and as its
        /// label.
        /// </summary>
        private int ProgressPercent;

        /// <summary>
        /// Sequence numbers are literal constants so Blazor's diff can match the same frames across
        /// renders. The task loop reuses 57–107 for every card and sets no key, so cards are
        /// matched by position in the sorted list.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "task-manager-app");

            // سربرگ
            builder.OpenElement(2, "header");
            builder.AddAttribute(3, "class", "glass-header");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "header-content");
            builder.AddMarkupContent(6,
                "<div class=\"logo-area\"><a href=\"/\" class=\"back-button\"><i class=\"ri-arrow-right-line\"></i></a> " +
                "<div class=\"glass-logo\"><i class=\"ri-task-line\"></i></div> " +
                "<h1>مدیریت تسک\u200Cها</h1></div> ");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "badge");
            builder.AddMarkupContent(9, "<i class=\"ri-checkbox-circle-line\"></i> ");
            builder.OpenElement(10, "span");
            builder.AddContent(11, TotalTasks);
            builder.AddMarkupContent(12, " تسک");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "task-container");

            // آمار
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "stats-wrapper");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "date-status-card");
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "date-section");
            builder.AddMarkupContent(21, "<i class=\"ri-calendar-event-fill\"></i> ");
            builder.OpenElement(22, "span");
            builder.AddAttribute(23, "class", "today-date");
            // Today's date is formatted through DateToShamsi.ToShamsi and computed again on every
            // render, not stored.
            builder.AddContent(24, DateToShamsi.ToShamsi(DateTime.Now));
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "status-items");
            // Done shows completed tasks. Progress shows incomplete tasks due now or later.
            // Pending shows incomplete tasks already past their due date, the same tasks that get
            // the "overdue" card class.
            AddStatusBadge(builder, 27, "done", "ri-checkbox-circle-fill", "انجام شده: ", CompletedCount);
            AddStatusBadge(builder, 28, "progress", "ri-loader-4-line", "در حال انجام: ", InProgressCount);
            AddStatusBadge(builder, 29, "pending", "ri-time-line", "در انتظار: ", PendingCount);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "stats-cards");
            AddStatCard(builder, 32, "purple", "ri-task-line", "کل تسک\u200Cها", TotalTasks);
            AddStatCard(builder, 33, "blue", "ri-check-double-line", "تکمیل شده", CompletedCount);
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "stat-card green");
            builder.AddMarkupContent(36, "<i class=\"ri-progress-1-line\"></i> ");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "stat-info");
            builder.AddMarkupContent(39, "<h3>پیشرفت</h3> ");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "progress-container");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "progress-bar");
            // The bar width comes straight from ProgressPercent, so 40 yields "width: 40%".
            builder.AddAttribute(44, "style", $"width: {ProgressPercent}%");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(45, "span");
            builder.AddAttribute(46, "class", "progress-text");
            builder.AddContent(47, ProgressPercent);
            builder.AddContent(48, "%");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // دکمه تسک جدید
            builder.OpenElement(49, "button");
            builder.AddAttribute(50, "class", "add-task-btn");
            // Bootstrap opens the modal from these data attributes in the browser, while the
            // onclick resets SelectedTask so the modal re-renders empty in create mode.
            builder.AddAttribute(51, "data-bs-toggle", "modal");
            builder.AddAttribute(52, "data-bs-target", "#taskModal");
            builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateNewTask));
            builder.AddMarkupContent(54, "<i class=\"ri-add-fill\"></i> <span>تسک جدید</span>");
            builder.CloseElement();

            // لیست تسک‌ها
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "tasks-list");
            if (Tasks.Any())
            {
                // Sorted by due date each render, earliest first. Tasks holds its server order and
                // is never reordered.
                foreach (var task in Tasks.OrderBy(t => t.DueDate))
                {
                    builder.OpenElement(57, "div");
                    // Adds "completed" or "overdue" to the card class, or nothing for a task that
                    // is still on time.
                    builder.AddAttribute(58, "class", "task-card " + GetTaskStatusClass(task));

                    builder.OpenElement(59, "div");
                    builder.AddAttribute(60, "class", "task-checkbox");
                    builder.OpenElement(61, "input");
                    builder.AddAttribute(62, "type", "checkbox");
                    builder.AddAttribute(63, "id", $"task_{task.TaskID}");
                    // The checked state is one-way. The box reflects IsCompleted, and only
                    // ToggleTaskComplete changes the field after the server agrees.
                    builder.AddAttribute(64, "checked", task.IsCompleted);
                    // The lambda captures the list's own task object, so ToggleTaskComplete flips
                    // the flag on the item shown in this card.
                    builder.AddAttribute(65, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ToggleTaskComplete(task)));
                    builder.CloseElement();
                    builder.OpenElement(66, "label");
                    builder.AddAttribute(67, "for", $"task_{task.TaskID}");
                    builder.AddAttribute(68, "class", "checkmark");
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(69, "div");
                    builder.AddAttribute(70, "class", "task-content");
                    builder.OpenElement(71, "div");
                    builder.AddAttribute(72, "class", "task-header-content");
                    builder.OpenElement(73, "h4");
                    builder.AddAttribute(74, "class", "task-title");
                    builder.AddContent(75, task.Title);
                    builder.CloseElement();
                    builder.OpenElement(76, "div");
                    builder.AddAttribute(77, "class", "task-actions");
                    builder.OpenElement(78, "button");
                    builder.AddAttribute(79, "class", "icon-btn edit");
                    // EditTask copies the task into SelectedTask and the data attributes open the
                    // modal, so edits stay off the listed item until a save and reload.
                    builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditTask(task)));
                    builder.AddAttribute(81, "data-bs-toggle", "modal");
                    builder.AddAttribute(82, "data-bs-target", "#taskModal");
                    builder.AddMarkupContent(83, "<i class=\"ri-edit-2-line\"></i>");
                    builder.CloseElement();
                    builder.OpenElement(84, "button");
                    builder.AddAttribute(85, "class", "icon-btn delete");
                    // Deletes at once on click, with no confirmation step.
                    builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteTask(task.TaskID)));
                    builder.AddMarkupContent(87, "<i class=\"ri-delete-bin-6-line\"></i>");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(88, "div");
                    builder.AddAttribute(89, "class", "task-user");
                    builder.AddMarkupContent(90, "<i class=\"ri-user-3-line\"></i> ");
                    builder.OpenElement(91, "span");
                    // User is filled only when the server includes it in the JSON. A missing user
                    // shows the fallback label.
                    builder.AddContent(92, task.User?.FullName ?? "کاربر ناشناس");
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(93, "p");
                    builder.AddAttribute(94, "class", "task-description");
                    builder.AddContent(95, task.Description);
                    builder.CloseElement();

                    builder.OpenElement(96, "div");
                    builder.AddAttribute(97, "class", "task-footer");
                    builder.OpenElement(98, "div");
                    builder.AddAttribute(99, "class", "task-date");
                    builder.AddMarkupContent(100, "<i class=\"ri-time-line\"></i> ");
                    builder.OpenElement(101, "span");
                    builder.AddContent(102, DateToShamsi.ToShamsi(task.DueDate));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.OpenElement(103, "div");
                    // GetPriorityClass and GetPriorityText read the same number, so colour and
                    // label always agree, with unknown values shown as medium.
                    builder.AddAttribute(104, "class", "task-priority " + GetPriorityClass(task.Priority));
                    builder.AddMarkupContent(105, "<i class=\"ri-flag-line\"></i> ");
                    builder.OpenElement(106, "span");
                    builder.AddContent(107, GetPriorityText(task.Priority));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            else
            {
                // Shown in place of the cards when Tasks is empty, including when the server
                // returned null.
                builder.AddMarkupContent(108,
                    "<div class=\"empty-state\"><i class=\"ri-inbox-line\"></i> " +
                    "<h3>تسکی وجود ندارد</h3> " +
                    "<p>برای شروع، یک تسک جدید اضافه کنید</p></div>");
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The region gives the modal its own sequence space, so BuildTaskModal can number its
            // frames from 0 without clashing with the numbers used above.
            builder.OpenRegion(109);
            BuildTaskModal(builder);
            builder.CloseRegion();
        }

        private void BuildTaskModal(RenderTreeBuilder builder)
        {
            // The modal is always in the tree. Bootstrap only toggles its visibility, so its
            // inputs show whatever SelectedTask holds at the moment.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade");
            builder.AddAttribute(2, "id", "taskModal");
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "aria-hidden", "true");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "modal-dialog modal-dialog-centered");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "modal-content glass-modal");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "modal-header");
            builder.OpenElement(11, "h3");
            builder.AddAttribute(12, "class", "modal-title");
            builder.AddMarkupContent(13, "<i class=\"ri-task-line\"></i> ");
            // A TaskID of 0, as set by CreateNewTask, picks the "add" title; any other ID picks
            // the "edit" title.
            builder.AddContent(14, SelectedTask?.TaskID == 0 ? "افزودن تسک جدید" : "ویرایش تسک");
            builder.CloseElement();
            builder.AddMarkupContent(15, "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"modal\" aria-label=\"Close\"><i class=\"ri-close-line\"></i></button>");
            builder.CloseElement();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "modal-body");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "form-group");
            builder.AddMarkupContent(20, "<label><i class=\"ri-text\"></i> عنوان تسک </label> ");
            builder.OpenElement(21, "input");
            builder.AddAttribute(22, "type", "text");
            builder.AddAttribute(23, "class", "form-control");
            builder.AddAttribute(24, "placeholder", "عنوان تسک را وارد کنید");
            // This value, the onchange binder and SetUpdatesAttributeName together do what @bind
            // does. The input shows the current field, and a change writes the new string back
            // into SelectedTask. The renderer is told that the element updates its own value.
            builder.AddAttribute(25, "value", BindConverter.FormatValue(SelectedTask.Title));
            builder.AddAttribute(26, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => SelectedTask.Title = value, SelectedTask.Title));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "form-group");
            builder.AddMarkupContent(29, "<label><i class=\"ri-align-left\"></i> توضیحات </label> ");
            builder.OpenElement(30, "textarea");
            builder.AddAttribute(31, "class", "form-control");
            builder.AddAttribute(32, "rows", "3");
            builder.AddAttribute(33, "placeholder", "توضیحات تکمیلی");
            builder.AddAttribute(34, "value", BindConverter.FormatValue(SelectedTask.Description));
            builder.AddAttribute(35, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => SelectedTask.Description = value, SelectedTask.Description));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "row");

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "col-md-6");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "form-group");
            builder.AddMarkupContent(42, "<label><i class=\"ri-calendar-line\"></i> تاریخ انجام </label> ");
            builder.OpenElement(43, "input");
            builder.AddAttribute(44, "type", "date");
            builder.AddAttribute(45, "class", "form-control");
            // yyyy-MM-dd with the invariant culture is the value format an HTML date input uses. A
            // date picked here is parsed back at midnight, while an untouched date keeps its time
            // of day.
            builder.AddAttribute(46, "value", BindConverter.FormatValue(SelectedTask.DueDate, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.AddAttribute(47, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime value) => SelectedTask.DueDate = value, SelectedTask.DueDate, "yyyy-MM-dd", CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "col-md-6");
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "form-group");
            builder.AddMarkupContent(52, "<label><i class=\"ri-flag-line\"></i> اولویت </label> ");
            builder.OpenElement(53, "select");
            builder.AddAttribute(54, "class", "form-control");
            builder.AddAttribute(55, "value", BindConverter.FormatValue(SelectedTask.Priority));
            // The binder parses the option value as an int. The four options 1–4 match the cases
            // in GetPriorityClass and GetPriorityText.
            builder.AddAttribute(56, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => SelectedTask.Priority = value, SelectedTask.Priority));
            builder.SetUpdatesAttributeName("value");
            builder.AddMarkupContent(57,
                "<option value=\"1\">کم</option> " +
                "<option value=\"2\">متوسط</option> " +
                "<option value=\"3\">زیاد</option> " +
                "<option value=\"4\">فوری</option>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "form-group");
            builder.AddMarkupContent(60, "<label><i class=\"ri-attachment-line\"></i> فایل ضمیمه </label> ");
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "file-upload-area");
            builder.OpenComponent<InputFile>(63);
            // Choosing a file calls HandleFileUpload immediately, before Save is pressed.
            builder.AddComponentParameter(64, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleFileUpload));
            builder.CloseComponent();
            builder.AddMarkupContent(65, "<div class=\"file-hint\"><i class=\"ri-upload-cloud-2-line\"></i> <span>برای آپلود فایل کلیک کنید</span></div>");
            builder.CloseElement();
            // Shows the text after the last slash of FileUrl, so "uploads/a/report.pdf" is shown
            // as "report.pdf".
            if (!string.IsNullOrEmpty(SelectedTask.FileUrl))
            {
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "file-preview");
                builder.AddMarkupContent(68, "<i class=\"ri-file-line\"></i> ");
                builder.OpenElement(69, "span");
                builder.AddContent(70, SelectedTask.FileUrl.Split('/').Last());
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "modal-footer");
            builder.AddMarkupContent(73, "<button class=\"btn-cancel\" data-bs-dismiss=\"modal\"><i class=\"ri-close-line\"></i> انصراف </button> ");
            builder.OpenElement(74, "button");
            builder.AddAttribute(75, "class", "btn-save");
            // The save button is the only control in the modal that talks to the server. Cancel
            // and the close button just dismiss the modal through Bootstrap.
            builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveTask));
            builder.AddMarkupContent(77, "<i class=\"ri-save-line\"></i> ذخیره ");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Opens its own region so the inner frames can be numbered from 0 whatever sequence the
        /// caller passes. The label goes in as raw markup and the count as encoded text.
        /// </summary>
        private static void AddStatusBadge(RenderTreeBuilder builder, int sequence, string state, string icon, string label, int count)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "status-badge " + state);
            builder.AddMarkupContent(2, $"<i class=\"{icon}\"></i> ");
            builder.OpenElement(3, "span");
            builder.AddMarkupContent(4, label);
            builder.AddContent(5, count);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same region pattern as AddStatusBadge. The title is interpolated into markup without
        /// encoding, so callers pass fixed strings.
        /// </summary>
        private static void AddStatCard(RenderTreeBuilder builder, int sequence, string color, string icon, string title, int value)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "stat-card " + color);
            builder.AddMarkupContent(2, $"<i class=\"{icon}\"></i> ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "stat-info");
            builder.AddMarkupContent(5, $"<h3>{title}</h3> ");
            builder.OpenElement(6, "p");
            builder.AddContent(7, value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Loading must finish before CalculateStats, which counts whatever Tasks holds at that
        /// moment.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await LoadTasks();
            CalculateStats();
        }

        /// <summary>
        /// A null response becomes an empty list. Network or JSON errors are not caught here, so
        /// they reach the caller, including the component's initialisation.
        /// </summary>
        private async Task LoadTasks()
        {
            UserID = UserSeessionDTo.UserID;
            var result = await HttpClient.GetFromJsonAsync<List<TodoTask>>($"api/tasks/user/{UserID}");
            Tasks = result ?? new List<TodoTask>();

          
        }

        /// <summary>
        /// Each count is evaluated against its own reading of DateTime.Now.
        /// </summary>
        private void CalculateStats()
        {
            TotalTasks = Tasks.Count;
            CompletedCount = Tasks.Count(t => t.IsCompleted);
            InProgressCount = Tasks.Count(t => !t.IsCompleted && t.DueDate >= DateTime.Now);
            PendingCount = Tasks.Count(t => !t.IsCompleted && t.DueDate < DateTime.Now);

            // Integer division truncates: 2 completed of 5 gives 40, and 1 of 3 gives 33. With no
            // tasks, the guard returns 0 and avoids dividing by zero.
            ProgressPercent = TotalTasks > 0 ? (CompletedCount * 100) / TotalTasks : 0;
            // Forces a re-render so the new counts appear, since this method is also called from
            // event handlers after awaited requests.
            StateHasChanged();
        }


        /// <summary>
        /// TaskID 0 marks create mode for SaveTask and the modal title. A new task defaults to one
        /// day from now with priority 2 and belongs to the current UserID.
        /// </summary>
        private void CreateNewTask()
        {
            UploadedFile = null;
            SelectedTask = new TodoTask
            {
                TaskID=0,
                UserID = UserID,
                DueDate = DateTime.Now.AddDays(1),
                Priority = 2
            };
        }

        /// <summary>
        /// Copies the fields into a new instance so that typing in the modal does not change the
        /// list item. User is not copied, and CreatedAt and CreatedRefreshAt take the new
        /// instance's UtcNow defaults, which SaveTask then sends.
        /// </summary>
        private void EditTask(TodoTask task)
        {
            UploadedFile = null;
            SelectedTask = new TodoTask
            {
                TaskID=task.TaskID ,
                Title = task.Title ,
                Description = task.Description ,
                DueDate = task.DueDate ,
                Priority = task.Priority ,
                IsCompleted = task.IsCompleted ,
                FileUrl = task.FileUrl ,
                UserID = task.UserID
            };

        }

        /// <summary>
        /// On success, the whole list is fetched again rather than the item being removed locally.
        /// On a failed status, nothing changes and no message is shown.
        /// </summary>
        private async Task DeleteTask(int taskId)
        {
            var response = await HttpClient.DeleteAsync($"api/tasks/{taskId}");
            if (response.IsSuccessStatusCode)
            {
                await LoadTasks();
                CalculateStats();
            }
        }

        /// <summary>
        /// Sends a PATCH with no body, and only on success flips the flag locally instead of
        /// reloading. The stats are then recalculated from the patched list.
        /// </summary>
        private async Task ToggleTaskComplete(TodoTask task)
        {
            var response = await HttpClient.PatchAsync($"api/tasks/toggle/{task.TaskID}", null);
            if (response.IsSuccessStatusCode)
            {
                task.IsCompleted = !task.IsCompleted;
                CalculateStats();
            }
        }

        /// <summary>
        /// Uploads the chosen file right away and stores the returned path in SelectedTask.FileUrl.
        /// UploadedFile is also kept, so SaveTask sends the same file again as a form part.
        /// </summary>
        private async Task HandleFileUpload(InputFileChangeEventArgs e)
        {
            try
            {
                UploadedFile = e.File;
                // The limit is 10 × 1024 × 1024 = 10,485,760 bytes. Reading a larger file throws,
                // which lands in the catch below with the size message.
                var stream = UploadedFile.OpenReadStream(10 * 1024 * 1024);
                using var content = new MultipartFormDataContent();
                content.Add(new StreamContent(stream), "file", UploadedFile.Name);

                using var response = await HttpClient.PostAsync("api/tasks/upload", content);
                if (response.IsSuccessStatusCode)
                {
                    // On a non-success status, FileUrl stays as it was and no message is shown.
                    var resultJson = await response.Content.ReadAsStringAsync();
                    // The body is read as raw text, so a JSON string response such as
                    // "uploads/x.pdf" in quotes keeps only the path between them.
                    SelectedTask.FileUrl = resultJson.Trim('"'); //  پاکسازی احتمالی علائم کوتیشن
                }
            }
            catch (Exception)
            {
                // A refused file is not sent again with the task on save.
                UploadedFile = null;
                await JSRuntime.InvokeVoidAsync("alert", "بارگذاری فایل انجام نشد. حداکثر حجم فایل ۱۰ مگابایت است.");
            }
        }
        /// <summary>
        /// Builds one multipart request whose part names must match the server's form model. It
        /// then chooses POST or PUT from TaskID, and on success reloads the list and closes the
        /// modal.
        /// </summary>
        private async Task SaveTask()
        {
            try
            {
                using var content = new MultipartFormDataContent();

                // افزودن فیلدهای عمومی (باید کلیدهایشان دقیقاً با DTO هماهنگ باشد)
                content.Add(new StringContent(SelectedTask.Title ?? ""), "Title");
                content.Add(new StringContent(SelectedTask.Description ?? ""), "Description");
                // The "o" round-trip format keeps the full date, time and kind so the server can
                // parse it exactly.
                content.Add(new StringContent(SelectedTask.DueDate.ToString("o")), "DueDate");
                content.Add(new StringContent(SelectedTask.Priority.ToString()), "Priority");
                // bool.ToString gives "True" or "False".
                content.Add(new StringContent(SelectedTask.IsCompleted.ToString()), "IsCompleted");
                content.Add(new StringContent(SelectedTask.CreatedAt.ToString("o")), "CreatedAt");
                content.Add(new StringContent(SelectedTask.CreatedRefreshAt.ToString("o")), "CreatedRefreshAt");
                content.Add(new StringContent(SelectedTask.UserID.ToString()), "UserID");

                // افزودن فایل (نام متغیر 'File' باید با ورودی DTO یکی باشد)
                if (UploadedFile != null)
                {
                    // The stream is opened again with the same 10 MiB limit. A larger file throws
                    // here and is reported by the catch below.
                    var stream = UploadedFile.OpenReadStream(10 * 1024 * 1024);
                    content.Add(new StreamContent(stream), "File", UploadedFile.Name);
                }

                HttpResponseMessage response;

                // TaskID 0 means the task does not exist yet, so it is created with POST. Any
                // other ID is updated with PUT at its own URL.
                if (SelectedTask.TaskID == 0)
                {
                    // حالت ایجاد (Create)
                    response = await HttpClient.PostAsync("api/tasks", content);
                }
                else
                {
                    // حالت ویرایش (Update)
                    content.Add(new StringContent(SelectedTask.TaskID.ToString()), "TaskID");
                    response = await HttpClient.PutAsync($"api/tasks/{SelectedTask.TaskID}", content);
                }

                // On a failed status, the modal stays open with the user's input and no message is
                // shown.
                if (response.IsSuccessStatusCode)
                {
                    await LoadTasks();
                    CalculateStats();
                    // Closes the Bootstrap modal through jQuery evaluated in the page, which
                    // relies on jQuery and the Bootstrap modal plugin being loaded there.
                    await JSRuntime.InvokeVoidAsync("eval", "$('#taskModal').modal('hide')");
                }
            }
            catch (Exception ex)
            {
                // Writes the error to the console and shows a general alert. SelectedTask is kept,
                // so the user can try again.
                Console.WriteLine("خطا: " + ex.Message);
                await JSRuntime.InvokeVoidAsync("alert", "ذخیره تسک انجام نشد.");
            }
        }



        /// <summary>
        /// Completion wins over lateness, so a finished task past its due date is styled as
        /// completed.
        /// </summary>
        private string GetTaskStatusClass(TodoTask task)
        {
            if (task.IsCompleted) return "completed";
            if (task.DueDate < DateTime.Now) return "overdue";
            return "";
        }

        /// <summary>
        /// Maps priority 1–4 to a CSS class. Any other number falls back to the medium class rather
        /// than leaving the card unstyled.
        /// </summary>
        private string GetPriorityClass(int priority)
        {
            return priority switch
            {
                1 => "priority-low",
                2 => "priority-medium",
                3 => "priority-high",
                4 => "priority-urgent",
                _ => "priority-medium"
            };
        }

        /// <summary>
        /// Text counterpart of GetPriorityClass with the same fallback, so unknown values read as
        /// medium.
        /// </summary>
        private string GetPriorityText(int priority)
        {
            return priority switch
            {
                1 => "کم",
                2 => "متوسط",
                3 => "زیاد",
                4 => "فوری",
                _ => "متوسط"
            };
        }
        /// <summary>
        /// Client-side task shape that is read from the server's JSON and sent back field by field
        /// in SaveTask.
        /// </summary>
        public class TodoTask
        {
            public int TaskID { get; set; }
            public string Title { get; set; } = string.Empty;
            public string Description { get; set; } = string.Empty;
            /// <summary>
            /// Defaults apply whenever a new instance is made, which is why CreateNewTask and
            /// EditTask get a fresh CreatedAt unless they set it.
            /// </summary>
            public DateTime DueDate { get; set; } = DateTime.Now;
            public bool IsCompleted { get; set; } = false;
            public int Priority { get; set; } = 2;
            public string? FileUrl { get; set; }
            public string? ImageUrl { get; set; }

            /// <summary>
            /// Stamped in UTC, while DueDate uses local time; both are sent in the "o" format,
            /// which records their kind.
            /// </summary>
            public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
            public DateTime CreatedRefreshAt { get; set; } = DateTime.UtcNow;

            public int UserID { get; set; }
            public UserDto? User { get; set; }
        }

    }
}
