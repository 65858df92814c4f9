/*
 * Renders a Blazor page where the user types text, picks a font size and a text colour, and saves
 * the result as a PDF file. The render tree emits fixed HTML with element ids, plus a script that
 * turns the text into an image and then into a PDF. The C# handlers never bind form fields. They
 * read and write the page through those ids with JavaScript calls, so the markup, the script and
 * the handlers must agree on the same id strings. OnInitialized creates the .NET reference, the
 * first render hands it to the script and starts the character counter, and Dispose releases the
 * reference. A conversion reads the inputs, calls the script, decodes its base64 result and passes
 * the bytes to SavePdfAsync.
 */
using SynoTia.Services.Extations;
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Microsoft.Maui.ApplicationModel;

namespace SynoTia.Components.Pages.Convertor
{
    /// <summary>
    /// The Layout attribute selects FooterHasNoHeader as the page layout, and the Route attribute
    /// makes the component reachable at "/TextToPdf".
    /// </summary>
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/TextToPdf")]
    public class TextToPdf : AppComponnetBase, IDisposable
    {
        /// <summary>
        /// The framework sets this injected property before OnInitialized runs, so every lifecycle
        /// method and handler below can use it.
        /// </summary>
        [Inject] private IJSRuntime JS { get; set; }
        /// <summary>
        /// Created in OnInitialized, passed to the page script on the first render and released in
        /// Dispose. The script holds a handle to this component until then.
        /// </summary>
        private DotNetObjectReference<TextToPdf> dotNetRef;
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree. It stays null until the first render
        /// has attached the Toast component.
        /// </summary>
        private Toast Toast;

