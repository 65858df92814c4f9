/*
 * Estimates how close iron is by comparing live magnetometer readings with one baseline reading.
 * `StartMagnetometer` waits one second, then takes the baseline through
 * `GetMagneticFieldStrength`. That method starts the sensor, waits for its first reading and stops
 * it again. After that, `StartMagnetometer` subscribes the live handler and restarts the sensor.
 * Each live reading turns into a clamped percentage and triggers a re-render. `StopMagnetometer`
 * stops the sensor and unsubscribes the handler.
 */
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Devices.Sensors;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SynoTia.Components.Pages.Boxs
{
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/Magnetometer")]
    public partial class Magnetometered : AppComponnetBase
    {
        [Inject] private IMagnetometer Magnetometer { get; set; }
        /// <summary>
        /// Kept between 0 and 100 and written only by the reading handler.
        /// </summary>
        private double ironProximityPercentage = 0; // درصد نزدیکی آهن
        private bool isMeasuring;
        /// <summary>
        /// Set on each `StartMagnetometer` call and stays 0 until the first one.
        /// </summary>
        private double baselineFieldStrength; // مقدار مرجع زمین


        private async Task StartMagnetometer()
        {
            if (Magnetometer.IsSupported)
            {
                await Task.Delay(1000); // صبر برای پایداری سنسور
                // The baseline must be taken before the handler below is subscribed, or early
                // readings would be measured against 0.
                baselineFieldStrength = await GetMagneticFieldStrength(); // اندازه‌گیری اولیه

                Magnetometer.ReadingChanged += OnMagnetometerReadingChanged;
                Magnetometer.Start(SensorSpeed.UI);
                isMeasuring = true;
            }
            else
            {
                Console.WriteLine("سنسور مغناطیس‌سنج پشتیبانی نمی‌شود.");
            }
        }

        private void StopMagnetometer()
        {
            // On unsupported devices nothing happens and `isMeasuring` keeps its value.
            if (Magnetometer.IsSupported)
            {
                Magnetometer.Stop();
                Magnetometer.ReadingChanged -= OnMagnetometerReadingChanged;
                isMeasuring = false;
            }
        }


        /// <summary>
        /// Uses the vector magnitude minus the baseline, times 5, clamped to 0–100. With a baseline
        /// of 50, a magnitude of 54 gives 20%, 70 or more gives 100%, and anything below 50 gives
        /// 0%.
        /// </summary>
        private void OnMagnetometerReadingChanged(object sender, MagnetometerChangedEventArgs e)
        {
            // The handler may run off the renderer's thread, which is why the re-render is routed
            // through `InvokeAsync`.
            var magneticField = e.Reading.MagneticField;

            // محاسبه اختلاف میدان از مرجع زمین
            var fieldStrength = Math.Sqrt(
                Math.Pow(magneticField.X, 2) +
                Math.Pow(magneticField.Y, 2) +
                Math.Pow(magneticField.Z, 2)
            ) - baselineFieldStrength; // تفاوت با مقدار پایه

            // تنظیم درصد بر اساس تغییرات (بین 0 تا 100)
            ironProximityPercentage = Math.Min(100, Math.Max(0, fieldStrength * 5)); // ضریب برای تنظیم حساسیت

            // به‌روزرسانی رابط کاربری
            InvokeAsync(StateHasChanged);
        }

        // محاسبه قدرت میدان مغناطیسی
        private async Task<double> GetMagneticFieldStrength()
        {
            var tcs = new TaskCompletionSource<double>();

            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            EventHandler<MagnetometerChangedEventArgs> handler = null;
            handler = (s, e) =>
            {
                var magneticField = e.Reading.MagneticField;

                var fieldStrength = Math.Sqrt(
                    Math.Pow(magneticField.X, 2) +
                    Math.Pow(magneticField.Y, 2) +
                    Math.Pow(magneticField.Z, 2)
                );

                // `TrySetResult` ignores any extra readings that arrive before the unsubscribe
                // takes effect.
                tcs.TrySetResult(fieldStrength);
                Magnetometer.ReadingChanged -= handler;
            };

            Magnetometer.ReadingChanged += handler;
            // If no reading ever arrives, the await below never completes.
            Magnetometer.Start(SensorSpeed.UI);

            // صبر برای دریافت داده‌ها
            var baseline = await tcs.Task;

            // The sensor is stopped here, so `StartMagnetometer` starts it again for live
            // readings.
            Magnetometer.Stop();
            return baseline;
        }



    }
}
