/*
 * Drives the app's tools in a real browser through Playwright, sharing one ProgramFixture across
 * the collection. OpenAsync loads a category listing, clicks the tool's card and waits until the
 * URL has left the listing. ReturnAsync goes back and reopens the same tool, so a test can check
 * that a second visit still works and keeps stored state. AlertAsync turns the next browser dialog
 * into a string result. Each test then fills inputs by element id and compares the tool's visible
 * output, clipboard, storage or chart data with worked values.
 */
using System.Text.RegularExpressions;
using Microsoft.Playwright;
using static Microsoft.Playwright.Assertions;

namespace SynoTia.Tests;

/// <summary>Tools whose work is in their page script, opened from CategoryDetails and used in the browser.</summary>
[Collection(ProgramCollection.Name)]
public class ToolTests(ProgramFixture program)
{
    /// <summary>
    /// Takes the first card whose text contains the project name and clicks its link. Waiting for
    /// the URL to stop matching CategoryDetails keeps later locators from searching the listing.
    /// </summary>
    private static async Task Click(IPage page, string project)
    {
        await page.Locator(".product-card", new() { HasText = project }).First.Locator("a").ClickAsync();
        await Expect(page).Not.ToHaveURLAsync(new Regex("CategoryDetails"));
    }

    /// <summary>
    /// A caller passes its own page when something must be set up before the first navigation, such
    /// as a fake clock or an init script.
    /// </summary>
    private async Task<IPage> OpenAsync(int category, string project, IPage page = null)
    {
        page ??= await program.NewPageAsync();
        await page.GotoAsync($"/CategoryDetails/{category}");
        await Click(page, project);
        return page;
    }

