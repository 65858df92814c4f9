using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Channels;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Playwright;
using SynoTia.Components.Pages.Boxs;
using SynoTia.Components.Pages.Images;
using SynoTia.Components.Pages.Tools;
using SynoTia.Services.Extations;

namespace SynoTia.Tests;

// The sensor pages; the stand-in sensors read these variables on each tick.
public class SensorToolTests : AppTestContext
{
    /// <summary>
    /// How long a test waits for a sensor reading to reach the page.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task Seismograph_shows_the_value_and_trace_until_stopped()
    {
        Environment.SetEnvironmentVariable("MAUI_ACCELEROMETER", "0,0.6,0.8;0,1.2,1.6"); // 1 g, then 2 g
        var page = Render<Seismograph>();
        page.Find(".btn-success").Click();
        page.WaitForAssertion(() => Assert.Equal("10", page.Find("p strong").TextContent), Wait);
        // The expected points fit y = 100 − 50 × magnitude, one step of 8 along x: 1 g gives 0,50
        // and 2 g gives 8,0.
        Assert.StartsWith("0,50 8,0", page.Find("polyline").GetAttribute("points"));

        page.Find(".btn-danger").Click();
        await Task.Delay(200); // readings already on their way
        var trace = page.Find("polyline").GetAttribute("points");
        await Task.Delay(300); // the sensor's own timer would have ticked
        // An unchanged trace shows that no readings arrive after the stop.
        Assert.Equal(trace, page.Find("polyline").GetAttribute("points"));
    }

    [Fact]
    public async Task Seismograph_stops_the_sensor_when_left_while_monitoring()
    {
        Environment.SetEnvironmentVariable("MAUI_ACCELEROMETER", "0,0.6,0.8;0,1.2,1.6"); // 1 g, then 2 g
        var page = Render<Seismograph>();
        page.Find(".btn-success").Click();
        page.WaitForAssertion(() => Assert.Equal("10", page.Find("p strong").TextContent), Wait);
        // Leaving the page while monitoring is done by disposing its components.
        await DisposeComponentsAsync();

        page = Render<Seismograph>(); // a stopped sensor starts again from the first reading
        page.Find(".btn-success").Click();
        page.WaitForAssertion(() => Assert.StartsWith("0,50", page.Find("polyline").GetAttribute("points")), Wait);
        page.Find(".btn-danger").Click();
    }

    [Fact]
    public void Seismograph_draws_fractional_values_under_a_comma_culture()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Environment.SetEnvironmentVariable("MAUI_ACCELEROMETER", "0,0,0.55"); // 2.75 on the scale
            var page = Render<Seismograph>();
            page.Find(".btn-success").Click();
            // By the same rule, 0.55 gives 100 − 27.5 = 72.5, and the points must be written with
            // a dot even under de-DE.
            page.WaitForAssertion(() => Assert.StartsWith("0,72.5", page.Find("polyline").GetAttribute("points")), Wait);
            page.Find(".btn-danger").Click();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void Compass_shows_the_direction_of_each_heading()
    {
        var page = Render<Compasser>(); // the sensor starts with the page and keeps reading
        // The needle's turn is 360 minus the heading: 100 gives 260, 350 gives 10 and 200 gives
        // 160.
        foreach (var (heading, shown) in new[] { ("100", "شرق | چرخش: 260°"), ("350", "شمال | چرخش: 10°"), ("200", "جنوب | چرخش: 160°") })
        {
            Environment.SetEnvironmentVariable("MAUI_COMPASS", heading);
            page.WaitForAssertion(() => Assert.Contains("جهت: " + shown, page.Find(".compass-direction").TextContent), Wait);
        }
        Assert.Contains("rotate(160deg)", page.Find(".compass-needle").GetAttribute("style")); // the needle turns too
    }

    [Theory]
    [InlineData("0,0,50;0,0,60", "50%")]
    [InlineData("0,0,50;0,0,80", "100%")]
    public async Task Magnetometer_shows_the_rise_over_its_baseline(string readings, string shown)
    {
        Environment.SetEnvironmentVariable("MAUI_MAGNETOMETER", readings); // the first is the baseline
        var page = Render<Magnetometered>();
        // Awaiting the click lets the handler's asynchronous work run before the wait starts.
        await page.Find(".btn-primary").ClickAsync(new MouseEventArgs()); // reads the baseline, then measures
        page.WaitForAssertion(() => Assert.Equal(shown, page.Find(".percentage").TextContent), Wait);
        page.Find(".btn-danger").Click();
    }
}

