/*
 * Shows a seismograph page that plots a scaled acceleration magnitude as a scrolling SVG line and
 * displays the latest value, colour-coded by size. Nothing runs until the start button calls
 * StartMonitoring. That method subscribes to the accelerometer or, without one, starts a 500 ms
 * timer of random magnitudes. Both paths dispatch to UpdateRichterValue, which scales and rounds
 * the value, appends it to a list capped at 100 and requests a render. StopMonitoring tears down
 * the active source, and Dispose calls it when the page goes away. The isMonitoring flag keeps
 * start and stop paired.
 */
using System;
using System.Collections.Generic;
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Devices.Sensors;

namespace SynoTia.Components.Pages.Tools
{
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/seismograph")]
    public class Seismograph : AppComponnetBase, IDisposable
    {
        private const string HeaderMarkup =
            "<header class=\"default heade-sticky\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited\"><i class=\"ri-arrow-drop-right-line\"></i></a>\r\n" +
            "            <h1>زلزله نگار</h1></div></header>\r\n";

        private const string StyleMarkup = @"<style>
    /* استایل برای قرار دادن کارت در وسط صفحه */
    .container {
        display: flex;
        justify-content: center;
        align-items: center;
        height: 100vh; /* ارتفاع کامل صفحه */
    }

    /* استایل کارت */
    .card {
        border-radius: 15px;
        overflow: hidden;
        width: 100%;
        max-width: 800px; /* حداکثر عرض کارت */
    }

    /* استایل نمودار */
    .seismogram-container {
        background-color: #f8f9fa;
        border-radius: 10px;
        padding: 10px;
        box-shadow: inset 0 0 10px rgba(0, 0, 0, 0.1);
    }

    /* دکمه‌ها */
    .btn {
        font-size: 1.1rem;
        padding: 10px 20px;
        margin: 5px;
        border-radius: 25px;
        transition: all 0.3s ease;
    }

    .btn-success:hover {
        background-color: #45a049;
        transform: scale(1.05);
    }

    .btn-danger:hover {
        background-color: #d32f2f;
        transform: scale(1.05);
    }
</style>

";

        private const string CardHeaderMarkup =
            "<div class=\"card-header bg-primary text-white text-center\"><h2>لرزه\u200Cنگار واقعی</h2></div>\r\n        ";

        /// <summary>
        /// Rendered in place of the value paragraph whenever loading is true.
        /// </summary>
        private const string LoadingMarkup =
            "<div class=\"text-center mt-3\"><div class=\"spinner-border text-primary\" role=\"status\"><span class=\"visually-hidden\">در حال بارگذاری...</span></div></div>";

