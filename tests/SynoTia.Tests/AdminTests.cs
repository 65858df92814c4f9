using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Playwright;
using SynoTia.Components.Dashbord.AppBoxControrle;
using SynoTia.Components.Dashbord.Pannel;
using static Microsoft.Playwright.Assertions;

namespace SynoTia.Tests;

/// <summary>The admin pages in the browser against the servers' stand-in; each test undoes what it adds.</summary>
[Collection(ProgramCollection.Name)]
public class AdminTests(ProgramFixture program)
{
    /// <summary>A 40×40 PNG (the stand-in's placeholder is 64×64).</summary>
    private static readonly FilePayload Picture = new() { Name = "red.png", MimeType = "image/png", Buffer = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAoCAIAAAADnC86AAAAL0lEQVR4nO3NMQ0AAAgDsCmZf1GIwQQJT5P+zbQvIhaLxWKxWCwWi8VisVgsFt9ZeDHWW9Qsx+IAAAAASUVORK5CYII=") };

    /// <summary>A 400×400 PNG of noise, drawn by ImageMagick.</summary>
    private static FilePayload Noise()
    {
        // Runs the convert program with the PNG written to standard output, so the program must be
        // on the PATH.
        using var convert = Process.Start(new ProcessStartInfo("convert", ["-size", "400x400", "xc:", "+noise", "Random", "png:-"]) { RedirectStandardOutput = true });
        using var png = new MemoryStream();
        // Standard output is read to its end, so the whole image is in the buffer before the
        // process is disposed.
        convert.StandardOutput.BaseStream.CopyTo(png);
        return new() { Name = "noise.png", MimeType = "image/png", Buffer = png.ToArray() };
    }

    [Fact]
    public async Task DashbordPannel_adds_edits_and_deletes_a_category_once()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/DashbordPannel");
        var rows = page.Locator("tbody tr");
        // Waiting for the first row means the count is taken after the table has loaded.
        await rows.First.WaitForAsync();
        var count = await rows.CountAsync();

        await page.GetByText("اضافه کردن دسته‌بندی جدید").ClickAsync();
        await page.Locator("form #file-input").SetInputFilesAsync(Picture);
        var fields = page.Locator("form input.form-control");
        await fields.Nth(0).FillAsync("دسته آزمون");
        await fields.Nth(1).FillAsync("admin-test");
        // Exact keeps the match off the longer opening button, whose text also contains these
        // words.
        await page.Locator("form").GetByText("اضافه کردن", new() { Exact = true }).ClickAsync();
        var row = rows.Filter(new() { HasText = "دسته آزمون" });
        await Expect(row).ToHaveCountAsync(1);
        // The width of 40 shows that the row displays the uploaded picture, not the 64-pixel
        // placeholder.
        await Expect(row.Locator("img")).ToHaveJSPropertyAsync("naturalWidth", 40);

        // Exact matching picks this row's edit button and not the form's edit-confirm button.
        await row.GetByText("ویرایش", new() { Exact = true }).ClickAsync();
        await fields.Nth(0).FillAsync("دسته آزمون ویرایش شده");
        await page.GetByText("ویرایش کردن").ClickAsync();
        await Expect(row).ToHaveTextAsync(new Regex("ویرایش شده"));
        // After the edit there is still exactly one more row than at the start, so the edit did
        // not add a row.
        await Expect(rows).ToHaveCountAsync(count + 1);

        await row.GetByText("حذف").ClickAsync();
        await Expect(rows).ToHaveCountAsync(count);
    }

    [Fact]
    public async Task PageAppTool_shows_the_projects_of_the_category_chosen_in_the_panel()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/DashbordPannel");
        // Opens the project list of the category whose row contains this name.
        await page.Locator("tbody tr", new() { HasText = "مالی" }).GetByText("برنامه ها").ClickAsync();

