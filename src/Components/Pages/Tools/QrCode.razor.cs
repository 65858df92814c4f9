/*
 * Renders a QR code generator page from fixed markup strings and links its download button back
 * into .NET so the image can be saved. BuildRenderTree emits the layout, inputs, styles and
 * scripts, and the page's own script rebuilds the QR code in the #qrcode container whenever a
 * setting changes. Clicking the download button runs DownloadQRCode, which hands the
 * DotNetObjectReference created in OnInitialized to the script's window.downloadQRCode. That
 * function turns the rendered canvas into PNG bytes and calls SaveImageAsync through the same
 * reference. SaveImageAsync asks for storage-write permission, saves through
 * DeviceStorage.SaveAsync and reports through the captured toast, and Dispose releases the
 * reference.
 */
using SynoTia.Services.Extations;
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Threading.Tasks;

namespace SynoTia.Components.Pages.Tools
{
    /// <summary>
    /// The page answers the /QrCode route inside the FooterHasNoHeader layout. HeaderMarkup draws
    /// its own header bar, and that bar's back link goes to "/".
    /// </summary>
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/QrCode")]

    public class QrCode : AppComponnetBase, IDisposable
    {
        /// <summary>
        /// This handle lets the page script call back into this component instance. It is created
        /// once in OnInitialized, handed to JavaScript on each download click, and released in
        /// Dispose. After it is released, a callback from the script can no longer reach
        /// SaveImageAsync.
        /// </summary>
        private DotNetObjectReference<QrCode> dotNetRef;

        /// <summary>
        /// The JS runtime is used only by DownloadQRCode to start the script-side download.
        /// </summary>
        [Inject] private IJSRuntime JS { get; set; }

        /// <summary>
        /// The reference is created here so it exists before the first render, and therefore before
        /// the download button can be clicked and pass it to the script.
        /// </summary>
        protected override void OnInitialized()
        {
            dotNetRef = DotNetObjectReference.Create(this);
        }

        /// <summary>
        /// This is the click handler of the download button. All the work happens in the script: it
        /// checks that a QR code exists, reads the canvas, and calls SaveImageAsync back. This
        /// method returns only after that round trip finishes.
        /// </summary>
        private async Task DownloadQRCode()
        {

            // The name must match the window.downloadQRCode function defined in
            // GeneratorScriptMarkup. If the script throws, or the function is not defined, the
            // JSException comes out of this handler, because nothing here catches it.
            await JS.InvokeVoidAsync("downloadQRCode", dotNetRef);

        }

        /// <summary>
        /// The script calls this method by the string 'SaveImageAsync'. With no identifier given to
        /// JSInvokable, that string has to equal the method name, so renaming the method breaks the
        /// download.
        /// </summary>
        [JSInvokable]
        public async Task SaveImageAsync(byte[] imageData, string fileName)
        {
            // The try block wraps both the permission request and the save, so a failure in either
            // one ends in the catch block. The exception is not passed back to the script, so the
            // script's awaited call still completes normally.
            try
            {
                // This uses the MAUI StorageWrite permission. The request may prompt the user, and
                // it resolves to a PermissionStatus value that is checked on the next line.
                var status = await Permissions.RequestAsync<Permissions.StorageWrite>();
                // Any status other than Granted stops here. That includes Denied, Disabled,
                // Restricted and Unknown.
                if (status != PermissionStatus.Granted)
                {
                    // A refused permission is only written to the console. Unlike the success and
                    // failure paths, it shows no toast, so the user sees nothing happen.
                    Console.WriteLine("ذخیره فایل مجاز نیست.");
                    return;
                }

                // The file name arrives from the script in the form qrcode-YYYY-MM-DD.png and is
                // passed on unchanged. Two downloads on the same UTC day therefore reach this call
                // with the same name.
                await DeviceStorage.SaveAsync(fileName, imageData);
                // The success toast shows the saved file name as its second argument.
                toast.Show("تصویر ذخیره شد", fileName);
            }
            catch (Exception ex)
            {
                // The exception message is written to the console and also shown in the toast. The
                // exception itself is swallowed, so the caller never sees it.
                Console.WriteLine("خطا در ذخیره تصویر: " + ex.Message);
                toast.Show("خطا در ذخیره تصویر", ex.Message);
            }
        }

