/*
 * Renders the /ocr page. The user picks up to ten images through a hidden file input and sees
 * previews built from in-memory data URLs. The files are then posted as multipart form data to
 * /ImageToTextOCR, which answers with a JSON list of extracted texts. BuildRenderTree builds the
 * markup by hand from fixed sequence numbers and static HTML/CSS constants, and reads four pieces
 * of state: selectedFiles, results, isProcessing and imageUrls. OnFileChange fills selectedFiles
 * and imageUrls and drops old results, UploadFiles turns selectedFiles into results, and ClearAll
 * resets selectedFiles, results and imageUrls. Results are matched to files by list index, and
 * previews to files by file name.
 */
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net.Http;
using System.Text.Json;

namespace SynoTia.Components.Pages.Convertor
{
    /// <summary>
    /// The page uses the FooterHasNoHeader layout instead of the app default and answers at /ocr;
    /// its own header comes from HeaderMarkup.
    /// </summary>
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/ocr")]
    public class OcrImageToText : AppComponnetBase
    {
        /// <summary>
        /// Used only by UploadFiles; the relative path it posts to is resolved against this
        /// client's BaseAddress.
        /// </summary>
        [Inject] private HttpClient HttpClient { get; set; } = default!;
        /// <summary>
        /// Serves TriggerFileInput, which clicks the hidden input, and the two clipboard methods,
        /// which call navigator.clipboard.writeText in the browser.
        /// </summary>
        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

        /// <summary>
        /// Holds the files from the last change event, at most ten. RenderPreview lists them,
        /// UploadFiles sends them, and RenderResults takes its card titles from them by index. When
        /// it is null or empty, the process and clear buttons render disabled.
        /// </summary>
        private IReadOnlyList<IBrowserFile>? selectedFiles;
        /// <summary>
        /// Holds either one OCR text per uploaded file or a single message entry for a failure.
        /// RenderResults draws it only when it has at least one entry.
        /// </summary>
        private List<string>? results;
        /// <summary>
        /// Set true only for the duration of UploadFiles, which makes BuildRenderTree show
        /// ProcessingMarkup.
        /// </summary>
        private bool isProcessing = false;
        private ElementReference fileInputRef;
        /// <summary>
        /// Maps a file name to its data URL for the preview img src. Two selected files with the
        /// same name share one entry, and the later one's image wins.
        /// </summary>
        private Dictionary<string, string> imageUrls = new();

        /// <summary>
        /// Shape of the OCR response body. Deserialize is called with default options, so matching
        /// is case-sensitive and the JSON key must be exactly "results".
        /// </summary>
        public class OCRResponse
        {
            public List<string> results { get; set; } = null!;
        }

        private const string HeaderMarkup =
            "<header class=\"glass-header\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited glass-back-btn\"><i class=\"ri-arrow-right-line\"></i></a>\n" +
            "<div class=\"header-title\"><i class=\"ri-scan-line\"></i>\n" +
            "<h1>استخراج متن از تصویر</h1></div></div>\n" +
            "<div class=\"header-badge\"><i class=\"ri-flashlight-line\"></i>\n" +
            "<span>OCR حرفه\u200Cای فارسی و انگلیسی</span></div></header>\n";

        private const string CardIntroMarkup =
            "<div class=\"card-icon\"><i class=\"ri-image-text-line\"></i></div>\n" +
            "<h2 class=\"card-title\">تبدیل تصویر به متن</h2>\n" +
            "<p class=\"card-subtitle\">عکس خود را آپلود کنید و متن آن را استخراج کنید</p>\n";

        private const string UploadContentMarkup =
            "<div class=\"upload-content\"><i class=\"ri-upload-cloud-2-line\"></i>\n" +
            "<p>برای آپلود تصاویر کلیک کنید یا آنها را اینجا رها کنید</p>\n" +
            "<span class=\"upload-hint\">پشتیبانی از PNG, JPEG, JPG, WebP (حداکثر 10 مگابایت)</span></div>";