        // Both project titles, in this order and no others.
        await Expect(page.Locator(".item-card-gradual h3")).ToHaveTextAsync(new[] { "قیمت طلا و ارز", "محاسبه سود بانکی" });
    }

    [Fact]
    public async Task ImageCreatedProject_sends_a_guest_to_login_and_replaces_adds_and_deletes_a_photo()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/ImageCreatedProject/30");
        // A guest is sent to the login page before seeing the photos.
        await Expect(page).ToHaveURLAsync(new Regex("/login$"));
        await program.SignInAsync(page, "09120000001");
        await page.GotoAsync("/ImageCreatedProject/30");
        // Only uploaded photos carry a delete button, so this locator counts them and leaves out
        // other images in the header.
        var photos = page.Locator(".DivHeaders .uploaded-image:has(.ri-delete-bin-line) img");
        await Expect(photos).ToHaveCountAsync(1);

        await page.Locator("button:has(.ri-upload-2-fill)").ClickAsync();
        await page.Locator("#file-input").SetInputFilesAsync(Picture);
        // Still one photo, now 40 pixels wide: the first input replaced it.
        await Expect(photos).ToHaveJSPropertyAsync("naturalWidth", 40);
        await Expect(page.GetByText("تصویر با موفقیت آپلود شد!")).ToBeVisibleAsync();

        await page.Locator("#file-inputUploud").SetInputFilesAsync(Picture);
        // The second input adds a photo rather than replacing one.
        await Expect(photos).ToHaveCountAsync(2);

        await page.Locator("button:has(.ri-delete-bin-line)").Last.ClickAsync();
        await Expect(photos).ToHaveCountAsync(1);
    }

    [Fact]
    public async Task Banser_refuses_an_empty_name_then_adds_edits_and_deletes_a_banner_user()
    {
        var page = await program.NewPageAsync();
        // Every dialog is accepted, so a dialog that appears along the way does not stop the
        // clicks that follow.
        page.Dialog += (_, dialog) => dialog.AcceptAsync();
        await page.GotoAsync("/DashbordPannel");
        await page.GetByText("مدیریت بنر").ClickAsync();
        var modal = page.Locator(".modal.show");
        await page.Locator("button.btn-light", new() { HasText = "کاربر جدید" }).ClickAsync();
        // Saving with an empty name must show the validation message.
        await modal.GetByText("ذخیره تغییرات").ClickAsync();
        await Expect(modal.Locator("div.validation-message")).ToHaveTextAsync("نام الزامی است");

        await modal.Locator("#name").FillAsync("بنر آزمون");
        // A preview longer than one read of the stream is shown whole, up to the JPEG's end marker.
        await modal.Locator("input[type=file]").SetInputFilesAsync(Noise());
        // Takes the data URL's base64 part, decodes it and turns the last two bytes into hex. A
        // preview cut off after one read of the stream would not end with the marker.
        Assert.Equal("ffd9", await modal.Locator("img[alt=Preview]").EvaluateAsync<string>("i => [...atob(i.src.split(',')[1]).slice(-2)].map(c => c.charCodeAt(0).toString(16)).join('')"));
        // The second pick must replace the preview.
        await modal.Locator("input[type=file]").SetInputFilesAsync(Picture);
        await Expect(modal.Locator("img[alt=Preview]")).ToHaveJSPropertyAsync("naturalWidth", 40);
        await modal.GetByText("ذخیره تغییرات").ClickAsync();
        var row = page.Locator("tbody tr", new() { HasText = "بنر آزمون" });
        await Expect(row.Locator("img")).ToHaveJSPropertyAsync("naturalWidth", 40);

        await row.Locator("button.btn-outline-primary").ClickAsync();
        // Editing shows the stored picture as the current image.
        await Expect(modal.Locator("img[alt='Current Image']")).ToHaveJSPropertyAsync("naturalWidth", 40);
        await modal.Locator("#name").FillAsync("بنر آزمون ویرایش شده");
        await modal.GetByText("ذخیره تغییرات").ClickAsync();
        await Expect(row).ToHaveTextAsync(new Regex("ویرایش شده"));

        await row.Locator("button.btn-outline-danger").ClickAsync();
        // The row is gone after the delete.
        await Expect(row).ToHaveCountAsync(0);
    }
}

/// <summary>What the admin pages do with the files picked and the projects shown, against a server that gives one answer.</summary>
public class AdminInputTests : AppTestContext
{
    /// <summary>
    /// One byte over the five-million-byte limit.
    /// </summary>
    private static InputFileContent Big => InputFileContent.CreateFromBinary(new byte[5000001], "big.png");

    [Fact]
    public void DashbordPannel_refuses_a_picture_over_five_million_bytes_with_a_message()
    {
        // An empty list, so the page loads with no categories.
        UseServer(_ => Json("[]"));
        var page = Render<DashbordPannel>();
        // Opens the add form that contains the file input.
        page.Find("button.btn-primary").Click();
        page.FindComponent<InputFile>().UploadFiles(Big);
        // The refusal goes through a JS alert, which loose JS interop records without a handler;
        // VerifyInvoke fails if no alert was called.
        Assert.Equal("حجم تصویر نباید بیشتر از 5 مگابایت باشد", JSInterop.VerifyInvoke("alert").Arguments[0]);
    }

    [Fact]
    public void ImageCreatedProject_takes_one_picture_per_input_and_refuses_one_over_five_million_bytes()
    {
        // A project with a single image, so the page renders its file inputs.
        UseServer(_ => Json("""{"Project_ID":30,"ProjectImages":[{"ProjectImageID":1,"Images":"a.png"}]}"""));
        var page = Render<ImageCreatedProject>(p => p.Add(c => c.Project_ID, 30));
        page.WaitForElement("#file-input");
        Assert.All(page.FindAll("input[type=file]"), input => Assert.False(input.HasAttribute("multiple")));
        // The second file input is the one given the oversized file.
        page.FindComponents<InputFile>()[1].UploadFiles(Big);
        // This page shows the refusal in its own alert element, not through a JS alert.
        Assert.Equal("حجم تصویر نباید بیشتر از 5 مگابایت باشد!", page.Find(".ShowAlert").TextContent);
    }

    [Fact]
    public void PageAppTool_leaves_a_project_without_images_to_the_fallback_picture()
    {
        // A project whose image list is empty.
        UseServer(_ => Json("""[{"Project_ID":1,"ProjectName":"بی‌تصویر","ProjectImages":[]}]"""));
        var page = Render<PageAppTool>(p => p.Add(c => c.ProjectID, 1));
        // No srcset on the source element leaves the browser to its fallback picture.
        Assert.False(page.WaitForElement(".item-card-gradual source").HasAttribute("srcset"));
    }
}