        /// <summary>
        /// This releases the DotNetObjectReference so the page's script no longer holds a live
        /// handle to a disposed component.
        /// </summary>
        public void Dispose()
        {
            // The null-conditional guards the case where Dispose runs without OnInitialized having
            // assigned the reference.
            dotNetRef?.Dispose();
        }

        /// <summary>
        /// The render tree is written by hand. The sequence numbers 0 to 18 are fixed constants, so
        /// the diffing algorithm can match frames between renders. New frames need new, increasing
        /// numbers rather than renumbered old ones. The tree contains a Toast, the header, a
        /// wrapper holding the card and the button, and then the style and script blocks.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The Toast comes first so it is part of the tree before any page content.
            builder.OpenComponent<Toast>(0);
            // The captured reference is stored in toast, which the catch block in SaveImageAsync
            // uses to show an error toast. The field is assigned only after the first render, so a
            // call that fails before then would find no toast to show.
            builder.AddComponentReferenceCapture(1, value => toast = (Toast)value);
            builder.CloseComponent();

            // HeaderMarkup sits outside the qr-wrapper div. Its sticky glass header is therefore a
            // sibling of the wrapper and does not receive the wrapper's padding.
            builder.AddMarkupContent(2, HeaderMarkup);

            // This div is the outer full-height, right-to-left wrapper, styled by the .qr-wrapper
            // rule. It is closed by the last CloseElement in this method.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "qr-wrapper");
            builder.AddAttribute(5, "b-lu0zrrn2dz");

            // This div is the centred card, limited to 1000px wide, that holds the input,
            // settings, preview and the button. It is closed by the second-to-last CloseElement.
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "qr-card");
            builder.AddAttribute(8, "b-lu0zrrn2dz");

            // CardMarkup carries the element ids that the generator script looks up with
            // getElementById. It must be in the tree before the script runs, or those lookups
            // return null.
            builder.AddMarkupContent(9, CardMarkup);

