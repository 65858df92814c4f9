/*
 * Renders a page that converts a date typed as year/month/day between the Persian (Solar Hijri)
 * and Gregorian calendars using the .NET PersianCalendar. The render tree is built by hand and
 * contains a text box two-way bound to DateInput, two toggle buttons that set conversionType, a
 * convert button, a result or error card, and four example tiles. Clicks go to SetConversionType,
 * SetExample or ConvertDate, which change the four string fields. The next render reads those
 * fields to decide which card appears and which toggle is active. ConvertDate clears both output
 * fields first and sets at most one of them, and SetConversionType clears both, so the result and
 * error cards never appear together.
 */
using System;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SynoTia.Components.Pages.Date
{
    /// <summary>
    /// Serves the page at /ConvertToDate inside the FooterHasNoHeader layout; the page draws its
    /// own header from HeaderMarkup.
    /// </summary>
    [Layout(typeof(Layout.FooterHasNoHeader))]
    [Route("/ConvertToDate")]
    public class ConvertToDate : Layout.AppComponnetBase
    {
        /// <summary>
        /// Holds the text of the date box. The oninput binder updates it on every keystroke, and
        /// SetExample also writes it. It starts as an empty string, so the first render shows an
        /// empty box and ConvertDate reports the blank-input error.
        /// </summary>
        private string DateInput = "";
        /// <summary>
        /// Selects the conversion direction. ConvertDate compares it only against
        /// "jalaliToGregorian", and every other value, including "gregorianToJalali", falls into
        /// the Gregorian-to-Persian branch. The same literals decide which toggle gets the active
        /// class, so adding a direction needs matching changes in BuildRenderTree and ConvertDate.
        /// </summary>
        private string conversionType = "jalaliToGregorian";
        /// <summary>
        /// Holds the formatted conversion result; BuildRenderTree emits the result card only when
        /// this is non-empty.
        /// </summary>
        private string ResultText = "";
        /// <summary>
        /// Holds the error text shown in the red card when non-empty. It is either a fixed message
        /// or, for unexpected failures, a fixed prefix followed by the exception's message.
        /// </summary>
        private string ErrorMessage = "";

        /// <summary>
        /// Holds static header markup that AddMarkupContent inserts as raw HTML. Its back link
        /// points to the site root, and it uses the glass-header and header-* classes styled in
        /// StyleMarkup.
        /// </summary>
        private const string HeaderMarkup =
            "<header class=\"glass-header\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited glass-back-btn\"><i class=\"ri-arrow-right-line\"></i></a>\n" +
            "            <div class=\"header-title\"><i class=\"ri-calendar-convert-line\"></i>\n" +
            "                <h1>تبدیل تاریخ شمسی به میلادی</h1></div></div>\n" +
            "        <div class=\"header-badge\"><i class=\"ri-flashlight-line\"></i>\n" +
            "            <span>تبدیل دقیق و سریع</span></div></header>\n\n    ";

        /// <summary>
        /// Holds a page-scoped stylesheet emitted as raw markup after the root div. It styles every
        /// class used in HeaderMarkup and BuildRenderTree. Its 480px media query shrinks padding
        /// and fonts and collapses the example grid to a single column.
        /// </summary>
        private const string StyleMarkup = @"<style>
    * {
        margin: 0;
        padding: 0;
        box-sizing: border-box;
    }

    .glass-date-converter {
        min-height: 100vh;
        background: linear-gradient(145deg, #0f0c29 0%, #302b63 50%, #24243e 100%);
        font-family: 'Vazir', 'Segoe UI', 'Tahoma', sans-serif;
        direction: rtl;
    }

    .glass-header {
        background: rgba(255, 255, 255, 0.08);
        backdrop-filter: blur(16px);
        -webkit-backdrop-filter: blur(16px);
        border-bottom: 1px solid rgba(255, 255, 255, 0.1);
        padding: 16px 24px;
        display: flex;
        justify-content: space-between;
        align-items: center;
        flex-wrap: wrap;
        gap: 16px;
        position: sticky;
        top: 0;
        z-index: 100;
    }

    .un-title-page {
        display: flex;
        align-items: center;
        gap: 12px;
    }

    .glass-back-btn {
        background: rgba(255, 255, 255, 0.1);
        border-radius: 50%;
        width: 40px;
        height: 40px;
        display: flex;
        align-items: center;
        justify-content: center;
        color: white;
        transition: all 0.2s ease;
        text-decoration: none;
        font-size: 24px;
    }

    .glass-back-btn:hover {
        background: rgba(255, 255, 255, 0.2);
        transform: scale(1.05);
    }

    .header-title {
        display: flex;
        align-items: center;
        gap: 10px;
        color: white;
    }

    .header-title i {
        font-size: 28px;
        color: #4fc3f7;
    }

    .header-title h1 {
        font-size: 20px;
        font-weight: 600;
        margin: 0;
    }

    .header-badge {
        background: linear-gradient(135deg, rgba(79, 195, 247, 0.2), rgba(156, 39, 176, 0.2));
        padding: 8px 16px;
        border-radius: 40px;
        color: #4fc3f7;
        font-size: 13px;
        display: flex;
        align-items: center;
        gap: 8px;
        border: 1px solid rgba(79, 195, 247, 0.3);
    }

    .converter-container {
        max-width: 600px;
        margin: 0 auto;
        padding: 40px 20px;
    }

    .converter-card {
        background: rgba(255, 255, 255, 0.08);
        backdrop-filter: blur(20px);
        border-radius: 32px;
        border: 1px solid rgba(255, 255, 255, 0.15);
        padding: 32px 28px;
        box-shadow: 0 25px 50px -12px rgba(0, 0, 0, 0.25);
        animation: fadeInUp 0.5s ease-out;
    }

    @keyframes fadeInUp {
        from {
            opacity: 0;
            transform: translateY(30px);
        }
        to {
            opacity: 1;
            transform: translateY(0);
        }
    }

    .card-icon {
        width: 70px;
        height: 70px;
        margin: 0 auto 20px;
        background: linear-gradient(135deg, rgba(79, 195, 247, 0.3), rgba(156, 39, 176, 0.3));
        border-radius: 24px;
        display: flex;
        align-items: center;
        justify-content: center;
        font-size: 36px;
        color: #4fc3f7;
        border: 1px solid rgba(255, 255, 255, 0.2);
    }

    .card-title {
        text-align: center;
        color: white;
        font-size: 26px;
        font-weight: 700;
        margin-bottom: 8px;
    }

    .card-subtitle {
        text-align: center;
        color: rgba(255, 255, 255, 0.7);
        font-size: 13px;
        margin-bottom: 32px;
    }

    .input-group-custom {
        margin-bottom: 24px;
    }

    .input-label {
        display: flex;
        align-items: center;
        gap: 8px;
        color: rgba(255, 255, 255, 0.9);
        font-size: 13px;
        font-weight: 600;
        margin-bottom: 12px;
    }

    .input-label i {
        font-size: 16px;
        color: #4fc3f7;
    }

    .date-input {
        width: 100%;
        padding: 14px 16px;
        background: rgba(0, 0, 0, 0.3);
        border: 1px solid rgba(255, 255, 255, 0.12);
        border-radius: 20px;
        color: white;
        font-size: 15px;
        transition: all 0.3s ease;
        font-family: 'Vazir', monospace;
        text-align: center;
        direction: ltr;
    }

    .date-input:focus {
        outline: none;
        border-color: #4fc3f7;
        background: rgba(0, 0, 0, 0.4);
        box-shadow: 0 0 0 3px rgba(79, 195, 247, 0.1);
    }

    .date-input::placeholder {
        color: rgba(255, 255, 255, 0.35);
        text-align: center;
    }

    .input-hint {
        display: flex;
        align-items: center;
        gap: 6px;
        margin-top: 8px;
        color: rgba(255, 255, 255, 0.4);
        font-size: 11px;
        justify-content: center;
    }

    .toggle-buttons {
        display: flex;
        gap: 12px;
        background: rgba(0, 0, 0, 0.3);
        padding: 6px;
        border-radius: 56px;
    }

    .toggle-btn {
        flex: 1;
        padding: 12px;
        background: transparent;
        border: none;
        border-radius: 48px;
        color: rgba(255, 255, 255, 0.7);
        font-size: 13px;
        font-weight: 500;
        cursor: pointer;
        transition: all 0.2s ease;
        display: flex;
        align-items: center;
        justify-content: center;
        gap: 8px;
    }

    .toggle-btn.active {
        background: linear-gradient(135deg, #667eea, #764ba2);
        color: white;
        box-shadow: 0 4px 12px rgba(102, 126, 234, 0.3);
    }

    .toggle-btn i {
        font-size: 16px;
    }

    .convert-btn {
        width: 100%;
        background: linear-gradient(135deg, #667eea, #764ba2);
        border: none;
        border-radius: 56px;
        padding: 14px;
        color: white;
        font-size: 15px;
        font-weight: 600;
        display: flex;
        align-items: center;
        justify-content: center;
        gap: 12px;
        cursor: pointer;
        transition: all 0.2s ease;
        margin-top: 16px;
    }

    .convert-btn:hover {
        transform: translateY(-2px);
        box-shadow: 0 10px 25px rgba(102, 126, 234, 0.4);
    }

    .result-card {
        margin-top: 24px;
        padding: 20px;
        background: linear-gradient(135deg, rgba(79, 195, 247, 0.1), rgba(156, 39, 176, 0.1));
        border-radius: 20px;
        border: 1px solid rgba(79, 195, 247, 0.3);
        animation: fadeIn 0.3s ease-out;
    }

    @keyframes fadeIn {
        from {
            opacity: 0;
            transform: scale(0.95);
        }
        to {
            opacity: 1;
            transform: scale(1);
        }
    }

    .result-header {
        display: flex;
        align-items: center;
        gap: 8px;
        color: #4fc3f7;
        font-size: 13px;
        font-weight: 600;
        margin-bottom: 12px;
        padding-bottom: 8px;
        border-bottom: 1px solid rgba(255, 255, 255, 0.1);
    }

    .result-value {
        color: white;
        font-size: 20px;
        font-weight: 600;
        text-align: center;
        font-family: monospace;
        letter-spacing: 1px;
        margin: 16px 0;
        display: flex;
        align-items: center;
        justify-content: center;
        gap: 10px;
    }

    .result-value i {
        font-size: 24px;
        color: #4fc3f7;
    }

    .result-footer {
        display: flex;
        align-items: center;
        justify-content: center;
        gap: 6px;
        color: rgba(255, 255, 255, 0.5);
        font-size: 11px;
        padding-top: 8px;
        border-top: 1px solid rgba(255, 255, 255, 0.1);
    }

    .example-section {
        margin-top: 32px;
        padding-top: 24px;
        border-top: 1px solid rgba(255, 255, 255, 0.1);
    }

    .example-header {
        display: flex;
        align-items: center;
        gap: 8px;
        color: rgba(255, 255, 255, 0.7);
        font-size: 12px;
        font-weight: 600;
        margin-bottom: 16px;
    }

    .example-header i {
        color: #ffd700;
    }

    .example-grid {
        display: grid;
        grid-template-columns: repeat(auto-fit, minmax(180px, 1fr));
        gap: 12px;
    }

    .example-item {
        background: rgba(255, 255, 255, 0.05);
        border: 1px solid rgba(255, 255, 255, 0.1);
        border-radius: 16px;
        padding: 12px;
        cursor: pointer;
        transition: all 0.2s ease;
        text-align: center;
    }

    .example-item:hover {
        background: rgba(79, 195, 247, 0.15);
        border-color: #4fc3f7;
        transform: translateY(-2px);
    }

    .example-item i {
        font-size: 20px;
        color: #4fc3f7;
        display: block;
        margin-bottom: 8px;
    }

    .example-item span {
        color: white;
        font-size: 13px;
        font-weight: 600;
        display: block;
        margin-bottom: 4px;
    }

    .example-item small {
        color: rgba(255, 255, 255, 0.5);
        font-size: 10px;
    }

    @media (max-width: 480px) {
        .glass-header {
            padding: 12px 16px;
        }

        .converter-container {
            padding: 20px 16px;
        }

        .converter-card {
            padding: 24px 20px;
        }

        .card-title {
            font-size: 22px;
        }

        .toggle-btn {
            font-size: 11px;
            padding: 10px;
        }

        .result-value {
            font-size: 16px;
        }

        .example-grid {
            grid-template-columns: 1fr;
        }
    }
</style>";

        /// <summary>
        /// Builds the page by hand. Each sequence number is a fixed literal tied to its position in
        /// the source, and the renderer uses it to match frames between renders. The numbers run
        /// uniquely upward through the method. The conditional result and error blocks keep their
        /// own numbers, so their appearing or vanishing diffs cleanly. Reusing or reordering
        /// numbers would make the diff pair up the wrong elements.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Opens the root container. The last of the five CloseElement calls before the
            // stylesheet closes it, so StyleMarkup becomes its sibling rather than its child.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "glass-date-converter");
            builder.AddMarkupContent(2, HeaderMarkup);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "converter-container");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "converter-card");
            builder.AddMarkupContent(7, "<div class=\"card-icon\"><i class=\"ri-calendar-2-line\"></i></div>\n            ");
            builder.AddMarkupContent(8, "<h2 class=\"card-title\">مبدل تاریخ</h2>\n            ");
            builder.AddMarkupContent(9, "<p class=\"card-subtitle\">تبدیل دقیق تاریخ شمسی به میلادی و برعکس</p>\n\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "input-group-custom");
            builder.AddMarkupContent(12, "<label class=\"input-label\"><i class=\"ri-edit-line\"></i>\n                    تاریخ را وارد کنید\n                </label>\n                ");
            builder.OpenElement(13, "input");
            builder.AddAttribute(14, "type", "text");
            builder.AddAttribute(15, "class", "date-input");
            builder.AddAttribute(16, "placeholder", "مثال: 1402/05/15 یا 2023/08/06");
            builder.AddAttribute(17, "autocomplete", "off");
            // A null culture is passed to FormatValue, which leaves a string value as it is.
            // Together with the binder on the next line, this forms a two-way binding driven by
            // the oninput event instead of onchange.
            builder.AddAttribute(18, "value", BindConverter.FormatValue(DateInput, null));
            // Each input event stores the box's current text in DateInput, so ConvertDate sees
            // what was typed even if the box never loses focus before the button click.
            builder.AddAttribute(19, "oninput", EventCallback.Factory.CreateBinder(this, value => DateInput = value, DateInput, null));
            // Declares that the oninput handler updates the value attribute. The renderer then
            // treats the browser's current text as that attribute's value and does not overwrite
            // what the user is typing on re-render.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(20, "\n                ");
            builder.AddMarkupContent(21, "<div class=\"input-hint\"><i class=\"ri-information-line\"></i>\n                    <span>فرمت: سال/ماه/روز</span></div>");
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n\n            ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "input-group-custom");
            builder.AddMarkupContent(25, "<label class=\"input-label\"><i class=\"ri-swap-line\"></i>\n                    نوع تبدیل\n                </label>\n                ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "toggle-buttons");
            builder.OpenElement(28, "button");
            builder.AddAttribute(29, "type", "button");
            // Appends "active" only to the button that matches conversionType. The other button
            // gets a trailing space in its class list, which the browser ignores.
            builder.AddAttribute(30, "class", "toggle-btn " + (conversionType == "jalaliToGregorian" ? "active" : ""));
            // Clicking a toggle changes the direction and hides any shown result or error but
            // keeps DateInput, so the user must press convert again to see the other direction.
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetConversionType("jalaliToGregorian")));
            builder.AddMarkupContent(32, "<i class=\"ri-calendar-line\"></i>\n                        شمسی به میلادی\n                    ");
            builder.CloseElement();
            builder.AddMarkupContent(33, "\n                    ");
            builder.OpenElement(34, "button");
            builder.AddAttribute(35, "type", "button");
            builder.AddAttribute(36, "class", "toggle-btn " + (conversionType == "gregorianToJalali" ? "active" : ""));
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetConversionType("gregorianToJalali")));
            builder.AddMarkupContent(38, "<i class=\"ri-calendar-event-line\"></i>\n                        میلادی به شمسی\n                    ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\n\n            ");

            builder.OpenElement(40, "button");
            builder.AddAttribute(41, "class", "convert-btn");
            // Passes the method group directly. ConvertDate reads the fields at click time, so it
            // uses whatever text the binder last stored.
            builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConvertDate));
            builder.AddMarkupContent(43, "<i class=\"ri-exchange-line\"></i>\n                ");
            builder.AddMarkupContent(44, "<span>تبدیل تاریخ</span>\n                <i class=\"ri-arrow-left-line\"></i>");
            builder.CloseElement();

            // Shown only after a successful conversion. AddContent renders ResultText as encoded
            // text, not as markup.
            if (!string.IsNullOrEmpty(ResultText))
            {
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "result-card");
                builder.AddMarkupContent(47, "<div class=\"result-header\"><i class=\"ri-checkbox-circle-line\"></i>\n                        <span>نتیجه تبدیل</span></div>\n                    ");
                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "class", "result-value");
                builder.AddMarkupContent(50, "<i class=\"ri-calendar-check-line\"></i>\n                        ");
                builder.OpenElement(51, "span");
                builder.AddContent(52, ResultText);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(53, "\n                    ");
                builder.AddMarkupContent(54, "<div class=\"result-footer\"><i class=\"ri-time-line\"></i>\n                        <span>تبدیل با موفقیت انجام شد</span></div>");
                builder.CloseElement();
            }

            // Reuses the result-card styles with inline red overrides. ErrorMessage may contain an
            // exception message, and AddContent renders it as plain text, so any angle brackets in
            // it appear literally.
            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                builder.OpenElement(55, "div");
                builder.AddAttribute(56, "class", "result-card");
                builder.AddAttribute(57, "style", "border-color: #ff6b6b;");
                builder.AddMarkupContent(58, "<div class=\"result-header\" style=\"color: #ff6b6b;\"><i class=\"ri-error-warning-line\"></i>\n                        <span>خطا</span></div>\n                    ");
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "result-value");
                builder.AddMarkupContent(61, "<i class=\"ri-error-warning-line\" style=\"color: #ff6b6b;\"></i>\n                        ");
                builder.OpenElement(62, "span");
                builder.AddAttribute(63, "style", "color: #ff6b6b;");
                builder.AddContent(64, ErrorMessage);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "example-section");
            builder.AddMarkupContent(67, "<div class=\"example-header\"><i class=\"ri-lightbulb-line\"></i>\n                    <span>مثال‌های پرکاربرد</span></div>\n                ");
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "example-grid");

            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "example-item");
            // Each tile fills the box and runs the conversion with one click through SetExample.
            // For this tile, PersianCalendar maps 1402/01/01 to 21 March 2023, so the result card
            // shows 2023/03/21.
            builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetExample("1402/01/01", "jalaliToGregorian")));
            builder.AddMarkupContent(73, "<i class=\"ri-calendar-line\"></i>\n                        ");
            builder.AddMarkupContent(74, "<span>نوروز 1402</span>\n                        ");
            builder.AddMarkupContent(75, "<small>1 فروردین 1402</small>");
            builder.CloseElement();
            builder.AddMarkupContent(76, "\n                    ");

            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "example-item");
            // Switches to the Gregorian-to-Persian direction. 1 January 2023 is the eleventh day
            // of the tenth Persian month, so the result is 1401/10/11.
            builder.AddAttribute(79, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetExample("2023/01/01", "gregorianToJalali")));
            builder.AddMarkupContent(80, "<i class=\"ri-calendar-event-line\"></i>\n                        ");
            builder.AddMarkupContent(81, "<span>سال نوی میلادی</span>\n                        ");
            builder.AddMarkupContent(82, "<small>1 ژانویه 2023</small>");
            builder.CloseElement();
            builder.AddMarkupContent(83, "\n                    ");

            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "example-item");
            // 1382 is not a leap year in PersianCalendar, so its twelfth month has 29 days and
            // this is the last valid day of that year, converting to 2004/03/19. A day of 30 here
            // would raise ArgumentOutOfRangeException and show the Persian-date error.
            builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetExample("1382/12/29", "jalaliToGregorian")));
            builder.AddMarkupContent(87, "<i class=\"ri-leaf-line\"></i>\n                        ");
            builder.AddMarkupContent(88, "<span>پایان سال 1382</span>\n                        ");
            builder.AddMarkupContent(89, "<small>29 اسفند 1382</small>");
            builder.CloseElement();
            builder.AddMarkupContent(90, "\n                    ");

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "example-item");
            // Same month, five days earlier, which converts to 2004/03/14.
            builder.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetExample("1382/12/24", "jalaliToGregorian")));
            builder.AddMarkupContent(94, "<i class=\"ri-leaf-line\"></i>\n                        ");
            builder.AddMarkupContent(95, "<span>24 اسفند 1382</span>\n                        ");
            builder.AddMarkupContent(96, "<small>تاریخ تست</small>");
            builder.CloseElement();

            // Closes, in order, the example grid, the example section, the card, the container and
            // the root div.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(97, "\n\n");
            // Emits the styles after the root div as its sibling; they still apply to all the
            // markup rendered above.
            builder.AddMarkupContent(98, StyleMarkup);
        }

        /// <summary>
        /// Switches direction and clears both outputs, so a result computed for the other direction
        /// is never shown under the new toggle. DateInput is left unchanged.
        /// </summary>
        private void SetConversionType(string type)
        {
            conversionType = type;
            ResultText = "";
            ErrorMessage = "";
        }

        /// <summary>
        /// The order of steps matters. DateInput is set first, then SetConversionType clears the
        /// outputs, then ConvertDate fills one of them. Calling ConvertDate before
        /// SetConversionType would wipe the fresh result.
        /// </summary>
        private void SetExample(string date, string type)
        {
            DateInput = date;
            SetConversionType(type);
            ConvertDate();
        }

        /// <summary>
        /// Validates DateInput in three stages, each returning early with its own ErrorMessage:
        /// blank text, a wrong number of slash-separated parts, and parts that are not integers. It
        /// then converts by direction. Each branch catches ArgumentOutOfRangeException for
        /// impossible dates, and the outer catch takes any other exception, so failures end up in
        /// ErrorMessage instead of leaving the handler.
        /// </summary>
        private void ConvertDate()
        {
            // Clears both outputs up front, so a stale result or error from an earlier click never
            // survives a new attempt, whichever path returns.
            ResultText = "";
            ErrorMessage = "";

            // Treats input containing only whitespace as empty.
            if (string.IsNullOrWhiteSpace(DateInput))
            {
                ErrorMessage = "لطفاً تاریخ را وارد کنید";
                return;
            }

            // Parse date: expecting format YYYY/MM/DD
            string[] parts = DateInput.Split('/');
            // Only '/' separates parts. "1402-05-15" yields one part and "1402/05/15/" yields
            // four, the last one empty, so both are rejected here.
            if (parts.Length != 3)
            {
                ErrorMessage = "فرمت تاریخ نامعتبر است. فرمت صحیح: سال/ماه/روز";
                return;
            }

            // TryParse with its default integer style accepts surrounding spaces and a leading
            // sign, so " 1402 / 5 / 15" passes. A value such as "-5" also passes here and is
            // rejected later by the calendar range checks. Text like "1402a" fails here.
            if (!int.TryParse(parts[0], out int year) ||
                !int.TryParse(parts[1], out int month) ||
                !int.TryParse(parts[2], out int day))
            {
                ErrorMessage = "لطفاً اعداد معتبر وارد کنید";
                return;
            }

            try
            {
                // Uses an exact string comparison; any value other than this literal takes the
                // Gregorian-to-Persian branch.
                if (conversionType == "jalaliToGregorian")
                {
                    // Convert Jalali to Gregorian
                    var persianCalendar = new PersianCalendar();
                    try
                    {
                        // ToDateTime checks year, month and day against PersianCalendar's ranges
                        // and throws ArgumentOutOfRangeException for cases such as month 13 or day
                        // 31 in months 7 through 12. The time parts are zero, so the result is
                        // midnight.
                        DateTime gregorianDate = persianCalendar.ToDateTime(year, month, day, 0, 0, 0, 0);
                        // Zero-pads each component, so 21 March 2023 becomes 2023/03/21 whatever
                        // date format the current culture uses.
                        ResultText = $"{gregorianDate.Year:D4}/{gregorianDate.Month:D2}/{gregorianDate.Day:D2}";
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        ErrorMessage = "تاریخ شمسی نامعتبر است. لطفاً تاریخ معتبر وارد کنید.";
                    }
                }
                else // gregorianToJalali
                {
                    // Convert Gregorian to Jalali
                    try
                    {
                        // The DateTime constructor rejects impossible Gregorian dates, such as
                        // 2023/02/30 or month 13, with ArgumentOutOfRangeException.
                        DateTime gregorianDate = new DateTime(year, month, day);
                        var persianCalendar = new PersianCalendar();
                        // PersianCalendar throws ArgumentOutOfRangeException for dates before its
                        // minimum supported date, so very early Gregorian years land in the same
                        // catch as invalid dates.
                        int jalaliYear = persianCalendar.GetYear(gregorianDate);
                        int jalaliMonth = persianCalendar.GetMonth(gregorianDate);
                        int jalaliDay = persianCalendar.GetDayOfMonth(gregorianDate);
                        // Padded the same way as the other branch; for example, 2023/01/01 gives
                        // 1401/10/11.
                        ResultText = $"{jalaliYear:D4}/{jalaliMonth:D2}/{jalaliDay:D2}";
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        ErrorMessage = "تاریخ میلادی نامعتبر است. لطفاً تاریخ معتبر وارد کنید.";
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything the inner handlers let through and shows the exception's own
                // message after a fixed prefix.
                ErrorMessage = "خطا در تبدیل تاریخ: " + ex.Message;
            }
        }
    }
}
