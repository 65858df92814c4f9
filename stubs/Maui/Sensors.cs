// Stand-in for MAUI Essentials sensors (see README). A desktop has no sensor, so each one reads its
// values from an environment variable (MAUI_ACCELEROMETER="x,y,z" in g, MAUI_MAGNETOMETER="x,y,z"
// in µT, MAUI_COMPASS="degrees") and, once started, raises ReadingChanged with them on a timer.
// A variable may hold a series of readings separated by ';': raised in turn, the last repeating.
using System.Globalization;
using System.Numerics;

namespace Microsoft.Maui.Devices.Sensors
{
    public enum SensorSpeed { Default, UI, Game, Fastest }

    /// <summary>Timer shared by the three sensors: raises a reading while started.</summary>
    internal sealed class SensorTimer
    {
        private readonly string _variable;
        private readonly Action<float[]> _raise;
        private Timer _timer;
        private string _text;
        private int _next;

        public SensorTimer(string variable, Action<float[]> raise)
        {
            _variable = variable;
            _raise = raise;
        }

        public void Start(SensorSpeed speed)
        {
            var period = speed == SensorSpeed.Fastest || speed == SensorSpeed.Game ? 20 : 60;
            // A second Start while the timer runs returns here without a change, keeping the first
            // period; MAUI instead throws InvalidOperationException when a sensor that is already
            // started is started again.
            if (_timer != null) return;
            _next = 0;
            _timer = new Timer(_ => Tick(), null, 0, period);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private void Tick()
        {
            var text = Environment.GetEnvironmentVariable(_variable);
            if (string.IsNullOrWhiteSpace(text)) return;
            if (text != _text) (_text, _next) = (text, 0);
            var readings = text.Split(';');
            var values = readings[Math.Min(_next++, readings.Length - 1)].Split(',').Select(v => float.Parse(v.Trim(), CultureInfo.InvariantCulture)).ToArray();
            _raise(values);
        }
    }

    public readonly struct AccelerometerData
    {
        public AccelerometerData(Vector3 acceleration) => Acceleration = acceleration;

        public Vector3 Acceleration { get; }
    }

    public class AccelerometerChangedEventArgs : EventArgs
    {
        public AccelerometerChangedEventArgs(AccelerometerData reading) => Reading = reading;

        public AccelerometerData Reading { get; }
    }

    public static class Accelerometer
    {
        private static readonly SensorTimer Timer = new("MAUI_ACCELEROMETER",
            v => ReadingChanged?.Invoke(null, new AccelerometerChangedEventArgs(new AccelerometerData(new Vector3(v[0], v[1], v[2])))));

        /// <summary>
        /// Fixed to true in this stub, even when MAUI_ACCELEROMETER is unset and no reading will
        /// ever come. MAUI instead reports whether the device has the sensor. Compass and the
        /// magnetometer do the same below.
        /// </summary>
        public static bool IsSupported => true;

        public static event EventHandler<AccelerometerChangedEventArgs> ReadingChanged;

        public static void Start(SensorSpeed speed) => Timer.Start(speed);

        public static void Stop() => Timer.Stop();
    }

    public readonly struct CompassData
    {
        public CompassData(double headingMagneticNorth) => HeadingMagneticNorth = headingMagneticNorth;

        public double HeadingMagneticNorth { get; }
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading) => Reading = reading;

        public CompassData Reading { get; }
    }

    public static class Compass
    {
        private static readonly SensorTimer Timer = new("MAUI_COMPASS",
            v => ReadingChanged?.Invoke(null, new CompassChangedEventArgs(new CompassData(v[0]))));

        public static bool IsSupported => true;

        public static event EventHandler<CompassChangedEventArgs> ReadingChanged;

        public static void Start(SensorSpeed speed) => Timer.Start(speed);

        public static void Stop() => Timer.Stop();
    }

    public readonly struct MagnetometerData
    {
        public MagnetometerData(Vector3 magneticField) => MagneticField = magneticField;

        public Vector3 MagneticField { get; }
    }

    public class MagnetometerChangedEventArgs : EventArgs
    {
        public MagnetometerChangedEventArgs(MagnetometerData reading) => Reading = reading;

        public MagnetometerData Reading { get; }
    }

    public interface IMagnetometer
    {
        bool IsSupported { get; }

        event EventHandler<MagnetometerChangedEventArgs> ReadingChanged;

        void Start(SensorSpeed speed);

        void Stop();
    }

    public class MagnetometerImplementation : IMagnetometer
    {
        private readonly SensorTimer _timer;

        public MagnetometerImplementation()
        {
            _timer = new SensorTimer("MAUI_MAGNETOMETER",
                v => ReadingChanged?.Invoke(this, new MagnetometerChangedEventArgs(new MagnetometerData(new Vector3(v[0], v[1], v[2])))));
        }

        public bool IsSupported => true;

        public event EventHandler<MagnetometerChangedEventArgs> ReadingChanged;

        public void Start(SensorSpeed speed) => _timer.Start(speed);

        public void Stop() => _timer.Stop();
    }
}