        private const string ProcessingMarkup =
            "<div class=\"processing-card\"><div class=\"spinner\"></div>\n" +
            "<span>در حال پردازش تصاویر...</span>\n" +
            "<small>لطفاً چند لحظه صبر کنید</small></div>";

        /// <summary>
        /// Raw CSS emitted on every render. The .file-input-hidden rule stretches the real file
        /// input transparently over the whole upload area, so clicks and drops anywhere on the area
        /// reach it. Below 768px wide, the action buttons stack into a column and preview tiles
        /// shrink to a 140px minimum.
        /// </summary>
        private const string StyleMarkup = """
            <style>
                .glass-ocr {
                    min-height: 100vh;
                    background: linear-gradient(145deg, #0f0c29 0%, #302b63 50%, #24243e 100%);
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

                .ocr-container {
                    max-width: 1000px;
                    margin: 0 auto;
                    padding: 40px 20px;
                }

                .ocr-card {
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

                .upload-section {
                    margin-bottom: 28px;
                }

                .upload-area {
                    background: rgba(255, 255, 255, 0.05);
                    border: 2px dashed rgba(79, 195, 247, 0.5);
                    border-radius: 24px;
                    padding: 50px 20px;
                    text-align: center;
                    cursor: pointer;
                    transition: all 0.3s ease;
                    position: relative;
                }

                    .upload-area:hover {
                        background: rgba(255, 255, 255, 0.1);
                        border-color: #4fc3f7;
                    }

                .file-input-hidden {
                    position: absolute;
                    width: 100%;
                    height: 100%;
                    top: 0;
                    left: 0;
                    opacity: 0;
                    cursor: pointer;
                    z-index: 1;
                }

                .upload-content i {
                    font-size: 64px;
                    color: #4fc3f7;
                    margin-bottom: 16px;
                    display: block;
                }

                .upload-content p {
                    color: white;
                    font-size: 16px;
                    margin-bottom: 8px;
                    font-weight: 500;
                }

                .upload-hint {
                    color: rgba(255, 255, 255, 0.5);
                    font-size: 12px;
                }

                .action-buttons {
                    display: flex;
                    gap: 16px;
                    justify-content: center;
                    margin-bottom: 28px;
                    flex-wrap: wrap;
                }

                .btn-upload, .btn-process, .btn-clear {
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

                .btn-upload {
                    background: linear-gradient(135deg, #4fc3f7, #0288d1);
                }

                    .btn-upload:hover {
                        transform: translateY(-2px);
                        box-shadow: 0 10px 25px rgba(79, 195, 247, 0.4);
                    }

                .btn-process {
                    background: linear-gradient(135deg, #667eea, #764ba2);
                }

                    .btn-process:hover:not(:disabled) {
                        transform: translateY(-2px);
                        box-shadow: 0 10px 25px rgba(102, 126, 234, 0.4);
                    }

                    .btn-process:disabled, .btn-clear:disabled {
                        opacity: 0.5;
                        cursor: not-allowed;
                    }

                .btn-clear {
                    background: linear-gradient(135deg, #ff6b6b, #f44336);
                }

                    .btn-clear:hover:not(:disabled) {
                        transform: translateY(-2px);
                        box-shadow: 0 10px 25px rgba(255, 107, 107, 0.4);
                    }

                .processing-card {
                    background: rgba(0, 0, 0, 0.4);
                    border-radius: 20px;
                    padding: 30px;
                    text-align: center;
                    margin-bottom: 28px;
                }

                .spinner {
                    width: 40px;
                    height: 40px;
                    border: 3px solid rgba(255, 255, 255, 0.3);
                    border-top-color: #4fc3f7;
                    border-radius: 50%;
                    animation: spin 0.8s linear infinite;
                    margin: 0 auto 12px;
                }

                @keyframes spin {
                    to {
                        transform: rotate(360deg);
                    }
                }

                .processing-card span {
                    display: block;
                    color: white;
                    font-size: 14px;
                    font-weight: 500;
                    margin-bottom: 4px;
                }

                .processing-card small {
                    color: rgba(255, 255, 255, 0.5);
                    font-size: 11px;
                }

                .results-section {
                    margin-bottom: 28px;
                }

                .results-header {
                    display: flex;
                    align-items: center;
                    gap: 12px;
                    margin-bottom: 20px;
                    padding-bottom: 12px;
                    border-bottom: 1px solid rgba(255, 255, 255, 0.1);
                    color: white;
                    font-size: 14px;
                    font-weight: 600;
                }

                    .results-header i {
                        font-size: 18px;
                        color: #4fc3f7;
                    }

                    .results-header span {
                        flex: 1;
                    }

                .copy-all-btn {
                    background: rgba(79, 195, 247, 0.2);
                    border: 1px solid rgba(79, 195, 247, 0.3);
                    border-radius: 40px;
                    padding: 6px 16px;
                    color: #4fc3f7;
                    font-size: 12px;
                    cursor: pointer;
                    transition: all 0.2s ease;
                }

                    .copy-all-btn:hover {
                        background: rgba(79, 195, 247, 0.35);
                    }

                .results-list {
                    display: flex;
                    flex-direction: column;
                    gap: 20px;
                }

                .result-card {
                    background: rgba(0, 0, 0, 0.3);
                    border-radius: 20px;
                    overflow: hidden;
                    border: 1px solid rgba(255, 255, 255, 0.1);
                    transition: all 0.2s ease;
                }

                    .result-card:hover {
                        border-color: rgba(79, 195, 247, 0.3);
                    }

                .result-header {
                    display: flex;
                    align-items: center;
                    gap: 10px;
                    padding: 12px 16px;
                    background: rgba(0, 0, 0, 0.3);
                    border-bottom: 1px solid rgba(255, 255, 255, 0.1);
                }

                    .result-header i {
                        font-size: 16px;
                        color: #4fc3f7;
                    }

                .result-filename {
                    flex: 1;
                    color: white;
                    font-size: 13px;
                    font-weight: 500;
                }

                .copy-btn {
                    background: rgba(255, 255, 255, 0.1);
                    border: none;
                    border-radius: 20px;
                    padding: 4px 12px;
                    color: rgba(255, 255, 255, 0.7);
                    font-size: 11px;
                    cursor: pointer;
                    transition: all 0.2s ease;
                }

                    .copy-btn:hover {
                        background: rgba(79, 195, 247, 0.3);
                        color: white;
                    }

                .result-content {
                    padding: 16px;
                }

                .result-text {
                    color: rgba(255, 255, 255, 0.9);
                    font-size: 14px;
                    line-height: 1.7;
                    font-family: 'Vazir', monospace;
                    white-space: pre-wrap;
                    word-break: break-word;
                    margin: 0;
                    direction: rtl;
                    text-align: right;
                }

                .preview-section {
                    margin-top: 8px;
                }

                .preview-header {
                    display: flex;
                    align-items: center;
                    gap: 12px;
                    margin-bottom: 16px;
                    padding-bottom: 12px;
                    border-bottom: 1px solid rgba(255, 255, 255, 0.1);
                    color: white;
                    font-size: 14px;
                    font-weight: 600;
                }

                    .preview-header i {
                        font-size: 18px;
                        color: #4fc3f7;
                    }

                .preview-count {
                    background: rgba(79, 195, 247, 0.2);
                    padding: 4px 12px;
                    border-radius: 20px;
                    font-size: 12px;
                    font-weight: normal;
                    color: #4fc3f7;
                }

                .preview-grid {
                    display: grid;
                    grid-template-columns: repeat(auto-fill, minmax(180px, 1fr));
                    gap: 16px;
                }

                .preview-item {
                    position: relative;
                    background: rgba(255, 255, 255, 0.05);
                    border-radius: 16px;
                    overflow: hidden;
                    transition: all 0.2s ease;
                    aspect-ratio: 1;
                }

                    .preview-item:hover {
                        transform: translateY(-4px);
                        background: rgba(255, 255, 255, 0.1);
                    }

                    .preview-item img {
                        width: 100%;
                        height: 100%;
                        object-fit: cover;
                    }

                .preview-overlay {
                    position: absolute;
                    bottom: 0;
                    left: 0;
                    right: 0;
                    background: linear-gradient(to top, rgba(0,0,0,0.8), transparent);
                    padding: 12px;
                    color: white;
                    font-size: 11px;
                    text-align: center;
                }

                    .preview-overlay i {
                        display: block;
                        font-size: 16px;
                        margin-bottom: 4px;
                        color: #4fc3f7;
                    }

                    .preview-overlay span {
                        display: block;
                        overflow: hidden;
                        text-overflow: ellipsis;
                        white-space: nowrap;
                    }

                    .preview-overlay small {
                        opacity: 0.7;
                    }

                @media (max-width: 768px) {
                    .glass-header {
                        padding: 12px 16px;
                    }

                    .ocr-container {
                        padding: 20px 16px;
                    }

                    .ocr-card {
                        padding: 24px 20px;
                    }

                    .card-title {
                        font-size: 22px;
                    }

                    .action-buttons {
                        flex-direction: column;
                    }

                    .btn-upload, .btn-process, .btn-clear {
                        justify-content: center;
                    }

                    .preview-grid {
                        grid-template-columns: repeat(auto-fill, minmax(140px, 1fr));
                    }
                }
            </style>
            """;

