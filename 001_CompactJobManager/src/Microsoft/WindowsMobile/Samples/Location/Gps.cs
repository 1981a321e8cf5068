using System;
using System.IO;
using System.Text;
using System.Threading;

using CompactGPSManager.GPSLib;

namespace Microsoft.WindowsMobile.Samples.Location
{
	#region Structures
    /// <summary>
    /// Two 32-bit halves of one 64-bit time value.
    /// </summary>
    struct FileTime
    {
        int dwLowDateTime;
        int dwHighDateTime;
    }

    /// <summary>
    /// Eight 16-bit fields; their order fixes the memory layout.
    /// </summary>
    struct SystemTime
    {
        internal short year;
        internal short month;
        internal short dayOfWeek;
        internal short day;
        internal short hour;
        internal short minute;
        internal short second;
        internal short millisecond;
    }
    #endregion

    /// <summary>
    /// The GPS receiver. On this host it is an NMEA 0183 stream read from DeviceName (a serial
    /// device, or a recorded file to replay). Every $GPRMC sentence raises LocationChanged with
    /// what the sentences read so far give; the end of the stream raises DeviceStateChanged with
    /// Off.
    /// </summary>
    public class Gps
    {
        public static string DeviceName = "/dev/ttyACM0";
        private static Gps _current;

        private StreamReader _reader;
        private GPS _parser = new GPS();
        private bool _lastHasFix;

        public event LocationChangedEventHandler LocationChanged;
        public event DeviceStateChangedEventHandler DeviceStateChanged;

        /// <summary>
        /// The receiver opened last in this process.
        /// </summary>
        internal static Gps Current
        {
            get { return _current; }
        }

        public bool Opened
        {
            get { return _reader != null; }
        }

        /// <summary>
        /// Throws when the device cannot be opened.
        /// </summary>
        public void Open()
        {
            _reader = new StreamReader(new FileStream(DeviceName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.ASCII);
            _current = this;
            Thread reading = new Thread(Read);
            reading.IsBackground = true;
            reading.Start(_reader);
            OnDeviceStateChanged(GpsServiceState.On);
        }

        /// <summary>
        /// Raises no event: the caller knows.
        /// </summary>
        public void Close()
        {
            StreamReader reader = _reader;
            _reader = null;
            if (reader != null)
                reader.Close();
        }

        /// <summary>
        /// Returns false for a null position. needUpdate is true when the position is a valid
        /// fix; fixChanged when its HasFix differs from the previous position checked.
        /// </summary>
        public bool CheckPosition(GpsIDPosition position, out bool needUpdate, out bool fixChanged)
        {
            needUpdate = false;
            fixChanged = false;
            if (position == null)
                return false;

            needUpdate = position.IsValid;
            fixChanged = position.HasFix != _lastHasFix;
            _lastHasFix = position.HasFix;
            return true;
        }

        private void Read(object state)
        {
            StreamReader reader = (StreamReader)state;
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null && reader == _reader)
                {
                    bool stateChanged, needUpdate;
                    if (_parser.ProcessSentence(line, out stateChanged, out needUpdate) && line.StartsWith("$GPRMC") && LocationChanged != null)
                        LocationChanged(this, new LocationChangedEventArgs(new GpsPosition(_parser)));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }

            if (reader == _reader)
            {
                Close();
                OnDeviceStateChanged(GpsServiceState.Off);
            }
        }

        private void OnDeviceStateChanged(GpsServiceState state)
        {
            if (DeviceStateChanged != null)
                DeviceStateChanged(this, new DeviceStateChangedEventArgs(new GpsDeviceState(state)));
        }
    }
}
