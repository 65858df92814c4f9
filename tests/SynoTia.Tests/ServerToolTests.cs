/*
 * Tests the server-backed tool pages in two ways. ServerToolTests drives the running program in
 * Chromium. Each test reaches a tool from Home through OpenAsync, signing in first with
 * SignInAndOpenAsync when the tool needs a user. It then checks media elements, the clipboard and
 * the DOM by evaluating page JavaScript. Image renders the PNGs the OCR test uploads.
 * ServerToolInputTests renders single components under bUnit to check the validation that runs
 * before any server call, with Tts returning a fixed reply.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Playwright;
using static Microsoft.Playwright.Assertions;
using SynoTia.Components.ChatBot;
using SynoTia.Components.Pages.Convertor;
using SynoTia.Services.Canstract;
using SynoTia.Services.DTOs;

namespace SynoTia.Tests;

/// <summary>Tool pages that call a server, reached from Home and used in the browser.</summary>
[Collection(ProgramCollection.Name)]
public class ServerToolTests(ProgramFixture program)
{
    [Fact]
    public async Task TextToSteech_plays_pauses_resumes_seeks_and_stops_the_services_audio()
    {
        var page = await SignInAndOpenAsync("هوش مصنوعی", "متن به گفتار");
        await page.GetByText("خبر سلامتی").ClickAsync();
        await page.GetByText("تبدیل و پخش").ClickAsync();
        // audioPlayer is a global on the page. Waiting for currentTime past 0.3 s shows that the
        // audio is really playing, not just loaded.
        await page.WaitForFunctionAsync("() => audioPlayer.audioElement?.currentTime > 0.3");

        await page.Locator(".play-pause").ClickAsync();
        await page.WaitForFunctionAsync("() => audioPlayer.audioElement.paused");
        // The source and position are recorded so the resume can be shown to continue the same
        // audio from where it paused.
        var src = await page.EvaluateAsync<string>("() => audioPlayer.audioElement.src");
        var pausedAt = await page.EvaluateAsync<double>("() => audioPlayer.audioElement.currentTime");
        await page.Locator(".play-pause").ClickAsync(); // resumes the same audio where it paused
        // pausedAt is passed as the function's argument t.
        await page.WaitForFunctionAsync("t => !audioPlayer.audioElement.paused && audioPlayer.audioElement.currentTime > t", pausedAt);
        Assert.Equal(src, await page.EvaluateAsync<string>("() => audioPlayer.audioElement.src"));

        var bar = await page.Locator("#progressBar").BoundingBoxAsync(); // right to left: 75 % is a quarter from the left
        // Clicking a quarter of the width from the left seeks to about 75 % because the bar fills
        // right to left. The range allows for click rounding and for playback moving on.
        await page.Locator("#progressBar").ClickAsync(new() { Position = new() { X = bar.Width / 4, Y = bar.Height / 2 } });
        Assert.InRange(await page.EvaluateAsync<double>("() => audioPlayer.audioElement.currentTime / audioPlayer.audioElement.duration"), 0.73, 0.8);
        // The last control button stops playback and returns currentTime to 0.
        await page.Locator(".player-controls .ctrl-btn").Last.ClickAsync();
        await page.WaitForFunctionAsync("() => audioPlayer.audioElement.currentTime === 0");
    }

    [Fact]
    public async Task Ocr_reads_the_text_of_each_picked_image_copies_it_and_reads_a_new_pick()
    {
        var page = await SignInAndOpenAsync("هوش مصنوعی", "استخراج متن از تصویر");
        // Clipboard permissions let the page copy and let the test read the clipboard back.
        await page.Context.GrantPermissionsAsync(["clipboard-read", "clipboard-write"]);
        await Expect(page.Locator(".btn-process")).ToBeDisabledAsync();

        // RunAndWaitForFileChooserAsync starts listening before the click, so the chooser event
        // cannot be missed.
        var chooser = await page.RunAndWaitForFileChooserAsync(() => page.GetByText("انتخاب تصاویر").ClickAsync());
        await chooser.SetFilesAsync([Image("one.png", "Hello 123"), Image("two.png", "OCR works 42")]);
        await page.Locator(".btn-process").ClickAsync();

        await Expect(page.Locator(".result-filename")).ToHaveTextAsync(["one.png", "two.png"], new() { Timeout = 30000 }); // tesseract takes a while
        await Expect(page.Locator(".result-text")).ToHaveTextAsync(["Hello 123", "OCR works 42"]);
        await page.Locator(".copy-all-btn").ClickAsync();
        // Copy all joins the results in pick order with a blank line, ---, and a blank line, so
        // two texts become "Hello 123\n\n---\n\nOCR works 42".
        await page.WaitForFunctionAsync("async text => await navigator.clipboard.readText() === text", "Hello 123\n\n---\n\nOCR works 42");

        // A second, smaller pick: the old results go, and the new image is read.
        chooser = await page.RunAndWaitForFileChooserAsync(() => page.GetByText("انتخاب تصاویر").ClickAsync());
        await chooser.SetFilesAsync(Image("three.png", "Second 7"));
        // The new pick replaces the previews and clears the earlier results before anything is
        // processed.
        await Expect(page.Locator(".preview-item")).ToHaveCountAsync(1);
        await Expect(page.Locator(".result-card")).ToHaveCountAsync(0);
        await page.Locator(".btn-process").ClickAsync();
        await Expect(page.Locator(".result-filename")).ToHaveTextAsync(["three.png"], new() { Timeout = 30000 });
        await Expect(page.Locator(".result-text")).ToHaveTextAsync(["Second 7"]);
    }

    [Fact]
    public async Task ChatBot_shows_the_answer_and_scrolls_to_it()
    {
        var page = await OpenAsync(await program.NewPageAsync(), "هوش مصنوعی", "چت‌بات");
        const string features = "همه ابزار چه امکاناتی دارد";
        // Five questions give five answers, enough to overflow the chat box, so scrolling to the
        // newest one can be checked.
        foreach (var question in new[] { features, features, features, features, "اسم تو چیه" })
        {
            await page.GetByPlaceholder("سوال خود را وارد کنید").FillAsync(question);
            await page.GetByRole(AriaRole.Button, new() { Name = "ارسال" }).ClickAsync();
        }

        await Expect(page.Locator(".bot-message").Nth(4)).ToHaveTextAsync("من چت‌بات همه ابزار هستم.");
        // scrollTop above 0 proves the box scrolled, and the bottom check allows one pixel for
        // fractional sizes.
        await page.WaitForFunctionAsync("(b => b.scrollTop > 0 && b.scrollTop + b.clientHeight >= b.scrollHeight - 1)(document.getElementById('chat-box'))");
    }

    [Fact]
    public async Task GoldPrices_shows_gold_currency_and_crypto_cards_from_the_feed()
    {
        var page = await OpenAsync(await program.NewPageAsync(), "مالی و اقتصادی", "قیمت طلا و ارز");
        // Each expected text must match exactly one card.
        foreach (var name in new[] { "طلای ۱۸ عیار: 7450000 تومان", "دلار آمریکا: 92500 تومان", "بیت کوین: 97250 دلار" })
            await Expect(page.Locator(".card", new() { HasText = name })).ToHaveCountAsync(1);
    }

    [Fact]
    public async Task Videos_play_pause_mute_seek_and_go_back()
    {
        // Videos is opened from Home directly, without a category.
        var page = await OpenAsync(await program.NewPageAsync(), null, "ویدیوها");
        var reel = page.Locator(".reel-card").First;
        const string video = "document.querySelector('.reel-card video')";
        await reel.WaitForAsync();
        // Playback is expected to start by itself, with no click.
        await page.WaitForFunctionAsync($"() => !{video}.paused && {video}.currentTime > 0.3");

        await reel.Locator("video").ClickAsync();
        await page.WaitForFunctionAsync($"() => {video}.paused");
        var muted = await page.EvaluateAsync<bool>($"{video}.muted");
        await reel.Locator(".sound-btn").ClickAsync();
        // The sound button flips the muted state, whatever it was before.
        Assert.Equal(!muted, await page.EvaluateAsync<bool>($"{video}.muted"));

        // A plain click lands at the bar's centre, which is expected to seek to about one second.
        await reel.Locator(".progress-bar").ClickAsync();
        Assert.InRange(await page.EvaluateAsync<double>($"{video}.currentTime"), 0.8, 1.2);
        await page.Locator(".back-button").ClickAsync();
        await Expect(page).Not.ToHaveURLAsync(new Regex("/videos"));
    }

    [Fact]
    public async Task ToDoList_adds_edits_toggles_and_deletes_the_users_tasks()
    {
        // The task list belongs to the signed-in user, so sign-in comes first.
        var page = await SignInAndOpenAsync(null, "مدیریت کارها");
        var modal = page.Locator("#taskModal");
        var total = page.Locator(".stat-card.purple p");
        await Expect(page.Locator(".task-user").First).ToContainTextAsync("سارا محمدی");
        // The count is read from the total card so the later adds and deletes can be checked
        // against it.
        var count = int.Parse(await total.TextContentAsync());

        await page.Locator(".add-task-btn").ClickAsync();
        await modal.Locator(".btn-save").ClickAsync(); // no title: the server refuses, the form stays open
        await modal.Locator("input[type=text]").FillAsync("تسک آزمون");
        var refused = new TaskCompletionSource<string>();
        // The handler records the alert's message and accepts it so the page can continue;
        // TrySetResult ignores any later dialogs.
        page.Dialog += (_, d) => { refused.TrySetResult(d.Message); d.AcceptAsync(); };
        // 11 << 20 is 11 MiB, just above the 10 MB limit the alert names.
        await modal.Locator("input[type=file]").SetInputFilesAsync(new FilePayload { Name = "big.bin", MimeType = "application/octet-stream", Buffer = new byte[11 << 20] });
        Assert.Contains("۱۰ مگابایت", await refused.Task.WaitAsync(TimeSpan.FromSeconds(10))); // over the limit: refused, the page goes on
        await modal.Locator("input[type=file]").SetInputFilesAsync(new FilePayload { Name = "note.txt", MimeType = "text/plain", Buffer = "note"u8.ToArray() });
        await Expect(modal.Locator(".file-preview")).ToContainTextAsync(".txt");
        await modal.Locator(".btn-save").ClickAsync();
        // A saved task raises the total by one.
        await Expect(total).ToHaveTextAsync((count + 1).ToString());

        await page.Locator(".task-card", new() { HasText = "تسک آزمون" }).Locator(".edit").ClickAsync();
        await modal.Locator("input[type=text]").FillAsync("تسک ویرایش‌شده");
        await modal.Locator(".btn-save").ClickAsync();
        var card = page.Locator(".task-card", new() { HasText = "تسک ویرایش‌شده" });
        // Toggling the checkbox marks the card completed. After the reload the locator is resolved
        // again, so the checked state must have been kept by the server.
        await card.Locator("input[type=checkbox]").ClickAsync();
        await Expect(card).ToHaveClassAsync(new Regex("completed"));
        await page.ReloadAsync();
        await Expect(card.Locator("input[type=checkbox]")).ToBeCheckedAsync();

        // Deleting removes the card and brings the total back to its starting value.
        await card.Locator(".delete").ClickAsync();
        await Expect(card).ToHaveCountAsync(0);
        await Expect(total).ToHaveTextAsync(count.ToString());
    }

    /// <summary>From Home (through a category's page if given), the project's card.</summary>
    private static async Task<IPage> OpenAsync(IPage page, string category, string project)
    {
        // When category is given, the project is clicked on the category's page; otherwise it is
        // clicked on Home.
        await page.GotoAsync("/home");
        if (category != null) await page.GetByText(category).ClickAsync();
        await page.GetByText(project).First.ClickAsync();
        return page;
    }

    /// <summary>Signs in as سارا محمدی, then opens the project.</summary>
    private async Task<IPage> SignInAndOpenAsync(string category, string project)
    {
        var page = await program.NewPageAsync();
        await program.SignInAsync(page, "09120000002");
        return await OpenAsync(page, category, project);
    }

    /// <summary>A PNG of one line of black text, drawn by ImageMagick.</summary>
    private static FilePayload Image(string name, string text)
    {
        // convert draws the text in 48-point type on a 500×120 white canvas. png:- sends the image
        // to standard output, which is copied whole into the payload.
        using var convert = Process.Start(new ProcessStartInfo("convert", ["-size", "500x120", "xc:white", "-pointsize", "48", "-annotate", "+10+80", text, "png:-"]) { RedirectStandardOutput = true });
        using var png = new MemoryStream();
        convert.StandardOutput.BaseStream.CopyTo(png);
        return new() { Name = name, MimeType = "image/png", Buffer = png.ToArray() };
    }
}

/// <summary>The pages' own checks before they call the server, and TextToSteech's failure messages.</summary>
public class ServerToolInputTests : AppTestContext
{
    /// <summary>
    /// Blank text must produce no error at all, shown as "". A reply with a message shows that
    /// message. A null reply shows the page's own error text.
    /// </summary>
    [Theory]
    [InlineData("   ", null, "")]
    [InlineData("سلام", "خطای سرویس", "خطای سرویس")]
    [InlineData("سلام", null, "خطا در تبدیل متن به گفتار")]
    public void TextToSteech_shows_the_services_failure_and_ignores_blank_text(string text, string message, string error)
    {
        // message decides whether the fake service returns nothing or a reply carrying that
        // message.
        Services.AddSingleton<ITTSService>(new Tts(message == null ? null : new TTSResponse { message = message }));
        var page = Render<TextToSteech>();
        page.Find("textarea").Input(text);
        page.Find(".btn-primary").Click();
        // At most one error element may exist. The emoji and spaces are stripped before the text
        // is compared.
        Assert.Equal(error, page.FindAll(".player-error").SingleOrDefault()?.TextContent.Replace("⚠️", "").Trim() ?? "");
    }

    [Fact]
    public void Ocr_shows_an_error_for_more_than_10_files_or_one_over_10_mb()
    {
        var page = Render<OcrImageToText>();
        var input = page.FindComponent<InputFile>();
        // Eleven one-byte files are one over the count limit, and the error names the limit of 10.
        input.UploadFiles(Enumerable.Range(0, 11).Select(i => InputFileContent.CreateFromBinary([1], i + ".png")).ToArray());
        page.WaitForAssertion(() => Assert.Contains("10", page.Find(".result-text").TextContent));

        // One byte over 10 MiB triggers the size error.
        input.UploadFiles(InputFileContent.CreateFromBinary(new byte[10 * 1024 * 1024 + 1], "big.png"));
        page.WaitForAssertion(() => Assert.Contains("exceeds", page.Find(".result-text").TextContent));
        // Clicking process after the error keeps the error and shows no spinner, so nothing is
        // sent.
        page.Find(".btn-process").Click();
        Assert.Contains("exceeds", page.Find(".result-text").TextContent);
        Assert.Empty(page.FindAll(".spinner"));
    }

    [Fact]
    public void ChatBot_sends_nothing_for_an_empty_question()
    {
        var page = Render<ChatBotAI>();
        // With an empty question, clicking the button adds no message.
        page.Find("button").Click();
        Assert.Empty(page.FindAll(".message"));
    }

    /// <summary>
    /// Returns the given reply for every conversion, and null for any download.
    /// </summary>
    private sealed class Tts(TTSResponse response) : ITTSService
    {
        public Task<TTSResponse> ConvertTextToSpeechAsync(string text) => Task.FromResult(response);
        public Task<byte[]> DownloadAudioAsync(string fileName) => Task.FromResult<byte[]>(null);
    }
}