        /// <summary>
        /// Builds the page as glass-ocr &gt; ocr-container &gt; ocr-card. Each helper owns its own
        /// block of sequence numbers (10–19, 20–35, 40, 50–77, 80–103, 110), so a conditional block
        /// appearing or disappearing does not disturb how Blazor diffs the others.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "glass-ocr");
            // AddMarkupContent inserts the constant as raw HTML rather than escaped text, which is
            // why the static fragments live in string constants.
            builder.AddMarkupContent(2, HeaderMarkup);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "ocr-container");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "ocr-card");
            builder.AddMarkupContent(7, CardIntroMarkup);

            RenderUploadArea(builder);
            RenderActionButtons(builder);

            // The spinner is placed between the buttons and the results, and only while
            // UploadFiles is running.
            if (isProcessing)
            {
                builder.AddMarkupContent(40, ProcessingMarkup);
            }

            // A single error or notice entry also passes this check and is drawn as one result
            // card.
            if (results != null && results.Count > 0)
            {
                RenderResults(builder, results);
            }

            // Previews render below any results and stay visible after processing, because nothing
            // clears selectedFiles except a new selection or ClearAll.
            if (selectedFiles != null && selectedFiles.Count > 0)
            {
                RenderPreview(builder, selectedFiles);
            }

            // These three closes end ocr-card, ocr-container and glass-ocr, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The style block is added after the root div is closed, so it becomes a sibling that
            // follows the page content rather than a child of it.
            builder.AddMarkupContent(110, StyleMarkup);
        }

        /// <summary>
        /// The InputFile sits inside the upload-area div, so the CSS can lay it over the drop zone.
        /// Its OnChange is the only path into OnFileChange.
        /// </summary>
        private void RenderUploadArea(RenderTreeBuilder builder)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "upload-section");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "upload-area");
            builder.AddAttribute(14, "id", "uploadArea");

            builder.OpenComponent<InputFile>(15);
            // The callback is bound to this component, so Blazor re-renders the component when the
            // handler hands back control.
            builder.AddComponentParameter(16, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnFileChange));
            // InputFile passes attributes it does not define on to the rendered input element, so
            // "multiple" and "class" reach the real input. The class is what both the CSS and
            // TriggerFileInput's selector look for.
            builder.AddComponentParameter(17, "multiple", true);
            builder.AddComponentParameter(18, "class", "file-input-hidden");
            builder.CloseComponent();

            builder.AddMarkupContent(19, UploadContentMarkup);
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderActionButtons(RenderTreeBuilder builder)
        {
            // The process and clear buttons share this flag. A true value writes a disabled
            // attribute and false omits it, so both buttons turn on together as soon as one file
            // is selected.
            var nothingSelected = selectedFiles == null || selectedFiles.Count == 0;

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "action-buttons");

            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "class", "btn-upload");
            // The visible pick button does not own a file input; it forwards the click to the
            // hidden InputFile through JavaScript.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TriggerFileInput));
            builder.AddMarkupContent(25, "<i class=\"ri-gallery-upload-line\"></i>\n<span>انتخاب تصاویر</span>");
            builder.CloseElement();

            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "class", "btn-process");
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UploadFiles));
            builder.AddAttribute(29, "disabled", nothingSelected);
            builder.AddMarkupContent(30, "<i class=\"ri-scan-line\"></i>\n<span>استخراج متن</span>\n<i class=\"ri-arrow-left-line\"></i>");
            builder.CloseElement();

            builder.OpenElement(31, "button");
            builder.AddAttribute(32, "class", "btn-clear");
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearAll));
            builder.AddAttribute(34, "disabled", nothingSelected);
            builder.AddMarkupContent(35, "<i class=\"ri-delete-bin-line\"></i>\n<span>حذف همه</span>");
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Draws one card per text. A card's title and its copy button both come from the same
        /// index i, so text i is labelled with the name of selectedFiles[i].
        /// </summary>
        private void RenderResults(RenderTreeBuilder builder, List<string> texts)
        {
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "results-section");

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "results-header");
            builder.AddMarkupContent(54, "<i class=\"ri-text-line\"></i>\n<span>نتایج استخراج متن</span>\n");
            builder.OpenElement(55, "button");
            builder.AddAttribute(56, "class", "copy-all-btn");
            builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyAllToClipboard));
            builder.AddMarkupContent(58, "کپی همه");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "results-list");
            // Every card reuses sequence numbers 61–77 on each pass. Blazor matches repeated loop
            // output by position, and no key is set.
            for (var index = 0; index < texts.Count; index++)
            {
                // The text is copied into a variable scoped to this pass because the lambda below
                // captures it. Capturing texts[index] instead would read the single shared
                // for-loop index when clicked, and that index equals texts.Count by then.
                var text = texts[index];
                // Falls back to a numbered title when there is no file list, e.g. index 0 gives
                // "تصویر 1".
                var title = selectedFiles?[index]?.Name ?? $"تصویر {index + 1}";

                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "result-card");

                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "result-header");
                builder.AddMarkupContent(65, "<i class=\"ri-file-image-line\"></i>\n");
                builder.OpenElement(66, "span");
                builder.AddAttribute(67, "class", "result-filename");
                builder.AddContent(68, title);
                builder.CloseElement();
                builder.OpenElement(69, "button");
                builder.AddAttribute(70, "class", "copy-btn");
                builder.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CopyToClipboard(text)));
                builder.AddMarkupContent(72, "کپی متن");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(73, "div");
                builder.AddAttribute(74, "class", "result-content");
                builder.OpenElement(75, "pre");
                builder.AddAttribute(76, "class", "result-text");
                builder.AddContent(77, text);
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Shows a tile per file that already has a data URL. The header count always shows
        /// files.Count, so it can be larger than the number of tiles while OnFileChange is still
        /// converting.
        /// </summary>
        private void RenderPreview(RenderTreeBuilder builder, IReadOnlyList<IBrowserFile> files)
        {
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "preview-section");

            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "preview-header");
            builder.AddMarkupContent(84, "<i class=\"ri-gallery-view-2-line\"></i>\n<span>تصاویر انتخاب شده</span>\n");
            builder.OpenElement(85, "span");
            builder.AddAttribute(86, "class", "preview-count");
            // Shows the number of selected files, not the number of tiles drawn below.
            builder.AddContent(87, files.Count);
            builder.AddMarkupContent(88, " فایل");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "class", "preview-grid");
            foreach (var file in files)
            {
                // During OnFileChange, a render at an await can arrive before a file's entry
                // exists. That file is skipped here and shows up on a later render.
                var url = GetImageUrl(file);
                if (!string.IsNullOrEmpty(url))
                {
                    builder.OpenElement(91, "div");
                    builder.AddAttribute(92, "class", "preview-item");

                    builder.OpenElement(93, "img");
                    builder.AddAttribute(94, "src", url);
                    builder.AddAttribute(95, "alt", file.Name);
                    builder.CloseElement();

                    builder.OpenElement(96, "div");
                    builder.AddAttribute(97, "class", "preview-overlay");
                    builder.AddMarkupContent(98, "<i class=\"ri-image-line\"></i>\n");
                    builder.OpenElement(99, "span");
                    builder.AddContent(100, file.Name);
                    builder.CloseElement();
                    builder.OpenElement(101, "small");
                    // Integer division truncates, so a 1,536-byte file shows as 1 KB and any file
                    // under 1,024 bytes shows as 0 KB.
                    builder.AddContent(102, file.Size / 1024);
                    builder.AddContent(103, " KB");
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Runs a JavaScript string that clicks the first element matching input.file-input-hidden,
        /// which opens the browser's file picker as if the hidden input itself had been clicked.
        /// </summary>
        private async Task TriggerFileInput()
        {
            // فعال کردن input فایل به صورت دستی
            await JSRuntime.InvokeVoidAsync("eval", "document.querySelector('input.file-input-hidden').click()");
        }

        /// <summary>
        /// Replaces the selection, then converts each file to a data URL one after another,
        /// awaiting each before starting the next. The method is async void, so the EventCallback
        /// only sees it up to its first await and renders there. Everything after that is shown
        /// only by the StateHasChanged at the end.
        /// </summary>
        private async void OnFileChange(InputFileChangeEventArgs e)
        {
            try
            {
                selectedFiles = e.GetMultipleFiles(10); // تا 10 فایل
                // Earlier results are dropped before the first await, because RenderResults pairs
                // result texts with selectedFiles by index, and the render at that await would
                // otherwise pair them with the new files.
                results = null;
                // Drops every preview from the earlier selection. Without this, old data URLs
                // would stay in memory, and a new file sharing an old file's name would briefly
                // show the old image.
                imageUrls.Clear();

                // If file k fails, for example by being too large, files before it keep their
                // previews and the rest get none. The loop stops there and the catch shows the
                // error instead.
                foreach (var file in selectedFiles)
                {
                    var base64 = await ConvertToBase64(file);
                    // Stored under the file name, so a duplicate name overwrites the earlier
                    // entry.
                    imageUrls[file.Name] = base64;
                }
            }
            catch (Exception ex)
            {
                // More than 10 files or a file over 10 MB is shown as an error result, since an
                // exception cannot leave an async void handler without breaking the page.
                results = new List<string> { "خطا: " + ex.Message };
            }

            // Needed because the async void handler's later steps are not tracked by the
            // EventCallback, so no automatic render follows them. Without this line, previews
            // after the first await and any error would not appear.
            StateHasChanged();
        }

        /// <summary>
        /// Returns an empty string for a name with no entry. RenderPreview treats that as "skip
        /// this tile".
        /// </summary>
        private string GetImageUrl(IBrowserFile file)
        {
            if (!imageUrls.ContainsKey(file.Name))
                return string.Empty;

            return imageUrls[file.Name];
        }

        /// <summary>
        /// Reads the whole file into memory and returns a data: URL built from the browser-reported
        /// content type. Base64 turns every 3 bytes into 4 characters, so a 10,485,760-byte file
        /// becomes 13,981,016 characters.
        /// </summary>
        private async Task<string> ConvertToBase64(IBrowserFile file)
        {
            // Same 10 MB cap as the upload. It is checked against the file's size when the stream
            // is opened, so a larger file fails there.
            using var stream = file.OpenReadStream(maxAllowedSize: 10 * 1024 * 1024); // 10MB
            using var memoryStream = new MemoryStream();
            await stream.CopyToAsync(memoryStream);
            // ToArray copies the buffer, so each file is briefly held twice in memory before being
            // encoded.
            var bytes = memoryStream.ToArray();
            return $"data:{file.ContentType};base64,{Convert.ToBase64String(bytes)}";
        }

        /// <summary>
        /// Sends every selected file in one multipart request and replaces results with the
        /// response texts or with one message entry. The isProcessing flag brackets the whole
        /// request.
        /// </summary>
        private async Task UploadFiles()
        {
            // Guard for a call with no files. The message becomes the only result, and the
            // EventCallback's render after the handler shows it.
            if (selectedFiles == null || selectedFiles.Count == 0)
            {
                results = new List<string> { "لطفاً یک یا چند فایل انتخاب کنید." };
                return;
            }

            // The render here shows the spinner and disables nothing else. It happens before the
            // awaited POST, so the user sees it for the whole request.
            isProcessing = true;
            StateHasChanged();

            // Each file part wraps a live browser stream, so file bytes are read while the request
            // body is sent, not up front.
            var content = new MultipartFormDataContent();
            try
            {
                foreach (var file in selectedFiles)
                {
                    // The 10 MB limit (10 × 1024 × 1024 = 10,485,760 bytes) matches the hint text.
                    // OpenReadStream checks it against the file's size, so an oversized file lands
                    // in the catch below.
                    var stream = file.OpenReadStream(maxAllowedSize: 10 * 1024 * 1024);
                    // The stream is handed to StreamContent, which reads it when the request body
                    // is serialized.
                    var fileContent = new StreamContent(stream);
                    // Every part uses the same field name "files" plus the file's own name. Parts
                    // are added in selectedFiles order, and RenderResults titles results[i] with
                    // selectedFiles[i].Name, so its labels are right only if the response keeps
                    // that order.
                    content.Add(fileContent, "files", file.Name);
                }

                // The leading slash makes this path relative to the root of HttpClient's
                // BaseAddress.
                var response = await HttpClient.PostAsync("/ImageToTextOCR", content);
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    // With default options, a body whose key is spelled differently, e.g.
                    // "Results", leaves the property null and falls into the invalid-structure
                    // branch below. Malformed JSON throws and lands in the catch.
                    var result = JsonSerializer.Deserialize<OCRResponse>(json);
                    // A JSON null body or a missing "results" key both end here as one error
                    // entry.
                    if (result != null && result.results != null)
                    {
                        results = result.results;
                    }
                    else
                    {
                        results = new List<string> { "خطا: ساختار JSON بازگشتی نامعتبر است." };
                    }
                }
                else
                {
                    // The status is shown by its enum name when it has one, e.g.
                    // InternalServerError for 500.
                    results = new List<string> { $"خطا در پردازش فایل‌ها: {response.StatusCode}" };
                }
            }
            catch (Exception ex)
            {
                // Catches failures from opening a file stream, from the network request and from
                // JSON parsing alike, and turns each into a single result entry holding the
                // exception message.
                results = new List<string> { "خطا: " + ex.Message };
            }

            // Reached on every path past the guard, because the catch above accepts every
            // exception, so the spinner cannot stay on.
            isProcessing = false;
            StateHasChanged();
        }

        /// <summary>
        /// Resets the page to its empty state: previews, results and data URLs go, and the process
        /// and clear buttons render disabled again.
        /// </summary>
        private async Task ClearAll()
        {
            selectedFiles = null;
            results = null;
            imageUrls.Clear();
            StateHasChanged();
        }

        /// <summary>
        /// The browser's clipboard API writes the text; any failure there comes back as an
        /// exception from the JS call, which is not caught here.
        /// </summary>
        private async Task CopyToClipboard(string text)
        {
            await JSRuntime.InvokeVoidAsync("navigator.clipboard.writeText", text);
        }

        /// <summary>
        /// Does nothing when there are no results. The button that calls it is rendered only when
        /// results has entries anyway.
        /// </summary>
        private async Task CopyAllToClipboard()
        {
            if (results != null && results.Count > 0)
            {
                // Separates each text with a blank line, three dashes and another blank line. For
                // example, ["a", "b"] becomes "a\n\n---\n\nb", and a single text is copied
                // unchanged.
                var allText = string.Join("\n\n---\n\n", results);
                await JSRuntime.InvokeVoidAsync("navigator.clipboard.writeText", allText);
            }
        }
    }
}
