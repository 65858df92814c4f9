/*
 * This page is served at "/" with an empty layout and runs only on the first launch.
 * OnInitializedAsync checks for a marker file in the app data directory. If the file exists, the
 * page goes straight to /home; otherwise it sets showOnboarding. BuildRenderTree then emits a
 * whole HTML document holding three panels and an inline script that switches panels when their
 * buttons are clicked. Only the last "start" button is a Blazor event: ToIndex goes to /home and
 * writes the marker file, so later launches skip these panels. The static markup is assembled
 * ahead of time by LogoImage and ToolPair.
 */
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Storage;
using Microsoft.VisualBasic;
using System;
using System.Threading.Tasks;

namespace SynoTia.Components.SplashScreen
{
    [Route("/")]

    [Layout(typeof(LayoutEmpty))]
    public class SplashScreenPage : AppComponnetBase
    {
        /// <summary>
        /// This value is added as a valueless attribute to the built elements. The markup strings
        /// repeat the same literal rather than using ScopeId, so the two must be changed together.
        /// </summary>
        private const string ScopeId = "b-beor8im670";

        private const string HeadMarkup =
            "<head b-beor8im670><meta charset=\"UTF-8\" b-beor8im670>\n" +
            "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\" b-beor8im670>\n" +
            "<title b-beor8im670>صفحه اسپلش اسکرین و انتقال حرفه\u200Cای</title></head>\n";

        /// <summary>
        /// This is the first visible panel. The script binds its .btn-next button to fade out
        /// .splash-screen.
        /// </summary>
        private const string WelcomeMarkup =
            "<div class=\"splash-screen\" b-beor8im670>" +
            "<img src=\"/Isopoly_05.gif\" alt=\"لوگو\" class=\"logos\" style=\"border-radius:100%;width:220px;height:220px\" b-beor8im670>\n" +
            "<h2 style=\"margin:10px\" b-beor8im670>به همه ابزار خوش آمدید!</h2>\n" +
            "<p b-beor8im670>برای ادامه کلیک کنید</p>\n" +
            "<button class=\"btn-next bgColor\" b-beor8im670>بعدی</button></div>\n";

        /// <summary>
        /// These fields are static readonly rather than const because they call helper methods. The
        /// delays of 0 to 800 ms in 200 ms steps make the five tool rows appear one after another.
        /// </summary>
        private static readonly string PageTwoMarkup =
            "<div class=\"page\" id=\"page-two\" b-beor8im670>" +
            LogoImage("/gifbot.gif") + "\n" +
            ToolPair("ابزار تحلیل داده\u200Cها", "ri-bar-chart-line", 0) +
            ToolPair("مدیریت پروژه", "ri-task-line", 200) +
            ToolPair("هوش مصنوعی", "ri-braces-fill", 400) +
            ToolPair("برنامه\u200Cنویسی", "ri-code-line", 600) +
            ToolPair("امنیت اطلاعات", "ri-shield-line", 800) +
            "<button class=\"btn-next-page bgColor\" b-beor8im670>بعدی</button></div>\n";

        /// <summary>
        /// This holds only the inner content of #page-three. BuildRenderTree supplies the wrapping
        /// div and the start button, so that button can carry a C# handler.
        /// </summary>
        private static readonly string PageThreeMarkup =
            LogoImage("/splashfn.gif") + "\n" +
            ToolPair("ذخیره\u200Cسازی ابری", "ri-cloud-line", 0) +
            ToolPair("توسعه وب", "ri-code-line", 200) +
            ToolPair("پشتیبانی فنی", "ri-headphone-line", 600) +
            ToolPair("تحلیل مالی", "ri-money-dollar-circle-line", 800);

        /// <summary>
        /// The first click handler sets .splash-screen's opacity to 0 and waits 1000 ms. It then
        /// hides the panel, activates #page-two and shows each tool row after its data-delay. The
        /// second handler is selected through "#page-two" so it binds that panel's button and not
        /// page three's button, which shares the btn-next-page class.
        /// </summary>
        private const string PageScript =
            "\n<script b-beor8im670>\n" +
            "    // انتقال به صفحه دوم با کلیک روی دکمه Next\n" +
            "    document.querySelector(\".btn-next\").addEventListener(\"click\", function () {\n" +
            "        const splashScreen = document.querySelector(\".splash-screen\");\n" +
            "        const pageTwo = document.getElementById(\"page-two\");\n" +
            "\n" +
            "        // اسپلش اسکرین ناپدید می\u200Cشود\n" +
            "        splashScreen.style.opacity = \"0\";\n" +
            "        setTimeout(() => {\n" +
            "            splashScreen.style.display = \"none\";\n" +
            "            // صفحه دوم وارد می\u200Cشود\n" +
            "            pageTwo.classList.add(\"active\");\n" +
            "\n" +
            "            // نمایش دونه\u200Cدونه جفت\u200Cهای متن و آیکون\n" +
            "            const toolPairs = document.querySelectorAll(\"#page-two .tool-pair\");\n" +
            "            toolPairs.forEach(pair => {\n" +
            "                const delay = parseInt(pair.getAttribute(\"data-delay\"));\n" +
            "                setTimeout(() => {\n" +
            "                    pair.classList.add(\"show\");\n" +
            "                }, delay);\n" +
            "            });\n" +
            "        }, 1000); // زمان fade-out اسپلش اسکرین\n" +
            "    });\n" +
            "\n" +
            "    // انتقال به صفحه سوم با کلیک روی دکمه Start\n" +
            "    document.querySelector(\"#page-two .btn-next-page\").addEventListener(\"click\", function () {\n" +
            "        const pageTwo = document.getElementById(\"page-two\");\n" +
            "        const pageThree = document.getElementById(\"page-three\");\n" +
            "\n" +
            "        // صفحه دوم ناپدید می\u200Cشود\n" +
            "        pageTwo.classList.remove(\"active\");\n" +
            "        // صفحه سوم وارد می\u200Cشود\n" +
            "        pageThree.classList.add(\"active\");\n" +
            "\n" +
            "        // نمایش دونه\u200Cدونه جفت\u200Cهای متن و آیکون\n" +
            "        const toolPairs = document.querySelectorAll(\"#page-three .tool-pair\");\n" +
            "        toolPairs.forEach(pair => {\n" +
            "            const delay = parseInt(pair.getAttribute(\"data-delay\"));\n" +
            "            setTimeout(() => {\n" +
            "                pair.classList.add(\"show\");\n" +
            "            }, delay);\n" +
            "        });\n" +
            "    });\n" +
            "</script>";

