/*
 * Reads one force platform over a serial port on a background thread and turns its byte stream
 * into timed four-corner samples. The reader thread opens the port, sends start bytes, splits
 * incoming bytes into frames at each FF FF FE terminator and hands each frame to Data.Add, which
 * parses it into a TickInformation and keeps an age-limited history. On Unity's main thread,
 * Update smooths recent samples into a weighted sliding average, runs the automatic tare from the
 * stored file or from that average, and raises events when data starts or stops arriving. Weights
 * are the scaled difference between the tare baseline and the current or averaged sample.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using LorreNix.KFORCEPackage;

 
namespace LorreNix.KFORCEPackage
{
    /// <summary>
    /// Expects KFORCE_Manager.instance to exist before StartListening and for as long as the thread
    /// and Update run, since nearly every method reads its settings or verbose flags.
    /// </summary>
    public class KFORCE_Listener : MonoBehaviour
    {
        #region Variable

        /// <summary>
        /// Per-platform samples, smoothing and baseline; Add runs on the reader thread while
        /// everything else here runs on the main thread.
        /// </summary>
        [Serializable]
        public class Data
        {
            /// <summary>
            /// One sample of the four corner readings with its capture time; also used for
            /// averages, baselines and weights, where the operators below combine corners and time
            /// but leave dateTime at its default.
            /// </summary>
            [Serializable]
            public class TickInformation
            {               
                public DateTime dateTime;
                public float time;
                public float frontLeft;
                public float frontRight;
                public float rearLeft;
                public float rearRight;

                public TickInformation()
                {
                    dateTime = default(DateTime);
                    time = 0;
                    frontLeft = 0;
                    frontRight = 0;
                    rearLeft = 0;
                    rearRight = 0;
                }
                /// <summary>
                /// Copy constructor; a null source leaves every field at its default.
                /// </summary>
                public TickInformation(TickInformation t1)
                {
                    if (t1 != null)
                    {
                        dateTime = t1.dateTime;
                        time = t1.time;
                        frontLeft = t1.frontLeft;
                        frontRight = t1.frontRight;
                        rearLeft = t1.rearLeft;
                        rearRight = t1.rearRight;
                    }
                }
                /// <summary>
                /// Parses one frame of two-digit hex byte strings; time is seconds since the type
                /// was first used, and the static _currentTime is set to it so GetCurrentTime
                /// reports this newest sample.
                /// </summary>
                public TickInformation(List<string> receivedData)
                {
                    _currentTime = (float)(DateTime.Now - _initTime).TotalSeconds;
                    dateTime = DateTime.Now;
                    time = _currentTime;                   
                    // Each corner is three consecutive bytes read as one big-endian number from a
                    // fixed index: frontLeft 14 to 16, frontRight 11 to 13, rearLeft 5 to 7,
                    // rearRight 8 to 10.
                    frontLeft = GetValueFromInformation(receivedData, 14, 3);
                    frontRight = GetValueFromInformation(receivedData, 11, 3);
                    rearLeft = GetValueFromInformation(receivedData, 5, 3);
                    rearRight = GetValueFromInformation(receivedData, 8, 3);
                }   
                /// <summary>
                /// Concatenates up to count hex strings from startIndex and parses them as one
                /// number, e.g. "01","2C","0A" gives 0x012C0A = 76810. A frame that ends early uses
                /// only the bytes present, one too short to reach startIndex yields -1, and a
                /// non-hex string throws FormatException out through Add into the reader thread's
                /// general catch.
                /// </summary>
                private int GetValueFromInformation(List<string> information, int startIndex, int count)
                {
                    string hex = string.Empty;
                    for (var i = startIndex; i < Mathf.Min(information.Count, startIndex + count); i++)
                    {
                        hex += string.Empty + information[i];
                    }
                    if (hex == string.Empty)
                    {
                        return -1;
                    }

                    return int.Parse(hex, NumberStyles.HexNumber);
                }

                /// <summary>
                /// Operators return a fresh instance; both operands must be non-null.
                /// </summary>
                public static TickInformation operator +(TickInformation t1, TickInformation t2)
                {
                    return new TickInformation()
                    {
                        frontLeft = t1.frontLeft + t2.frontLeft,
                        frontRight = t1.frontRight + t2.frontRight,
                        rearLeft = t1.rearLeft + t2.rearLeft,
                        rearRight = t1.rearRight + t2.rearRight,
                        time = t1.time + t2.time
                    };
                }
                public static TickInformation operator /(TickInformation t1,float value)
                {
                    return new TickInformation()
                    {
                        frontLeft = t1.frontLeft / value,
                        frontRight = t1.frontRight / value,
                        rearLeft = t1.rearLeft / value,
                        rearRight = t1.rearRight / value,
                        time = t1.time / value
                    };
                }
                public static TickInformation operator *(TickInformation t1, float value)
                {
                    return new TickInformation()
                    {                  
                        frontLeft = t1.frontLeft * value,
                        frontRight = t1.frontRight * value,
                        rearLeft = t1.rearLeft * value,
                        rearRight = t1.rearRight * value,
                        time = t1.time * value
                    };
                }

                /// <summary>
                /// Returns the time of the most recently parsed sample, not the wall clock, so the
                /// age checks below measure against the last frame parsed by any listener in the
                /// process.
                /// </summary>
                public static float GetCurrentTime()
                {
                    return _currentTime;
                }
                /// <summary>
                /// Converts that sample time back to a DateTime by adding it to the type's start
                /// time.
                /// </summary>
                public static DateTime GetCurrentDateTime()
                {
                    return _initTime.AddSeconds(_currentTime);
                }

                /// <summary>
                /// Dead-zones each corner: below -1 gives -99, above 1 keeps the value, and -1 to 1
                /// becomes 0; e.g. 0.5 becomes 0 and 2.3 stays 2.3. Time is copied.
                /// </summary>
                public TickInformation GetNormalizedTickInformation()
                {
                    return new TickInformation()
                    {
                        frontLeft = frontLeft < -1 ? -99f : (frontLeft > 1 ? Mathf.Abs(frontLeft) : 0f),
                        frontRight = frontRight < -1 ? -99f : (frontRight > 1 ? Mathf.Abs(frontRight) : 0f),
                        rearLeft = rearLeft < -1 ? -99f : (rearLeft > 1 ? Mathf.Abs(rearLeft) : 0f),
                        rearRight = rearRight < -1 ? -99f : (rearRight > 1 ? Mathf.Abs(rearRight) : 0f),
                        time = time
                    };
                }

                /// <summary>
                /// Declared without override, so it hides object.ToString only where called through
                /// a TickInformation-typed reference.
                /// </summary>
                public string ToString()
                {
                    return "TickInformation{" + time + ";" + frontLeft + ";" + frontRight + ";" + rearLeft + ";" + rearRight + "}";
                }

                /// <summary>
                /// Linear blend per corner and time: t = 0 gives from, t = 1 gives to, and t = 0.25
                /// gives 0.75 of from plus 0.25 of to.
                /// </summary>
                internal static TickInformation Lerp(TickInformation from, TickInformation to, float t)
                {
                    return (from * (1f - t)) + (to * t);
                }

                /// <summary>
                /// Static, so shared by every TickInformation and every listener; _initTime is set
                /// once when the type is first used.
                /// </summary>
                private static float _currentTime = 0;
                private static DateTime _initTime = DateTime.Now;
            }

            /// <summary>
            /// Parsed samples in arrival order, trimmed by age in Add; the averaging scans rely on
            /// oldest-first order.
            /// </summary>
            private List<TickInformation> _tickInformations = new List<TickInformation>();
            /// <summary>
            /// Zero reference subtracted by the weight methods; null until loaded from the tare
            /// file or taken by Tare, and replaced by an all-zero sample there if still null.
            /// </summary>
            public TickInformation baseLine;

            public bool autoTareOnStart = true;
            /// <summary>
            /// Set by Add on the reader thread and polled by the listener's Update; once AutoTared
            /// has run, _autoTared keeps it from being set again.
            /// </summary>
            public bool needToAutoTare;
            private bool _autoTared;

            private TickInformation _lastTickInformation;
       
            /// <summary>
            /// Recomputed every frame by Update from SmoothingList and read by Tare and
            /// GetSlidingAverageWeights.
            /// </summary>
            private TickInformation _slidingAverage;
            private TickInformation _lastSlidingAverage;
            /// <summary>
            /// Gets the latest sample appended once per frame, so a sample that stays newest for
            /// several frames appears several times and counts that much more.
            /// </summary>
            private List<TickInformation> SmoothingList = new List<TickInformation>();

            /// <summary>
            /// Runs on the reader thread for each frame. With removeOldInformation, samples more
            /// than the limit older than the new one are dropped from the front, and a zero or
            /// negative limit clears the history. Example: limit 1 s and a new sample at 10.4 s
            /// drops entries at 9.2 and 9.39 and keeps 9.5.
            /// </summary>
            internal void Add(List<string> receivedData,bool removeOldInformation = false,float removeOlderInformationThanSeconds = 1f)
            {
                TickInformation tickInformation = new TickInformation(receivedData);

                if (removeOldInformation)
                {              
                    if(removeOlderInformationThanSeconds <= 0)
                    {
                        _tickInformations.Clear();
                    }
                    else
                    {
                        while (_tickInformations.Count > 0 && Mathf.Abs(_tickInformations[0].time - tickInformation.time) > removeOlderInformationThanSeconds)
                        {
                            _tickInformations.RemoveAt(0);
                        }                       
                    }                   
                }

                _tickInformations.Add(tickInformation);
                _lastTickInformation = tickInformation;

                // Requests the automatic tare when a sample arrives, unless it already ran or
                // autoTareOnStart is off.
                if (!_autoTared && autoTareOnStart)
                {
                    needToAutoTare = true;
                }
            }
            /// <summary>
            /// Called once per frame by the listener's Update. Trimming keeps at least one entry
            /// and drops from the front while the oldest lies more than StoredDurationSeconds from
            /// the newest; the average then uses that window relative to GetCurrentTime.
            /// </summary>
            internal void Update()
            {
                if (_lastTickInformation != null)
                {
                    SmoothingList.Add(_lastTickInformation);

                    while (SmoothingList.Count > 1 && Mathf.Abs(SmoothingList[0].time - _lastTickInformation.time) > KFORCE_Manager.instance.StoredDurationSeconds)
                    {
                        SmoothingList.RemoveAt(0);
                    }
                }

                _slidingAverage = SlidingAverage(SmoothingList, KFORCE_Manager.instance.StoredDurationSeconds);
            }

            /// <summary>
            /// Plain mean of the history inside the window; a zero window or empty history returns
            /// the last sample, or an all-zero one before any sample.
            /// </summary>
            private TickInformation Average(float ignoreOtherDataThanSeconds = 1f)
            {
                if (ignoreOtherDataThanSeconds <= 0)
                {
                    return _lastTickInformation == null ? new TickInformation() : _lastTickInformation;
                }

                List<TickInformation> informations = new List<TickInformation>(_tickInformations);

                if (informations.Count == 0)
                {
                    return _lastTickInformation == null ? new TickInformation() : _lastTickInformation;
                }
                
                // Scans newest to oldest; the first sample outside the window is removed with
                // everything before it. E.g. current time 10, window 1, times 8.5, 9.2, 9.6, 9.9:
                // the scan stops at 8.5 and three samples remain.
                for(int i = informations.Count - 1; i >= 0; --i)
                {
                    if (Mathf.Abs(informations[i].time - TickInformation.GetCurrentTime()) > ignoreOtherDataThanSeconds)
                    {
                        informations.RemoveRange(0, i + 1);
                        break;
                    }
                }

                int tickCount = 0;

                TickInformation e = new TickInformation();
                foreach (TickInformation information in informations)
                {
                    tickCount++;
                    e += information;
                }
              
                // When every sample lies outside the window, the all-zero sample is returned
                // instead of dividing by zero.
                if (tickCount == 0)
                {
                    return e;
                }
               
                e = e / (float)tickCount;
              
                return e;

            }             
            /// <summary>
            /// Same window as Average, but a zero window or empty history returns the last sample,
            /// which is null before the first frame.
            /// </summary>
            private TickInformation SlidingAverage(float ignoreOtherDataThanSeconds = 1f)
            {
                if (ignoreOtherDataThanSeconds <= 0)
                {
                    return _lastTickInformation ;
                }

                List<TickInformation> informations = new List<TickInformation>(_tickInformations);

                if (informations.Count == 0)
                {
                    return _lastTickInformation ;
                }

                for (int i = informations.Count - 1; i >= 0; --i)
                {
                    // Null entries are dropped during the scan.
                    if (informations[i] == null)
                    {
                        informations.RemoveAt(i);
                    }
                    else 
                    { 
                        if (Mathf.Abs(informations[i].time - TickInformation.GetCurrentTime()) > ignoreOtherDataThanSeconds)
                        {
                            informations.RemoveRange(0, i + 1);
                            break;
                        }
                    }
                }

                // The i-th kept sample, counting from 1 oldest first, is weighted i and the sum
                // divided by 1+2+…+n, so the newest counts most: values 10, 20, 30 give (10·1 +
                // 20·2 + 30·3)/6 ≈ 23.33 against a plain mean of 20.
                float tickCount = 0;
                float tickSum = 0;
                TickInformation e = new TickInformation();
                foreach (TickInformation information in informations)
                {
                    tickCount ++;
                    tickSum += tickCount;
                    e += information * tickCount;
                }

                // With nothing left tickSum is 0, so the all-zero sample is returned instead of
                // dividing.
                if (informations.Count == 0)
                {
                    return e;
                }

                e = e / tickSum;

                return e;
            }
            /// <summary>
            /// Same weighting as the overload above but over a given list; Update passes
            /// SmoothingList.
            /// </summary>
            private TickInformation SlidingAverage(List<TickInformation> list, float ignoreOtherDataThanSeconds = 1f)
            {
                if (ignoreOtherDataThanSeconds <= 0)
                {
                    // Returns _lastTickInformation, which is null before the first frame, so
                    // _slidingAverage can be null.
                    return _lastTickInformation;
                }

                List<TickInformation> informations = new List<TickInformation>(list);

                if (informations.Count == 0)
                {
                    return _lastTickInformation;
                }

                for (int i = informations.Count - 1; i >= 0; --i)
                {
                    if (informations[i] == null)
                    {
                        informations.RemoveAt(i);
                    }
                    else
                    {                     
                        if (Mathf.Abs(informations[i].time - TickInformation.GetCurrentTime()) > ignoreOtherDataThanSeconds)
                        {
                            informations.RemoveRange(0, i + 1);
                            break;
                        }
                    }
                }

                float tickCount = 0;
                float tickSum = 0;
                TickInformation e = new TickInformation();
                foreach (TickInformation information in informations)
                {
                    tickCount++;
                    tickSum += tickCount;
                    e += information * tickCount;
                }

                if (informations.Count == 0)
                {
                    return e;
                }

                e = e / tickSum;

                return e;
            }

            /// <summary>
            /// Marks the automatic tare as done so Add stops requesting it; both Tare and
            /// _AutoStartTare call it.
            /// </summary>
            public void AutoTared()
            {
                needToAutoTare = false;
                _autoTared = true;
            }
            /// <summary>
            /// Takes the current sliding average as the zero reference and saves it under portName;
            /// it needs an Update after a sample has arrived, since _slidingAverage is null before
            /// that.
            /// </summary>
            public void Tare(string portName)
            {
                AutoTared();
                baseLine = _slidingAverage;

                KFORCE_FileManager.SetTare(portName, baseLine);
            }

            /// <summary>
            /// Each corner weight is the absolute difference between baseline and latest sample
            /// divided by 10000, then dead-zoned: baseline 500000 and sample 480000 give 2, kept,
            /// while a difference of 5000 gives 0.5, which becomes 0. Returns all zeros before the
            /// first sample and creates an all-zero baseline if none is set.
            /// </summary>
            public TickInformation GetCurrentWeights()
            {
                TickInformation weights = new TickInformation();
                TickInformation currentTickInformation = _lastTickInformation;
                if (currentTickInformation == null)
                {
                    return weights;
                }
                if (baseLine == null)
                {
                    baseLine = new TickInformation();
                }
                if (currentTickInformation == null)
                {
                    currentTickInformation = new TickInformation();
                }
                weights.frontLeft = Mathf.Abs((baseLine.frontLeft - currentTickInformation.frontLeft)/10000);
                weights.frontRight = Mathf.Abs((baseLine.frontRight - currentTickInformation.frontRight) / 10000);
                weights.rearLeft = Mathf.Abs((baseLine.rearLeft - currentTickInformation.rearLeft) / 10000);
                weights.rearRight = Mathf.Abs((baseLine.rearRight - currentTickInformation.rearRight) / 10000);
                // Time becomes baseline time minus sample time and passes through normalization
                // unchanged.
                weights.time = baseLine.time - currentTickInformation.time;

                return weights.GetNormalizedTickInformation();
            }
            /// <summary>
            /// Same calculation as GetCurrentWeights on _slidingAverage; returns zeros until a
            /// sample exists and Update has averaged it.
            /// </summary>
            public TickInformation GetSlidingAverageWeights(float ignoreOtherDatathanSeconds = 1f)
            {
                TickInformation weights = new TickInformation();
                TickInformation currentTickInformation =  _slidingAverage;
                if (_tickInformations.Count == 0 || _slidingAverage == null)
                {
                    return weights;
                }
                if (baseLine == null)
                {
                    baseLine = new TickInformation();
                }
                if(currentTickInformation == null)
                {
                    currentTickInformation = new TickInformation();
                }

                weights.frontLeft = Mathf.Abs((baseLine.frontLeft - currentTickInformation.frontLeft) / 10000);
                weights.frontRight = Mathf.Abs((baseLine.frontRight - currentTickInformation.frontRight) / 10000);
                weights.rearLeft = Mathf.Abs((baseLine.rearLeft - currentTickInformation.rearLeft) / 10000);
                weights.rearRight = Mathf.Abs((baseLine.rearRight - currentTickInformation.rearRight) / 10000);
                weights.time = baseLine.time - currentTickInformation.time;

                return weights.GetNormalizedTickInformation();
            }

            /// <summary>
            /// Any type other than SLIDING_AVERAGE falls back to the raw weights.
            /// </summary>
            public TickInformation GetWeights(WeightType type, float ignoreOtherDatathanSeconds = 1f)
            {
                switch (type)
                {
                    case WeightType.RAW:
                        return GetCurrentWeights();
                    case WeightType.SLIDING_AVERAGE:
                        return GetSlidingAverageWeights(ignoreOtherDatathanSeconds);
                }

                return GetCurrentWeights();
            }

            /// <summary>
            /// True once any frame has been parsed, even after data stops.
            /// </summary>
            public bool IsInitialized()
            {
                return _lastTickInformation != null;
            }

            /// <summary>
            /// True only while the last sample is under 0.5 s old by the wall clock; the listener's
            /// Update turns changes of this into events.
            /// </summary>
            public bool IsReceiving()
            {
                return _lastTickInformation != null && Math.Abs((DateTime.Now - _lastTickInformation.dateTime).TotalSeconds) < 0.5;
            }

            public enum WeightType
            {
                RAW,
                SLIDING_AVERAGE
            }
        }

        /// <summary>
        /// Shared by the reader thread, which calls Add, and the main thread, which calls the rest.
        /// </summary>
        public Data platformData;

        /// <summary>
        /// Set while a reader thread exists; the thread clears it on a normal exit, StopThread
        /// clears it after Abort, and StartReadingThread refuses to start while it is set.
        /// </summary>
        private Thread _thread;
        private bool _stopThread;
        private string _portInformation;
        private string _portName;

        /// <summary>
        /// Keeps the auto-tare coroutine from being started again while one is pending.
        /// </summary>
        private Coroutine c_AutoStartTare;

        /// <summary>
        /// Last status written by either thread through SetDebugOutput and shown by
        /// GetDebugInformations.
        /// </summary>
        private OutputDebug _outputDebug;
        public enum OutputDebug
        {
            NotStarted,
            NoInformation,
            OpeningError,
            Abort,
            Exception,
            TryingToAccess,
            Opened,
            StopRead,
            Reading,
            ConnectionLost,
            ConnectionFail
        }
        /// <summary>
        /// Returns the French label when the localization manager's current language is "French",
        /// otherwise the English one; Reading has no French label, so the French status text then
        /// shows only the port.
        /// </summary>
        public string Translate(OutputDebug debug)
        {
            string fr = string.Empty;
            string en = string.Empty;

            switch(debug)
            {
                case OutputDebug.NotStarted:
                    fr = "En Attente";
                    en = "Not Started";
                    break;
                case OutputDebug.NoInformation:
                    fr = "Pas d'information";
                    en = "No Information";
                    break;
                case OutputDebug.OpeningError:
                    fr = "Erreur d'ouverture";
                    en = "Opening Error";
                    break;
                case OutputDebug.Abort:
                    fr = "Abandon";
                    en = "Abort";
                    break;
                case OutputDebug.Exception:
                    fr = "Exception";
                    en = "Exception";
                    break;
                case OutputDebug.TryingToAccess:
                    fr = "Acces en cours";
                    en = "Trying to Access";
                    break;
                case OutputDebug.Opened:
                    fr = "Ouvert";
                    en = "Opened";
                    break;
                case OutputDebug.StopRead:
                    fr = "Lecture arrêtée";
                    en = "Stop reading";
                    break;
                case OutputDebug.Reading:
                    fr = string.Empty;
                    en = "Reading";
                    break;
                case OutputDebug.ConnectionLost:
                    fr = "Connexion perdu";
                    en = "Connection lost";
                    break;
                case OutputDebug.ConnectionFail:
                    fr = "Erreur de connexion";
                    en = "Connection fail";
                    break;
            }
            return I2.Loc.LocalizationManager.CurrentLanguage == "French" ?
                fr : en;
        }

        /// <summary>
        /// Copied into platformData by StartListening, so later changes take effect only on the
        /// next call.
        /// </summary>
        public bool autoTareOnStart = true;

        /// <summary>
        /// Fired from Update on the main thread when samples start arriving.
        /// </summary>
        public UnityEvent OnReadingReady;
        public UnityEvent OnConnectionLost;
        /// <summary>
        /// Fired from Update when samples stop arriving after having arrived.
        /// </summary>
        public UnityEvent OnConnectionFail;

        #endregion

        /// <summary>
        /// Stores the port, copies the auto-tare setting and clears the stop flag before the thread
        /// starts, since the reading loop checks _stopThread on its first pass.
        /// </summary>
        internal void StartListening(string portName)
        {
            _portName = portName;
            platformData.autoTareOnStart = autoTareOnStart;
            _stopThread = false;
            StartReadingThread();

        }

        /// <summary>
        /// Body of the reader thread: opens the port at 9600 baud, 8 data bits, no parity, one stop
        /// bit and 2 s timeouts, sends the start bytes, then reads byte by byte until the port
        /// closes or _stopThread is set. Any failure, including a read that gets no byte within 2
        /// s, ends the thread through a catch that closes the port and sets the status.
        /// </summary>
        private void Thread_SerialPortListening()
        {
            _portInformation = "[" + _portName + "]";
            // The \\.\ prefix is the Windows device path form, which also reaches ports numbered
            // above COM9.
            string port = "\\\\.\\" + _portName;

            if (KFORCE_Manager.instance.verbose_debugListener)
            {
                Debug.Log("  - THREAD" + _portInformation + ": Start new thread ");
            }
            SetDebugOutput(OutputDebug.TryingToAccess);

            SerialPort serialPort = null;
            try
            {
                if (KFORCE_Manager.instance.verbose_debugListener)
                {
                    Debug.Log("  - THREAD" + _portInformation + ": SerialPort configuration");
                }

                serialPort = new SerialPort(port);
                serialPort.BaudRate = 9600;
                serialPort.Parity = Parity.None;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.WriteTimeout = 2000;
                serialPort.ReadTimeout = 2000;

                if (KFORCE_Manager.instance.verbose_debugListener)
                {
                    Debug.Log("  - THREAD" + _portInformation + ": SerialPort opening");
                }

                serialPort.Open();
                if (serialPort.IsOpen)
                {
                    if (KFORCE_Manager.instance.verbose_debugListener)
                    {
                        Debug.Log("  - THREAD" + _portInformation + ": SerialPort opened");
                    }
                    SetDebugOutput(OutputDebug.Opened);

                    // Start sequence sent once the port is open; 0x11 is repeated every 30 s in
                    // the loop and 0x10 is sent before each close.
                    SendMessageToPort(serialPort, 0x46);
                    SendMessageToPort(serialPort, "V");
                    SendMessageToPort(serialPort, 0x11);

                    if (KFORCE_Manager.instance.verbose_debugListener)
                    {
                        Debug.Log("  - THREAD" + _portInformation + ": Start reading loop");
                    }
                    SetDebugOutput(OutputDebug.Reading);

                    DateTime dt = DateTime.Now;
                    List<string> listeReception = new List<string>();
                    while (serialPort.IsOpen && !_stopThread)
                    {                                                                 
                        int receivedByte = serialPort.ReadByte();
                        // -1 is the end of the stream, which a port gives once its device is gone.
                        if (receivedByte < 0)
                        {
                            throw new System.IO.IOException("End of stream");
                        }
                        // Stored as two-digit uppercase hex strings, the form TickInformation
                        // parses and the terminator check compares.
                        listeReception.Add(decToHex(receivedByte));

                        // A frame ends at FF FF FE, and more than four bytes must be buffered, so
                        // a terminator with fewer than two bytes before it is not split off. The
                        // three terminator bytes stay at the front of the buffer, so each later
                        // frame handed to Add starts with them and TickInformation's fixed byte
                        // indexes count them.
                        if ((listeReception.Count > 4) && (listeReception[listeReception.Count - 3] == "FF") && (listeReception[listeReception.Count - 2] == "FF") && (listeReception[listeReception.Count - 1] == "FE"))
                        {
                            // Each frame also trims the history to StoredDurationSeconds.
                            platformData.Add(listeReception.GetRange(0, listeReception.Count - 3), true, KFORCE_Manager.instance.StoredDurationSeconds);
                            listeReception.RemoveRange(0, listeReception.Count - 3);
                        }

                        // Repeats the 0x11 byte every 30 s while reading.
                        if (Math.Abs((DateTime.Now - dt).TotalSeconds) >= 30)
                        {
                            dt = DateTime.Now;
                            SendMessageToPort(serialPort, 0x11);
                        }
                    }
                }
                else
                {
                    if (KFORCE_Manager.instance.verbose_debugListenerError)
                    {
                        Debug.LogWarning("  - THREAD" + _portInformation + " ERROR: opening problem");
                    }                  
                    SetDebugOutput(OutputDebug.OpeningError);
                }
            }
            catch (ThreadAbortException e)
            {
                // serialPort is null here if the constructor threw.
                if (serialPort != null && serialPort.IsOpen)
                {
                    // StopThread's Abort lands here while the port is open; the 0x10 byte is sent
                    // and the port closed.
                    SendMessageToPort(serialPort, 0x10);
                    serialPort.Close();
                }

                if (KFORCE_Manager.instance.verbose_debugListenerError)
                {
                    Debug.LogWarning("  - THREAD" + _portInformation + " EXCEPTION (Abort): " + e.Message);
                }
                // The abort is re-raised when this catch ends, so the code after the try block is
                // skipped and clearing _thread is left to StopThread.
                SetDebugOutput(OutputDebug.Abort);
            }
            catch (Exception e)
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    // A device that is gone cannot take 0x10, and its port is closed all the same.
                    try
                    {
                        SendMessageToPort(serialPort, 0x10);
                    }
                    catch (Exception)
                    {
                    }
                    serialPort.Close();
                }

                if (KFORCE_Manager.instance.verbose_debugListenerError)
                {
                    Debug.LogWarning("  - THREAD" + _portInformation + " EXCEPTION: " + e.Message);
                }
                // Covers open failures, read timeouts, lost devices and frame parse errors.
                SetDebugOutput(OutputDebug.Exception);
            }

            // Reached when the loop ends through _stopThread or a closed port, when opening
            // failed, or after the general catch.
            if (serialPort != null && serialPort.IsOpen)
            {
                SendMessageToPort(serialPort, 0x10);
                serialPort.Close();
            }

            SetDebugOutput(OutputDebug.StopRead);
            if (KFORCE_Manager.instance.verbose_debugListener)
            {
                Debug.Log("  - THREAD" + _portInformation + ": Thread end ");
            }
            // Lets StartReadingThread start a new thread and makes GetDebugInformations report not
            // started.
            _thread = null;
        }

        /// <summary>
        /// Shows the not-started label whenever no thread exists, so a status such as Exception set
        /// just before the thread ended is no longer shown.
        /// </summary>
        public string GetDebugInformations()
        {
            if(_thread == null)
            {            
                return Translate(OutputDebug.NotStarted);
            }

            return _portInformation+" "+Translate(_outputDebug);
        }

        /// <summary>
        /// Starts at most one reader thread per listener; a call while one exists only logs and
        /// sets the Exception status.
        /// </summary>
        private void StartReadingThread()
        {          
            if (KFORCE_Manager.instance.verbose_debugListener)
            {
                Debug.Log("Trying to open reader on port: " + _portName);
            }
            SetDebugOutput(OutputDebug.NoInformation);

            if (_thread == null)
            {
                if (KFORCE_Manager.instance.verbose_debugListener)
                {
                    Debug.Log(" - Initialisation of thread: " + _portName);
                }
                // IsBackground is left false, so the thread is ended through StopThread from
                // OnApplicationQuit and OnDestroy.
                _thread = new Thread(() =>
                {
                    Thread_SerialPortListening();
                });

                if (_thread != null)
                {
                    try
                    {
                        _thread.Start();
                    }
                    catch (Exception e)
                    {
                        if (KFORCE_Manager.instance.verbose_debugListenerError)
                        {
                            Debug.LogError(" - ERROR: Thread start exception (" + e.Message + ")");
                        }
                        SetDebugOutput(OutputDebug.Exception);
                    }
                }
                else
                {
                    if (KFORCE_Manager.instance.verbose_debugListenerError)
                    {
                        Debug.LogError(" - ERROR: Thread null");
                    }

                    SetDebugOutput(OutputDebug.Exception);
                }
            }
            else
            {
                if (KFORCE_Manager.instance.verbose_debugListenerError)
                {
                    Debug.Log(" - ERROR: A thread is already running on port: " + _portName);
                }

                SetDebugOutput(OutputDebug.Exception);
            }
        }

        /// <summary>
        /// Refreshes the sliding average first so an auto-tare and the weights see this frame's
        /// value, starts the auto-tare coroutine when Data asks for it, and while not stopped turns
        /// changes of IsReceiving into events.
        /// </summary>
        private void Update()
        {
            platformData.Update();

            if (platformData.needToAutoTare)
            {
                if(c_AutoStartTare == null)
                {
                    c_AutoStartTare = StartCoroutine(_AutoStartTare());
                }                             
            }

            if (!_stopThread)
            {
                if (platformData.IsReceiving())
                {
                 
                    // Edge detection against the previous frame: false to true fires
                    // OnReadingReady once, true to false reports a connection failure once.
                    if (!previous_isReceiving)
                    {                       
                        OnReadingInvoke();
                    }
                }               
                else
                {                  
                    if (previous_isReceiving)
                    {
                        OnConnectionFailInvoke();
                    }
                              
                }
                

                previous_isReceiving = platformData.IsReceiving();
            }
        }

        /// <summary>
        /// Marks the tare as done at once so Add stops requesting it, then loads this port's stored
        /// baseline. Only when none is stored does it wait one real-time second so the sliding
        /// average fills, then tares and saves; c_AutoStartTare is reset only on that path.
        /// </summary>
        private IEnumerator _AutoStartTare()
        {
            platformData.AutoTared();
            platformData.baseLine = KFORCE_FileManager.GetTare(_portName);
            if (platformData.baseLine == null)
            {
              
                yield return new WaitForSecondsRealtime(1f);
                platformData.Tare(_portName);

                c_AutoStartTare = null;
            }
        }

        #region Communication part

        /// <summary>
        /// Writes one raw byte; called from the reader thread.
        /// </summary>
        private void SendMessageToPort(SerialPort serialPort, byte message)
        {
            if (KFORCE_Manager.instance.verbose_debugListener)
            {
                Debug.Log("  - THREAD" + _portInformation + ": Send message to port : " + decToHex(message));
            }
            byte[] aeucMessage = { message };
            serialPort.Write(aeucMessage, 0, 1);
        }
        /// <summary>
        /// SerialPort.Write(string) encodes the text with the port's Encoding.
        /// </summary>
        private void SendMessageToPort(SerialPort serialPort, string message)
        {
            if (KFORCE_Manager.instance.verbose_debugListener)
            {
                Debug.Log("  - THREAD" + _portInformation + ": Send message to port : " + message);
            }
            //Ecriture de texte sur le port  
            serialPort.Write(message);
        }

        #endregion

        #region Utility

        #region OutputDebug

        private void SetDebugOutput(OutputDebug value)
        {
            _outputDebug = value;
        }
                       
        #endregion

        #endregion

        #region Convertion

        /// <summary>
        /// Uppercase hex padded to two digits: 10 gives "0A", 255 gives "FF".
        /// </summary>
        private string decToHex(int dec)
        {
            string hex = dec.ToString("X");

            if (hex.Length == 0)
            {
                return "00";
            }
            else if (hex.Length == 1)
            {
                return "0" + hex;
            }

            return hex;
        }
    
        #endregion

        #region Close connection

        /// <summary>
        /// Sets the stop flag first so the reading loop and Update's event checks stop, then aborts
        /// the thread, whose abort catch closes the port.
        /// </summary>
        private void StopThread()
        {
            _stopThread = true;
            if (_thread != null)
            {
                _thread.Abort();
                _thread = null;
            }
        }

        private void OnReadingInvoke()
        {
            OnReadingReady.Invoke();
        }

        /// <summary>
        /// IsReceiving from the previous Update; starts false so the first data received fires
        /// OnReadingReady.
        /// </summary>
        private bool previous_isReceiving = false;

        /// <summary>
        /// Logs, tells the manager about the failure and sets the status before raising
        /// OnConnectionFail.
        /// </summary>
        private void OnConnectionFailInvoke()
        {
            Debug.LogWarning("Connection Fail");
            KFORCE_Manager.instance.ReaderConnectionFail();
            SetDebugOutput(OutputDebug.ConnectionFail);
            OnConnectionFail.Invoke();
        }

        public void ForceStop()
        {
            StopThread();
        }

        /// <summary>
        /// Quit and destroy both stop the thread so the port is closed when the listener goes away.
        /// </summary>
        private void OnApplicationQuit()
        {
            StopThread();
        }

        private void OnDestroy()
        {
            StopThread();
        }

        #endregion
    }
}