    /// <summary>
    /// The handler is attached before the action runs, so a dialog raised at once is not missed.
    /// TrySetResult keeps only the first message. Dismissing the dialog lets the page script
    /// continue. With no dialog within ten seconds, WaitAsync throws and the test fails.
    /// </summary>
    private static async Task<string> AlertAsync(IPage page, Func<Task> action)
    {
        var alert = new TaskCompletionSource<string>();
        page.Dialog += (_, d) => { alert.TrySetResult(d.Message); d.DismissAsync(); };
        await action();
        return await alert.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    /// <summary>
    /// Back to the listing and in again, so the tool's page script runs a second time in the same
    /// page.
    /// </summary>
    private static async Task ReturnAsync(IPage page, string project)
    {
        await page.GoBackAsync();
        await Click(page, project);
    }

    [Fact]
    public async Task NumberToText_writes_the_number_in_words_and_copies_them()
    {
        var page = await OpenAsync(9, "عدد به حروف");
        // Clipboard permissions let the test read back what the copy button wrote.
        await page.Context.GrantPermissionsAsync(["clipboard-read", "clipboard-write"]);
        await page.Locator("#numberInput").FillAsync("1234567");
        const string words = "یک میلیون و دویست و سی و چهار هزار و پانصد و شصت و هفت";
        await Expect(page.Locator("#outputText")).ToHaveTextAsync(words);
        Assert.Equal("متن با موفقیت کپی شد!", await AlertAsync(page, () => page.Locator(".glass-copy-btn").ClickAsync()));
        Assert.Equal(words, await page.EvaluateAsync<string>("navigator.clipboard.readText()"));

        // 2,000,000,000,001 tests the trillion group and the skipping of empty thousand groups
        // between it and the final one.
        await page.Locator("#numberInput").FillAsync("2000000000001");
        await Expect(page.Locator("#outputText")).ToHaveTextAsync("دو تریلیون و یک");

        await page.Locator("#numberInput").FillAsync("");
        await Expect(page.Locator("#outputText")).ToHaveTextAsync("عدد وارد نشده است");
    }

    [Fact]
    public async Task PasswordGenerator_makes_a_password_of_the_length_and_kinds()
    {
        var page = await OpenAsync(2, "تولید رمز عبور");
        await page.Context.GrantPermissionsAsync(["clipboard-read", "clipboard-write"]);
        // The pattern needs exactly ten characters with a lowercase letter, an uppercase letter
        // and a non-letter but no digit, so after the two label clicks symbols are included and
        // digits are not.
        await page.Locator("#slider").FillAsync("10");
        foreach (var kind in new[] { "نمادها", "اعداد" }) await page.Locator("label", new() { HasText = kind }).ClickAsync();
        await page.Locator("#generate").ClickAsync();
        var password = await page.Locator("#result span").TextContentAsync();
        Assert.Matches("^(?=.*[a-z])(?=.*[A-Z])(?=.*[^a-zA-Z])[^0-9]{10}$", password);
        await page.Locator("#copy-btn").ClickAsync();
        // The hint's opacity is the visible sign that the copy happened.
        await Expect(page.Locator(".result-hint-left")).ToHaveCSSAsync("opacity", "0.75");
        Assert.Equal(password, await page.EvaluateAsync<string>("navigator.clipboard.readText()"));
    }

    [Fact]
    public async Task PasswordGenerator_keeps_the_last_kind_checked()
    {
        // With uppercase and numbers turned off, lowercase is the only kind left; its box is
        // disabled so it cannot be cleared too. The slider is untouched, so the expected length is
        // 16.
        var page = await OpenAsync(2, "تولید رمز عبور");
        foreach (var kind in new[] { "حروف بزرگ", "اعداد" }) await page.Locator("label", new() { HasText = kind }).ClickAsync();
        await Expect(page.Locator("#lowercase")).ToBeDisabledAsync();
        await page.Locator("#generate").ClickAsync();
        await Expect(page.Locator("#result span")).ToHaveTextAsync(new Regex("^[a-z]{16}$"));
    }

    [Fact]
    public async Task CalCulator_evaluates_buttons_and_keys_on_a_second_visit()
    {
        var page = await OpenAsync(1, "ماشین حساب");
        await ReturnAsync(page, "ماشین حساب");
        // Each character is matched as button text; First is needed because a text match is a
        // substring match and can hit more than one button. 7×8+2 gives 58 whether evaluated left
        // to right or by precedence.
        foreach (var b in "7×8+2=") await page.Locator(".calc-btn", new() { HasText = b.ToString() }).First.ClickAsync();
        await Expect(page.Locator(".calc-display")).ToHaveValueAsync("58");

        await page.Locator("h1").First.ClickAsync(); // keys to the page, not to the "=" button
        // Escape clears the 58 before typing, so 12/4 gives 3.
        await page.Keyboard.PressAsync("Escape");
        await page.Keyboard.TypeAsync("12/4");
        await page.Keyboard.PressAsync("Enter");
        await Expect(page.Locator(".calc-display")).ToHaveValueAsync("3");
    }

    [Theory]
    [InlineData("( 2 + 3 ) * 4 equal", "20")]
    [InlineData("equal", "Empty!")]
    public async Task CalCulatorUI_evaluates_its_buttons(string buttons, string shown)
    {
        var page = await OpenAsync(1, "ماشین حساب مهندسی");
        // Button ids are split on spaces; ( 2 + 3 ) * 4 gives 20, and equal with nothing entered
        // shows the empty message.
        foreach (var id in buttons.Split(' ')) await page.Locator($"button[id='{id}']").ClickAsync();
        await Expect(page.Locator("#display")).ToHaveTextAsync(shown);
    }

    [Theory]
    [InlineData("50", "16.33", "کم‌وزن")]
    [InlineData("70", "22.86", "وزن سالم")]
    [InlineData("100", "32.65", "چاق")]
    public async Task Bmi_asks_for_every_field_then_shows_the_bmi_and_its_class(string weight, string bmi, string comment)
    {
        var page = await OpenAsync(1, "محاسبه BMI");
        await page.Locator("#age").FillAsync("30");
        await page.Locator("label.gender-option", new() { HasText = "زن" }).ClickAsync();
        await page.Locator("#height").FillAsync("175");
        // Submitting with weight still empty must raise the modal first.
        await page.Locator("#submit").ClickAsync();
        await Expect(page.Locator("#myModal")).ToContainTextAsync("تمامی فیلدها باید پر شوند!");
        await page.Locator("#myModal .close").ClickAsync();
        await page.Locator("#weight").FillAsync(weight);
        await page.Locator("#submit").ClickAsync();
        // With height 175, BMI = weight / 1.75² = weight / 3.0625: 50 gives 16.33, 70 gives 22.857
        // shown as 22.86, 100 gives 32.65.
        await Expect(page.Locator("#result")).ToHaveTextAsync(bmi);
        await Expect(page.Locator("#comment")).ToHaveTextAsync(comment);
    }

    [Fact]
    public async Task Sood_checks_input_shows_interest_and_chart_on_a_second_visit()
    {
        var page = await OpenAsync(8, "محاسبه سود بانکی");
        await ReturnAsync(page, "محاسبه سود بانکی");
        var calculate = () => page.Locator(".btn-calculate").ClickAsync();
        // Calculating on the second visit with empty fields must raise an alert.
        Assert.Equal("لطفاً مقادیر معتبر وارد کنید.", await AlertAsync(page, calculate));
        await page.Locator("#principal").FillAsync("100000000");
        await Expect(page.Locator("#formatted-principal")).ToHaveTextAsync("۱۰۰٬۰۰۰٬۰۰۰ تومان");
        await page.Locator("#rate").FillAsync("20");
        await calculate();
        // 100,000,000 at 20% a year is 20,000,000 / 365 ≈ 54,794.52 a day, shown without the
        // fraction.
        await Expect(page.Locator("#daily")).ToHaveTextAsync("۵۴٬۷۹۴ تومان");
        await page.Locator(".tab", new() { HasText = "هفتگی" }).ClickAsync();
        // 383558 is 54,794 × 7, so the weekly points are built from the truncated daily figure;
        // four points must equal it.
        Assert.Equal(4, await page.EvaluateAsync<int>("Chart.getChart('profitChart').data.datasets[0].data.filter(v => v === 383558).length"));
    }

    [Fact]
    public async Task Timer_counts_down_pauses_and_plays_the_alert()
    {
        var page = await program.NewPageAsync();
        // The fake clock must be installed before the page loads so its timers use it, which is
        // why the page is created here and passed to OpenAsync.
        await page.Clock.InstallAsync();
        await OpenAsync(2, "تایمر پومودورو", page);
        await Expect(page.Locator("#pause")).ToBeDisabledAsync();
        // Pausing freezes time so that only RunForAsync moves it, making each countdown step
        // exact.
        await page.Clock.PauseAtAsync(DateTime.Now.AddSeconds(1));
        await page.Locator("#settings-btn").ClickAsync();
        await page.Locator("#work-input").FillAsync("1");
        await page.Locator("#set-times").ClickAsync();
        await page.Locator(".close-btn").ClickAsync();
        await page.Locator("#start").ClickAsync();
        // The work time is set to one minute, so ten seconds later 0:50 remains.
        await page.Clock.RunForAsync(10_000);
        await Expect(page.Locator("#time")).ToHaveTextAsync("0:50");
        await page.Locator("#pause").ClickAsync();
        // While paused, five seconds pass without changing the display.
        await page.Clock.RunForAsync(5_000);
        await Expect(page.Locator("#time")).ToHaveTextAsync("0:50");
        await page.Locator("#pause").ClickAsync();
        // The remaining fifty seconds end the work period; resuming lets time flow again so the
        // switch to the short break and the audio can proceed.
        await page.Clock.RunForAsync(50_000);
        await page.Clock.ResumeAsync();
        await Expect(page.Locator("#tab")).ToHaveTextAsync("استراحت کوتاه");
        // A non-empty played range shows that the alert sound actually started.
        await page.WaitForFunctionAsync("document.getElementById('alert-audio').played.length > 0");
    }

    [Fact]
    public async Task SalavatShomar_keeps_the_count_between_visits()
    {
        var page = await OpenAsync(6, "صلوات شمار");
        await page.GetByText("افزایش صلوات").ClickAsync();
        await page.GetByText("افزایش صلوات").ClickAsync();
        await ReturnAsync(page, "صلوات شمار");
        // Two clicks must survive leaving and reopening the tool.
        await Expect(page.Locator("#count")).ToHaveTextAsync("2");
        await page.GetByText("ریست").ClickAsync();
        await Expect(page.Locator("#count")).ToHaveTextAsync("0");
        // Reset must also overwrite the stored count, not only the display.
        Assert.Equal("0", await page.EvaluateAsync<string>("localStorage.getItem('salavatCount')"));
    }

    [Fact]
    public async Task LiveEditor_runs_the_code_in_the_frame()
    {
        var page = await OpenAsync(4, "ویرایشگر زنده HTML");
        await page.Locator("textarea.html-editor").FillAsync("<p id='x'>سلام</p>");
        await page.Locator("textarea.css-editor").FillAsync("#x { color: rgb(255, 0, 0); }");
        // The script reaches the paragraph as x through the browser's global access to elements by
        // id.
        await page.Locator("textarea.js-editor").FillAsync("x.textContent += ' دنیا';");
        await page.Locator(".glass-run-btn").ClickAsync();
        var frame = page.FrameLocator("#outputFrame");
        await Expect(frame.Locator("#x")).ToHaveTextAsync("سلام دنیا");
        await Expect(frame.Locator("#x")).ToHaveCSSAsync("color", "rgb(255, 0, 0)");
        await page.Locator("button[title=clear]").ClickAsync();
        // Clearing replaces the frame content with the empty-output placeholder.
        await Expect(frame.Locator("body")).ToHaveTextAsync("✨ خروجی خالی است");
    }

    [Fact]
    public async Task Scheduler_adds_edits_and_deletes_events_by_date()
    {
        var page = await OpenAsync(6, "برنامه");
        // Each event entry matches this locator; the list is compared in order.
        var events = page.Locator(".border.rounded");
        // Fills title, date and a fixed time, submits, then expects the listed entries to match
        // the given patterns in order.
        async Task Save(string title, string date, params string[] listed)
        {
            await page.Locator("form input.form-control").First.FillAsync(title);
            await page.Locator("input[type=date]").FillAsync(date);
            await page.Locator("input[type=time]").FillAsync("14:30");
            await page.Locator("button.btn-success").ClickAsync();
            await Expect(events).ToHaveTextAsync(listed.Select(e => new Regex(e)));
        }
        // Dates are shown in the Solar Hijri calendar: 2025-03-21 is 1404/01/01.
        await Save("جلسه", "2025-03-21", @"جلسه\s+1404/01/01 - 14:30");
        // 2025-01-01 is 1403/10/12, and the earlier event is listed first.
        await Save("سفر", "2025-01-01", @"سفر\s+1403/10/12 - 14:30", "جلسه");
        // Editing the second entry turns the submit button into the edit button.
        await events.Nth(1).Locator(".btn-outline-primary").ClickAsync();
        await Expect(page.Locator("button.btn-success")).ToHaveTextAsync("ویرایش");
        // Moving the meeting to 2025-12-31 (1404/10/10) keeps it after the trip.
        await Save("جلسه", "2025-12-31", "سفر", @"جلسه\s+1404/10/10");
        await events.First.Locator(".btn-outline-danger").ClickAsync();
        // Deleting the first entry leaves only the meeting.
        await Expect(events).ToHaveTextAsync([new Regex("^\\s*جلسه")]);
    }

    [Fact]
    public async Task TextToSpeech_lists_voices_and_speaks_with_the_settings()
    {
        var page = await program.NewPageAsync();
        // Headless Chromium has no voices: the page gets two, and speak() keeps the utterance.
        await page.AddInitScriptAsync("""
            window.SpeechSynthesisUtterance = class {};
            speechSynthesis.getVoices = () => [{ name: 'A', lang: 'en' }, { name: 'B', lang: 'fa-IR' }];
            speechSynthesis.speak = u => window.spoken = JSON.stringify(u);
            """);
        // The init script must be added before navigation so the tool sees the stubbed voices.
        await OpenAsync(7, "گفتار مرورگر", page);
        // The fa-IR voice, at index 1, is selected by default.
        await Expect(page.Locator("#voice")).ToHaveValueAsync("1");
        await page.Locator("#voice").SelectOptionAsync("0");
        await page.Locator("#vol").FillAsync("0.5");
        await page.Locator("#rate").FillAsync("2");
        await page.Locator("#msg").FillAsync("سلام");
        await page.Locator("#go").ClickAsync();
        var spoken = await page.WaitForFunctionAsync("window.spoken");
        // Volume and rate arrive as strings from the inputs; pitch keeps its default of 1.
        Assert.Equal("""{"voice":{"name":"A","lang":"en"},"volume":"0.5","pitch":"1","rate":"2","text":"سلام"}""", await spoken.JsonValueAsync<string>());
    }
}
