/*
 * Renders a page where the user picks one image, previews it, shrinks it to a JPEG in the browser
 * and downloads the result. OnFileSelected reads the picked file into memory, turns it into a data
 * URL and passes it to the page script, which keeps its own copy for compressing. CompressImage
 * asks that script for the compressed JPEG data URL and decodes its payload into
 * CompressedImageBytes. SaveCompressedImage turns those bytes back into a data URL and starts a
 * download through a temporary link. The steps must run in that order: each handler checks the
 * field the previous step set and shows an alert if it is missing.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;

namespace SynoTia.Components.Pages.Images
{
    /// <summary>
    /// The page is reached at the /ImageCompressor path.
    /// </summary>
    [Route("/ImageCompressor")]
    public class ImageCompressor : AppComponnetBase
    {
        /// <summary>
        /// Http is injected but never called in this class. All browser work goes through JS.
        /// </summary>
        [Inject]
        private HttpClient Http { get; set; } = default!;
        /// <summary>
        /// JS carries every call to the page script, to alert and to eval.
        /// </summary>
        [Inject]
        private IJSRuntime JS { get; set; } = default!;

        /// <summary>
        /// UploadedFile is set on each file change, before the file is read. CompressImage only
        /// checks it for null.
        /// </summary>
        private IBrowserFile? UploadedFile;
        /// <summary>
        /// CompressedImageUrl holds the full JPEG data URL returned by the script, prefix included.
        /// </summary>
        private string? CompressedImageUrl;
        /// <summary>
        /// CompressedImageBytes holds the decoded JPEG bytes of the last successful compression.
        /// SaveCompressedImage needs it to be non-null.
        /// </summary>
        private byte[]? CompressedImageBytes;

        /// <summary>
        /// The sequence numbers are fixed per call site so that Blazor's diffing can match frames
        /// between renders. No field of this class is read here, so each render produces the same
        /// tree.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Toast>(0);
            // The captured instance is stored in the toast member, which SaveCompressedImage uses
            // after a download.
            builder.AddComponentReferenceCapture(1, component => toast = (Toast)component);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "glass-compressor");
            builder.AddAttribute(5, "b-zvbpmhezkb");
            builder.AddMarkupContent(6, "<header class=\"glass-header\" b-zvbpmhezkb><div class=\"un-title-page go-back\" b-zvbpmhezkb><a href=\"/\" class=\"icon visited glass-back-btn\" b-zvbpmhezkb><i class=\"ri-arrow-right-line\" b-zvbpmhezkb></i></a>\r\n            <div class=\"header-title\" b-zvbpmhezkb><i class=\"ri-image-compress-line\" b-zvbpmhezkb></i>\r\n                <h1 b-zvbpmhezkb>فشرده\u200Cسازی تصویر</h1></div></div>\r\n        <div class=\"header-badge\" b-zvbpmhezkb><i class=\"ri-flashlight-line\" b-zvbpmhezkb></i>\r\n            <span b-zvbpmhezkb>کاهش حجم بدون افت کیفیت</span></div></header>\r\n\r\n    ");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "glass-container");
            builder.AddAttribute(9, "b-zvbpmhezkb");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "glass-card");
            builder.AddAttribute(12, "b-zvbpmhezkb");
            builder.AddMarkupContent(13, "<div class=\"card-icon\" b-zvbpmhezkb><i class=\"ri-image-edit-line\" b-zvbpmhezkb></i></div>\r\n            ");
            builder.AddMarkupContent(14, "<h2 class=\"card-title\" b-zvbpmhezkb>فشرده\u200Cساز تصویر</h2>\r\n            ");
            builder.AddMarkupContent(15, "<p class=\"card-subtitle\" b-zvbpmhezkb>حجم تصاویر خود را کاهش دهید</p>\r\n            ");

            builder.OpenComponent<InputFile>(16);
            // The callback is created with this as receiver, so the component re-renders after
            // OnFileSelected finishes.
            builder.AddComponentParameter(17, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnFileSelected));
            builder.AddComponentParameter(18, "id", "fileInput");
            builder.AddComponentParameter(19, "accept", "image/*");
            // The input itself stays hidden. The label rendered below with for="fileInput" is the
            // visible element the user clicks.
            builder.AddComponentParameter(20, "style", "display: none;");
            builder.CloseComponent();

            builder.AddMarkupContent(21, "\r\n            \r\n            ");
            builder.AddMarkupContent(22, "<label class=\"upload-area\" id=\"uploadArea\" for=\"fileInput\" b-zvbpmhezkb><div class=\"upload-content\" b-zvbpmhezkb><i class=\"ri-upload-cloud-2-line\" b-zvbpmhezkb></i>\r\n                    <p b-zvbpmhezkb>برای آپلود تصویر کلیک کنید یا آن را اینجا رها کنید</p>\r\n                    <span class=\"upload-hint\" b-zvbpmhezkb>JPEG, PNG, WebP - حداکثر 50 مگابایت</span></div></label>\r\n\r\n            ");
            // The file info block and the preview images are filled in by the script through these
            // ids. They hold no Blazor bindings.
            builder.AddMarkupContent(23, "<div id=\"fileInfo\" class=\"file-info\" style=\"display: none;\" b-zvbpmhezkb><div class=\"info-item\" b-zvbpmhezkb><i class=\"ri-file-image-line\" b-zvbpmhezkb></i>\r\n                    <span b-zvbpmhezkb>نام فایل: <strong id=\"fileName\" b-zvbpmhezkb></strong></span></div>\r\n                <div class=\"info-item\" b-zvbpmhezkb><i class=\"ri-database-2-line\" b-zvbpmhezkb></i>\r\n                    <span b-zvbpmhezkb>حجم فایل: <strong id=\"fileSize\" b-zvbpmhezkb></strong></span></div>\r\n                <div class=\"info-item\" b-zvbpmhezkb><i class=\"ri-code-line\" b-zvbpmhezkb></i>\r\n                    <span b-zvbpmhezkb>نوع فایل: <strong id=\"fileType\" b-zvbpmhezkb></strong></span></div></div>\r\n\r\n            \r\n            ");
            builder.AddMarkupContent(24, "<div class=\"preview-section\" b-zvbpmhezkb><div class=\"preview-card\" b-zvbpmhezkb><div class=\"preview-header\" b-zvbpmhezkb><i class=\"ri-image-line\" b-zvbpmhezkb></i>\r\n                        <h5 b-zvbpmhezkb>تصویر اصلی</h5>\r\n                        <span class=\"badge-original\" id=\"originalSize\" b-zvbpmhezkb></span></div>\r\n                    <div class=\"image-container\" b-zvbpmhezkb><img id=\"original\" alt=\"تصویر اصلی\" b-zvbpmhezkb>\r\n                        <div class=\"image-placeholder\" id=\"originalPlaceholder\" b-zvbpmhezkb><i class=\"ri-gallery-upload-line\" b-zvbpmhezkb></i>\r\n                            <p b-zvbpmhezkb>تصویری انتخاب نشده</p></div></div></div>\r\n\r\n                <div class=\"preview-card\" b-zvbpmhezkb><div class=\"preview-header\" b-zvbpmhezkb><i class=\"ri-image-compress-line\" b-zvbpmhezkb></i>\r\n                        <h5 b-zvbpmhezkb>تصویر فشرده\u200Cشده</h5>\r\n                        <span class=\"badge-compressed\" id=\"compressedSize\" b-zvbpmhezkb>-</span></div>\r\n                    <div class=\"image-container\" b-zvbpmhezkb><img id=\"compressed\" alt=\"تصویر فشرده\u200Cشده\" b-zvbpmhezkb>\r\n                        <div class=\"image-placeholder\" id=\"compressedPlaceholder\" b-zvbpmhezkb><i class=\"ri-compress-line\" b-zvbpmhezkb></i>\r\n                            <p b-zvbpmhezkb>منتظر فشرده\u200Cسازی</p></div></div></div></div>\r\n\r\n            \r\n            ");

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "action-buttons");
            builder.AddAttribute(27, "b-zvbpmhezkb");

            builder.OpenElement(28, "button");
            builder.AddAttribute(29, "class", "btn-compress");
            builder.AddAttribute(30, "id", "compressBtn");
            // CompressImage runs on each click. The button stays visible whether or not a file has
            // been chosen.
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CompressImage));
            builder.AddAttribute(32, "b-zvbpmhezkb");
            builder.AddMarkupContent(33, "<i class=\"ri-compress-line\" b-zvbpmhezkb></i>\r\n                    فشرده\u200Cسازی تصویر\r\n                ");
            builder.CloseElement();

            builder.AddMarkupContent(34, "\r\n                ");

            builder.OpenElement(35, "button");
            builder.AddAttribute(36, "class", "btn-save");
            builder.AddAttribute(37, "id", "saveBtn");
            builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveCompressedImage));
            // The save button starts hidden. The script shows it only after a compression
            // succeeds, and hides it again when a new image is shown.
            builder.AddAttribute(39, "style", "display: none;");
            builder.AddAttribute(40, "b-zvbpmhezkb");
            builder.AddMarkupContent(41, "<i class=\"ri-save-3-line\" b-zvbpmhezkb></i>\r\n                    ذخیره تصویر\r\n                ");
            builder.CloseElement();

            builder.CloseElement();

            builder.AddMarkupContent(42, "\r\n\r\n            \r\n            ");
            // The progress block stays hidden until CompressImage shows it through eval, and
            // CompressImage hides it again on both success and failure.
            builder.AddMarkupContent(43, "<div class=\"progress-section\" id=\"progressSection\" style=\"display: none;\" b-zvbpmhezkb><div class=\"progress-label\" b-zvbpmhezkb><i class=\"ri-loader-4-line\" b-zvbpmhezkb></i>\r\n                    <span b-zvbpmhezkb>در حال فشرده\u200Cسازی...</span></div>\r\n                <div class=\"progress-bar-container\" b-zvbpmhezkb><div class=\"progress-bar-fill\" id=\"progressBar\" b-zvbpmhezkb></div></div></div>");

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(44, "\r\n\r\n\r\n\r\n");
            // The script keeps the chosen file in currentFileData. compressImageInJS reads from
            // that copy, not from UploadedFile on the .NET side. The 800-pixel cap is checked one
            // axis at a time. A 6000×4000 image first becomes 800×533.33, and the height check
            // then leaves it unchanged. A 1000×3000 image becomes 800×2400 after the width check
            // and about 266.67×800 after the height check. JPEG quality is 0.8 by default, 0.6
            // above 5 MB and 0.5 above 10 MB, based on the original file size. The size shown is
            // estimated as length × 3 / 4 of the whole data URL, prefix included, so it comes out
            // slightly larger than the actual bytes. The canvas is filled white before the image is
            // drawn, so the transparent areas of a PNG or WebP come out white in the JPEG, not black.
            builder.AddMarkupContent(45, "<script b-zvbpmhezkb>\r\n    let currentFileData = null;\r\n\r\n    document.addEventListener('DOMContentLoaded', () => {\r\n        const uploadArea = document.getElementById('uploadArea');\r\n\r\n        // کلیک روی منطقه آپلود برای فعال کردن InputFile\r\n        if (uploadArea) {\r\n            uploadArea.addEventListener('click', (e) => {\r\n                const fileInput = document.querySelector('#fileInput input');\r\n                if (fileInput) {\r\n                    fileInput.click();\r\n                }\r\n            });\r\n        }\r\n    });\r\n\r\n    window.showOriginalImage = (base64String, fileName, fileSize, fileType) => {\r\n        // نمایش تصویر\r\n        const originalImg = document.getElementById('original');\r\n        const originalPlaceholder = document.getElementById('originalPlaceholder');\r\n\r\n        if (originalImg) {\r\n            originalImg.src = base64String;\r\n            originalImg.style.display = 'block';\r\n            if (originalPlaceholder) originalPlaceholder.style.display = 'none';\r\n        }\r\n\r\n        // نمایش اطلاعات فایل\r\n        document.getElementById('fileName').innerText = fileName;\r\n        document.getElementById('fileSize').innerText = formatFileSize(fileSize);\r\n        document.getElementById('fileType').innerText = fileType;\r\n        document.getElementById('fileInfo').style.display = 'flex';\r\n        document.getElementById('originalSize').innerText = formatFileSize(fileSize);\r\n\r\n        // مخفی کردن دکمه ذخیره\r\n        const saveBtn = document.getElementById('saveBtn');\r\n        if (saveBtn) saveBtn.style.display = 'none';\r\n        document.getElementById('compressedSize').innerText = '-';\r\n\r\n        // پاک کردن تصویر فشرده\u200Cشده\r\n        const compressedImg = document.getElementById('compressed');\r\n        const compressedPlaceholder = document.getElementById('compressedPlaceholder');\r\n        if (compressedImg) {\r\n            compressedImg.style.display = 'none';\r\n            if (compressedPlaceholder) compressedPlaceholder.style.display = 'block';\r\n        }\r\n\r\n        // ذخیره اطلاعات فایل برای فشرده\u200Cسازی\r\n        currentFileData = {\r\n            base64: base64String,\r\n            name: fileName,\r\n            size: fileSize,\r\n            type: fileType\r\n        };\r\n    };\r\n\r\n    window.compressImageInJS = () => {\r\n        return new Promise((resolve, reject) => {\r\n            if (!currentFileData || !currentFileData.base64) {\r\n                reject(\"No image uploaded\");\r\n                return;\r\n            }\r\n\r\n            const img = new Image();\r\n            img.onload = () => {\r\n                const canvas = document.createElement('canvas');\r\n                const ctx = canvas.getContext('2d');\r\n\r\n                let width = img.width;\r\n                let height = img.height;\r\n                const maxWidth = 800;\r\n                const maxHeight = 800;\r\n\r\n                if (width > maxWidth) {\r\n                    height = (height * maxWidth) / width;\r\n                    width = maxWidth;\r\n                }\r\n                if (height > maxHeight) {\r\n                    width = (width * maxHeight) / height;\r\n                    height = maxHeight;\r\n                }\r\n\r\n                canvas.width = width;\r\n                canvas.height = height;\r\n                ctx.fillStyle = '#ffffff';\r\n                ctx.fillRect(0, 0, width, height);\r\n                ctx.drawImage(img, 0, 0, width, height);\r\n\r\n                let quality = 0.8;\r\n                if (currentFileData.size > 5 * 1024 * 1024) quality = 0.6;\r\n                if (currentFileData.size > 10 * 1024 * 1024) quality = 0.5;\r\n\r\n                const compressedDataUrl = canvas.toDataURL('image/jpeg', quality);\r\n\r\n                // نمایش تصویر فشرده\u200Cشده\r\n                const compressedImg = document.getElementById('compressed');\r\n                const compressedPlaceholder = document.getElementById('compressedPlaceholder');\r\n                if (compressedImg) {\r\n                    compressedImg.src = compressedDataUrl;\r\n                    compressedImg.style.display = 'block';\r\n                    if (compressedPlaceholder) compressedPlaceholder.style.display = 'none';\r\n                }\r\n\r\n                // محاسبه حجم فایل فشرده\u200Cشده\r\n                const compressedSize = Math.round((compressedDataUrl.length * 3) / 4);\r\n                document.getElementById('compressedSize').innerHTML = formatFileSize(compressedSize);\r\n\r\n                // نمایش دکمه ذخیره\r\n                const saveBtn = document.getElementById('saveBtn');\r\n                if (saveBtn) saveBtn.style.display = 'inline-flex';\r\n\r\n                resolve(compressedDataUrl);\r\n            };\r\n\r\n            img.onerror = () => {\r\n                reject(\"Error loading image\");\r\n            };\r\n\r\n            img.src = currentFileData.base64;\r\n        });\r\n    };\r\n\r\n    function formatFileSize(bytes) {\r\n        if (bytes === 0) return '0 Bytes';\r\n        const k = 1024;\r\n        const sizes = ['Bytes', 'KB', 'MB', 'GB'];\r\n        const i = Math.floor(Math.log(bytes) / Math.log(k));\r\n        return parseFloat((bytes / Math.pow(k, i)).toFixed(2)) + ' ' + sizes[i];\r\n    }\r\n\r\n\r\n</script>");
        }

        private async Task OnFileSelected(InputFileChangeEventArgs e)
        {
            // With a single-file InputFile, e.File is the file just chosen. It replaces any
            // earlier selection.
            UploadedFile = e.File;

            if (UploadedFile != null)
            {
                try
                {
                    // The read limit is 52428800 bytes (50 × 1024 × 1024), which matches the 50 MB
                    // hint in the upload label. A larger file throws from the stream instead of
                    // being read, and lands in the catch below like a failed read.
                    using var stream = UploadedFile.OpenReadStream(52428800);
                    // The whole file is buffered in memory and then encoded. Base64 grows the text
                    // by four characters for every three bytes, so a 3,000,000-byte file becomes a
                    // 4,000,000-character payload, plus the prefix.
                    using var ms = new MemoryStream();
                    await stream.CopyToAsync(ms);
                    var bytes = ms.ToArray();

                    // The prefix uses the content type reported by the browser, so the script's
                    // image element loads the data with that type.
                    var base64 = $"data:{UploadedFile.ContentType};base64,{Convert.ToBase64String(bytes)}";

                    // نمایش تصویر اصلی در فرانت
                    await JS.InvokeVoidAsync("showOriginalImage",
                        base64,
                        UploadedFile.Name,
                        UploadedFile.Size,
                        UploadedFile.ContentType);
                }
                catch (Exception ex)
                {
                    // Any failure, including a file over the read limit, ends here. In that case
                    // the script's copy of the file is not replaced.
                    await JS.InvokeVoidAsync("alert", $"خطا در خواندن تصویر: {ex.Message}");
                }
            }
        }

        private async Task CompressImage()
        {
            // This checks only that a file was chosen, not that it was read. If no valid copy is
            // held in the script, the script rejects instead.
            if (UploadedFile == null)
            {
                await JS.InvokeVoidAsync("alert", "لطفاً ابتدا یک تصویر انتخاب کنید!");
                return;
            }

            try
            {
                // The progress block is shown before the awaited compression, so it stays visible
                // while the script decodes and redraws the image.
                await JS.InvokeVoidAsync("eval", "document.getElementById('progressSection').style.display = 'block';");

                // استفاده از JS Canvas API برای فشرده‌سازی
                // The result type is declared nullable, but the null-forgiving Split below expects
                // the script to have resolved with a string.
                CompressedImageUrl = await JS.InvokeAsync<string?>("compressImageInJS");
                // A data URL has exactly one comma, after the base64 marker, and base64 text
                // contains none. So element 1 is the whole payload: for
                // data:image/jpeg;base64,AAAA it is AAAA.
                CompressedImageBytes = Convert.FromBase64String(CompressedImageUrl!.Split(',')[1]);

                // This line runs only when decoding succeeds. The catch block repeats the same
                // step, so the progress block never stays visible after an error.
                await JS.InvokeVoidAsync("eval", "document.getElementById('progressSection').style.display = 'none';");
            }
            catch (Exception ex)
            {
                // A rejection from the script, such as "No image uploaded" or "Error loading
                // image", arrives as a JSException whose message is shown here.
                await JS.InvokeVoidAsync("alert", $"خطا در فشرده‌سازی: {ex.Message}");
                await JS.InvokeVoidAsync("eval", "document.getElementById('progressSection').style.display = 'none';");
            }
        }

        private async Task SaveCompressedImage()
        {
            // The bytes come only from a successful CompressImage call, so saving before any
            // compression only shows this alert.
            if (CompressedImageBytes == null)
            {
                await JS.InvokeVoidAsync("alert", "لطفاً ابتدا تصویر را فشرده‌سازی کنید!");
                return;
            }

            // The timestamp runs from year to second in local time, so two saves in the same
            // second produce the same name.
            var fileName = $"ZenraTix_compressed-image-{DateTime.Now:yyyyMMddHHmmss}.jpg";
            // This re-encoding gives the same text as the payload of CompressedImageUrl, since it
            // decodes the bytes that came from it.
            var base64String = Convert.ToBase64String(CompressedImageBytes);

            // The name and data are spliced into single-quoted script literals. They hold only
            // base64 characters, fixed text and digits, so neither contains a quote. The script
            // builds a link with a download name and clicks it, which makes the browser save the
            // file instead of navigating to it.
            await JS.InvokeVoidAsync("eval", $@"
            const link = document.createElement('a');
            link.download = '{fileName}';
            link.href = 'data:image/jpeg;base64,{base64String}';
            link.click();
        ");

            // toast is set through the reference capture on the Toast component in BuildRenderTree,
            // so it is null until that component has rendered.
            if (toast is not null)
            {
                // The message is shown only after the download link has been clicked. Nothing here
                // confirms that the browser actually saved the file.
                toast.Show("تصویر با موفقیت ذخیره شد!", "");
            }
        }
    }
}