// The file and image tools, used in the browser.
[Collection(ProgramCollection.Name)]
public class FileToolTests(ProgramFixture program)
{
    // A 4×2 red PNG.
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR42mP4z8AARwzIHABvqgf5aN2vpwAAAABJRU5ErkJggg==");

    // A 2×4 red PNG, taller than the A4 page is in proportion.
    private static readonly byte[] TallPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAAECAIAAAArjXluAAAAE0lEQVQI12P8z8DAwMDAxICFAgAbcQEHrmKNHQAAAABJRU5ErkJggg==");

    // A 4×2 fully transparent PNG.
    private static readonly byte[] ClearPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAYAAAB/qH1jAAAAC0lEQVQI12NgIAQAACIAAcbAj38AAAAASUVORK5CYII=");
    /// <summary>
    /// Unbounded, so no dialog message is dropped while a test is not reading.
    /// </summary>
    private readonly Channel<string> _alerts = Channel.CreateUnbounded<string>();

    private static FilePayload Image(string name) => new() { Name = name, MimeType = "image/png", Buffer = Png };

    // The y offset (in points, from the page's foot) of each image a PDF draws, page by page.
    private static double[] ImageOffsets(string pdf) =>
        Regex.Matches(pdf, @"(\S+) cm\s*/I\d+ Do").Select(m => double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

    // A tool opened as a user opens it (Home, the category if any, the project), or a route.
    private async Task<IPage> OpenAsync(string category, string project, string route = "/home")
    {
        var page = await program.NewPageAsync();
        // Every dialog is queued and accepted, so the page never waits on it.
        page.Dialog += (_, d) => { _alerts.Writer.TryWrite(d.Message); d.AcceptAsync(); };
        await page.GotoAsync(route);
        // With no project, only the route is opened.
        if (project == null) return page;
        if (category != null) await page.GetByText(category, new() { Exact = true }).First.ClickAsync();
        // Exact matching with First takes the first element whose whole text is the project's
        // name.
        await page.GetByText(project, new() { Exact = true }).First.ClickAsync();
        return page;
    }

    /// <summary>
    /// Takes the next queued dialog message and throws a TimeoutException if none arrives within 15
    /// seconds.
    /// </summary>
    private Task<string> AlertAsync() => _alerts.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(15));

    private static string Saved(string name) => Path.Combine(DeviceStorage.Folder, name);

    /// <summary>
    /// Throws unless exactly one file matching the pattern was written at or after the given time.
    /// </summary>
    private static string SavedSince(string pattern, DateTime time) =>
        new DirectoryInfo(DeviceStorage.Folder).GetFiles(pattern).Single(f => f.LastWriteTime >= time).FullName;

