/*
 * Shows a compass page whose red needle turns against the device heading so that it keeps pointing
 * at magnetic north, with the heading's compass-point name and the rotation shown as text. On
 * start the component either subscribes to the platform compass sensor or, where there is none,
 * starts a timer that feeds random headings every 500 ms. Both sources pass through UpdateCompass,
 * which sets the two shared fields read by BuildRenderTree and asks for a re-render. Dispose
 * undoes whichever source StartCompass chose.
 */
using System;
using System.Threading.Tasks;
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Maui.Devices.Sensors;

namespace SynoTia.Components.Pages.Tools
{
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/compass")]
    public class Compasser : AppComponnetBase, IDisposable
    {
        /// <summary>
        /// Emitted into the page on every render. The needle's bottom-centre transform origin makes
        /// it pivot on its lower end, and the 0.1 s transition smooths the jump between readings.
        /// </summary>
        private const string StyleMarkup = @"<style>
    .compass-container {
        display: flex;
        justify-content: center;
        align-items: center;
        height: 100vh;
        background: linear-gradient(135deg, #1e3c72, #2a5298);
        color: white;
        font-family: Arial, sans-serif;
    }

    .compass {
        width: 250px;
        height: 250px;
        border: 5px solid white;
        border-radius: 50%;
        position: relative;
        background: rgba(255, 255, 255, 0.1);
        box-shadow: 0 0 20px rgba(0, 0, 0, 0.3);
    }

    .compass-needle {
        width: 2px;
        height: 120px;
        background: red;
        position: absolute;
        top: 50%;
        left: 50%;
        transform-origin: bottom center;
        transition: transform 0.1s ease-out;
    }

    .compass-direction {
        margin-top: 20px;
        font-size: 24px;
        text-align: center;
        background: rgba(255, 255, 255, 0.1);
        padding: 10px 20px;
        border-radius: 25px;
        box-shadow: 0 0 10px rgba(0, 0, 0, 0.2);
    }

    .compass-labels {
        position: absolute;
        width: 100%;
        height: 100%;
        top: 0;
        left: 0;
        font-size: 16px;
        font-weight: bold;
        color: white;
    }

    .compass-labels span {
        position: absolute;
    }

    .compass-labels .north {
        top: 0;
        left: 50%;
        transform: translateX(-50%);
    }

    .compass-labels .east {
        top: 50%;
        right: 0;
        transform: translateY(-50%);
    }

    .compass-labels .south {
        bottom: 0;
        left: 50%;
        transform: translateX(-50%);
    }

    .compass-labels .west {
        top: 50%;
        left: 0;
        transform: translateY(-50%);
    }
</style>
  ";

        private const string HeaderMarkup =
            "<header class=\"default heade-sticky\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited\"><i class=\"ri-arrow-drop-right-line\"></i></a>\r\n" +
            "        <h1>قطب\u200Cنما</h1></div></header>\r\n";

        /// <summary>
        /// Both fields are written only by UpdateCompass and StartCompass and are read on each
        /// render. The initial name holds until the first reading arrives.
        /// </summary>
        private double rotationDegrees = 0;
        private string direction = "شمال";
        private Random random = new Random();
        /// <summary>
        /// Created only when the sensor is unsupported, so it stays null otherwise.
        /// </summary>
        private System.Timers.Timer simulationTimer;

        /// <summary>
        /// Sequence numbers are fixed literals so the diff matches the same elements on every
        /// render. The direction text box sits inside the dial, ahead of the needle.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, StyleMarkup);
            builder.AddMarkupContent(1, HeaderMarkup);

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "compass-container");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "compass");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "compass-direction mt-3");
            builder.AddAttribute(10, "style", "margin-top:15px");
            builder.AddMarkupContent(12, "\r\n        جهت: ");
            builder.AddContent(13, direction);
            builder.AddMarkupContent(14, " | چرخش: ");
            // The raw double is shown unrounded, for example 314.5 or 360.
            builder.AddContent(15, rotationDegrees);
            builder.AddMarkupContent(16, "°\r\n    ");
            builder.CloseElement();
            // The needle pivots on its lower end at the dial's centre and turns by rotationDegrees.
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "compass-needle");
            // Invariant formatting keeps a dot as the decimal separator under cultures that use a
            // comma, which CSS needs. For example, heading 45.5 gives rotate(314.5deg).
            builder.AddAttribute(19, "style", FormattableString.Invariant($"transform: translate(-50%, -100%) rotate({rotationDegrees}deg);"));
            builder.CloseElement();
            // The N/E/S/W labels are fixed to the dial. Only the needle turns.
            builder.AddMarkupContent(20, "<div class=\"compass-labels\"><span class=\"north\">N</span><span class=\"east\">E</span><span class=\"south\">S</span><span class=\"west\">W</span></div>");
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // StartCompass contains no await, so it finishes before this call returns.
            await StartCompass();
        }

        private async Task StartCompass()
        {
            // Dispose repeats this same test to decide what to tear down.
            if (Compass.IsSupported)
            {
                Compass.ReadingChanged += Compass_ReadingChanged;
                Compass.Start(SensorSpeed.UI);
            }
            else
            {
                // This message shows only until the first simulated reading replaces it, about 500
                // ms later.
                direction = "قطب\u200Cنما پشتیبانی نمی\u200Cشود!";
                SimulateData();
            }
        }

        private void Compass_ReadingChanged(object sender, CompassChangedEventArgs e)
        {
            var data = e.Reading;
            // The heading is in degrees clockwise from magnetic north.
            var heading = data.HeadingMagneticNorth;
            UpdateCompass(heading);
        }

        private void SimulateData()
        {
            // Elapsed fires on a thread-pool thread, not the UI thread. The timer is kept so that
            // Dispose can stop it.
            simulationTimer = new System.Timers.Timer(500); // هر 0.5 ثانیه داده جدید تولید می‌شود
            simulationTimer.Elapsed += (sender, e) =>
            {
                // This is uniform over [0, 360).
                var heading = random.NextDouble() * 360; // تولید داده تصادفی بین 0 تا 360 درجه
                UpdateCompass(heading);
                InvokeAsync(StateHasChanged); // به‌روزرسانی UI
            };
            simulationTimer.Start();
        }

        private void UpdateCompass(double heading)
        {
            // Rotating by 360 minus the heading keeps the needle on north. For example, heading 90
            // (facing east) gives 270° clockwise, so the needle points left. Heading 0 gives 360,
            // which looks the same as upright.
            rotationDegrees = 360 - heading;
            direction = GetDirection(heading);
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Splits the circle into eight 45° sectors centred on the compass points. For example, 350
        /// gives north and 22.5 gives north-east. The first test covers north across the 0/360
        /// wrap, and it also catches negatives and values of 360 or more. Only NaN, which fails
        /// every comparison, reaches the fallback name.
        /// </summary>
        private string GetDirection(double heading)
        {
            if (heading >= 337.5 || heading < 22.5) return "شمال";
            if (heading >= 22.5 && heading < 67.5) return "شمال شرقی";
            if (heading >= 67.5 && heading < 112.5) return "شرق";
            if (heading >= 112.5 && heading < 157.5) return "جنوب شرقی";
            if (heading >= 157.5 && heading < 202.5) return "جنوب";
            if (heading >= 202.5 && heading < 247.5) return "جنوب غربی";
            if (heading >= 247.5 && heading < 292.5) return "غرب";
            if (heading >= 292.5 && heading < 337.5) return "شمال غربی";
            return "نامشخص";
        }

        public void Dispose()
        {
            // This mirrors StartCompass. The handler was attached only when the sensor is
            // supported, so it is stopped and detached only then; otherwise the simulation timer
            // is stopped.
            if (Compass.IsSupported)
            {
                Compass.Stop();
                Compass.ReadingChanged -= Compass_ReadingChanged;
            }
            else
            {
                simulationTimer?.Dispose();
            }
        }
    }
}
