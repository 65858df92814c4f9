/*
 * Shows a searchable grid of projects with a category filter, built by hand through
 * RenderTreeBuilder instead of Razor markup. OnInitializedAsync loads the category list and then
 * either every project or only the projects of the route's CategoryID. After that, _products is
 * replaced by whichever request ran last: the search box through FilterAsync, or the modal's apply
 * button through ApplyFilters. The modal's name input and category checkboxes write into the
 * shared _Filter, which ApplyFilters reads in full and FilterAsync reads only for its CategoryID.
 * Clicking a card posts a view count and then navigates to the project's page or game URL, and
 * BuildRenderTree delegates to helpers that each own a fixed range of sequence numbers.
 */
using SynoTia.Services.DTOs;
using SynoTia.Services.DTOs.Admin;
using SynoTia.Services.DTOs.Products;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;

namespace SynoTia.Components.Pages
{
    /// <summary>
    /// With the second route no segment binds, so CategoryID keeps its default 0, which
    /// OnInitializedAsync treats as "load every project". The :int constraint means a non-numeric
    /// segment matches neither route.
    /// </summary>
    [Route("/CategoryDetails/{CategoryID:int}")]
    [Route("/CategoryDetails")]
    public class CategoryDetails : Layout.AppComponnetBase
    {
        #region --- Parameters and Variables ---
        /* -------------------------------------- */

        // Category ID from route
        [Parameter]
        public int CategoryID { get; set; } // Optional parameter from route, e.g. /CategoryDetails/1

        // Variable to hold filter model
        private ProjectFilterModel _Filter = new ProjectFilterModel();

        // Variable to hold list of projects
        private List<ProjectViewModel> _products = new List<ProjectViewModel>();

        // Variable to hold list of categories
        private List<CategoryModel> _categories = new List<CategoryModel>();

        // Variable to hold filter text
        private string Filter = string.Empty;

        // Scoped CSS attribute of this component
        private const string CssScope = "b-p91ad0rki8";

        #endregion

        #region --- Lifecycle Methods ---
        /* -------------------------------------- */

        protected override async Task OnInitializedAsync()
        {
            // Categories are fetched first and kept even if the project request then throws. Any
            // exception is swallowed without logging, so a list whose request failed stays as it
            // was, empty on first load. The ?? new() covers a JSON null body. Since this runs once
            // per component instance, the project list reflects the CategoryID present when the
            // component was first initialized.
            try
            {
                // دریافت دسته‌بندی‌ها
                _categories = await HttpClient.GetFromJsonAsync<List<CategoryModel>>("GetCategory") ?? new();

                // دریافت پروژه‌ها
                if (CategoryID == 0)
                    _products = await HttpClient.GetFromJsonAsync<List<ProjectViewModel>>("GetProject") ?? new();
                else
                    _products = await HttpClient.GetFromJsonAsync<List<ProjectViewModel>>($"GetProjectCategoryApp/{CategoryID}") ?? new();
            }
            catch
            {
            }

            // Reached whether the fetches succeeded or not, because the catch above absorbs every
            // exception.
            await base.OnInitializedAsync();
        }

        #endregion