        private static string LogoImage(string source) =>
            $"<img src=\"{source}\" alt=\"لوگو\" class=\"logo\" style=\"border-radius:100%;width:220px;height:220px\" b-beor8im670>";

        /// <summary>
        /// The delay is written into data-delay in milliseconds. For example, ToolPair("x",
        /// "ri-code-line", 200) yields data-delay="200", so the script shows that row 200 ms after
        /// its panel opens.
        /// </summary>
        private static string ToolPair(string text, string icon, int delay) =>
            $"\n<div class=\"tool-pair\" data-delay=\"{delay}\" b-beor8im670><span class=\"tool-text\" b-beor8im670>{text}</span>\n" +
            $"<i class=\"{icon} tool-icon\" b-beor8im670></i></div>\n";

        /// <summary>
        /// This stays false until OnInitializedAsync finds no marker file. While it is false, the
        /// page renders only the doctype line.
        /// </summary>
        private bool showOnboarding;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The doctype line is emitted on every render, including when the page is about to go
            // to /home.
            builder.AddMarkupContent(0, "<!DOCTYPE html>\n");
            if (showOnboarding)
            {
                builder.OpenElement(1, "html");
                builder.AddAttribute(2, "lang", "fa");
                builder.AddAttribute(3, "dir", "rtl");
                builder.AddAttribute(4, ScopeId);
                builder.AddMarkupContent(5, HeadMarkup);

                builder.OpenElement(6, "body");
                builder.AddAttribute(7, ScopeId);
                builder.AddMarkupContent(8, WelcomeMarkup);
                builder.AddMarkupContent(9, PageTwoMarkup);

                // The page-three div is built element by element instead of as markup, so the
                // button inside it can be a live element with an event handler.
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "page");
                builder.AddAttribute(12, "id", "page-three");
                builder.AddAttribute(13, ScopeId);
                builder.AddMarkupContent(14, PageThreeMarkup);

                builder.OpenElement(15, "button");
                builder.AddAttribute(16, "class", "btn-next-page bgColor");
                // This click runs ToIndex in C# through an EventCallback, whereas the earlier
                // buttons are handled only by the inline script.
                builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToIndex));
                builder.AddAttribute(18, ScopeId);
                builder.AddContent(19, "شروع");
                builder.CloseElement();

                builder.CloseElement();

                builder.AddMarkupContent(20, PageScript);
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                showOnboarding = false;
                // This is the same file name that WirteTextToFile writes. Only the file's
                // existence is checked here, not its content.
                string name = Path.Combine(Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory, "zenratixFileName.txt");
                if (File.Exists(name))
                {
                    // Passing forceLoad false and replace false navigates inside the app and adds
                    // a history entry.
                    NavigationManager.NavigateTo("/home", false, false);
                }
                else
                {
                    showOnboarding = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // The exception is logged and then rethrown, so a storage failure reaches the
                // caller instead of leaving the page blank.
                throw;
            }
            
            await base.OnInitializedAsync();
        }
        /// <summary>
        /// Navigation happens first. The marker write then starts in an async void method that
        /// ToIndex does not await.
        /// </summary>
        public void ToIndex()
        {
            NavigationManager.NavigateTo("/home", false, false);
            WirteTextToFile();

        }
        /// <summary>
        /// This works like ToIndex but targets /login, and it also writes the marker file.
        /// </summary>
        public void ToLogin()
        {
            NavigationManager.NavigateTo("/login", false, false);
            WirteTextToFile();
        }
        /// <summary>
        /// The named file is read whole from the app data directory. File.OpenRead throws if the
        /// file does not exist.
        /// </summary>
        public async Task<string> ReadTextFile(string targetFileName)
        {

            string fileName = Path.Combine(Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory, targetFileName);
            using FileStream InputStream = File.OpenRead(fileName);
            using StreamReader reader = new(InputStream);

            return await reader.ReadToEndAsync();
        }
        /// <summary>
        /// File.OpenWrite creates the file or opens an existing one. The written text is never
        /// inspected, since OnInitializedAsync checks only existence.
        /// </summary>
        public async void WirteTextToFile()
        {

            string documentsPath = Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory;
            string targetFileName = "zenratixFileName.txt";
            string fileName = Path.Combine(documentsPath, targetFileName);

            using FileStream outputStream = File.OpenWrite(fileName);
            using (StreamWriter streamWriter = new(outputStream))
            {
                await streamWriter.WriteAsync("text");
            }
        }
    }
}
