/*
 * Serves an image-to-PDF page whose work happens mostly in the browser: BuildRenderTree writes
 * static markup, the jsPDF library tag, a style block and a script block, and the script handles
 * picking, previewing, deleting and dropping images. Clicking the convert button runs
 * SaveEditedImage, which hands a DotNetObjectReference to the script's saveEditedImage. The script
 * builds the PDF with jsPDF and calls back into SaveImageAsync with the bytes and a file name.
 * SaveImageAsync asks for storage write permission, writes through DeviceStorage, and reports the
 * result by alert or Toast. The reference is created in OnInitialized and released in Dispose.
 */
using SynoTia.Services.Extations;
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;


namespace SynoTia.Components.Pages.Convertor
{
    /// <summary>
    /// The router reads both attributes: the page answers at /exporttopdf and renders inside
    /// FooterHasNoHeader instead of the default layout.
    /// </summary>
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/exporttopdf")]
    public class ExportToPdf: AppComponnetBase, IDisposable
    {
        /// <summary>
        /// Holds the one reference that is created in OnInitialized, passed to the script on every
        /// convert click, and disposed in Dispose. The script keeps whichever reference it was last
        /// given in its dotNetHelper variable and calls SaveImageAsync through it.
        /// </summary>
        DotNetObjectReference<ExportToPdf> dotNetRef;

        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it stays null until the first render
        /// has attached the Toast. SaveImageAsync checks for that before using it.
        /// </summary>
        private Toast Toast;

        [Inject] private HttpClient HttpClient { get; set; }
        /// <summary>
        /// Used in two ways: to call the page script's global saveEditedImage, and to show browser
        /// alerts from SaveImageAsync.
        /// </summary>
        [Inject] private IJSRuntime JS { get; set; }