        #region --- FilterAsync ---
        /* -------------------------------------- */
        private void ToggleCategory(int categoryId, ChangeEventArgs e)
        {
            // The cast relies on a checkbox change event carrying a bool, which Blazor supplies as
            // true or false for checkboxes. Only one category is held: checking A and then B
            // leaves B, and unchecking A afterwards sets the filter to null even though B is still
            // ticked.
            if ((bool)e.Value)
            {
                _Filter.CategoryID = categoryId;
            }
            else
            {
                // Null is formatted as an empty string when interpolated into the query strings
                // below, which produces CategoryID=& and so sends no category.
                _Filter.CategoryID = null; // غیرفعال کردن
            }
        }
        /// <summary>
        /// Bound to the search input's oninput, so it runs on every keystroke and issues one
        /// request per change. It combines the typed text with the category chosen in the modal but
        /// does not read _Filter.ProjectName.
        /// </summary>
        private async Task FilterAsync(ChangeEventArgs e)
        {
            try
            {
                // Null or empty input sends nothing, so clearing the box keeps the last results
                // instead of reloading the full list.
                if (!string.IsNullOrEmpty(e.Value?.ToString()))
                {
                    // Uri.EscapeDataString keeps spaces, ampersands and Persian letters inside the
                    // ProjectName value; for example "a&b" is sent as ProjectName=a%26b. _products
                    // is replaced only when the request succeeds.
                    _products = await HttpClient.GetFromJsonAsync<List<ProjectViewModel>>($"GetFilteredProject?CategoryID={_Filter.CategoryID}&ProjectName={Uri.EscapeDataString(e.Value.ToString())}") ?? new();
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, and the grid keeps its previous
                // contents.
                Console.WriteLine(ex.ToString());
            }
        }

        #endregion

        #region --- Apply Filter ---

        /// <summary>
        /// Wired to the modal's apply button. It uses both parts of _Filter: the category set by
        /// ToggleCategory and the name committed by the modal input's onchange binder.
        /// </summary>
        private async Task ApplyFilters()
        {
            try
            {
                // Emptying the list first lets the grid clear while the request is pending,
                // because Blazor re-renders when an async event handler first yields. If the
                // request then fails, the grid stays empty.
                _products = new();
                // A null ProjectName becomes an empty string, so with no name and no category the
                // query is CategoryID=&ProjectName=.
                _products = await HttpClient.GetFromJsonAsync<List<ProjectViewModel>>($"GetFilteredProject?CategoryID={_Filter.CategoryID}&ProjectName={Uri.EscapeDataString(_Filter.ProjectName ?? "")}") ?? new();
            }
            catch (Exception ex)
            {
                // Uses the inner exception's message when there is one, otherwise the exception's
                // own message. The exception is not rethrown, so the button click completes
                // normally.
                Console.WriteLine(ex.InnerException?.Message ?? ex.Message);

            }
         




            // فراخوانی API جستجوی سرور
        }



        #endregion



        #region --- Go To Page ---

        /// <summary>
        /// Counts a view for the project and then navigates. Navigation waits for the POST to
        /// finish. The card click passes either the game URL or the page URL, depending on IsGame.
        /// </summary>
        private async Task GoToPage(int Project_ID,string topage)
        {
            try
            {  
            // The leading slash resolves this path against the host root of
            // HttpClient.BaseAddress, unlike the relative names used by the GET calls. PostAsync
            // returns normally for error status codes, so a rejected count still navigates; only a
            // thrown exception, such as a network failure, stops navigation.
            await HttpClient.PostAsync("/IncrementMovieView/"+Project_ID.ToString(), null);
                // A null target becomes an empty string, which NavigationManager resolves to the
                // base URI. forceLoad false keeps navigation inside the app, and replace false
                // adds a history entry.
                NavigationManager.NavigateTo(topage ?? "", false, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.InnerException?.Message ?? ex.Message);
                // Rethrowing puts the exception into the returned task. The card click discards
                // that task, so the console line is the only visible trace of the failure.
                throw;

            }
        }



        #endregion

        #region --- Rendering ---
        /* -------------------------------------- */

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are hardcoded, and each helper owns a fixed range: header 3–26,
            // category tags 31–45, products 47–105, filter modal 107–183. Blazor's diff matches
            // frames by these numbers, so a new element needs unused numbers inside its own range,
            // increasing in source order, and two different source positions must never share a
            // number.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "content");
            // AddAttribute with only a name adds a boolean attribute named after CssScope, and
            // scoped CSS selectors match elements that carry it. The same literal is written
            // inside the markup strings throughout this file, so changing CssScope means changing
            // those strings as well.
            builder.AddAttribute(2, CssScope);

            RenderSearchHeader(builder);
            builder.AddMarkupContent(27, "\r\n    ");

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "bg-snow");
            builder.AddAttribute(30, CssScope);

            // The tags come before the product grid inside the bg-snow wrapper.
            RenderCategoryTags(builder);
            builder.AddMarkupContent(46, "\r\n\r\n        \r\n        ");
            RenderProductSection(builder);

            builder.CloseElement(); // bg-snow
            builder.CloseElement(); // content

