/*
 * Lets the user type text, shows a live character count, and saves the text as an HTML document
 * with a .doc name to device storage. On first render the component hands a .NET object reference
 * to a script function and injects a script that keeps the character counter and stats section in
 * step with the input. Conversion reads the text and four formatting fields straight from the DOM,
 * stops on blank text, updates a status element, calls a script conversion function, then builds
 * and writes the file. The reference created in OnInitialized is released in Dispose.
 */
using SynoTia.Services.Extations;
using SynoTia.Components.Layout;
using SynoTia.Components.Expaction;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace SynoTia.Components.Pages.Convertor;
[Layout(typeof(FooterHasNoHeader))]
[Route("/TextToWord")]
public partial class TextToWord : AppComponnetBase, IDisposable
{
    [Inject]
    IJSRuntime JS { get; set; }
    /// <summary>
    /// Created once in OnInitialized and released in Dispose; this is what script receives so it
    /// can call back into this component instance.
    /// </summary>
    private DotNetObjectReference<TextToWord> dotNetRef;
    protected override void OnInitialized()
    {
        dotNetRef = DotNetObjectReference.Create(this);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs only once, since the DOM elements exist by then and adding the listener on every
        // render would attach duplicate handlers to the input.
        if (firstRender)
        {
            await JS.InvokeVoidAsync("saveEditedImage", dotNetRef);
            // The script shows the stats section as flex when the length is above zero and hides
            // it at zero; calling updateCount once makes the count right before any typing;
            // textInput, charCount and statsSection must exist, while charCountValue may be
            // missing.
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

    private Toast Toast { get; set; }

    private async Task ClearText()
    {
        await JS.InvokeVoidAsync("clearTexts");
    }

    private async Task ConvertToWord()
    {
        // The text is read from the element rather than bound, so it is whatever the box holds at
        // click time.
        var text = await JS.InvokeAsync<string>("eval", "document.getElementById('textInput').value");

        // Whitespace-only input such as "  \n" counts as empty and returns before any formatting
        // value is read.
        if (string.IsNullOrWhiteSpace(text))
        {
            await JS.InvokeVoidAsync("alert", "لطفاً متن خود را وارد کنید!");
            return;
        }

        // These values arrive as raw strings and go into the CSS unchecked; fontSize gets "pt"
        // appended, so "14" becomes 14pt.
        var fontSize = await JS.InvokeAsync<string>("eval", "document.getElementById('fontSize').value");
        var fontFamily = await JS.InvokeAsync<string>("eval", "document.getElementById('fontFamily').value");
        var textAlign = await JS.InvokeAsync<string>("eval", "document.getElementById('textAlign').value");
        var lineHeight = await JS.InvokeAsync<string>("eval", "document.getElementById('lineHeight').value");

        await JS.InvokeVoidAsync("eval", "document.getElementById('wordStatus').innerText = 'در حال ساخت Word...'");

        try
        {
            // If this call throws, the catch below reports the error and no file is saved; its
            // return value is not used.
            await JS.InvokeAsync<object>(
                "convertTextToWord",
                text,
                fontSize,
                fontFamily,
                textAlign,
                lineHeight
            );

            // The name has one-second resolution, and the caller adds the "ZenraTix_" prefix.
            var fileName = $"TextToWord_{DateTime.Now:yyyyMMdd_HHmmss}.doc";

            // Errors while saving are caught inside SaveWordFileAsync, so they never reach the
            // catch below.
            await SaveWordFileAsync(text, fontSize, fontFamily, textAlign, lineHeight, "ZenraTix_" + fileName);
        }
        catch (Exception ex)
        {
            Console.WriteLine("خطا: " + ex.Message);
            await JS.InvokeVoidAsync("alert", "خطا در ساخت فایل Word: " + ex.Message);
            await JS.InvokeVoidAsync("eval", "document.getElementById('wordStatus').innerText = 'خطا در تبدیل'");
        }
    }

    private async Task SaveWordFileAsync(string text, string fontSize, string fontFamily, string textAlign, string lineHeight, string fileName)
    {
        try
        {
            // On denial the method alerts and returns without changing the status element, which
            // keeps its in-progress text.
            PermissionStatus status =
                await Permissions.RequestAsync<Permissions.StorageWrite>();

            if (status != PermissionStatus.Granted)
            {
                await JS.InvokeVoidAsync("alert", "ذخیره فایل مجاز نیست.");
                return;
            }

            // The text is HTML-encoded so that <, > and & show as written, then newlines become
            // <br> so line breaks survive in the HTML body.
            string htmlContent = System.Net.WebUtility.HtmlEncode(text).Replace("\n", "<br>");

            // CSS braces are doubled because this is an interpolated string; the body is
            // right-to-left and the file content is HTML despite the .doc name.
            string htmlDocument = $@"<!DOCTYPE html>
<html>
<head>
    <meta charset=""UTF-8"">
    <title>متن تبدیل شده به Word</title>
    <style>
        body {{
            direction: rtl;
            font-family: {fontFamily};
            font-size: {fontSize}pt;
            line-height: {lineHeight};
            margin: 2cm;
            padding: 0;
        }}
        .content {{
            text-align: {textAlign};
            white-space: pre-wrap;
            word-wrap: break-word;
        }}
    </style>
</head>
<body>
    <div class=""content"">
        {htmlContent}
    </div>
</body>
</html>";

            // UTF-8 bytes match the charset declared in the meta tag.
            var bytes = Encoding.UTF8.GetBytes(htmlDocument);
            await DeviceStorage.SaveAsync(fileName, bytes);
            await JS.InvokeVoidAsync("eval", "document.getElementById('wordStatus').innerText = 'ذخیره شد'");
        }
        catch (Exception ex)
        {
            await JS.InvokeVoidAsync("alert", "خطا: " + ex.Message);
            await JS.InvokeVoidAsync("eval", "document.getElementById('wordStatus').innerText = 'خطا'");
        }
    }
    public void Dispose()
    {
        // The null check covers Dispose running when OnInitialized never did.
        dotNetRef?.Dispose();
    }
}