            // The button is built as an element rather than as markup so that a .NET click handler
            // can be attached to it. Its content is static markup added inside it.
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "id", "download-btn");
            builder.AddAttribute(12, "class", "download-btn");
            // Creating the callback with this component as the receiver means the component
            // re-renders after DownloadQRCode completes. The MouseEventArgs are not used.
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadQRCode));
            builder.AddAttribute(14, "b-lu0zrrn2dz");
            builder.AddMarkupContent(15, DownloadButtonMarkup);
            builder.CloseElement();

            // This closes the qr-card div; the next line closes the qr-wrapper div.
            builder.CloseElement();
            builder.CloseElement();

            // The style block comes after the content. Its rules use plain class, id and element
            // selectors, so they apply to the whole document and not only to this page's elements.
            builder.AddMarkupContent(16, StyleMarkup);
            // The library scripts are emitted before GeneratorScriptMarkup because the generator
            // constructs QRCodeStyling when it runs.
            builder.AddMarkupContent(17, LibraryScriptsMarkup);
            // This script wires the inputs to the QR rebuild and defines window.downloadQRCode,
            // the function DownloadQRCode calls.
            builder.AddMarkupContent(18, GeneratorScriptMarkup);
        }

        /// <summary>
        /// This is a static header with a back link to "/" and the page title. None of its elements
        /// are referenced by the scripts.
        /// </summary>
        private const string HeaderMarkup = """
            <header class="glass-header" b-lu0zrrn2dz>
                <div class="un-title-page go-back" b-lu0zrrn2dz>
                    <a href="/" class="glass-back-btn" b-lu0zrrn2dz><i class="ri-arrow-right-line" b-lu0zrrn2dz></i></a>
                    <div class="header-icon" b-lu0zrrn2dz>
                        <i class="ri-qr-code-line" b-lu0zrrn2dz></i>
                        <h1 b-lu0zrrn2dz>بارکد ساز حرفه‌ای</h1>
                    </div>
                </div>
                <div class="header-badge" b-lu0zrrn2dz>
                    <i class="ri-flashlight-line" b-lu0zrrn2dz></i>
                    <span b-lu0zrrn2dz>QR کد با کیفیت</span>
                </div>
            </header>

            """;

        /// <summary>
        /// The ids in this markup form a contract with the generator script: text-input,
        /// bg-color-input, fg-color-input, error-correction-input, margin-input, resolution-input,
        /// qr-style-input and qrcode. Renaming any of them breaks generation or download. The
        /// defaults are a white background, black dots, level M, a margin of 30, a resolution of
        /// 800 and the square style. The placeholder inside #qrcode is replaced on the script's
        /// first run.
        /// </summary>
        private const string CardMarkup = """
            <div class="input-section" b-lu0zrrn2dz>
                <div class="section-label" b-lu0zrrn2dz>
                    <i class="ri-edit-box-line" b-lu0zrrn2dz></i>
                    <span b-lu0zrrn2dz>متن یا لینک</span>
                </div>
                <textarea id="text-input" placeholder="https://example.com یا متن دلخواه خود را وارد کنید..." b-lu0zrrn2dz></textarea>
            </div>

            <div class="settings-panel" b-lu0zrrn2dz>
                <div class="panel-header" b-lu0zrrn2dz>
                    <i class="ri-settings-3-line" b-lu0zrrn2dz></i>
                    <span b-lu0zrrn2dz>تنظیمات حرفه‌ای</span>
                </div>

                <div class="qr-grid" b-lu0zrrn2dz>
                    <div class="setting-card" b-lu0zrrn2dz>
                        <label b-lu0zrrn2dz>
                            <i class="ri-palette-line" b-lu0zrrn2dz></i>
                            <span b-lu0zrrn2dz>رنگ پس‌زمینه</span>
                            <input type="color" id="bg-color-input" value="#ffffff" b-lu0zrrn2dz>
                        </label>
                    </div>

                    <div class="setting-card" b-lu0zrrn2dz>
                        <label b-lu0zrrn2dz>
                            <i class="ri-palette-line" b-lu0zrrn2dz></i>
                            <span b-lu0zrrn2dz>رنگ کد QR</span>
                            <input type="color" id="fg-color-input" value="#000000" b-lu0zrrn2dz>
                        </label>
                    </div>

                    <div class="setting-card" b-lu0zrrn2dz>
                        <label b-lu0zrrn2dz>
                            <i class="ri-shield-check-line" b-lu0zrrn2dz></i>
                            <span b-lu0zrrn2dz>اصلاح خطا</span>
                            <select id="error-correction-input" b-lu0zrrn2dz>
                                <option value="L" b-lu0zrrn2dz>کم (7%)</option>
                                <option value="M" selected b-lu0zrrn2dz>متوسط (15%)</option>
                                <option value="Q" b-lu0zrrn2dz>ربع (25%)</option>
                                <option value="H" b-lu0zrrn2dz>بالا (30%)</option>
                            </select>
                        </label>
                    </div>

                    <div class="setting-card" b-lu0zrrn2dz>
                        <label b-lu0zrrn2dz>
                            <i class="ri-space-2-line" b-lu0zrrn2dz></i>
                            <span b-lu0zrrn2dz>حاشیه (پیکسل)</span>
                            <input type="number" id="margin-input" value="30" min="0" b-lu0zrrn2dz>
                        </label>
                    </div>

                    <div class="setting-card" b-lu0zrrn2dz>
                        <label b-lu0zrrn2dz>
                            <i class="ri-image-line" b-lu0zrrn2dz></i>
                            <span b-lu0zrrn2dz>وضوح تصویر</span>
                            <select id="resolution-input" b-lu0zrrn2dz>
                                <option value="250" b-lu0zrrn2dz>250x250</option>
                                <option value="400" b-lu0zrrn2dz>400x400</option>
                                <option value="600" b-lu0zrrn2dz>600x600</option>
                                <option value="800" selected b-lu0zrrn2dz>800x800</option>
                                <option value="1000" b-lu0zrrn2dz>1000x1000</option>
                                <option value="1200" b-lu0zrrn2dz>1200x1200</option>
                            </select>
                        </label>
                    </div>

                    <div class="setting-card" b-lu0zrrn2dz>
                        <label b-lu0zrrn2dz>
                            <i class="ri-shape-line" b-lu0zrrn2dz></i>
                            <span b-lu0zrrn2dz>سبک QR</span>
                            <select id="qr-style-input" b-lu0zrrn2dz>
                                <option value="square" selected b-lu0zrrn2dz>مربع</option>
                                <option value="dots" b-lu0zrrn2dz>نقطه‌ای</option>
                                <option value="rounded" b-lu0zrrn2dz>گرد</option>
                                <option value="classy" b-lu0zrrn2dz>شیک</option>
                                <option value="classy-rounded" b-lu0zrrn2dz>شیک گرد</option>
                            </select>
                        </label>
                    </div>
                </div>
            </div>

            <div class="qr-display" b-lu0zrrn2dz>
                <div class="display-header" b-lu0zrrn2dz>
                    <i class="ri-eye-line" b-lu0zrrn2dz></i>
                    <span b-lu0zrrn2dz>پیش‌نمایش</span>
                    <div class="format-selector" b-lu0zrrn2dz>
                        <i class="ri-file-copy-line" b-lu0zrrn2dz></i>
                        <select id="format-input" b-lu0zrrn2dz>
                            <option value="png" selected b-lu0zrrn2dz>PNG</option>
                            <option value="svg" b-lu0zrrn2dz>SVG</option>
                            <option value="jpeg" b-lu0zrrn2dz>JPEG</option>
                            <option value="webp" b-lu0zrrn2dz>WEBP</option>
                        </select>
                    </div>
                </div>
                <div id="qrcode" class="qr-code-container" b-lu0zrrn2dz>
                    <div class="qr-placeholder" b-lu0zrrn2dz>
                        <i class="ri-qr-scan-line" b-lu0zrrn2dz></i>
                        <p b-lu0zrrn2dz>در انتظار ورود متن...</p>
                    </div>
                </div>
            </div>

            """;

        /// <summary>
        /// This is the icon-and-label content of the download button. The element itself, with its
        /// click handler, is built in BuildRenderTree.
        /// </summary>
        private const string DownloadButtonMarkup = """
            <i class="ri-download-2-line" b-lu0zrrn2dz></i>
            <span b-lu0zrrn2dz>دانلود QR کد</span>
            <i class="ri-arrow-left-line" b-lu0zrrn2dz></i>
            """;

        /// <summary>
        /// The page styles include a dark gradient, right-to-left layout on the wrapper, and a
        /// settings grid of columns at least 280px wide. At widths of 768px or less, a media query
        /// collapses that grid to one column and widens the inputs. The #qrcode canvas and svg
        /// rules keep the generated image within its container using max-width 100%.
        /// </summary>
        private const string StyleMarkup = """

            <style b-lu0zrrn2dz>
                * {
                    margin: 0;
                    padding: 0;
                    box-sizing: border-box;
                }

                /* هدر شیشه‌ای */
                .glass-header {
                    background: rgba(255, 255, 255, 0.08);
                    backdrop-filter: blur(16px);
                    -webkit-backdrop-filter: blur(16px);
                    border-bottom: 1px solid rgba(255, 255, 255, 0.1);
                    padding: 16px 24px;
                    display: flex;
                    justify-content: space-between;
                    align-items: center;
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

                .header-icon {
                    display: flex;
                    align-items: center;
                    gap: 10px;
                    color: white;
                }

                    .header-icon i {
                        font-size: 28px;
                        color: #4fc3f7;
                    }

                    .header-icon h1 {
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

                /* کانتینر اصلی */
                .qr-wrapper {
                    min-height: 100vh;
                    background: linear-gradient(145deg, #0f0c29 0%, #302b63 50%, #24243e 100%);
                    padding: 30px 20px;
                    font-family: 'Vazir', 'Segoe UI', 'Tahoma', sans-serif;
                    direction: rtl;
                }

                .qr-card {
                    max-width: 1000px;
                    margin: 0 auto;
                    background: rgba(255, 255, 255, 0.06);
                    backdrop-filter: blur(20px);
                    border-radius: 32px;
                    border: 1px solid rgba(255, 255, 255, 0.12);
                    padding: 32px;
                    box-shadow: 0 25px 50px -12px rgba(0, 0, 0, 0.25);
                }

                /* بخش ورودی */
                .input-section {
                    margin-bottom: 28px;
                }

                .section-label {
                    display: flex;
                    align-items: center;
                    gap: 8px;
                    margin-bottom: 12px;
                    color: rgba(255, 255, 255, 0.9);
                    font-size: 14px;
                    font-weight: 600;
                }

                    .section-label i {
                        font-size: 18px;
                        color: #4fc3f7;
                    }

                textarea {
                    width: 100%;
                    min-height: 120px;
                    padding: 16px;
                    background: rgba(0, 0, 0, 0.3);
                    border: 1px solid rgba(255, 255, 255, 0.12);
                    border-radius: 20px;
                    color: white;
                    font-size: 14px;
                    font-family: inherit;
                    resize: vertical;
                    transition: all 0.3s ease;
                    direction: rtl;
                }

                    textarea:focus {
                        outline: none;
                        border-color: #4fc3f7;
                        background: rgba(0, 0, 0, 0.4);
                        box-shadow: 0 0 0 3px rgba(79, 195, 247, 0.1);
                    }

                    textarea::placeholder {
                        color: rgba(255, 255, 255, 0.35);
                    }

                /* پنل تنظیمات */
                .settings-panel {
                    background: rgba(0, 0, 0, 0.25);
                    border-radius: 24px;
                    padding: 20px;
                    margin-bottom: 28px;
                    border: 1px solid rgba(255, 255, 255, 0.08);
                }

                .panel-header {
                    display: flex;
                    align-items: center;
                    gap: 8px;
                    margin-bottom: 20px;
                    padding-bottom: 12px;
                    border-bottom: 1px solid rgba(255, 255, 255, 0.1);
                    color: rgba(255, 255, 255, 0.9);
                    font-size: 14px;
                    font-weight: 600;
                }

                    .panel-header i {
                        font-size: 18px;
                        color: #4fc3f7;
                    }

                .qr-grid {
                    display: grid;
                    grid-template-columns: repeat(auto-fill, minmax(280px, 1fr));
                    gap: 16px;
                }

                .setting-card {
                    background: rgba(255, 255, 255, 0.03);
                    border-radius: 16px;
                    padding: 12px 16px;
                    transition: all 0.2s ease;
                }

                    .setting-card:hover {
                        background: rgba(255, 255, 255, 0.07);
                    }

                    .setting-card label {
                        display: flex;
                        align-items: center;
                        gap: 10px;
                        color: rgba(255, 255, 255, 0.8);
                        font-size: 13px;
                        font-weight: 500;
                    }

                        .setting-card label i {
                            font-size: 16px;
                            color: #4fc3f7;
                        }

                        .setting-card label span {
                            flex: 1;
                        }

                    .setting-card input, .setting-card select {
                        padding: 8px 12px;
                        background: rgba(0, 0, 0, 0.4);
                        border: 1px solid rgba(255, 255, 255, 0.12);
                        border-radius: 12px;
                        color: white;
                        font-size: 13px;
                        cursor: pointer;
                        transition: all 0.2s ease;
                        width: 120px;
                    }

                        .setting-card input:hover, .setting-card select:hover {
                            border-color: #4fc3f7;
                        }

                input[type="color"] {
                    width: 50px !important;
                    height: 36px;
                    padding: 2px;
                }

                /* نمایش QR */
                .qr-display {
                    margin-bottom: 28px;
                }

                .display-header {
                    display: flex;
                    align-items: center;
                    gap: 12px;
                    margin-bottom: 16px;
                    padding-bottom: 12px;
                    border-bottom: 1px solid rgba(255, 255, 255, 0.1);
                }

                    .display-header i {
                        font-size: 18px;
                        color: #4fc3f7;
                    }

                    .display-header span {
                        flex: 1;
                        color: rgba(255, 255, 255, 0.9);
                        font-size: 14px;
                        font-weight: 600;
                    }

                .format-selector {
                    display: flex;
                    align-items: center;
                    gap: 8px;
                    background: rgba(0, 0, 0, 0.3);
                    padding: 5px 12px;
                    border-radius: 40px;
                }

                    .format-selector i {
                        font-size: 14px;
                        margin: 0;
                    }

                    .format-selector select {
                        background: transparent;
                        border: none;
                        color: white;
                        font-size: 13px;
                        cursor: pointer;
                        outline: none;
                    }

                .qr-code-container {
                    background: white;
                    border-radius: 24px;
                    padding: 40px;
                    display: flex;
                    align-items: center;
                    justify-content: center;
                    min-height: 350px;
                    transition: all 0.3s ease;
                    box-shadow: 0 10px 40px rgba(0, 0, 0, 0.1);
                }

                .qr-placeholder {
                    text-align: center;
                    color: rgba(0, 0, 0, 0.4);
                }

                    .qr-placeholder i {
                        font-size: 64px;
                        margin-bottom: 16px;
                        display: block;
                        color: rgba(0, 0, 0, 0.3);
                    }

                    .qr-placeholder p {
                        font-size: 14px;
                    }

                #qrcode canvas, #qrcode svg {
                    max-width: 100%;
                    height: auto;
                    border-radius: 12px;
                }

                /* دکمه دانلود */
                .download-btn {
                    width: 100%;
                    background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);
                    border: none;
                    border-radius: 56px;
                    padding: 14px 28px;
                    color: white;
                    font-size: 16px;
                    font-weight: 600;
                    display: flex;
                    align-items: center;
                    justify-content: center;
                    gap: 12px;
                    cursor: pointer;
                    transition: all 0.3s ease;
                    position: relative;
                    overflow: hidden;
                }

                    .download-btn:hover {
                        transform: translateY(-2px);
                        box-shadow: 0 15px 35px rgba(102, 126, 234, 0.4);
                    }

                    .download-btn:active {
                        transform: translateY(0);
                    }

                /* ریسپانسیو */
                @media (max-width: 768px) {
                    .glass-header {
                        padding: 12px 16px;
                    }

                    .qr-card {
                        padding: 20px;
                    }

                    .qr-grid {
                        grid-template-columns: 1fr;
                        gap: 12px;
                    }

                    .setting-card label {
                        flex-wrap: wrap;
                    }

                    .setting-card input, .setting-card select {
                        width: 100%;
                    }

                    input[type="color"] {
                        width: 100% !important;
                    }

                    .qr-code-container {
                        padding: 20px;
                        min-height: 280px;
                    }

                    .header-icon h1 {
                        font-size: 16px;
                    }

                    .header-badge {
                        font-size: 10px;
                        padding: 6px 12px;
                    }
                }

                /* اسکرول بار */
                ::-webkit-scrollbar {
                    width: 8px;
                }

                ::-webkit-scrollbar-track {
                    background: rgba(255, 255, 255, 0.05);
                }

                ::-webkit-scrollbar-thumb {
                    background: rgba(255, 255, 255, 0.2);
                    border-radius: 4px;
                }

                    ::-webkit-scrollbar-thumb:hover {
                        background: rgba(255, 255, 255, 0.3);
                    }
            </style>

            """;

        /// <summary>
        /// These two files supply the QR drawing library used by the generator script. They load
        /// after the empty inline script block and before GeneratorScriptMarkup.
        /// </summary>
        private const string LibraryScriptsMarkup = """
            <script b-lu0zrrn2dz>
                // اسکریپت‌های شما به همان صورت باقی می‌ماند
            </script>
            <script src="/assets/js/qrcode.min.js" b-lu0zrrn2dz></script>
            <script src="/assets/js/qr-code-styling.js" b-lu0zrrn2dz></script>

            """;

        /// <summary>
        /// The outer braces make qrCode a block-scoped variable rather than a global, so
        /// window.downloadQRCode is the explicit entry point from .NET. qrCode holds the current
        /// QRCodeStyling instance, or null when the trimmed text is empty. Every input and change
        /// event rebuilds the code from scratch. The script ends by calling generateQRCode once, so
        /// the instruction text appears before any input.
        /// </summary>
        private const string GeneratorScriptMarkup = """
            <script b-lu0zrrn2dz>
                {
                    let qrCode = null;

                    function generateQRCode() {
                        var text = document.getElementById('text-input').value.trim(); // Trim whitespace
                        var bgColor = document.getElementById('bg-color-input').value;
                        var fgColor = document.getElementById('fg-color-input').value;
                        var errorCorrectionLevel = document.getElementById('error-correction-input').value;
                        var margin = parseInt(document.getElementById('margin-input').value);
                        var resolution = parseInt(document.getElementById('resolution-input').value);
                        var qrStyle = document.getElementById('qr-style-input').value;

                        var qrCodeDiv = document.getElementById('qrcode');

                        if (text) {
                            // Clear previous QR code if exists
                            qrCodeDiv.innerHTML = "";

                            // Create QR code
                            qrCode = new QRCodeStyling({
                                width: resolution,
                                height: resolution,
                                // The encoder keeps one byte of each character, so it is given the text's UTF-8 bytes.
                                data: unescape(encodeURIComponent(text)),
                                margin: margin,
                                qrOptions: {
                                    errorCorrectionLevel: errorCorrectionLevel
                                },
                                dotsOptions: {
                                    type: qrStyle, // square, rounded, dots, etc.
                                    color: fgColor
                                },
                                backgroundOptions: {
                                    color: bgColor
                                }
                            });

                            qrCode.append(qrCodeDiv);
                        } else {
                            // Display instruction text
                            qrCodeDiv.innerHTML = "<p>لطفاً متن یا URL را وارد کنید.</p>";
                            qrCode = null; // Reset qrCode object
                        }
                    }

                    // Initialize QR code generation on input change
                    ['input', 'change'].forEach(event => {
                        document.getElementById('text-input').addEventListener(event, generateQRCode);
                        document.getElementById('bg-color-input').addEventListener(event, generateQRCode);
                        document.getElementById('fg-color-input').addEventListener(event, generateQRCode);
                        document.getElementById('error-correction-input').addEventListener(event, generateQRCode);
                        document.getElementById('margin-input').addEventListener(event, generateQRCode);
                        document.getElementById('resolution-input').addEventListener(event, generateQRCode);
                        document.getElementById('qr-style-input').addEventListener(event, generateQRCode);
                    });

                    window.downloadQRCode = async (dotNetRef) => {
                        if (qrCode) {
                            const canvas = document.querySelector("#qrcode canvas");
                            const imageDataUrl = canvas.toDataURL("image/png");
                            const imageData = imageDataUrl.split(',')[1];
                            const byteCharacters = atob(imageData);
                            const byteNumbers = new Array(byteCharacters.length);
                            for (let i = 0; i < byteCharacters.length; i++) {
                                byteNumbers[i] = byteCharacters.charCodeAt(i);
                            }
                            const byteArray = new Uint8Array(byteNumbers);

                            const fileName = `qrcode-${new Date().toISOString().slice(0, 10)}.png`;
                            await dotNetRef.invokeMethodAsync('SaveImageAsync', byteArray, fileName);
                        } else {
                            alert('لطفاً ابتدا یک کد QR ایجاد کنید.');
                        }
                    };

                    // Generate an initial instruction text
                    generateQRCode();
                }
            </script>
            """;

    }
}