        /// <summary>
        /// Sequence numbers 0 to 29 must stay constant and in increasing order, because Blazor's
        /// diff matches frames by them. Most content is static markup, so the convert button is the
        /// only element with a .NET event. The other buttons, the file input and the drop area are
        /// wired by PageScript through their id attributes. Those ids must match its getElementById
        /// calls, or the script fails when it reads a null element.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The Toast is opened first so it sits outside the converter layout, as a sibling of
            // the main div.
            builder.OpenComponent<Toast>(0);
            // The capture runs when the child component is attached, and it assigns the instance
            // to the Toast field used by the error path of SaveImageAsync.
            builder.AddComponentReferenceCapture(1, value => Toast = (Toast)value);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            // Opens the outer wrapper. Five elements are opened here and below, and each
            // CloseElement closes the most recent one. The call after the button closes
            // action-buttons, and the final three close converter-card, converter-container and
            // this wrapper, in that order.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "glass-pdf-converter");
            // The back link points to the site root. Its markup is static, so it does not
            // re-render.
            builder.AddMarkupContent(5, "<header class=\"glass-header\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited glass-back-btn\"><i class=\"ri-arrow-right-line\"></i></a>\r\n            <div class=\"header-title\"><i class=\"ri-image-to-pdf-line\"></i>\r\n                <h1>تبدیل تصویر به PDF</h1></div></div>\r\n        <div class=\"header-badge\"><i class=\"ri-flashlight-line\"></i>\r\n            <span>تبدیل حرفه\u200Cای عکس به PDF</span></div></header>\r\n\r\n    ");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "converter-container");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "converter-card");
            builder.AddMarkupContent(10, "<div class=\"card-icon\"><i class=\"ri-image-2-line\"></i></div>\r\n            ");
            builder.AddMarkupContent(11, "<h2 class=\"card-title\">تبدیل تصاویر به PDF</h2>\r\n            ");
            builder.AddMarkupContent(12, "<p class=\"card-subtitle\">تصاویر خود را آپلود کنید و یک PDF حرفه\u200Cای بسازید</p>\r\n\r\n            ");
            builder.AddMarkupContent(13, "<div class=\"upload-section\"><div class=\"upload-area\" id=\"uploadArea\"><input type=\"file\" id=\"fileInput\" class=\"file-input\" multiple accept=\"image/*\">\r\n                    <div class=\"upload-content\"><i class=\"ri-upload-cloud-2-line\"></i>\r\n                        <p>برای آپلود تصاویر کلیک کنید یا آنها را اینجا رها کنید</p>\r\n                        <span class=\"upload-hint\">پشتیبانی از PNG, JPEG, JPG, GIF, WebP</span></div></div></div>\r\n\r\n            ");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "action-buttons");
            // This button has no .NET handler. The script's click listener forwards the click to
            // the hidden file input.
            builder.AddMarkupContent(16, "<button class=\"btn-add\" id=\"addImageButton\"><i class=\"ri-add-image-line\"></i>\r\n                    <span>افزودن تصاویر</span></button>\r\n                ");

            builder.OpenElement(17, "button");
            builder.AddAttribute(18, "class", "btn-convert");
            builder.AddAttribute(19, "id", "convertButton");
            // Creating the callback with this as receiver lets the component re-render after
            // SaveEditedImage completes. The script also toggles this button's disabled state by
            // its id and replaces its inner HTML during a conversion. Its finally block writes
            // back markup that copies the icons and text below, so the two must change together.
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveEditedImage));
            builder.AddMarkupContent(21, "<i class=\"ri-file-pdf-line\"></i>\r\n                    ");
            builder.AddMarkupContent(22, "<span>تبدیل به PDF</span>\r\n                    <i class=\"ri-arrow-left-line\"></i>");
            builder.CloseElement();

            builder.AddMarkupContent(23, "\r\n                ");
            // Wired only in the script: a click empties the image list, re-renders the previews
            // and resets the status text.
            builder.AddMarkupContent(24, "<button class=\"btn-clear\" id=\"clearButton\"><i class=\"ri-delete-bin-line\"></i>\r\n                    <span>پاک کردن تصاویر</span></button>");
            builder.CloseElement();

            builder.AddMarkupContent(25, "\r\n\r\n            ");
            // statsSection starts hidden. renderImages shows it as flex and fills imageCount once
            // at least one image is chosen, and hides it again when the list becomes empty.
            // imageContainer receives the preview boxes built by the script.
            builder.AddMarkupContent(26, "<div class=\"stats-section\" id=\"statsSection\" style=\"display: none;\"><div class=\"stats-card\"><i class=\"ri-image-line\"></i>\r\n                    <div><span class=\"stats-label\">تعداد تصاویر</span>\r\n                        <span class=\"stats-value\" id=\"imageCount\">0</span></div></div>\r\n                <div class=\"stats-card\"><i class=\"ri-file-pdf-line\"></i>\r\n                    <div><span class=\"stats-label\">وضعیت</span>\r\n                        <span class=\"stats-value\" id=\"pdfStatus\">آماده تبدیل</span></div></div></div>\r\n\r\n            <div id=\"imageContainer\" class=\"image-container\"></div>\r\n            <div id=\"pdfDownloadLink\" class=\"download-link\"></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // PageScript reads window.jspdf.jsPDF at its top level, so the library must be loaded
            // before that code runs. This tag is placed ahead of PageScript in the markup to keep
            // that order.
            builder.AddMarkupContent(27, "\r\n\r\n<script src=\"assets/js/jspdf.umd.min.js\"></script>\r\n\r\n");
            // The style block is not scoped to this component, so rules such as the * reset apply
            // to the whole document while the page is shown.
            builder.AddMarkupContent(28, PageStyle);
            // The script comes last, after every element it looks up by id, so those lookups find
            // the elements already in the markup.
            builder.AddMarkupContent(29, PageScript);
        }

        /// <summary>
        /// Besides layout, several rules serve the script. .file-input stretches the invisible
        /// input over the upload area. .btn-convert:disabled styles the button while the script has
        /// it disabled. .image-box, .image-info, .delete-image-btn and .empty-state style only the
        /// elements the script creates. Below 768px wide, the media query stacks the buttons and
        /// stats, and narrows preview columns from 180px to 150px minimum.
        /// </summary>
        private const string PageStyle =
            "<style>\r\n    /* استایل\u200Cهای شما به همان صورت باقی می\u200Cماند */\r\n    * {\r\n        margin: 0;\r\n        padding: 0;\r\n        box-sizing: border-box;\r\n    }\r\n\r\n" +
            "    .glass-pdf-converter {\r\n        min-height: 100vh;\r\n        background: linear-gradient(145deg, #0f0c29 0%, #302b63 50%, #24243e 100%);\r\n       \r\n        direction: rtl;\r\n    }\r\n\r\n" +
            "    .glass-header {\r\n        background: rgba(255, 255, 255, 0.08);\r\n        backdrop-filter: blur(16px);\r\n        border-bottom: 1px solid rgba(255, 255, 255, 0.1);\r\n        padding: 16px 24px;\r\n        display: flex;\r\n        justify-content: space-between;\r\n        align-items: center;\r\n        flex-wrap: wrap;\r\n        gap: 16px;\r\n        position: sticky;\r\n        top: 0;\r\n        z-index: 100;\r\n    }\r\n\r\n" +
            "    .un-title-page {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 12px;\r\n    }\r\n\r\n" +
            "    .glass-back-btn {\r\n        background: rgba(255, 255, 255, 0.1);\r\n        border-radius: 50%;\r\n        width: 40px;\r\n        height: 40px;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        color: white;\r\n        transition: all 0.2s ease;\r\n        text-decoration: none;\r\n        font-size: 24px;\r\n    }\r\n\r\n" +
            "        .glass-back-btn:hover {\r\n            background: rgba(255, 255, 255, 0.2);\r\n            transform: scale(1.05);\r\n        }\r\n\r\n" +
            "    .header-title {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 10px;\r\n        color: white;\r\n    }\r\n\r\n" +
            "        .header-title i {\r\n            font-size: 28px;\r\n            color: #4fc3f7;\r\n        }\r\n\r\n" +
            "        .header-title h1 {\r\n            font-size: 20px;\r\n            font-weight: 600;\r\n            margin: 0;\r\n        }\r\n\r\n" +
            "    .header-badge {\r\n        background: linear-gradient(135deg, rgba(79, 195, 247, 0.2), rgba(156, 39, 176, 0.2));\r\n        padding: 8px 16px;\r\n        border-radius: 40px;\r\n        color: #4fc3f7;\r\n        font-size: 13px;\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 8px;\r\n        border: 1px solid rgba(79, 195, 247, 0.3);\r\n    }\r\n\r\n" +
            "    .converter-container {\r\n        max-width: 1200px;\r\n        margin: 0 auto;\r\n        padding: 40px 20px;\r\n    }\r\n\r\n" +
            "    .converter-card {\r\n        background: rgba(255, 255, 255, 0.08);\r\n        backdrop-filter: blur(20px);\r\n        border-radius: 32px;\r\n        border: 1px solid rgba(255, 255, 255, 0.15);\r\n        padding: 32px 28px;\r\n        box-shadow: 0 25px 50px -12px rgba(0, 0, 0, 0.25);\r\n      \r\n    }\r\n\r\n  \r\n\r\n" +
            "    .card-icon {\r\n        width: 70px;\r\n        height: 70px;\r\n        margin: 0 auto 20px;\r\n        background: linear-gradient(135deg, rgba(79, 195, 247, 0.3), rgba(156, 39, 176, 0.3));\r\n        border-radius: 24px;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        font-size: 36px;\r\n        color: #4fc3f7;\r\n        border: 1px solid rgba(255, 255, 255, 0.2);\r\n    }\r\n\r\n" +
            "    .card-title {\r\n        text-align: center;\r\n        color: white;\r\n        font-size: 26px;\r\n        font-weight: 700;\r\n        margin-bottom: 8px;\r\n    }\r\n\r\n" +
            "    .card-subtitle {\r\n        text-align: center;\r\n        color: rgba(255, 255, 255, 0.7);\r\n        font-size: 13px;\r\n        margin-bottom: 32px;\r\n    }\r\n\r\n" +
            "    .upload-section {\r\n        margin-bottom: 28px;\r\n    }\r\n\r\n" +
            "    .upload-area {\r\n        background: rgba(255, 255, 255, 0.05);\r\n        border: 2px dashed rgba(79, 195, 247, 0.5);\r\n        border-radius: 24px;\r\n        padding: 50px 20px;\r\n        text-align: center;\r\n        cursor: pointer;\r\n        transition: all 0.3s ease;\r\n        position: relative;\r\n    }\r\n\r\n" +
            "        .upload-area:hover {\r\n            background: rgba(255, 255, 255, 0.1);\r\n            border-color: #4fc3f7;\r\n        }\r\n\r\n" +
            "    .file-input {\r\n        position: absolute;\r\n        width: 100%;\r\n        height: 100%;\r\n        top: 0;\r\n        left: 0;\r\n        opacity: 0;\r\n        cursor: pointer;\r\n    }\r\n\r\n" +
            "    .upload-content i {\r\n        font-size: 64px;\r\n        color: #4fc3f7;\r\n        margin-bottom: 16px;\r\n        display: block;\r\n    }\r\n\r\n" +
            "    .upload-content p {\r\n        color: white;\r\n        font-size: 16px;\r\n        margin-bottom: 8px;\r\n        font-weight: 500;\r\n    }\r\n\r\n" +
            "    .upload-hint {\r\n        color: rgba(255, 255, 255, 0.5);\r\n        font-size: 12px;\r\n    }\r\n\r\n" +
            "    .action-buttons {\r\n        display: flex;\r\n        gap: 16px;\r\n        justify-content: center;\r\n        margin-bottom: 28px;\r\n        flex-wrap: wrap;\r\n    }\r\n\r\n" +
            "    .btn-add, .btn-convert, .btn-clear {\r\n        padding: 12px 28px;\r\n        border-radius: 56px;\r\n        font-size: 14px;\r\n        font-weight: 600;\r\n        display: inline-flex;\r\n        align-items: center;\r\n        gap: 10px;\r\n        cursor: pointer;\r\n        transition: all 0.2s ease;\r\n        border: none;\r\n        color: white;\r\n    }\r\n\r\n" +
            "    .btn-add {\r\n        background: linear-gradient(135deg, #4fc3f7, #0288d1);\r\n    }\r\n\r\n" +
            "        .btn-add:hover {\r\n            transform: translateY(-2px);\r\n            box-shadow: 0 10px 25px rgba(79, 195, 247, 0.4);\r\n        }\r\n\r\n" +
            "    .btn-convert {\r\n        background: linear-gradient(135deg, #667eea, #764ba2);\r\n    }\r\n\r\n" +
            "        .btn-convert:hover:not(:disabled) {\r\n            transform: translateY(-2px);\r\n            box-shadow: 0 10px 25px rgba(102, 126, 234, 0.4);\r\n        }\r\n\r\n" +
            "        .btn-convert:disabled {\r\n            opacity: 0.5;\r\n            cursor: not-allowed;\r\n        }\r\n\r\n" +
            "    .btn-clear {\r\n        background: linear-gradient(135deg, #ff6b6b, #f44336);\r\n    }\r\n\r\n" +
            "        .btn-clear:hover {\r\n            transform: translateY(-2px);\r\n            box-shadow: 0 10px 25px rgba(255, 107, 107, 0.4);\r\n        }\r\n\r\n" +
            "    .stats-section {\r\n        display: flex;\r\n        gap: 20px;\r\n        justify-content: center;\r\n        margin-bottom: 28px;\r\n        flex-wrap: wrap;\r\n    }\r\n\r\n" +
            "    .stats-card {\r\n        background: rgba(0, 0, 0, 0.3);\r\n        border-radius: 20px;\r\n        padding: 16px 24px;\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 12px;\r\n        border: 1px solid rgba(255, 255, 255, 0.1);\r\n    }\r\n\r\n" +
            "        .stats-card i {\r\n            font-size: 28px;\r\n            color: #4fc3f7;\r\n        }\r\n\r\n" +
            "        .stats-card div {\r\n            display: flex;\r\n            flex-direction: column;\r\n        }\r\n\r\n" +
            "    .stats-label {\r\n        color: rgba(255, 255, 255, 0.6);\r\n        font-size: 11px;\r\n    }\r\n\r\n" +
            "    .stats-value {\r\n        color: white;\r\n        font-size: 20px;\r\n        font-weight: 600;\r\n    }\r\n\r\n" +
            "    .image-container {\r\n        display: grid;\r\n        grid-template-columns: repeat(auto-fill, minmax(180px, 1fr));\r\n        gap: 16px;\r\n        margin-top: 20px;\r\n        max-height: 500px;\r\n        overflow-y: auto;\r\n        padding: 4px;\r\n    }\r\n\r\n" +
            "        .image-container::-webkit-scrollbar {\r\n            width: 6px;\r\n        }\r\n\r\n" +
            "        .image-container::-webkit-scrollbar-track {\r\n            background: rgba(255, 255, 255, 0.05);\r\n            border-radius: 3px;\r\n        }\r\n\r\n" +
            "        .image-container::-webkit-scrollbar-thumb {\r\n            background: rgba(255, 255, 255, 0.2);\r\n            border-radius: 3px;\r\n        }\r\n\r\n" +
            "    .image-box {\r\n        position: relative;\r\n        background: rgba(255, 255, 255, 0.08);\r\n        border-radius: 16px;\r\n        padding: 12px;\r\n        transition: all 0.2s ease;\r\n        animation: fadeIn 0.3s ease-out;\r\n    }\r\n\r\n" +
            "        .image-box:hover {\r\n            transform: translateY(-4px);\r\n            background: rgba(255, 255, 255, 0.12);\r\n        }\r\n\r\n" +
            "        .image-box img {\r\n            width: 100%;\r\n            height: 150px;\r\n            object-fit: cover;\r\n            border-radius: 12px;\r\n        }\r\n\r\n" +
            "    .image-info {\r\n        padding: 8px 4px 0;\r\n        font-size: 11px;\r\n        color: rgba(255, 255, 255, 0.6);\r\n        text-align: center;\r\n        word-break: break-all;\r\n    }\r\n\r\n" +
            "    .delete-image-btn {\r\n        position: absolute;\r\n        top: 8px;\r\n        right: 8px;\r\n        width: 30px;\r\n        height: 30px;\r\n        background: rgba(244, 67, 54, 0.9);\r\n        border: none;\r\n        border-radius: 50%;\r\n        color: white;\r\n        font-size: 18px;\r\n        cursor: pointer;\r\n        transition: all 0.2s ease;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n    }\r\n\r\n" +
            "        .delete-image-btn:hover {\r\n            background: #f44336;\r\n            transform: scale(1.1);\r\n        }\r\n\r\n" +
            "    .download-link {\r\n        margin-top: 24px;\r\n        text-align: center;\r\n    }\r\n\r\n" +
            "        .download-link a {\r\n            display: inline-flex;\r\n            align-items: center;\r\n            gap: 8px;\r\n            background: linear-gradient(135deg, #4caf50, #45a049);\r\n            padding: 12px 32px;\r\n            border-radius: 56px;\r\n            color: white;\r\n            text-decoration: none;\r\n            font-weight: 600;\r\n            transition: all 0.2s ease;\r\n        }\r\n\r\n" +
            "            .download-link a:hover {\r\n                transform: translateY(-2px);\r\n                box-shadow: 0 10px 25px rgba(76, 175, 80, 0.4);\r\n            }\r\n\r\n" +
            "    .empty-state {\r\n        grid-column: 1 / -1;\r\n        text-align: center;\r\n        padding: 40px;\r\n        color: rgba(255, 255, 255, 0.5);\r\n    }\r\n\r\n" +
            "        .empty-state i {\r\n            font-size: 48px;\r\n            margin-bottom: 12px;\r\n            display: block;\r\n        }\r\n\r\n" +
            "    @media (max-width: 768px) {\r\n        .glass-header {\r\n            padding: 12px 16px;\r\n        }\r\n\r\n        .converter-container {\r\n            padding: 20px 16px;\r\n        }\r\n\r\n        .converter-card {\r\n            padding: 24px 20px;\r\n        }\r\n\r\n        .card-title {\r\n            font-size: 22px;\r\n        }\r\n\r\n        .action-buttons {\r\n            flex-direction: column;\r\n        }\r\n\r\n        .btn-add, .btn-convert, .btn-clear {\r\n            justify-content: center;\r\n        }\r\n\r\n        .stats-section {\r\n            flex-direction: column;\r\n            gap: 12px;\r\n        }\r\n\r\n        .image-container {\r\n            grid-template-columns: repeat(auto-fill, minmax(150px, 1fr));\r\n        }\r\n    }\r\n</style>\r\n\r\n";

        /// <summary>
        /// The script is wrapped in a bare block so its let and const names stay local to this
        /// page, and only window.saveEditedImage and window.jsPDF are made global. The name
        /// saveEditedImage must stay the same as the string passed from SaveEditedImage, and
        /// 'SaveImageAsync' inside it must stay the same as the [JSInvokable] method name. Renaming
        /// either side breaks the round trip without a compile error. Each image fills the page
        /// width minus a 10-unit margin on each side, and its height keeps the aspect ratio, unless
        /// that height would pass the bottom margin; then it fills the page height instead. With
        /// jsPDF's default A4 page in millimetres, that is 210 - 20 = 190 wide and 297 - 20 = 277
        /// high. A 1000×1000 image gets a scale of 0.19 and a height of 190; a 1000×1500 image gets
        /// a scale of 277 / 1500 and is 184.7×277. Pages are added for every image after the
        /// first, since jsPDF starts with one page. An image the browser cannot decode rejects and
        /// ends the conversion with the error alert. The isConverting flag and the disabled button
        /// stop a second click from starting a parallel conversion. The finally block resets both,
        /// even when a read or the .NET call throws.
        /// </summary>
        private const string PageScript =
            "<script>\r\n    {\r\n        let dotNetHelper = null;\r\n\r\n" +
            "        window.saveEditedImage = async (helper) => {\r\n            dotNetHelper = helper;\r\n            console.log(\"✅ مرجع دات نت در جاوااسکریپت ذخیره شد.\");\r\n            await convertToPdfAndSave();\r\n        };\r\n\r\n" +
            "        const imageContainer = document.getElementById('imageContainer');\r\n        const convertButton = document.getElementById('convertButton');\r\n        const clearButton = document.getElementById('clearButton');\r\n        const addImageButton = document.getElementById('addImageButton');\r\n        const fileInput = document.getElementById('fileInput');\r\n        const statsSection = document.getElementById('statsSection');\r\n        const imageCountSpan = document.getElementById('imageCount');\r\n        const pdfStatusSpan = document.getElementById('pdfStatus');\r\n\r\n" +
            "        let imageFiles = [];\r\n        let isConverting = false;\r\n\r\n" +
            "        window.jsPDF = window.jspdf.jsPDF;\r\n\r\n" +
            "        const renderImages = () => {\r\n            imageContainer.innerHTML = '';\r\n            if (imageFiles.length === 0) {\r\n                imageContainer.innerHTML = `<div class=\"empty-state\"><i class=\"ri-image-line\"></i><p>تصویری انتخاب نشده است</p><span>برای شروع، تصاویر خود را آپلود کنید</span></div>`;\r\n                statsSection.style.display = 'none';\r\n                return;\r\n            }\r\n\r\n" +
            "            statsSection.style.display = 'flex';\r\n            imageCountSpan.textContent = imageFiles.length;\r\n\r\n" +
            "            imageFiles.forEach((file, index) => {\r\n                const reader = new FileReader();\r\n                reader.readAsDataURL(file);\r\n                reader.onload = () => {\r\n                    const imageBox = document.createElement('div');\r\n                    imageBox.className = 'image-box';\r\n                    imageBox.setAttribute('data-index', index);\r\n                    imageBox.innerHTML = `\r\n                        <img src=\"${reader.result}\" alt=\"${file.name}\">\r\n                        <div class=\"image-info\">${file.name.substring(0, 30)}${file.name.length > 30 ? '...' : ''}<br>${(file.size / 1024).toFixed(1)} KB</div>\r\n                        <button class=\"delete-image-btn\" data-index=\"${index}\">&times;</button>\r\n                    `;\r\n                    imageContainer.appendChild(imageBox);\r\n                };\r\n            });\r\n        };\r\n\r\n" +
            "        function deleteImage(index) {\r\n            imageFiles.splice(index, 1);\r\n            renderImages();\r\n        }\r\n\r\n" +
            "        imageContainer.addEventListener('click', (event) => {\r\n            if (event.target.classList.contains('delete-image-btn')) {\r\n                const index = parseInt(event.target.dataset.index);\r\n                deleteImage(index);\r\n            }\r\n        });\r\n\r\n" +
            "        function readFileAsDataURL(file) {\r\n            return new Promise((resolve) => {\r\n                const reader = new FileReader();\r\n                reader.onload = () => resolve(reader.result);\r\n                reader.readAsDataURL(file);\r\n            });\r\n        }\r\n\r\n" +
            "        async function convertToPdfAndSave() {\r\n            if (imageFiles.length === 0) {\r\n                alert('لطفاً ابتدا تصاویر خود را انتخاب کنید');\r\n                return;\r\n            }\r\n\r\n" +
            "            if (isConverting) return;\r\n            isConverting = true;\r\n\r\n" +
            "            convertButton.disabled = true;\r\n            convertButton.innerHTML = '<i class=\"ri-loader-4-line\" style=\"animation: spin 1s linear infinite;\"></i><span>در حال تبدیل...</span>';\r\n            pdfStatusSpan.textContent = 'در حال ساخت PDF...';\r\n\r\n" +
            "            try {\r\n                const doc = new jsPDF();\r\n                const pageWidth = doc.internal.pageSize.getWidth() - 20;\r\n                const pageHeight = doc.internal.pageSize.getHeight() - 20;\r\n\r\n" +
            "                for (let index = 0; index < imageFiles.length; index++) {\r\n                    const file = imageFiles[index];\r\n                    const imageData = await readFileAsDataURL(file);\r\n\r\n" +
            "                    await new Promise((resolve, reject) => {\r\n                        const img = new Image();\r\n                        img.onload = () => {\r\n                            const scaleFactor = Math.min(pageWidth / img.width, pageHeight / img.height);\r\n                            const imageHeight = img.height * scaleFactor;\r\n                            if (index !== 0) doc.addPage();\r\n                            doc.addImage(imageData, 'JPEG', 10, 10, img.width * scaleFactor, imageHeight);\r\n                            resolve();\r\n                        };\r\n                        img.onerror = () => reject(new Error(`تصویر ${file.name} خوانده نشد`));\r\n                        img.src = imageData;\r\n                    });\r\n\r\n" +
            "                    pdfStatusSpan.textContent = `در حال پردازش ${index + 1} از ${imageFiles.length}`;\r\n                }\r\n\r\n" +
            "                pdfStatusSpan.textContent = 'در حال ذخیره...';\r\n                const pdfBlob = doc.output('blob');\r\n                const arrayBuffer = await pdfBlob.arrayBuffer();\r\n                const byteArray = new Uint8Array(arrayBuffer);\r\n                const fileName = `converted-${Date.now()}.pdf`;\r\n\r\n" +
            "                if (dotNetHelper) {\r\n                    await dotNetHelper.invokeMethodAsync('SaveImageAsync', byteArray, fileName);\r\n                    pdfStatusSpan.textContent = 'ذخیره شد!';\r\n                } else {\r\n                    alert(\"خطا: ارتباط با سرور برقرار نیست.\");\r\n                    pdfStatusSpan.textContent = 'خطا';\r\n                }\r\n\r\n" +
            "            } catch (err) {\r\n                console.error(err);\r\n                alert('خطا در تبدیل تصاویر به PDF');\r\n                pdfStatusSpan.textContent = 'خطا';\r\n            } finally {\r\n                isConverting = false;\r\n                convertButton.disabled = false;\r\n                convertButton.innerHTML = '<i class=\"ri-file-pdf-line\"></i><span>تبدیل به PDF</span><i class=\"ri-arrow-left-line\"></i>';\r\n                setTimeout(() => { if (pdfStatusSpan.textContent !== 'ذخیره شد!') pdfStatusSpan.textContent = 'آماده تبدیل'; }, 3000);\r\n            }\r\n        }\r\n\r\n" +
            "        fileInput.addEventListener('change', (e) => {\r\n            const selectedFiles = Array.from(e.target.files);\r\n            imageFiles.push(...selectedFiles);\r\n            renderImages();\r\n            fileInput.value = '';\r\n            pdfStatusSpan.textContent = 'آماده تبدیل';\r\n        });\r\n\r\n" +
            "        addImageButton.addEventListener('click', () => fileInput.click());\r\n\r\n" +
            "        clearButton.addEventListener('click', () => {\r\n            imageFiles = [];\r\n            renderImages();\r\n            pdfStatusSpan.textContent = 'آماده تبدیل';\r\n        });\r\n\r\n" +
            "        const uploadArea = document.getElementById('uploadArea');\r\n        uploadArea.addEventListener('dragover', (e) => { e.preventDefault(); uploadArea.style.borderColor = '#4fc3f7'; uploadArea.style.background = 'rgba(255, 255, 255, 0.1)'; });\r\n        uploadArea.addEventListener('dragleave', () => { uploadArea.style.borderColor = 'rgba(79, 195, 247, 0.5)'; uploadArea.style.background = 'rgba(255, 255, 255, 0.05)'; });\r\n" +
            "        uploadArea.addEventListener('drop', (e) => {\r\n            e.preventDefault();\r\n            uploadArea.style.borderColor = 'rgba(79, 195, 247, 0.5)';\r\n            uploadArea.style.background = 'rgba(255, 255, 255, 0.05)';\r\n            const files = Array.from(e.dataTransfer.files).filter(f => f.type.startsWith('image/'));\r\n            if (files.length) {\r\n                imageFiles.push(...files);\r\n                renderImages();\r\n            }\r\n        });\r\n\r\n" +
            "        renderImages();\r\n    }\r\n</script>";

        /// <summary>
        /// Creates the reference before the first render, so the convert button's handler always
        /// has a reference to pass.
        /// </summary>
        protected override void OnInitialized()
        {
            dotNetRef = DotNetObjectReference.Create(this);
        }


        /// <summary>
        /// Handles the convert click. The await covers the whole conversion, because
        /// saveEditedImage awaits convertToPdfAndSave, which in turn awaits the call back into
        /// SaveImageAsync. convertToPdfAndSave catches its own errors, so a failed conversion
        /// appears in the browser rather than as an exception here.
        /// </summary>
        private async Task SaveEditedImage()
        {
            // The string must name the global function the script assigns on window, and the
            // reference becomes the script's dotNetHelper.
            await JS.InvokeVoidAsync("saveEditedImage", dotNetRef);
        }


        /// <summary>
        /// Called from the script after the PDF is built. The Uint8Array it passes arrives here as
        /// byte[], and fileName has the form converted- followed by a millisecond timestamp and
        /// .pdf.
        /// </summary>
        [JSInvokable]
        public async Task SaveImageAsync(byte[] imageData, string fileName)
        {
            // Every failure, including a denied request or a write error, is caught below and
            // shown to the user. The method therefore does not throw back into the script's
            // invokeMethodAsync call.
            try
            {
                // Permission is requested on every save, before any bytes are written.
                var status = await Permissions.RequestAsync<Permissions.StorageWrite>();

                // Any status other than Granted, such as Denied or Unknown, stops the save here.
                if (status != PermissionStatus.Granted)
                {
                    await JS.InvokeVoidAsync("alert", "ذخیره فایل مجاز نیست.");
                    // Returns without writing and without throwing, so the script's await
                    // completes normally.
                    return;
                }

                // The bytes and name from the script are passed on unchanged.
                await DeviceStorage.SaveAsync(fileName, imageData);
                // Confirms the save with a browser alert that includes the saved file name.
                await JS.InvokeVoidAsync("alert", "فایل ذخیره شد: " + fileName);
            }
            catch (Exception ex)
            {
                // The exception message is written to the console before the user is told, so it
                // is logged even if the Toast or alert call fails.
                Console.WriteLine("خطا: " + ex.Message);

                // Toast is null until the render-time reference capture has run. In that case the
                // browser alert is the fallback.
                if (Toast != null)
                {
                    Toast.Show("خطا در ذخیره PDF", ex.Message);
                }
                else
                {
                    await JS.InvokeVoidAsync("alert", $"❌ خطا: {ex.Message}");
                }
            }
        }

        public void Dispose()
        {
            // Releases the reference so the script can no longer reach this instance through it.
            // The null-conditional operator covers a component disposed before OnInitialized set
            // the field.
            dotNetRef?.Dispose();
        }
    }
}