    // A JPEG opened in the page: width, height and the centre pixel's RGB.
    private static Task<int[]> OpenJpegAsync(IPage page, byte[] bytes) => page.EvaluateAsync<int[]>(
        @"async b => { const i = new Image(); i.src = 'data:image/jpeg;base64,' + b; await i.decode();
          const x = new OffscreenCanvas(i.width, i.height).getContext('2d'); x.drawImage(i, 0, 0);
          return [i.width, i.height, ...x.getImageData(i.width / 2, i.height / 2, 1, 1).data.slice(0, 3)]; }",
        Convert.ToBase64String(bytes));

    [Fact]
    public async Task QrCode_refuses_an_empty_text_then_draws_the_code_and_saves_its_png()
    {
        var page = await OpenAsync(null, "ساخت QR کد");
        // Downloading before any text is entered must be refused with an alert.
        await page.ClickAsync("#download-btn");
        Assert.Equal("لطفاً ابتدا یک کد QR ایجاد کنید.", await AlertAsync());
        await page.GoBackAsync(); // a second visit in the same tab
        await page.GetByText("ساخت QR کد", new() { Exact = true }).First.ClickAsync();
        await page.FillAsync("#text-input", "سلام دنیا 12345");
        await page.ClickAsync("#download-btn");
        // The toast confirms that the PNG was written.
        await page.Locator(".toast-body").GetByText("تصویر ذخیره شد").WaitForAsync();

        var drawn = await page.EvaluateAsync<string>("document.querySelector('#qrcode canvas').toDataURL('image/png').split(',')[1]");
        // The file name carries the UTC date, matching what the page writes.
        var saved = File.ReadAllBytes(Saved($"qrcode-{DateTime.UtcNow:yyyy-MM-dd}.png"));
        // The saved file must be byte for byte the canvas's own PNG.
        Assert.Equal(drawn, Convert.ToBase64String(saved));

        // The saved PNG's pixels, opened in the page, read as a QR code.
        var rgba = Convert.FromBase64String(await page.EvaluateAsync<string>(
            @"async b => { const i = new Image(); i.src = 'data:image/png;base64,' + b; await i.decode();
              const x = new OffscreenCanvas(i.width, i.height).getContext('2d'); x.drawImage(i, 0, 0);
              let s = ''; for (const v of x.getImageData(0, 0, i.width, i.height).data) s += String.fromCharCode(v); return btoa(s); }",
            Convert.ToBase64String(saved)));
        // RGBA data has four bytes per pixel and the code is square, so 256 × 256 pixels give
        // 262,144 bytes and a side of 256.
        var side = (int)Math.Sqrt(rgba.Length / 4);
        // UTF-8 lets ZXing read back the Persian text.
        var read = new ZXing.BarcodeReaderGeneric { Options = { CharacterSet = "UTF-8" } }.Decode(new ZXing.RGBLuminanceSource(rgba, side, side, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32));
        // A null result, when nothing is decoded, fails the check rather than throwing.
        Assert.Equal("سلام دنیا 12345", read?.Text);
    }

    [Fact]
    public async Task Point_draws_undoes_downloads_saves_to_the_server_exports_and_clears()
    {
        var page = await OpenAsync("ابزارهای تصویر", "نقاشی");
        await page.WaitForFunctionAsync("document.getElementById('drawingCanvas')?.width < 800"); // initCanvas ran
        var canvas = page.Locator("#drawingCanvas");
        // A drag across the canvas draws one stroke.
        Task Stroke() => canvas.DragToAsync(canvas, new() { SourcePosition = new() { X = 20, Y = 20 }, TargetPosition = new() { X = 200, Y = 100 } });
        // True when any byte in the top-left 400 × 300 area is not zero, that is, when something
        // is drawn there.
        const string painted = "drawingCanvas.getContext('2d').getImageData(0, 0, 400, 300).data.some(v => v)";
        await Stroke();
        await page.ClickAsync("button[title='برگشت']");
        // After the undo, the canvas must be blank again.
        await page.WaitForFunctionAsync("!" + painted);
        await Stroke();

        var download = await page.RunAndWaitForDownloadAsync(() => page.ClickAsync("button[title='ذخیره']"));
        var png = Convert.ToBase64String(await File.ReadAllBytesAsync(await download.PathAsync()));
        // The downloaded PNG is the canvas exactly.
        Assert.Equal(await page.EvaluateAsync<string>("drawingCanvas.toDataURL()"), "data:image/png;base64," + png);
        Assert.True(await page.EvaluateAsync<bool>(painted));
        // Local time, because the stored file's LastWriteTime is compared against it.
        var started = DateTime.Now;
        await page.ClickAsync(".btn-save-server");
        Assert.Equal("نقاشی با موفقیت ذخیره شد!", await AlertAsync());
        var stored = new DirectoryInfo(Path.Combine(ProgramFixture.RepositoryRoot, "stubs/Backend/.run/uploads/Drawings")).GetFiles("*.png").Single(f => f.LastWriteTime >= started);
        Assert.Equal(png, Convert.ToBase64String(File.ReadAllBytes(stored.FullName))); // the canvas, at its size
        var export = await page.RunAndWaitForPopupAsync(() => page.ClickAsync(".btn-export"));
        // The export popup shows the same PNG as its image source.
        Assert.EndsWith(png, await export.Locator("img").GetAttributeAsync("src"));
        await page.ClickAsync("button[title='پاک کردن همه']");
        // Clearing all leaves the canvas blank.
        await page.WaitForFunctionAsync("!" + painted);
    }

    [Fact]
    public async Task ImageEditor_saves_the_edited_jpeg()
    {
        var page = await OpenAsync("ابزارهای تصویر", "ویرایشگر تصویر");
        await page.Locator(".file-input").SetInputFilesAsync(Image("toolsfile.png"));
        // Waits until the 4-pixel-wide picture has loaded into the preview.
        await page.WaitForFunctionAsync("document.querySelector('.preview-img img').naturalWidth == 4");
        await page.ClickAsync("#grayscale");
        // Sets the slider to 100.
        await page.Locator(".slider input").FillAsync("100");
        await page.ClickAsync("#right");
        // The editor saves the edited picture as a JPEG.
        await page.ClickAsync(".save-img");
        await page.Locator(".toast-body").GetByText("تصویر ذخیره شد").WaitForAsync();

        var img = await OpenJpegAsync(page, File.ReadAllBytes(Saved($"edited-image-{DateTime.UtcNow:yyyy-MM-dd}.jpg")));
        Assert.Equal([2, 4], img[..2]); // turned a quarter
        Assert.True(img[2..].Max() - img[2..].Min() < 8, "grey"); // R, G and B alike
    }

    [Fact]
    public async Task ImageCompressor_downloads_the_compressed_jpeg()
    {
        var page = await OpenAsync("ابزارهای تصویر", "فشرده‌سازی تصویر");
        await page.Locator("#fileInput").SetInputFilesAsync(Image("toolsfile.png"));
        // The file's name appearing shows that the page has read the pick.
        await page.Locator("#fileInfo").GetByText("toolsfile.png").WaitForAsync();
        await page.ClickAsync("#compressBtn");
        var download = await page.RunAndWaitForDownloadAsync(() => page.ClickAsync("#saveBtn"));

        Assert.EndsWith(".jpg", download.SuggestedFilename);
        var img = await OpenJpegAsync(page, await File.ReadAllBytesAsync(await download.PathAsync()));
        // Compression keeps the 4 × 2 size.
        Assert.Equal([4, 2], img[..2]);

        await page.Locator("#fileInput").SetInputFilesAsync(new FilePayload { Name = "clear.png", MimeType = "image/png", Buffer = ClearPng });
        await page.Locator("#fileInfo").GetByText("clear.png").WaitForAsync();
        await page.ClickAsync("#compressBtn");
        download = await page.RunAndWaitForDownloadAsync(() => page.ClickAsync("#saveBtn"));
        img = await OpenJpegAsync(page, await File.ReadAllBytesAsync(await download.PathAsync()));
        Assert.True(img[2..].Min() > 240, "white"); // transparent areas on white, not black
    }

    [Fact]
    public async Task ConvertToImage_writes_each_converted_image()
    {
        // Random names, so files left by earlier runs cannot be mistaken for this run's output.
        var names = new[] { Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N") };
        var page = await OpenAsync("ابزارهای تصویر", "تبدیل فرمت تصویر");
        await page.Locator("#fileInput").SetInputFilesAsync(names.Select(n => Image(n + ".png")));
        await page.SelectOptionAsync("#outputFormat", "image/jpeg");
        await page.ClickAsync("#convertBtn");
        // A second save button appears once both images are converted.
        await page.Locator(".btn-save").Nth(1).WaitForAsync();
        foreach (var save in await page.Locator(".btn-save").AllAsync()) await save.ClickAsync();

        foreach (var path in names.Select(n => Saved(n + ".jpeg")))
        {
            // Polls for up to 100 × 100 ms = 10 s until the file exists and ends with FF D9, so a
            // half-written JPEG is not read.
            for (var i = 0; i < 100 && !(File.Exists(path) && File.ReadAllBytes(path) is [.., 0xFF, 0xD9]); i++) await Task.Delay(100);
            // Each converted file opens with the source's width of 4.
            Assert.Equal(4, (await OpenJpegAsync(page, File.ReadAllBytes(path)))[0]);
        }
    }

    [Fact]
    public async Task ExportToPdf_saves_one_page_per_image_after_TextToPdf_in_the_same_tab()
    {
        var page = await OpenAsync("متن و سند", "متن به PDF"); // it calls saveEditedImage too
        await page.Locator("#textInput").WaitForAsync();
        await page.GoBackAsync();
        await page.GetByText("تصویر به PDF", new() { Exact = true }).First.ClickAsync();
        // The tall image is narrower than the page in proportion, so it is fitted to the page's
        // height.
        await page.Locator("#fileInput").SetInputFilesAsync([Image("a.png"), new() { Name = "tall.png", MimeType = "image/png", Buffer = TallPng }]);
        await page.Locator(".image-box").Nth(1).WaitForAsync();
        await page.ClickAsync("#convertButton");

        // The alert ends with the saved file's name after a colon and a space.
        var name = (await AlertAsync()).Split(": ")[1]; // the saved file
        var pdf = File.ReadAllText(Saved(name));
        Assert.StartsWith("%PDF", pdf);
        // Two images give two pages.
        Assert.Contains("/Count 2", pdf);
        // 10 mm is 10 / 25.4 × 72 ≈ 28.35 points, so every image starts above that margin.
        Assert.All(ImageOffsets(pdf), y => Assert.True(y >= 28, $"{y}")); // above the 10 mm foot margin

        await page.ClickAsync("#clearButton"); // an image the browser cannot decode
        // Bytes that are not an image make the conversion fail.
        await page.Locator("#fileInput").SetInputFilesAsync(new FilePayload { Name = "bad.png", MimeType = "image/png", Buffer = "no image"u8.ToArray() });
        await page.ClickAsync("#convertButton");
        Assert.Equal("خطا در تبدیل تصاویر به PDF", await AlertAsync());
    }

    [Fact]
    public async Task TextToPdf_saves_the_pdf()
    {
        var started = DateTime.Now;
        var page = await OpenAsync("متن و سند", "متن به PDF");
        await page.FillAsync("#textInput", "سلام دنیا" + string.Concat(Enumerable.Repeat("\nسطر", 60))); // over two pages
        // A font size of 20 with sixty extra lines makes the text run over two pages.
        await page.SelectOptionAsync("#fontSize", "20");
        await page.Locator("#textColor").FillAsync("#cc0000");
        await page.ClickAsync(".btn-convert");
        // The status text confirms that the PDF was written.
        await page.Locator("#pdfStatus").GetByText("ذخیره شد").WaitForAsync();

        var pdf = File.ReadAllText(SavedSince("TextToPdf_*.pdf", started));
        Assert.StartsWith("%PDF", pdf);
        var offsets = ImageOffsets(pdf); // each page goes on by one A4 height (841.89 pt), no more or less
        Assert.True(offsets.Length > 1);
        // Each offset is paired with the next, and each step must be 841.89 within 0.1.
        Assert.All(offsets.Zip(offsets[1..]), p => Assert.Equal(841.89, p.Second - p.First, 0.1));
    }

    [Fact]
    public async Task TextToWord_saves_the_doc_with_the_chosen_font_and_alignment()
    {
        var started = DateTime.Now;
        var page = await OpenAsync("متن و سند", "متن به ورد");
        await page.FillAsync("#textInput", "سطر یک\nسطر دو");
        await page.SelectOptionAsync("#fontFamily", "Tahoma");
        await page.SelectOptionAsync("#textAlign", "center");
        await page.ClickAsync(".btn-convert");
        await page.Locator("#wordStatus").GetByText("ذخیره شد").WaitForAsync();

        var doc = File.ReadAllText(SavedSince("ZenraTix_TextToWord_*.doc", started));
        // The line break is written as a br element in the saved document.
        Assert.Contains("سطر یک<br>سطر دو", doc);
        Assert.Contains("font-family: Tahoma", doc);
        Assert.Contains("text-align: center", doc);
    }

    [Theory]
    [InlineData("/ImageCompressor", "#compressBtn", "لطفاً ابتدا یک تصویر انتخاب کنید!")]
    [InlineData("/exporttopdf", "#convertButton", "لطفاً ابتدا تصاویر خود را انتخاب کنید")]
    [InlineData("/TextToPdf", ".btn-convert", "لطفاً متن خود را وارد کنید!")]
    [InlineData("/TextToWord", ".btn-convert", "لطفاً متن خود را وارد کنید!")]
    public async Task Tools_refuse_to_work_without_input(string route, string button, string alert)
    {
        // Only the route is opened, and the button is clicked with nothing chosen or typed.
        var page = await OpenAsync(null, null, route);
        await page.ClickAsync(button);
        Assert.Equal(alert, await AlertAsync());
    }
}

