/*
 * Renders a routed page where the user types a number and sees it written out in Persian words,
 * with a button that copies the result to the clipboard. Each keystroke in the number field raises
 * an input event that runs ConvertToWords. That method passes the raw field text to a JavaScript
 * function defined in the page's script markup and stores the returned string in OutputText.
 * Rendering reads OutputText twice: once as the displayed result, and once to decide whether the
 * copy button is visible. The copy handler only acts when OutputText is neither of the two
 * placeholder messages. The page also embeds its own stylesheet.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SynoTia.Components.Layout;

namespace SynoTia.Components.Pages.Enginers;

/// <summary>
/// Blazor serves this component at the /NumberToText path and wraps it in the FooterHasNoHeader
/// layout instead of the default layout.
/// </summary>
[Route("/NumberToText")]
[Layout(typeof(FooterHasNoHeader))]
public class NumberToText : AppComponnetBase
{
    /// <summary>
    /// Blazor fills this injected property before the first render. Both handlers need it:
    /// conversion goes through the global JavaScript function, and copying and alerts go through
    /// browser APIs.
    /// </summary>
    [Inject]
    private IJSRuntime JS { get; set; }

    private string OutputText { get; set; } = "عدد خود را وارد کنید";

    /// <summary>
    /// Blazor calls this method on each render. It rebuilds the whole tree from OutputText, so a
    /// new value for that property is enough to refresh both the result paragraph and the copy
    /// button's visibility.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // The first argument of each builder call is a sequence number that Blazor's diffing uses
        // to match frames between renders. The numbers run 0 through 44 in source order and must
        // stay fixed literals, because reusing or computing them would make the diff pair the
        // wrong frames.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "glass-page");

        // The static header holds a back link to the site root and the page title. As markup
        // content it is inserted once and never diffed in detail.
        __builder.AddMarkupContent(2, "<header class=\"glass-header\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited glass-back-btn\"><i class=\"ri-arrow-drop-right-line\"></i></a>\r\n            <h1 class=\"glass-page-title\">مبدل عدد به حروف فارسی</h1></div></header>\r\n\r\n    ");

        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "glass-container");

        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "glass-card");

        // The static card header holds an inline SVG icon, the card title and the subtitle. No
        // state affects it.
        __builder.AddMarkupContent(7, "<div class=\"glass-card-header\"><div class=\"glass-icon\"><svg width=\"28\" height=\"28\" viewBox=\"0 0 24 24\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M4 4H20C21.1 4 22 4.9 22 6V18C22 19.1 21.1 20 20 20H4C2.9 20 2 19.1 2 18V6C2 4.9 2.9 4 4 4Z\" stroke=\"currentColor\" stroke-width=\"1.5\" stroke-linecap=\"round\" stroke-linejoin=\"round\" fill=\"none\"></path>\r\n                        <path d=\"M8 7H16\" stroke=\"currentColor\" stroke-width=\"1.5\" stroke-linecap=\"round\"></path>\r\n                        <path d=\"M8 11H13\" stroke=\"currentColor\" stroke-width=\"1.5\" stroke-linecap=\"round\"></path>\r\n                        <path d=\"M8 15H11\" stroke=\"currentColor\" stroke-width=\"1.5\" stroke-linecap=\"round\"></path></svg></div>\r\n                <h2 class=\"glass-card-title\">تبدیل عدد به حروف</h2>\r\n                <p class=\"glass-card-subtitle\">اعداد فارسی را به صورت نوشتاری مشاهده کنید</p></div>\r\n\r\n            ");

        __builder.OpenElement(8, "div");
        __builder.AddAttribute(9, "class", "glass-card-body");

        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "glass-input-group");

        __builder.AddMarkupContent(12, "<label for=\"numberInput\" class=\"glass-label\"><span class=\"label-icon\">🔢</span>\r\n                        عدد خود را وارد کنید\r\n                    </label>\r\n                    ");

        __builder.OpenElement(13, "div");
        __builder.AddAttribute(14, "class", "glass-input-wrapper");

        // With type="number" the browser only reports a usable value for well-formed numeric text.
        // Incomplete text such as a lone minus sign arrives as an empty string, which sends
        // ConvertToWords to its empty branch.
        __builder.OpenElement(15, "input");
        __builder.AddAttribute(16, "type", "number");
        // oninput fires on every change rather than on blur, so the conversion updates as the user
        // types. Creating the callback with this as the receiver makes Blazor re-render this
        // component once the handler's task completes.
        __builder.AddAttribute(17, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ConvertToWords));
        __builder.AddAttribute(18, "class", "glass-input");
        __builder.AddAttribute(19, "id", "numberInput");
        __builder.AddAttribute(20, "placeholder", "مثال: ۱۲۳۴");
        __builder.CloseElement();

        __builder.AddMarkupContent(21, "\r\n                        <div class=\"input-highlight\"></div>");
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.AddMarkupContent(22, "\r\n\r\n                ");

        __builder.OpenElement(23, "div");
        __builder.AddAttribute(24, "class", "glass-output-group");

        __builder.OpenElement(25, "div");
        __builder.AddAttribute(26, "class", "output-label");

        __builder.AddMarkupContent(27, "<span class=\"label-icon\">📝</span>\r\n                        خروجی به حروف\r\n                        ");

        // The copy button sits inside the output label row. The stylesheet gives it margin-right:
        // auto, which pushes it to the far end of that right-to-left row.
        __builder.OpenElement(28, "button");
        __builder.AddAttribute(29, "class", "glass-copy-btn");
        __builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CopyToClipboard));
        // The button is hidden with display: none while OutputText is either placeholder message.
        // Any other text shows it, including the "-" that the script returns for non-numeric
        // input. The condition is written out again in CopyToClipboard, so the two must be kept in
        // step.
        __builder.AddAttribute(31, "style", "display: " + (OutputText != "عدد خود را وارد کنید" && OutputText != "عدد وارد نشده است" ? "inline-flex" : "none"));

        __builder.AddMarkupContent(32, "<svg width=\"14\" height=\"14\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\"><rect x=\"9\" y=\"9\" width=\"13\" height=\"13\" rx=\"2\" ry=\"2\"></rect>\r\n                                <path d=\"M5 15H4a2 2 0 0 1-2-2V4a2 2 0 0 1 2-2h9a2 2 0 0 1 2 2v1\"></path></svg>\r\n                            کپی\r\n                        ");

        // Closes the button, then the output label row.
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.AddMarkupContent(33, "\r\n                    ");

        __builder.OpenElement(34, "div");
        __builder.AddAttribute(35, "class", "glass-output");

        __builder.OpenElement(36, "p");
        __builder.AddAttribute(37, "id", "outputText");
        __builder.AddAttribute(38, "class", "output-result");
        // AddContent inserts OutputText as escaped text rather than markup, so whatever string the
        // script returns is displayed literally.
        __builder.AddContent(39, OutputText);
        __builder.CloseElement();
        __builder.CloseElement();
        // Closes the output group, then the card body. The footer markup that follows is therefore
        // a direct child of the card.
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.AddMarkupContent(40, "\r\n\r\n            ");

        __builder.AddMarkupContent(41, "<div class=\"glass-card-footer\"><span class=\"footer-text\">همه ابزار | تبدیل اعداد به متن فارسی</span></div>");
        // Closes the card, the container and the outer page div in turn. The style and script
        // blocks that follow are siblings of the page div, not children of it.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.AddMarkupContent(42, "\r\n\r\n");

        // The stylesheet sets the page to right-to-left but gives the number input direction: ltr
        // with right alignment, so digits keep left-to-right order while lining up with the
        // Persian text. It also hides the native number spinners and applies smaller sizes below a
        // width of 480px.
        __builder.AddMarkupContent(43, "<style>\r\n    * {\r\n        margin: 0;\r\n        padding: 0;\r\n        box-sizing: border-box;\r\n    }\r\n\r\n    .glass-page {\r\n        min-height: 100vh;\r\n     \r\n        direction: rtl;\r\n    }\r\n\r\n    /* Glass Header */\r\n    .glass-header {\r\n        background: rgba(255, 255, 255, 0.15);\r\n        backdrop-filter: blur(12px);\r\n        -webkit-backdrop-filter: blur(12px);\r\n        border-bottom: 1px solid rgba(255, 255, 255, 0.2);\r\n        padding: 12px 20px;\r\n        position: sticky;\r\n        top: 0;\r\n        z-index: 100;\r\n    }\r\n\r\n    .un-title-page {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 12px;\r\n    }\r\n\r\n    .glass-back-btn {\r\n        background: rgba(255, 255, 255, 0.2);\r\n        border-radius: 50%;\r\n        width: 40px;\r\n        height: 40px;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        color: white;\r\n        transition: all 0.2s ease;\r\n        text-decoration: none;\r\n    }\r\n\r\n        .glass-back-btn:hover {\r\n            background: rgba(255, 255, 255, 0.3);\r\n            transform: scale(1.05);\r\n        }\r\n\r\n    .glass-page-title {\r\n        color: white;\r\n        font-size: 20px;\r\n        font-weight: 600;\r\n        margin: 0;\r\n    }\r\n\r\n    /* Container */\r\n    .glass-container {\r\n        padding: 20px;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        min-height: calc(100vh - 64px);\r\n    }\r\n\r\n    /* Glass Card */\r\n    .glass-card {\r\n        max-width: 500px;\r\n        width: 100%;\r\n        background: rgba(255, 255, 255, 0.12);\r\n        backdrop-filter: blur(24px);\r\n        -webkit-backdrop-filter: blur(24px);\r\n        border-radius: 36px;\r\n        border: 1px solid rgba(255, 255, 255, 0.25);\r\n        box-shadow: 0 8px 32px rgba(0, 0, 0, 0.2);\r\n        overflow: hidden;\r\n        animation: slideUp 0.4s ease-out;\r\n    }\r\n\r\n    @keyframes slideUp {\r\n        from\r\n\r\n    {\r\n        opacity: 0;\r\n        transform: translateY(40px);\r\n    }\r\n\r\n    to {\r\n        opacity: 1;\r\n        transform: translateY(0);\r\n    }\r\n\r\n    }\r\n\r\n    /* Card Header */\r\n    .glass-card-header {\r\n        text-align: center;\r\n        padding: 32px 24px 24px;\r\n        background: rgba(255, 255, 255, 0.05);\r\n        border-bottom: 1px solid rgba(255, 255, 255, 0.15);\r\n    }\r\n\r\n    .glass-icon {\r\n        width: 64px;\r\n        height: 64px;\r\n        margin: 0 auto 16px;\r\n        background: linear-gradient(135deg, rgba(255,255,255,0.3), rgba(255,255,255,0.1));\r\n        border-radius: 24px;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        color: white;\r\n        border: 1px solid rgba(255,255,255,0.3);\r\n    }\r\n\r\n    .glass-card-title {\r\n        color: white;\r\n        font-size: 24px;\r\n        font-weight: 700;\r\n        margin-bottom: 8px;\r\n    }\r\n\r\n    .glass-card-subtitle {\r\n        color: rgba(255, 255, 255, 0.75);\r\n        font-size: 13px;\r\n        font-weight: 400;\r\n    }\r\n\r\n    /* Card Body */\r\n    .glass-card-body {\r\n        padding: 32px 24px;\r\n    }\r\n\r\n    /* Input Group */\r\n    .glass-input-group {\r\n        margin-bottom: 28px;\r\n    }\r\n\r\n    .glass-label {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 8px;\r\n        color: white;\r\n        font-size: 14px;\r\n        font-weight: 500;\r\n        margin-bottom: 12px;\r\n    }\r\n\r\n    .label-icon {\r\n        font-size: 18px;\r\n    }\r\n\r\n    .glass-input-wrapper {\r\n        position: relative;\r\n    }\r\n\r\n    .glass-input {\r\n        width: 100%;\r\n        padding: 14px 18px;\r\n        background: rgba(255, 255, 255, 0.15);\r\n        border: 1px solid rgba(255, 255, 255, 0.3);\r\n        border-radius: 28px;\r\n        color: white;\r\n        font-size: 16px;\r\n        font-weight: 500;\r\n        transition: all 0.3s ease;\r\n        outline: none;\r\n        direction: ltr;\r\n        text-align: right;\r\n    }\r\n\r\n        .glass-input:focus {\r\n            background: rgba(255, 255, 255, 0.22);\r\n            border-color: rgba(255, 255, 255, 0.6);\r\n        }\r\n\r\n        .glass-input::placeholder {\r\n            color: rgba(255, 255, 255, 0.5);\r\n            font-size: 14px;\r\n        }\r\n\r\n    .input-highlight {\r\n        position: absolute;\r\n        bottom: 0;\r\n        left: 50%;\r\n        width: 0;\r\n        height: 2px;\r\n        background: linear-gradient(90deg, transparent, white, transparent);\r\n        transition: width 0.3s ease;\r\n        transform: translateX(-50%);\r\n        border-radius: 2px;\r\n    }\r\n\r\n    .glass-input:focus ~ .input-highlight {\r\n        width: 70%;\r\n    }\r\n\r\n    /* Output Group */\r\n    .glass-output-group {\r\n        background: rgba(0, 0, 0, 0.15);\r\n        border-radius: 24px;\r\n        padding: 20px;\r\n        border: 1px solid rgba(255, 255, 255, 0.2);\r\n    }\r\n\r\n    .output-label {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 8px;\r\n        color: rgba(255, 255, 255, 0.9);\r\n        font-size: 14px;\r\n        font-weight: 500;\r\n        margin-bottom: 16px;\r\n        padding-bottom: 12px;\r\n        border-bottom: 1px solid rgba(255, 255, 255, 0.2);\r\n        flex-wrap: wrap;\r\n    }\r\n\r\n    .glass-copy-btn {\r\n        background: rgba(255, 255, 255, 0.15);\r\n        border: 1px solid rgba(255, 255, 255, 0.3);\r\n        border-radius: 40px;\r\n        padding: 6px 14px;\r\n        color: white;\r\n        font-size: 12px;\r\n        font-weight: 500;\r\n        display: inline-flex;\r\n        align-items: center;\r\n        gap: 6px;\r\n        cursor: pointer;\r\n        transition: all 0.2s ease;\r\n        margin-right: auto;\r\n    }\r\n\r\n        .glass-copy-btn:hover {\r\n            background: rgba(255, 255, 255, 0.3);\r\n            transform: scale(1.02);\r\n        }\r\n\r\n    .glass-output {\r\n        background: rgba(0, 0, 0, 0.2);\r\n        border-radius: 20px;\r\n        padding: 16px;\r\n        min-height: 90px;\r\n    }\r\n\r\n    .output-result {\r\n        color: white;\r\n        font-size: 16px;\r\n        line-height: 1.6;\r\n        font-weight: 500;\r\n        margin: 0;\r\n        word-wrap: break-word;\r\n        white-space: pre-wrap;\r\n        text-align: right;\r\n    }\r\n\r\n    /* Card Footer */\r\n    .glass-card-footer {\r\n        padding: 16px 24px;\r\n        text-align: center;\r\n        background: rgba(0, 0, 0, 0.1);\r\n        border-top: 1px solid rgba(255, 255, 255, 0.1);\r\n    }\r\n\r\n    .footer-text {\r\n        color: rgba(255, 255, 255, 0.55);\r\n        font-size: 11px;\r\n        font-weight: 400;\r\n    }\r\n\r\n    /* Remove number input spinners on Android */\r\n    input[type=\"number\"]::-webkit-inner-spin-button,\r\n    input[type=\"number\"]::-webkit-outer-spin-button {\r\n        -webkit-appearance: none;\r\n        margin: 0;\r\n    }\r\n\r\n    input[type=\"number\"] {\r\n        -moz-appearance: textfield;\r\n        appearance: textfield;\r\n    }\r\n\r\n    /* Responsive for Android */\r\n    @media (max-width: 480px) {\r\n        .glass-card\r\n\r\n    {\r\n        border-radius: 28px;\r\n    }\r\n\r\n    .glass-card-header {\r\n        padding: 24px 20px 20px;\r\n    }\r\n\r\n    .glass-card-body {\r\n        padding: 24px 20px;\r\n    }\r\n\r\n    .glass-card-title {\r\n        font-size: 22px;\r\n    }\r\n\r\n    .glass-input {\r\n        font-size: 15px;\r\n        padding: 12px 16px;\r\n    }\r\n\r\n    .output-result {\r\n        font-size: 14px;\r\n    }\r\n\r\n    .glass-icon {\r\n        width: 56px;\r\n        height: 56px;\r\n    }\r\n\r\n    }\r\n\r\n    /* Ripple effect for touch on Android */\r\n    .glass-back-btn, .glass-copy-btn {\r\n        -webkit-tap-highlight-color: transparent;\r\n        position: relative;\r\n        overflow: hidden;\r\n    }\r\n\r\n        .glass-back-btn:active, .glass-copy-btn:active {\r\n            transform: scale(0.96);\r\n        }\r\n</style>\r\n\r\n");

        // Converts a number to Persian words in groups of three digits. parseInt stops at the
        // first non-digit, so "12.7" gives twelve, and anything that does not start with a number
        // gives "-". Groups that are zero are left out, so 1000005 becomes one million and five
        // with no thousand part. The scale words reach 10^15, which covers every integer that a
        // JavaScript number holds exactly. A negative value is written as "منفی" followed by the
        // words of its absolute value. Example: 2345 splits into 345 and 2, giving two thousand
        // and three hundred forty-five, joined with " و ".
        __builder.AddMarkupContent(44, "<script>\r\n    window.numberToPersianWords = (input) => {\r\n        const number = parseInt(input, 10);\r\n        if (isNaN(number)) return \"-\";\r\n\r\n        if (number === 0) return \"صفر\";\r\n        if (number < 0) return \"منفی \" + window.numberToPersianWords(-number);\r\n\r\n        const ones = [\"\", \"یک\", \"دو\", \"سه\", \"چهار\", \"پنج\", \"شش\", \"هفت\", \"هشت\", \"نه\"];\r\n        const teens = [\"ده\", \"یازده\", \"دوازده\", \"سیزده\", \"چهارده\", \"پانزده\", \"شانزده\", \"هفده\", \"هجده\", \"نوزده\"];\r\n        const tens = [\"\", \"\", \"بیست\", \"سی\", \"چهل\", \"پنجاه\", \"شصت\", \"هفتاد\", \"هشتاد\", \"نود\"];\r\n        const hundreds = [\"\", \"یکصد\", \"دویست\", \"سیصد\", \"چهارصد\", \"پانصد\", \"ششصد\", \"هفتصد\", \"هشتصد\", \"نهصد\"];\r\n        const scales = [\"\", \"هزار\", \"میلیون\", \"میلیارد\", \"تریلیون\", \"کوادریلیون\"];\r\n\r\n        const convertThreeDigits = (num) => {\r\n            const h = Math.floor(num / 100);\r\n            const remainder = num % 100;\r\n            let result = \"\";\r\n\r\n            if (h > 0) result += hundreds[h];\r\n\r\n            if (remainder > 0) {\r\n                if (remainder < 10) result += (result === \"\" ? \"\" : \" و \") + ones[remainder];\r\n                else if (remainder < 20) result += (result === \"\" ? \"\" : \" و \") + teens[remainder - 10];\r\n                else {\r\n                    const t = Math.floor(remainder / 10);\r\n                    const o = remainder % 10;\r\n                    result += (result === \"\" ? \"\" : \" و \") + tens[t];\r\n                    if (o > 0) result += \" و \" + ones[o];\r\n                }\r\n            }\r\n\r\n            return result;\r\n        };\r\n\r\n        const parts = [];\r\n        let scaleIndex = 0;\r\n        let num = number;\r\n\r\n        while (num > 0) {\r\n            const part = num % 1000;\r\n            if (part > 0) {\r\n                let partText = convertThreeDigits(part);\r\n                if (scaleIndex > 0) partText += \" \" + scales[scaleIndex];\r\n                parts.unshift(partText);\r\n            }\r\n            num = Math.floor(num / 1000);\r\n            scaleIndex++;\r\n        }\r\n\r\n        return parts.join(\" و \");\r\n    };\r\n</script>");
    }

    /// <summary>
    /// Passes the raw input string to the script unparsed, so all numeric interpretation, such as
    /// truncating decimals or handling signs, happens in JavaScript. Because the call is awaited,
    /// OutputText is only updated once the script's result has come back.
    /// </summary>
    private async Task ConvertToWords(ChangeEventArgs e)
    {
        // e.Value can be null, and it is turned into an empty string so that null and empty input
        // both take the same branch below.
        var input = e.Value?.ToString() ?? "";
        if (!string.IsNullOrEmpty(input))
        {
            // The name passed here must match the global window.numberToPersianWords defined in
            // the script markup. For input "2345" the result is the Persian phrase for two
            // thousand and three hundred forty-five.
            OutputText = await JS.InvokeAsync<string>("numberToPersianWords", input);
        }
        else
        {
            OutputText = "عدد وارد نشده است";
        }
        // Asks Blazor for a re-render so that the new OutputText is shown and the copy button's
        // display value is worked out again.
        StateHasChanged();
    }

    /// <summary>
    /// Copies the displayed words to the clipboard and reports the outcome with a browser alert. It
    /// does nothing while the output is empty or still shows a placeholder.
    /// </summary>
    private async Task CopyToClipboard()
    {
        if (!string.IsNullOrEmpty(OutputText) && OutputText != "عدد خود را وارد کنید" && OutputText != "عدد وارد نشده است")
        {
            // Writing to the clipboard goes through the browser Clipboard API, which returns a
            // promise. Awaiting it makes the confirmation below appear only after the write has
            // finished. A refused write (no permission, or the page lacks focus) skips it and
            // shows an error alert instead.
            try
            {
                await JS.InvokeVoidAsync("navigator.clipboard.writeText", OutputText);
            }
            catch (JSException)
            {
                await JS.InvokeVoidAsync("alert", "کپی متن انجام نشد!");
                return;
            }
            await JS.InvokeVoidAsync("alert", "متن با موفقیت کپی شد!");
        }
    }
}