        // داده‌های نمودار
        private List<double> Readings { get; set; } = new List<double>();
        /// <summary>
        /// This holds the latest scaled value, rounded to two decimals. It drives both the text and
        /// the line colour.
        /// </summary>
        private double CurrentRichterValue { get; set; } = 0;
        private Random random = new Random();
        private bool loading = false;
        /// <summary>
        /// Besides guarding StartMonitoring and StopMonitoring, this flag decides which of the two
        /// buttons is disabled.
        /// </summary>
        private bool isMonitoring = false; // برای جلوگیری از شروع/توقف مداوم
        /// <summary>
        /// This is non-null only while the simulation runs.
        /// </summary>
        private System.Timers.Timer simulationTimer;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, HeaderMarkup);
            builder.AddMarkupContent(1, StyleMarkup);

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "container");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card shadow-lg ");
            builder.AddMarkupContent(6, CardHeaderMarkup);
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card-body mt-3");

            // نمودار
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "seismogram-container");
            builder.OpenElement(11, "svg");
            builder.AddAttribute(12, "width", "100%");
            builder.AddAttribute(13, "class", "mt-3");
            builder.OpenElement(14, "polyline");
            // The points string is rebuilt from the whole Readings list on every render.
            builder.AddAttribute(15, "points", GetPoints());
            builder.AddAttribute(16, "fill", "none");
            builder.AddAttribute(17, "stroke", GetLineColor());
            builder.AddAttribute(18, "stroke-width", "2");
            builder.AddAttribute(19, "style", "margin-top:25px");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            if (loading)
            {
                builder.AddMarkupContent(20, LoadingMarkup);
            }
            else
            {
                builder.OpenElement(21, "p");
                builder.AddAttribute(22, "class", "text-center mt-3");
                builder.AddAttribute(23, "style", "font-size: 1.5rem; color: " + GetTextColor() + ";");
                builder.AddMarkupContent(24, "\r\n                    مقدار ریشتر: ");
                builder.OpenElement(25, "strong");
                builder.AddContent(26, CurrentRichterValue);
                builder.CloseElement();
                builder.CloseElement();
            }

            // دکمه‌ها
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "text-center mt-3");
            builder.OpenElement(29, "button");
            builder.AddAttribute(30, "class", "btn btn-success");
            // An EventCallback bound to this component re-renders it after the handler returns.
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartMonitoring));
            // Blazor omits a boolean attribute whose value is false, so the button is enabled
            // then.
            builder.AddAttribute(32, "disabled", isMonitoring);
            builder.AddMarkupContent(33, "شروع لرزش سنجی");
            builder.CloseElement();
            builder.AddMarkupContent(34, "\r\n                ");
            builder.OpenElement(35, "button");
            builder.AddAttribute(36, "class", "btn btn-danger");
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StopMonitoring));
            builder.AddAttribute(38, "disabled", !isMonitoring);
            builder.AddMarkupContent(39, "توقف لرزش سنجی");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// No sensor starts here. Monitoring waits for the start button.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        // شروع لرزش سنجی
        private void StartMonitoring()
        {
            if (isMonitoring) return; // اگر در حال نظارت هستیم، دوباره شروع نمی‌کنیم

            isMonitoring = true;
            loading = true; // شروع بارگذاری

            // اینجا داده‌های واقعی شتاب‌سنجی را پردازش می‌کنیم
            if (Accelerometer.IsSupported)
            {
                // StopMonitoring removes this handler using the same IsSupported test.
                Accelerometer.ReadingChanged += Accelerometer_ReadingChanged;
                Accelerometer.Start(SensorSpeed.UI);
            }
            else
            {
                // اگر شتاب‌سنجی پشتیبانی نمی‌شود، داده‌های تصادفی تولید می‌شود
                SimulateData();
            }

            loading = false; // بارگذاری کامل شد
        }

        // داده‌های واقعی شتاب‌سنجی
        private void Accelerometer_ReadingChanged(object sender, AccelerometerChangedEventArgs e)
        {
            var acceleration = e.Reading.Acceleration;
            // This is the Euclidean length of the vector. For example, (0.6, 0.8, 0) gives 1.0.
            var magnitude = Math.Sqrt(acceleration.X * acceleration.X + acceleration.Y * acceleration.Y + acceleration.Z * acceleration.Z); // محاسبه بزرگی شتاب
            // Readings arrive off the renderer's thread, so the list is changed on the dispatcher,
            // not while a render reads it.
            InvokeAsync(() => UpdateRichterValue(magnitude));
        }

        // داده‌های شبیه‌سازی شده
        private void SimulateData()
        {
            // Elapsed fires on a thread-pool thread, not the UI thread. The timer is kept so that
            // StopMonitoring can stop it.
            simulationTimer = new System.Timers.Timer(500); // هر 0.5 ثانیه داده جدیدی تولید می‌شود
            simulationTimer.Elapsed += (sender, e) =>
            {
                // Scaled by 5 in UpdateRichterValue, this range gives values from 0 up to 10.
                var magnitude = random.NextDouble() * 2; // تولید داده تصادفی بین 0 تا 2
                InvokeAsync(() => UpdateRichterValue(magnitude));
                InvokeAsync(StateHasChanged); // به‌روزرسانی UI
            };
            simulationTimer.Start();
        }

        // به‌روزرسانی مقدار ریشتر
        private void UpdateRichterValue(double magnitude)
        {
            // For example, magnitude 1.23456 becomes 6.1728, which is stored as 6.17.
            var richterValue = magnitude * 5; // ضریب تبدیل شتاب به ریشتر
            CurrentRichterValue = Math.Round(richterValue, 2);

            // افزودن داده جدید به لیست
            Readings.Add(CurrentRichterValue);

            // محدود کردن تعداد داده‌ها
            if (Readings.Count > 100)
            {
                // Values are added one at a time, so removing the oldest keeps the list at no more
                // than 100 and scrolls the plot left.
                Readings.RemoveAt(0);
            }

            // به‌روزرسانی UI
            InvokeAsync(StateHasChanged);
        }

        // محاسبه نقاط نمودار
        private string GetPoints()
        {
            var points = new List<string>();
            for (int i = 0; i < Readings.Count; i++)
            {
                // For example, readings [2.5, 6.0] give "0,75 8,40". A value of 10 reaches y = 0,
                // and 100 points span x from 0 to 792.
                var x = i * 8; // فاصله بین نقاط
                var y = 100 - (Readings[i] * 10); // تبدیل مقدار به موقعیت Y در نمودار
                points.Add(FormattableString.Invariant($"{x},{y}"));
            }
            return string.Join(" ", points);
        }

        // تعیین رنگ خط
        private string GetLineColor()
        {
            // There are three bands: below 3, from 3 up to but not including 6, and 6 or more.
            // GetTextColor uses the same thresholds, so the two must be changed together.
            if (CurrentRichterValue < 3) return "#4CAF50"; // سبز (کم تنش)
            if (CurrentRichterValue < 6) return "#FFC107"; // زرد (متوسط)
            return "#F44336"; // قرمز (زیاد)
        }

        // تعیین رنگ متن
        private string GetTextColor()
        {
            if (CurrentRichterValue < 3) return "#4CAF50"; // سبز (کم تنش)
            if (CurrentRichterValue < 6) return "#FFC107"; // زرد (متوسط)
            return "#F44336"; // قرمز (زیاد)
        }

        // توقف لرزش سنجی
        private void StopMonitoring()
        {
            // This does nothing when not monitoring, so a Dispose after the stop button is
            // harmless.
            if (isMonitoring)
            {
                // برای داده‌های واقعی
                if (Accelerometer.IsSupported)
                {
                    Accelerometer.ReadingChanged -= Accelerometer_ReadingChanged;
                    Accelerometer.Stop();
                }
                else
                {
                    // برای داده‌های شبیه‌سازی شده
                    simulationTimer?.Dispose();
                    // Clearing the field lets a later start create a new timer.
                    simulationTimer = null;
                }
                isMonitoring = false;
            }
        }

        // Leaving the page stops the sensor or the simulation as the stop button does.
        public void Dispose()
        {
            // Dispose frees the accelerometer or the simulation timer by stopping it the same way
            // the stop button does.
            StopMonitoring();
        }
    }
}