// Points' save when the server refuses the drawing.
public class PointSaveTests : AppTestContext
{
    [Fact]
    public void Point_says_the_save_failed_when_the_server_refuses_it()
    {
        // Every request gets a 400, so the server refuses the drawing.
        UseServer(_ => new HttpResponseMessage(System.Net.HttpStatusCode.BadRequest));
        // The canvas read returns a short PNG data URL, so the page has something to send.
        JSInterop.Setup<string>("getImageData").SetResult("data:image/png;base64,iVBORw0KGgo=");
        Render<Points>().Find(".btn-save-server").Click();
        // The failure is reported through a JS alert.
        Assert.Equal("ذخیره نقاشی در سرور ناموفق بود.", JSInterop.VerifyInvoke("alert").Arguments[0]);
    }
}

// ImageCompressor's pick of a file it cannot read.
public class ImageCompressorPickTests : AppTestContext
{
    [Fact]
    public void ImageCompressor_says_a_file_over_50_mb_was_not_read()
    {
        var page = Render<ImageCompressor>();
        // 50 × 1024 × 1024 + 1 bytes, one byte over 50 MiB.
        page.FindComponent<Microsoft.AspNetCore.Components.Forms.InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[50 * 1024 * 1024 + 1], "big.png"));
        // Only the start of the message is fixed, since the rest comes from the read error.
        page.WaitForAssertion(() => Assert.StartsWith("خطا در خواندن تصویر: ", (string)JSInterop.VerifyInvoke("alert").Arguments[0]));
    }
}