            builder.AddMarkupContent(106, "\r\n\r\n\r\n\r\n\r\n");
            // The filter modal is rendered after the content div closes, as its sibling rather
            // than its child.
            RenderFilterModal(builder);
        }

        // Opens an element carrying a css class and the scope attribute (uses sequence, sequence + 1 and sequence + 2)
        private static void OpenScoped(RenderTreeBuilder builder, int sequence, string element, string cssClass)
        {
            // Uses three sequence numbers, so callers space consecutive calls three apart, for
            // example 3, 6, 9, 12. The caller must close the element itself.
            builder.OpenElement(sequence, element);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, CssScope);
        }

        private void RenderSearchHeader(RenderTreeBuilder builder)
        {
            // Opens four nested elements that are closed below in reverse order: input_group and
            // form-group close after the icon, content-search after the filter button, and the
            // section after the tabs.
            OpenScoped(builder, 3, "section", "main-search-header style-border");
            OpenScoped(builder, 6, "div", "content-search");
            OpenScoped(builder, 9, "div", "form-group with_icon");
            OpenScoped(builder, 12, "div", "input_group");

            builder.OpenElement(15, "input");
            builder.AddAttribute(16, "type", "search");
            builder.AddAttribute(17, "class", "form-control rounded-pill");
            builder.AddAttribute(18, "placeholder", "جستجوی هر چیزی ...");
            // oninput fires on each keystroke, so every change to the search text goes straight to
            // FilterAsync.
            builder.AddAttribute(19, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, FilterAsync));
            builder.AddAttribute(20, CssScope);
            builder.CloseElement();

            builder.AddMarkupContent(21, "\r\n                    ");
            builder.AddMarkupContent(22, "<div class=\"icon\" b-p91ad0rki8><i class=\"ri-search-2-line\" b-p91ad0rki8></i></div>");
            builder.CloseElement(); // input_group
            builder.CloseElement(); // form-group

            builder.AddMarkupContent(23, "\r\n            ");
            // The filter button opens the modal through Bootstrap's data-bs-toggle and
            // data-bs-target. Its target must match the id mdllFilter set in RenderFilterModal,
            // and no C# handler is involved.
            builder.AddMarkupContent(24, "<button type=\"button\" class=\"btn btn-box-filter\" data-bs-toggle=\"modal\" data-bs-target=\"#mdllFilter\" b-p91ad0rki8><i class=\"ri-equalizer-line\" b-p91ad0rki8></i></button>");
            builder.CloseElement(); // content-search

            builder.AddMarkupContent(25, "\r\n        ");
            // The tab buttons target pills-Suggesting and pills-Recent, the pane ids rendered in
            // RenderProductSection. Bootstrap switches between them on the client side.
            builder.AddMarkupContent(26, "<ul class=\"nav nav-pills nav-tab-search\" id=\"pills-tab\" role=\"tablist\" b-p91ad0rki8><li class=\"nav-item\" role=\"presentation\" b-p91ad0rki8><button class=\"nav-link active\" id=\"pills-Suggesting-tab\" data-bs-toggle=\"pill\" data-bs-target=\"#pills-Suggesting\" type=\"button\" role=\"tab\" aria-controls=\"pills-Suggesting\" aria-selected=\"true\" b-p91ad0rki8>\r\n                    پیشنهادات\r\n                </button></li>\r\n            <li class=\"nav-item\" role=\"presentation\" b-p91ad0rki8><button class=\"nav-link\" id=\"pills-Recent-tab\" data-bs-toggle=\"pill\" data-bs-target=\"#pills-Recent\" type=\"button\" role=\"tab\" aria-controls=\"pills-Recent\" aria-selected=\"false\" b-p91ad0rki8>\r\n                    اخیر\r\n                </button></li></ul>");
            builder.CloseElement(); // section
        }

        private void RenderCategoryTags(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 31, "section", "categories-tag-search solid-bg-white");
            OpenScoped(builder, 34, "div", "content-tags other-style");

            // This leading tag is static markup, emitted once before the per-category tags.
            builder.AddMarkupContent(37, "<button type=\"button\" class=\"btn btn-tag-filter\" b-p91ad0rki8><input type=\"checkbox\" b-p91ad0rki8>\r\n                    <span b-p91ad0rki8>همه</span></button>");

            // Every iteration reuses sequence numbers 38–45. Without keys, Blazor diffs these
            // buttons by position, so inserting a category near the top updates each following tag
            // in place.
            foreach (var tag in _categories)
            {
                builder.OpenElement(38, "button");
                builder.AddAttribute(39, "type", "button");
                builder.AddAttribute(40, "class", "btn btn-tag-filter ");
                builder.AddAttribute(41, CssScope);
                // These checkboxes are plain markup with no handler. Only the modal checkboxes in
                // RenderCategoryOption write to _Filter.
                builder.AddMarkupContent(42, "<input type=\"checkbox\" b-p91ad0rki8>\r\n                        ");

                builder.OpenElement(43, "span");
                builder.AddAttribute(44, CssScope);
                builder.AddContent(45, tag.CategoryName);
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement(); // content-tags
            builder.CloseElement(); // section
        }

        private void RenderProductSection(RenderTreeBuilder builder)
        {
            // Holds both tab panes. Only the Suggesting pane, active by default, receives the
            // cards.
            OpenScoped(builder, 47, "section", "discover-NFTs-gradual");

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "tab-content");
            builder.AddAttribute(52, "id", "pills-tabContent");
            builder.AddAttribute(53, CssScope);

            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "tab-pane fade show active");
            builder.AddAttribute(56, "id", "pills-Suggesting");
            builder.AddAttribute(57, "role", "tabpanel");
            builder.AddAttribute(58, "aria-labelledby", "pills-Suggesting-tab");
            builder.AddAttribute(59, CssScope);

            OpenScoped(builder, 60, "div", "products-grid");
            // An empty _products, such as after a failed load or while ApplyFilters waits, leaves
            // the grid empty with no message.
            foreach (var item in _products)
            {
                RenderProductCard(builder, item);
            }
            builder.CloseElement(); // products-grid

            builder.CloseElement(); // tab-pane
            // The Recent pane is always rendered as empty markup.
            builder.AddMarkupContent(102, "\r\n    <div class=\"tab-pane fade\" id=\"pills-Recent\" role=\"tabpanel\" aria-labelledby=\"pills-Recent-tab\" b-p91ad0rki8></div>");
            builder.CloseElement(); // tab-content

            builder.AddMarkupContent(103, "\r\n\r\n");
            // The style block is emitted inside the section on every render. Rules in a style
            // element apply to the whole document, so the * rule and the .tab-content rule reach
            // beyond this component.
            builder.AddMarkupContent(104, ProductStyles);
            // The spinner markup is emitted after the grid on every render, whatever the state of
            // _products.
            builder.AddMarkupContent(105, "<div class=\"loader-items\" style=\"direction: ltr;\" b-p91ad0rki8><div class=\"lds-spinner\" b-p91ad0rki8><div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div>\r\n                    <div b-p91ad0rki8></div></div></div>");

            builder.CloseElement(); // section
        }

        /// <summary>
        /// Called once per project inside the loop, so sequence numbers 63–101 repeat for every
        /// card.
        /// </summary>
        private void RenderProductCard(RenderTreeBuilder builder, ProjectViewModel item)
        {
            OpenScoped(builder, 63, "div", "product-card");

            builder.OpenElement(66, "a");
            // The lambda captures this item, so each card's click uses its own Project_ID and
            // target even though all cards share the same sequence numbers.
            builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // The view is counted in the background; the click does not wait for it
                _ = GoToPage(item.Project_ID, item.IsGame ? item.GameUrl : item.UrlToPage);
            }));
            builder.AddAttribute(68, "class", "product-link");
            builder.AddAttribute(69, CssScope);

            // Icon
            OpenScoped(builder, 70, "div", "product-icon-wrapper");
            OpenScoped(builder, 73, "div", "product-icon-fallback");
            // A null or empty BoxIcon falls back to the ri-apps-line class. Otherwise the value is
            // used as the icon's entire class list.
            OpenScoped(builder, 76, "i", string.IsNullOrEmpty(item.BoxIcon) ? "ri-apps-line" : item.BoxIcon);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(79, "\r\n                        \r\n                        \r\n                        ");

            // Title and badge
            OpenScoped(builder, 80, "div", "product-info");
            OpenScoped(builder, 83, "h3", "product-title");
            builder.AddContent(86, item.ProjectName);
            builder.CloseElement();

            builder.AddMarkupContent(87, "\r\n                            ");
            OpenScoped(builder, 88, "div", "product-badge");
            // The two branches use different sequence numbers, 91 and 92. When IsGame changes
            // between renders, Blazor replaces the badge markup instead of diffing one branch
            // against the other.
            if (item.IsGame)
                builder.AddMarkupContent(91, "<span class=\"badge-game\" b-p91ad0rki8><i class=\"ri-gamepad-line\" b-p91ad0rki8></i> بازی\r\n                                    </span>");
            else
                builder.AddMarkupContent(92, "<span class=\"badge-app\" b-p91ad0rki8><i class=\"ri-tools-line\" b-p91ad0rki8></i> ابزار\r\n                                    </span>");
            builder.CloseElement(); // product-badge
            builder.CloseElement(); // product-info

            builder.AddMarkupContent(93, "\r\n                        \r\n                        \r\n                        ");

            // Creator
            OpenScoped(builder, 94, "div", "product-creator");
            // The avatar is the same static image on every card, and the name beside it repeats
            // ProjectName.
            builder.AddMarkupContent(97, "<div class=\"creator-avatar\" b-p91ad0rki8><img src=\"/icon.png\" alt=\"creator\" loading=\"lazy\" b-p91ad0rki8>\r\n                                <i class=\"ri-checkbox-circle-fill verified-icon\" b-p91ad0rki8></i></div>\r\n                            ");
            OpenScoped(builder, 98, "span", "creator-name");
            builder.AddContent(101, item.ProjectName);
            builder.CloseElement();
            builder.CloseElement(); // product-creator

            builder.CloseElement(); // a
            builder.CloseElement(); // product-card
        }

        private void RenderFilterModal(RenderTreeBuilder builder)
        {
            // Starts hidden through display none and aria-hidden. Bootstrap's modal script shows
            // it when the header's filter button is pressed.
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "modal sidebarMenu -left--fullScreen modal-filter fade");
            builder.AddAttribute(109, "id", "mdllFilter");
            builder.AddAttribute(110, "tabindex", "-1");
            builder.AddAttribute(111, "aria-labelledby", "sidebarMenuLabel3");
            builder.AddAttribute(112, "style", "display: none;");
            builder.AddAttribute(113, "aria-hidden", "true");
            builder.AddAttribute(114, CssScope);

            OpenScoped(builder, 115, "div", "modal-dialog modal-dialog-scrollable");
            OpenScoped(builder, 118, "div", "modal-content");

            // The header is static markup. Its close button dismisses the modal through
            // data-bs-dismiss, and its reset button has no C# handler.
            builder.AddMarkupContent(121, "<div class=\"modal-header\" b-p91ad0rki8><h1 class=\"title-modal\" b-p91ad0rki8>فیلترها</h1>\r\n                <button type=\"button\" class=\"btn btn-clear\" b-p91ad0rki8>بازنشانی فیلتر</button>\r\n                <button type=\"button\" class=\"btn btnClose\" data-bs-dismiss=\"modal\" aria-label=\"Close\" b-p91ad0rki8><i class=\"ri-close-fill\" b-p91ad0rki8></i></button></div>\r\n            ");

            OpenScoped(builder, 122, "div", "modal-body");

            // Project name
            OpenScoped(builder, 125, "div", "form-filter-checkbox");
            OpenScoped(builder, 128, "div", "input_group");
            builder.OpenElement(131, "input");
            builder.AddAttribute(132, "class", "form-control");
            builder.AddAttribute(133, "placeholder", "لطفا نام ابزار رو وارد کن");
            // Together with the next two calls, this is the manual form of @bind. value shows
            // _Filter.ProjectName, the binder writes the text back on change, and
            // SetUpdatesAttributeName tells the renderer that this event updates the value
            // attribute.
            builder.AddAttribute(134, "value", BindConverter.FormatValue(_Filter.ProjectName));
            // onchange fires when the input commits, such as on blur or Enter, not on every
            // keystroke. Clicking Apply blurs the input before the click, so the typed name
            // reaches _Filter before ApplyFilters runs.
            builder.AddAttribute(135, "onchange", EventCallback.Factory.CreateBinder(this, value => _Filter.ProjectName = value, _Filter.ProjectName));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(136, CssScope);
            builder.CloseElement();
            builder.CloseElement(); // input_group
            builder.CloseElement(); // form-filter-checkbox

            builder.AddMarkupContent(137, "\r\n\r\n                \r\n                ");

            // Categories
            OpenScoped(builder, 138, "div", "form-filter-checkbox");
            builder.AddMarkupContent(141, "<h2 class=\"title-form\" b-p91ad0rki8>دسته ها</h2>\r\n                    ");
            OpenScoped(builder, 142, "ul", "nav flex-column nav-checkbox");
            // One option per category, reusing sequence numbers 145–173 each time.
            foreach (var category in _categories)
            {
                RenderCategoryOption(builder, category);
            }
            builder.CloseElement(); // ul
            builder.CloseElement(); // form-filter-checkbox

            builder.CloseElement(); // modal-body

            builder.AddMarkupContent(174, "\r\n            ");

            // Footer
            OpenScoped(builder, 175, "div", "modal-footer justify-content-center border-0 pt-2");
            builder.OpenElement(178, "button");
            builder.AddAttribute(179, "class", "btn btn-apply-filter");
            // Runs ApplyFilters, which reads both the name and the category held in _Filter.
            builder.AddAttribute(180, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ApplyFilters));
            builder.AddAttribute(181, CssScope);
            builder.AddMarkupContent(182, "<p b-p91ad0rki8>اعمال <span b-p91ad0rki8></span></p>\r\n                    ");
            builder.AddMarkupContent(183, "<div class=\"ico\" b-p91ad0rki8><i class=\"ri-arrow-drop-left-line\" b-p91ad0rki8></i></div>");
            builder.CloseElement(); // button
            builder.CloseElement(); // modal-footer

            builder.CloseElement(); // modal-content
            builder.CloseElement(); // modal-dialog
            builder.CloseElement(); // modal
        }

        private void RenderCategoryOption(RenderTreeBuilder builder, CategoryModel category)
        {
            OpenScoped(builder, 145, "li", "nav-item");
            OpenScoped(builder, 148, "div", "item-checkbox-filter");
            OpenScoped(builder, 151, "div", "form-check");

            builder.OpenElement(154, "input");
            builder.AddAttribute(155, "class", "form-check-input ml-2");
            builder.AddAttribute(156, "style", "margin-left:0px");
            builder.AddAttribute(157, "type", "checkbox");
            // The lambda captures this category's Category_ID, so each box passes its own id. The
            // checked state is not bound to _Filter, so ticking a second box leaves the first one
            // still ticked on screen.
            builder.AddAttribute(158, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ToggleCategory(category.Category_ID, e)));
            builder.AddAttribute(159, CssScope);
            builder.CloseElement();

            builder.AddMarkupContent(160, "\r\n                                        ");
            OpenScoped(builder, 161, "label", "form-check-label");
            builder.AddContent(164, category.CategoryName);
            builder.CloseElement();

            builder.CloseElement(); // form-check

            builder.AddMarkupContent(165, "\r\n                                    ");
            OpenScoped(builder, 166, "div", "number-category");
            builder.OpenElement(169, "span");
            builder.AddAttribute(170, CssScope);
            builder.AddContent(171, "(");
            // Projects must be non-null for every category returned by GetCategory, or reading
            // Count throws during rendering. Three separate content frames wrap the count,
            // producing for example (12).
            builder.AddContent(172, category.Projects.Count);
            builder.AddContent(173, ")");
            builder.CloseElement();
            builder.CloseElement(); // number-category

            builder.CloseElement(); // item-checkbox-filter
            builder.CloseElement(); // li
        }

        /// <summary>
        /// The media queries override the auto-fill default: up to 480px shows one column,
        /// 481–768px two, 769–1024px three, and 1025px and above four. A 900px viewport falls in
        /// the 769–1024 rule and gets three columns with 18px gaps. Hover lift effects are defined
        /// only in the widest range.
        /// </summary>
        private const string ProductStyles = "<style b-p91ad0rki8>\r\n \r\n    \r\n    /* گرید ریسپانسیو */\r\n    .products-grid {\r\n        display: grid;\r\n        grid-template-columns: repeat(auto-fill, minmax(280px, 1fr));\r\n        gap: 20px;\r\n        padding: 16px;\r\n        direction: rtl;\r\n        /* رفع لگ در اندروید */\r\n        transform: translateZ(0);\r\n        -webkit-transform: translateZ(0);\r\n    }\r\n    \r\n    /* کارت ساده و سبک (بدون blur برای اندروید) */\r\n    .product-card {\r\n        background: rgba(255, 255, 255, 0.12);\r\n        border-radius: 24px;\r\n        overflow: hidden;\r\n        transition: all 0.25s ease;\r\n        box-shadow: 0 4px 12px rgba(0, 0, 0, 0.1);\r\n        /* رفع باگ\u200Cهای اندروید */\r\n        -webkit-backface-visibility: hidden;\r\n        backface-visibility: hidden;\r\n        will-change: transform;\r\n    }\r\n    \r\n    .product-card:active {\r\n        transform: scale(0.98);\r\n    }\r\n    \r\n    .product-link {\r\n        text-decoration: none;\r\n        display: block;\r\n    }\r\n    \r\n    /* ======================================== */\r\n    /* بخش آیکون / تصویر */\r\n    /* ======================================== */\r\n    .product-icon-wrapper {\r\n        position: relative;\r\n        width: 100%;\r\n        aspect-ratio: 1 / 1;\r\n        overflow: hidden;\r\n        background: linear-gradient(145deg, #8B5CF6, #6D28D9);\r\n    }\r\n    \r\n    .product-image {\r\n        width: 100%;\r\n        height: 100%;\r\n        object-fit: cover;\r\n        transition: transform 0.25s ease;\r\n    }\r\n    \r\n    .product-card:active .product-image {\r\n        transform: scale(1.05);\r\n    }\r\n    \r\n    /* آیکون جایگزین */\r\n    .product-icon-fallback {\r\n        width: 100%;\r\n        height: 100%;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        background: linear-gradient(145deg, #8B5CF6, #6D28D9);\r\n    }\r\n    \r\n    .product-icon-fallback i {\r\n        font-size: 100px;\r\n        color: white;\r\n    }\r\n    \r\n    /* ======================================== */\r\n    /* اطلاعات محصول */\r\n    /* ======================================== */\r\n    .product-info {\r\n        padding: 16px;\r\n        text-align: center;\r\n        background: rgba(255, 255, 255, 0.05);\r\n    }\r\n    \r\n    .product-title {\r\n        font-size: 15px;\r\n        font-weight: 700;\r\n        color: white;\r\n        margin: 0 0 8px 0;\r\n        overflow: hidden;\r\n        text-overflow: ellipsis;\r\n        white-space: nowrap;\r\n    }\r\n    \r\n    .badge-game, .badge-app {\r\n        display: inline-flex;\r\n        align-items: center;\r\n        gap: 6px;\r\n        padding: 4px 12px;\r\n        border-radius: 30px;\r\n        font-size: 11px;\r\n        font-weight: 500;\r\n        color: white;\r\n    }\r\n    \r\n    .badge-game {\r\n        background: rgba(139, 92, 246, 0.8);\r\n    }\r\n    \r\n    .badge-app {\r\n        background: rgba(59, 130, 246, 0.8);\r\n    }\r\n    \r\n    .badge-game i, .badge-app i {\r\n        font-size: 12px;\r\n    }\r\n    \r\n    /* ======================================== */\r\n    /* بخش خالق اثر */\r\n    /* ======================================== */\r\n    .product-creator {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 10px;\r\n        padding: 12px 16px;\r\n        border-top: 1px solid rgba(255, 255, 255, 0.1);\r\n        background: rgba(0, 0, 0, 0.1);\r\n    }\r\n    \r\n    .creator-avatar {\r\n        position: relative;\r\n        width: 30px;\r\n        height: 30px;\r\n        flex-shrink: 0;\r\n    }\r\n    \r\n    .creator-avatar img {\r\n        width: 100%;\r\n        height: 100%;\r\n        border-radius: 50%;\r\n        object-fit: cover;\r\n        border: 1px solid rgba(255, 255, 255, 0.3);\r\n    }\r\n    \r\n    .verified-icon {\r\n        position: absolute;\r\n        bottom: -2px;\r\n        right: -2px;\r\n        font-size: 12px;\r\n        color: #22C55E;\r\n        background: white;\r\n        border-radius: 50%;\r\n    }\r\n    \r\n    .creator-name {\r\n        font-size: 12px;\r\n        font-weight: 500;\r\n        color: rgba(255, 255, 255, 0.85);\r\n        overflow: hidden;\r\n        text-overflow: ellipsis;\r\n        white-space: nowrap;\r\n        flex: 1;\r\n    }\r\n    \r\n    /* ======================================== */\r\n    /* ریسپانسیو کامل برای اندروید */\r\n    /* ======================================== */\r\n    \r\n    /* موبایل کوچک */\r\n    @media (max-width: 480px) {\r\n        .products-grid {\r\n            grid-template-columns: 1fr;\r\n            gap: 14px;\r\n            padding: 12px;\r\n        }\r\n        \r\n        .product-icon-fallback i {\r\n            font-size: 100px;\r\n        }\r\n        \r\n        .product-title {\r\n            font-size: 14px;\r\n        }\r\n        \r\n        .product-card {\r\n            border-radius: 20px;\r\n        }\r\n    }\r\n    \r\n    /* موبایل متوسط */\r\n    @media (min-width: 481px) and (max-width: 640px) {\r\n        .products-grid {\r\n            grid-template-columns: repeat(2, 1fr);\r\n            gap: 14px;\r\n            padding: 12px;\r\n        }\r\n        \r\n        .product-icon-fallback i {\r\n            font-size: 100px;\r\n        }\r\n    }\r\n    \r\n    /* تبلت */\r\n    @media (min-width: 641px) and (max-width: 768px) {\r\n        .products-grid {\r\n            grid-template-columns: repeat(2, 1fr);\r\n            gap: 16px;\r\n            padding: 16px;\r\n        }\r\n    }\r\n    \r\n    @media (min-width: 769px) and (max-width: 1024px) {\r\n        .products-grid {\r\n            grid-template-columns: repeat(3, 1fr);\r\n            gap: 18px;\r\n            padding: 18px;\r\n        }\r\n    }\r\n    \r\n    @media (min-width: 1025px) {\r\n        .products-grid {\r\n            grid-template-columns: repeat(4, 1fr);\r\n            gap: 22px;\r\n            padding: 22px;\r\n        }\r\n        \r\n        .product-card:hover {\r\n            transform: translateY(-4px);\r\n            background: rgba(255, 255, 255, 0.15);\r\n            box-shadow: 0 8px 20px rgba(0, 0, 0, 0.15);\r\n        }\r\n        \r\n        .product-card:hover .product-image {\r\n            transform: scale(1.05);\r\n        }\r\n    }\r\n    \r\n    /* ======================================== */\r\n    /* بهینه\u200Cسازی برای اندروید WebView */\r\n    /* ======================================== */\r\n    \r\n    /* رفع باگ لگ اسکرول */\r\n    * {\r\n        -webkit-tap-highlight-color: transparent;\r\n    }\r\n    \r\n    /* بهبود اسکرول در اندروید */\r\n    .tab-content {\r\n        -webkit-overflow-scrolling: touch;\r\n    }\r\n    \r\n    /* کاهش مصرف GPU */\r\n    .product-card {\r\n        transform: translateZ(0);\r\n    }\r\n    \r\n    /* رفش باگ کلیک در اندروید */\r\n    .product-link {\r\n        cursor: pointer;\r\n    }\r\n    \r\n    /* لود تنبل تصاویر */\r\n    img[loading=\"lazy\"] {\r\n        content-visibility: auto;\r\n    }\r\n</style>\r\n\r\n            ";

        #endregion

    }
}
