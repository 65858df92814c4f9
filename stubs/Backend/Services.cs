// Stand-in for the app's servers (see README): the other hosts' calls. Stories (api.shopapp.example,
// api.toolbox.example), the chatbot, text to speech (Debian's espeak-ng), OCR (Debian's tesseract),
// the gold/currency feed (brsapi.ir), Chart.js (cdn.jsdelivr.net) and the Timer's sounds.
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Backend
{
    public static class Services
    {
        private const string DontKnow = "متأسفم، پاسخ این سؤال را نمی‌دانم. لطفاً سؤال خود را به شکل دیگری بپرسید.";

        /// <summary>Words too common to tell one question from another.</summary>
        private static readonly HashSet<string> CommonWords = new()
        {
            "و", "در", "به", "از", "که", "را", "با", "این", "آن", "است", "هست", "چیست", "چی", "چه", "من", "یک", "برای", "می", "کنم", "کنید",
        };

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/GetStories", () =>
            {
                lock (store) return Results.Json(store.Data.Stories.ToList());
            });

            // NavMenu (admin): multipart file, title, userId, link, linkText.
            app.MapPost("/UploadStoryItem/{fullName}/{userId:int}", async (string fullName, int userId, HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var file = form.Files.GetFile("file");
                if (file == null) return Results.Text("فایلی ارسال نشده است", statusCode: 400);
                var story = new Story
                {
                    UserId = userId,
                    FullName = fullName,
                    Title = form["title"],
                    Link = form["link"],
                    LinkText = form["linkText"],
                    FileName = await store.SaveUpload(file, "Stories"),
                };
                lock (store)
                {
                    story.Id = store.Data.Stories.Select(s => s.Id).DefaultIfEmpty(0).Max() + 1;
                    store.Data.Stories.Add(story);
                }
                return Results.Json(story);
            });

            app.MapGet("/Stories/{name}", (string name) => store.Serve("Stories", name));

            // ChatBotAI shows the body as it comes: plain text.
            app.MapGet("/api/chat/response", (string question) =>
            {
                var asked = Words(question);
                ChatData best = null;
                var bestCount = 0;
                lock (store)
                    foreach (var pair in store.Data.Chat)
                    {
                        var count = Words(pair.Question).Count(asked.Contains);
                        if (count > bestCount) { best = pair; bestCount = count; }
                    }
                return Results.Text(best?.Answer ?? DontKnow);
            });

            // TTSService posts {"text"}; TextToSteech plays tts.speechservice.example/api/audio/{filename}.
            app.MapPost("/api/tts", async (TtsRequest body) =>
            {
                var text = body?.Text?.Trim();
                if (string.IsNullOrEmpty(text))
                    return Results.Json(new { success = false, filename = (string)null, message = "متنی برای تبدیل وارد نشده است" });
                var filename = Guid.NewGuid().ToString("N") + ".wav";
                var dir = Path.Combine(store.RunDir, "audio");
                Directory.CreateDirectory(dir);
                var (ok, _, error) = await Run("espeak-ng", new[] { "-v", "fa", "-w", Path.Combine(dir, filename), "--stdin" }, text);
                if (!ok)
                    return Results.Json(new { success = false, filename = (string)null, message = "خطا در ساخت صدا: " + error });
                return Results.Json(new { success = true, filename, message = "صدا ساخته شد" });
            });

            app.MapGet("/api/audio/{filename}", (string filename) =>
            {
                var path = Path.Combine(store.RunDir, "audio", Path.GetFileName(filename));
                return File.Exists(path) ? Results.File(path, "audio/wav", enableRangeProcessing: true) : Results.NotFound();
            });

            // OcrImageToText reads {"results": [...]} case-sensitively, one text per "files" part, in order.
            app.MapPost("/ImageToTextOCR", async (HttpRequest request) =>
            {
                var files = (await request.ReadFormAsync()).Files.GetFiles("files");
                if (files.Count == 0) return Results.Text("فایلی ارسال نشده است", statusCode: 400);
                var results = new List<string>();
                foreach (var file in files)
                {
                    var name = await store.SaveUpload(file, "ocr");
                    var path = Path.Combine(store.RunDir, "uploads", "ocr", name);
                    // English first: with fas first, tesseract 5.3 reads "Hello 123" at 36 px as "Hello 3".
                    var (ok, text, error) = await Run("tesseract", new[] { path, "stdout", "-l", "eng+fas" });
                    File.Delete(path);
                    results.Add(ok ? text.Trim() : "خطا در خواندن تصویر: " + error.Trim());
                }
                return Results.Json(new { results });
            });

            // The feed's prices, dated now (Persian calendar).
            app.MapGet("/FreeTsetmcBourseApi/Api_Free_Gold_Currency_v2.json", () =>
            {
                var now = DateTime.Now;
                var persian = new PersianCalendar();
                var date = $"{persian.GetYear(now)}/{persian.GetMonth(now):00}/{persian.GetDayOfMonth(now):00}";
                JsonObject feed;
                lock (store) feed = (JsonObject)store.Data.Prices.DeepClone();
                foreach (var (_, items) in feed)
                    foreach (var item in items.AsArray())
                    {
                        item["date"] = date;
                        item["time"] = now.ToString("HH:mm", CultureInfo.InvariantCulture);
                    }
                return Results.Json(feed);
            });

            // CalculatorAiSood's <script src="https://cdn.jsdelivr.net/npm/chart.js">: npm's chart.js, UMD build.
            app.MapGet("/npm/chart.js", () =>
                Results.File(Path.Combine(store.Root, "node_modules", "chart.js", "dist", "chart.umd.min.js"), "text/javascript; charset=utf-8"));

            // The Timer's alert sounds (chime-bell.mp3, bird-call.mp3): one placeholder beep.
            app.MapGet("/pomo-assets/audio/{name}", (string name) => store.Media("beep.mp3"));
        }

        /// <summary>The words of a text, Arabic letters written the Persian way.</summary>
        private static HashSet<string> Words(string text)
        {
            var normal = (text ?? "").Replace('ي', 'ی').Replace('ك', 'ک').ToLowerInvariant();
            return Regex.Split(normal, @"[^\p{L}\p{N}]+").Where(w => w.Length > 0 && !CommonWords.Contains(w)).ToHashSet();
        }

        /// <summary>Runs a Debian tool (text on its standard input if given); answers whether it exited 0, its output and its errors.</summary>
        private static async Task<(bool ok, string output, string error)> Run(string tool, string[] args, string input = null)
        {
            var start = new ProcessStartInfo(tool)
            {
                RedirectStandardInput = input != null,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardInputEncoding = input != null ? new UTF8Encoding(false) : null,
                StandardOutputEncoding = Encoding.UTF8,
            };
            foreach (var arg in args) start.ArgumentList.Add(arg);
            try
            {
                using var process = Process.Start(start);
                if (input != null)
                {
                    await process.StandardInput.WriteAsync(input);
                    process.StandardInput.Close();
                }
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                using var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                try { await process.WaitForExitAsync(timeout.Token); }
                catch (OperationCanceledException) { process.Kill(true); return (false, "", tool + ": زمان تمام شد"); }
                return (process.ExitCode == 0, await output, await error);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                return (false, "", tool + ": " + e.Message);
            }
        }
    }
}
