/*
 * Blazor drawing page that passes each user action to browser-side script functions through
 * IJSRuntime, keeping only the chosen color and brush size on the .NET side. After the first
 * render it initializes the canvas and pushes those two values. The Apply methods resend them
 * after they change. Saving reads the image from script as a string, posts it as a multipart file,
 * and reports the outcome with a browser alert.
 */
using SynoTia.Components.Layout;
using SynoTia.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace SynoTia.Components.Pages.Images;

[Layout(typeof(FooterHasNoHeader))]
[Route("/Point")]
public partial class Points : AppComponnetBase
{
    [Inject]
    private IJSRuntime JS { get; set; }

    /// <summary>
    /// Start values pushed to script on first render; ApplyColor and ApplyBrushSize resend them
    /// after later changes.
    /// </summary>
    private string CurrentColor = "#000000";
    private int BrushSize = 5;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Script interop runs only once, after the first render, and in this order: the canvas is
        // initialized before color and size are set on it.
        if (firstRender)
        {
            await JS.InvokeVoidAsync("initCanvas");
            await JS.InvokeVoidAsync("setColor", CurrentColor);
            await JS.InvokeVoidAsync("setBrushSize", BrushSize);
        }
    }

    private async Task ApplyColor()
    {
        await JS.InvokeVoidAsync("setColor", CurrentColor);
    }

    private async Task ApplyBrushSize()
    {
        await JS.InvokeVoidAsync("setBrushSize", BrushSize);
    }

    private async Task ClearCanvas()
    {
        await JS.InvokeVoidAsync("clearCanvas");
    }

    private async Task UndoLast()
    {
        await JS.InvokeVoidAsync("undoLast");
    }

    private async Task DownloadImage()
    {
        await JS.InvokeVoidAsync("downloadImage");
    }

    private async Task SaveToServer()
    {
        var imageData = await JS.InvokeAsync<string>("getImageData");
        try
        {
            // The data URL's base64 part is the PNG, sent as a form file as the other image uploads are.
            var content = new MultipartFormDataContent();
            // Split(',')[1] takes the text after the first comma; a string with no comma throws,
            // and the catch turns that into the failure alert.
            content.Add(new ByteArrayContent(Convert.FromBase64String(imageData.Split(',')[1])), "file", "drawing.png");
            var response = await HttpClient.PostAsync(API.UploadDrawingImage, content);
            if (response.IsSuccessStatusCode)
            {
                await JS.InvokeVoidAsync("alert", "نقاشی با موفقیت ذخیره شد!");
                // Returning here skips the failure alert below.
                return;
            }
        }
        catch (Exception)
        {
            // A network or data failure gets the same alert as a refused upload.
        }
        await JS.InvokeVoidAsync("alert", "ذخیره نقاشی در سرور ناموفق بود.");
    }

    private async Task ExportAsImage()
    {
        await JS.InvokeVoidAsync("exportImage");
    }
}