        /// <summary>
        /// The sequence numbers 0 to 23 are fixed per call site and rise in source order, which
        /// lets the renderer diff frames between renders. Add new frames with new numbers rather
        /// than renumbering. Every markup string is constant, so a re-render after a click changes
        /// nothing in the DOM and leaves the typed text and chosen settings in place.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Toast>(0);
            // The capture callback runs when the renderer attaches the child component, and it
            // stores the instance for later use.
            builder.AddComponentReferenceCapture(1, value => Toast = (Toast)value);
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "glass-pdf-converter");
            // Static header with a back link to the root path, the page title and a badge. It is
            // plain markup, so it takes no events.
            builder.AddMarkupContent(4,
                "<header class=\"glass-header\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited glass-back-btn\"><i class=\"ri-arrow-right-line\"></i></a>" +
                "<div class=\"header-title\"><i class=\"ri-file-text-line\"></i><h1>تبدیل متن به PDF</h1></div></div>" +
                "<div class=\"header-badge\"><i class=\"ri-flashlight-line\"></i><span>تبدیل حرفه\u200Cای متن به PDF</span></div></header>");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "converter-container");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "converter-card");
            // Holds the ids that the rest of the code reads: textInput (the text), charCount (the
            // live counter), fontSize (12 to 20, with 14 selected by default) and textColor
            // (defaulting to #000000). Renaming any of them breaks ConvertToPdf or the counter
            // script.
            builder.AddMarkupContent(9,
                "<div class=\"card-icon\"><i class=\"ri-file-copy-line\"></i></div>" +
                "<h2 class=\"card-title\">تبدیل متن به PDF</h2>" +
                "<p class=\"card-subtitle\">متن خود را وارد کنید و یک PDF حرفه\u200Cای بسازید</p>" +
                "<div class=\"input-section\"><div class=\"input-header\"><i class=\"ri-edit-line\"></i>" +
                "<span>متن خود را وارد کنید</span>" +
                "<span class=\"char-count\" id=\"charCount\">0 کاراکتر</span></div>" +
                "<textarea id=\"textInput\" class=\"text-input\" rows=\"8\" placeholder=\"متن خود را اینجا بنویسید...\"></textarea></div>" +
                "<div class=\"settings-section\"><div class=\"settings-header\"><i class=\"ri-settings-4-line\"></i><span>تنظیمات PDF</span></div>" +
                "<div class=\"settings-grid\"><div class=\"setting-item\"><label><i class=\"ri-font-size\"></i> اندازه فونت</label>" +
                "<select id=\"fontSize\" class=\"setting-select\">" +
                "<option value=\"12\">12</option>" +
                "<option value=\"14\" selected>14</option>" +
                "<option value=\"16\">16</option>" +
                "<option value=\"18\">18</option>" +
                "<option value=\"20\">20</option>" +
                "</select></div>" +
                "<div class=\"setting-item\"><label><i class=\"ri-palette-line\"></i> رنگ متن</label>" +
                "<input type=\"color\" id=\"textColor\" class=\"color-input\" value=\"#000000\"></div></div></div>");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "action-buttons");
            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "class", "btn-convert");
            // Creating the callback with this as receiver makes the component re-render after
            // ConvertToPdf finishes. Because the markup is static, that re-render has no visible
            // effect.
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConvertToPdf));
            builder.AddMarkupContent(15, "<i class=\"ri-file-pdf-line\"></i><span>تبدیل به PDF</span>");
            builder.CloseElement();
            builder.OpenElement(16, "button");
            builder.AddAttribute(17, "class", "btn-clear");
            // ClearText only calls into the page script. The counter and stats panel reset through
            // the input event that the script raises, not through C# state.
            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearText));
            builder.AddMarkupContent(19, "<i class=\"ri-delete-bin-line\"></i><span>پاک کردن متن</span>");
            builder.CloseElement();
            builder.CloseElement();

            // The stats panel starts hidden. The counter script in OnAfterRenderAsync shows it
            // when the text is non-empty, and ConvertToPdf and SavePdfAsync write progress text
            // into pdfStatus.
            builder.AddMarkupContent(20,
                "<div class=\"stats-section\" id=\"statsSection\" style=\"display: none;\"><div class=\"stats-card\"><i class=\"ri-file-text-line\"></i>" +
                "<div><span class=\"stats-label\">تعداد کاراکترها</span><span class=\"stats-value\" id=\"charCountValue\">0</span></div></div>" +
                "<div class=\"stats-card\"><i class=\"ri-file-pdf-line\"></i>" +
                "<div><span class=\"stats-label\">وضعیت</span><span class=\"stats-value\" id=\"pdfStatus\">آماده تبدیل</span></div></div></div>");
            // These three closes end, in order, the converter card, the container and the outer
            // page div. The stats panel therefore sits inside the card, and the preview container
            // after them sits outside the page wrapper.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The preview container is moved far off-screen, so the user never sees it, but it
            // still lays out at A4 width for the image capture. The conversion script fills it
            // before capturing and empties it afterwards. The two script tags load the html2canvas
            // and jsPDF libraries that the conversion script uses.
            builder.AddMarkupContent(21,
                "<div id=\"pdfPreviewContainer\" style=\"position: fixed; top: -9999px; left: -9999px; width: 210mm; background: white; padding: 20mm;\"></div>" +
                "<script src=\"/assets/js/html2canvas.min.js\"></script>" +
                "<script src=\"/assets/js/jspdf.umd.min.js\"></script>");

            // The page is laid out right-to-left. Below 768px wide, the media query stacks the
            // settings into one column and the two buttons vertically.
            builder.AddMarkupContent(22, @"<style>
    .glass-pdf-converter {
        min-height: 100vh;
        background: linear-gradient(145deg, #0f0c29 0%, #302b63 50%, #24243e 100%);
        direction: rtl;
    }

    .glass-header {
        background: rgba(255, 255, 255, 0.08);
        backdrop-filter: blur(16px);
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
        max-width: 900px;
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

    .input-section {
        margin-bottom: 28px;
    }

    .input-header {
        display: flex;
        align-items: center;
        gap: 12px;
        margin-bottom: 16px;
        padding-bottom: 8px;
        border-bottom: 1px solid rgba(255, 255, 255, 0.1);
        color: white;
        font-size: 14px;
        font-weight: 600;
    }

        .input-header i {
            font-size: 18px;
            color: #4fc3f7;
        }

        .input-header span {
            flex: 1;
        }

    .char-count {
        background: rgba(79, 195, 247, 0.2);
        padding: 4px 12px;
        border-radius: 20px;
        font-size: 12px;
        font-weight: normal;
        color: #4fc3f7;
    }

    .text-input {
        width: 100%;
        min-height: 250px;
        padding: 16px;
        background: rgba(0, 0, 0, 0.3);
        border: 1px solid rgba(255, 255, 255, 0.15);
        border-radius: 20px;
        color: white;
        font-size: 14px;
        resize: vertical;
        direction: rtl;
        line-height: 1.8;
    }

        .text-input:focus {
            outline: none;
            border-color: #4fc3f7;
            background: rgba(0, 0, 0, 0.4);
        }

    .settings-section {
        margin-bottom: 28px;
    }

    .settings-header {
        display: flex;
        align-items: center;
        gap: 10px;
        margin-bottom: 16px;
        padding-bottom: 8px;
        border-bottom: 1px solid rgba(255, 255, 255, 0.1);
        color: white;
        font-size: 14px;
        font-weight: 600;
    }

        .settings-header i {
            font-size: 18px;
            color: #4fc3f7;
        }

    .settings-grid {
        display: grid;
        grid-template-columns: repeat(auto-fit, minmax(200px, 1fr));
        gap: 16px;
    }

    .setting-item {
        display: flex;
        flex-direction: column;
        gap: 8px;
    }

        .setting-item label {
            display: flex;
            align-items: center;
            gap: 6px;
            color: rgba(255, 255, 255, 0.8);
            font-size: 12px;
            font-weight: 500;
        }

            .setting-item label i {
                font-size: 14px;
                color: #4fc3f7;
            }

    .setting-select, .color-input {
        padding: 10px;
        background: rgba(0, 0, 0, 0.3);
        border: 1px solid rgba(255, 255, 255, 0.15);
        border-radius: 12px;
        color: white;
        font-size: 13px;
        cursor: pointer;
    }

    .color-input {
        height: 42px;
    }

    .action-buttons {
        display: flex;
        gap: 16px;
        justify-content: center;
        margin-bottom: 28px;
        flex-wrap: wrap;
    }

    .btn-convert, .btn-clear {
        padding: 12px 28px;
        border-radius: 56px;
        font-size: 14px;
        font-weight: 600;
        display: inline-flex;
        align-items: center;
        gap: 10px;
        cursor: pointer;
        transition: all 0.2s ease;
        border: none;
        color: white;
    }

    .btn-convert {
        background: linear-gradient(135deg, #667eea, #764ba2);
    }

    .btn-clear {
        background: linear-gradient(135deg, #ff6b6b, #f44336);
    }

    .stats-section {
        display: flex;
        gap: 20px;
        justify-content: center;
        flex-wrap: wrap;
    }

    .stats-card {
        background: rgba(0, 0, 0, 0.3);
        border-radius: 20px;
        padding: 16px 24px;
        display: flex;
        align-items: center;
        gap: 12px;
        border: 1px solid rgba(255, 255, 255, 0.1);
    }

        .stats-card i {
            font-size: 28px;
            color: #4fc3f7;
        }

    .stats-label {
        color: rgba(255, 255, 255, 0.6);
        font-size: 11px;
    }

    .stats-value {
        color: white;
        font-size: 20px;
        font-weight: 600;
    }

    @media (max-width: 768px) {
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

        .settings-grid {
            grid-template-columns: 1fr;
        }

        .action-buttons {
            flex-direction: column;
        }

        .btn-convert, .btn-clear {
            justify-content: center;
        }
    }
</style>
");

            // The script is wrapped in a block so that dotNetHelper and escapeHtml stay local, and
            // only the three window functions are shared. The text is rendered at scale 2 and
            // placed 190mm wide, 10mm from the left edge. Its height is scaled by the same ratio,
            // and each extra A4 page draws the same image shifted up by the page's 297mm. For
            // example, a canvas 1588 by 3200 pixels gives 3200 * 190 / 1588 ≈ 382.9mm of height.
            // That leaves 85.9mm after the first page, so a second page draws the image at -297mm,
            // and the remaining height drops to about -211mm, which ends the loop. The result is
            // returned as base64 without the data-URL prefix, so that C# can decode it directly.
            builder.AddMarkupContent(23, @"<script>
    {
        let dotNetHelper = null;

        window.saveEditedImage = async (helper) => {
            dotNetHelper = helper;
        };

        window.convertTextToPdfWithHtml = async (text, fontSize, textColor) => {
            try {
                const container = document.getElementById('pdfPreviewContainer');

                // ایجاد محتوای HTML با استایل مناسب برای فارسی
                container.innerHTML = `
                    <div style=""direction: rtl; font-family: 'Vazir', 'Tahoma', 'Arial', sans-serif; font-size: ${fontSize}px; color: ${textColor}; line-height: 1.8; text-align: justify;"">
                        <div style=""white-space: pre-wrap; word-wrap: break-word;"">${escapeHtml(text)}</div>
                    </div>
                `;

                // رندر کردن به canvas
                const canvas = await html2canvas(container, {
                    scale: 2,
                    backgroundColor: '#ffffff',
                    logging: false,
                    useCORS: true
                });

                const imgData = canvas.toDataURL('image/png');
                const { jsPDF } = window.jspdf;

                // محاسبه ابعاد PDF
                const imgWidth = 190; // mm
                const pageHeight = 297; // mm
                const imgHeight = (canvas.height * imgWidth) / canvas.width;

                let pdf = new jsPDF('p', 'mm', 'a4');
                let position = 0;

                pdf.addImage(imgData, 'PNG', 10, position, imgWidth, imgHeight);

                // اگر تصویر بیشتر از یک صفحه بود
                let heightLeft = imgHeight - pageHeight;
                while (heightLeft > 0) {
                    position = heightLeft - imgHeight;
                    pdf.addPage();
                    pdf.addImage(imgData, 'PNG', 10, position, imgWidth, imgHeight);
                    heightLeft -= pageHeight;
                }

                // خالی کردن container
                container.innerHTML = '';

                // تبدیل به Base64
                return new Promise((resolve) => {
                    const pdfBlob = pdf.output('blob');
                    const reader = new FileReader();
                    reader.onloadend = () => {
                        const base64 = reader.result.split(',')[1];
                        resolve(base64);
                    };
                    reader.readAsDataURL(pdfBlob);
                });

            } catch (error) {
                console.error('PDF error:', error);
                throw error;
            }
        };

        // تابع escape برای جلوگیری از XSS
        function escapeHtml(text) {
            const div = document.createElement('div');
            div.textContent = text;
            return div.innerHTML;
        }

        window.clearTexts = () => {
            const txt = document.getElementById('textInput');
            if (txt) {
                txt.value = '';
                txt.dispatchEvent(new Event('input'));
            }
        };
    }
</script>");
        }

        /// <summary>
        /// Runs before the first render, so the reference already exists when OnAfterRenderAsync
        /// passes it to the script.
        /// </summary>
        protected override void OnInitialized()
        {
            dotNetRef = DotNetObjectReference.Create(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The setup runs only once. A later render reuses the same textarea element, so
            // attaching the listener again would add a duplicate handler that fires on every
            // keystroke.
            if (firstRender)
            {
                // Passes the .NET reference to saveEditedImage, which stores it in the script
                // block's local variable.
                await JS.InvokeVoidAsync("saveEditedImage", dotNetRef);
                // Wires a live counter. Each input event writes the text length into both counters
                // and shows the stats panel only while the length is above zero. Calling
                // updateCount once right away sets the initial state: an empty textarea gives 0
                // and a hidden panel.
                await JS.InvokeVoidAsync("eval", @"
                const input = document.getElementById('textInput');
                const countSpan = document.getElementById('charCount');
                const countValue = document.getElementById('charCountValue');
                const stats = document.getElementById('statsSection');

                function updateCount() {
                    const len = input.value.length;
                    countSpan.innerText = len + ' کاراکتر';
                    if (countValue) countValue.innerText = len;
                    
                    if (len > 0) {
                        stats.style.display = 'flex';
                    } else {
                        stats.style.display = 'none';
                    }
                }
                
                input.addEventListener('input', updateCount);
                updateCount();
            ");
            }
        }

        /// <summary>
        /// clearTexts empties the textarea and raises an input event on it. The counter listener
        /// then drops to 0 and hides the stats panel. The pdfStatus text is left as it was.
        /// </summary>
        private async Task ClearText()
        {
            await JS.InvokeVoidAsync("clearTexts");
        }

        private async Task ConvertToPdf()
        {
            // The textarea is not bound to a C# field, so its value is read directly from the DOM.
            // Each eval call here is a separate round trip into JavaScript.
            string text = await JS.InvokeAsync<string>("eval", "document.getElementById('textInput').value");

            // Empty and whitespace-only text are rejected before any status change, so the page
            // stays as it was. For example, three spaces and a newline count as no text.
            if (string.IsNullOrWhiteSpace(text))
            {
                await JS.InvokeVoidAsync("alert", "لطفاً متن خود را وارد کنید!");
                return;
            }

            // Both values arrive as strings. The font size, for example "14", is inserted into the
            // CSS by the script as 14px. The colour comes from the colour input in its "#rrggbb"
            // form.
            string fontSize = await JS.InvokeAsync<string>("eval", "document.getElementById('fontSize').value");
            string textColor = await JS.InvokeAsync<string>("eval", "document.getElementById('textColor').value");

            // The status is set before the long conversion starts, so the user sees it while the
            // image and the PDF are built.
            await JS.InvokeVoidAsync("eval", $"document.getElementById('pdfStatus').innerText = 'در حال ساخت PDF...'");

            try
            {
                // استفاده از rendering با HTML
                string pdfBase64 = await JS.InvokeAsync<string>("convertTextToPdfWithHtml", text, fontSize, textColor);
                // The script strips the data-URL prefix, so the string is plain base64. A script
                // failure (a JavaScript exception) or malformed base64 lands in the catch below.
                byte[] pdfData = Convert.FromBase64String(pdfBase64);

                // The name uses the local clock down to the second, in year-month-day then
                // hour-minute-second order. Two conversions within the same second therefore
                // produce the same file name.
                string fileName = $"TextToPdf_{DateTime.Now:yyyyMMdd_HHmmss}.pdf";
                // SavePdfAsync catches its own exceptions, so the catch below only handles
                // failures in the conversion and decoding steps.
                await SavePdfAsync(pdfData, fileName);
            }
            catch (Exception ex)
            {
                // Shows the exception message in a browser alert and then marks the status as
                // failed, so the panel no longer shows the in-progress text.
                await JS.InvokeVoidAsync("alert", $"خطا: {ex.Message}");
                await JS.InvokeVoidAsync("eval", $"document.getElementById('pdfStatus').innerText = 'خطا در ساخت'");
            }
        }

        /// <summary>
        /// Asks for storage-write permission before writing. A refusal stops with an alert and
        /// leaves pdfStatus showing the in-progress text set by ConvertToPdf. Any exception from
        /// the permission request or the save is shown in an alert and written to the status line,
        /// so nothing propagates to the caller.
        /// </summary>
        private async Task SavePdfAsync(byte[] data, string fileName)
        {
            try
            {
                var status = await Permissions.RequestAsync<Permissions.StorageWrite>();
                // Any result other than Granted stops the save. This includes Denied, Disabled,
                // Restricted and Unknown.
                if (status != PermissionStatus.Granted)
                {
                    await JS.InvokeVoidAsync("alert", "ذخیره فایل مجاز نیست.");
                    return;
                }
                await DeviceStorage.SaveAsync(fileName, data);
                // Marks the status as saved only after SaveAsync returns without throwing.
                await JS.InvokeVoidAsync("eval", $"document.getElementById('pdfStatus').innerText = 'ذخیره شد'");
            }
            catch (Exception ex)
            {
                await JS.InvokeVoidAsync("alert", $"خطا: {ex.Message}");
                await JS.InvokeVoidAsync("eval", $"document.getElementById('pdfStatus').innerText = 'خطا'");
            }
        }

        /// <summary>
        /// The renderer calls this when the component is removed, because the class implements
        /// IDisposable. The null check covers the case where OnInitialized never ran.
        /// </summary>
        public void Dispose()
        {
            dotNetRef?.Dispose();
        }
    }
}
