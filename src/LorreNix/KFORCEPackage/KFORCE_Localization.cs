using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

namespace LorreNix.KFORCEPackage
{ 
    /// <summary>
    /// This finds which serial ports hold the left and right plates by probing each port on a
    /// worker thread. The main thread polls for completion in Update.
    /// </summary>
    public class KFORCE_Localization : MonoBehaviour
    {
        public enum OutputDebug
        {
            NoInformation,
            PortException,
            PortExist,
            PortDoesntExist,
            TryingToAccess,
            OpeningError,
            Opened,
            DeviceKFORCEPlateL,
            DeviceKFORCEPlateR,
            UnknownDevice,
            Timeout,
            Abort,
        }

        [Header("INPUTS")]
        public string PlatformNameLeft = "KFORCEPlateL";
        public string PlatformNameRight = "KFORCEPlateR";

        [Header("DEBUG/INTERNALS")]
        public string foundPortNameLeft = string.Empty;
        public string foundPortNameRight = string.Empty;
        private Dictionary<string, OutputDebug> _outputDebugList = new Dictionary<string, OutputDebug>();


        private List<string> _allExistingPortsOnComputer = new List<string>();
        private List<Thread> _searchingThreads = new List<Thread>();

        private Coroutine c_StartSearchingPlatforms;
        private bool _stopAllThreads;
        private float _currentSearchingTime;
        private bool _isSearchingStarted;
        public UnityEvent OnPortsFound;




        public string Translate(OutputDebug debug)
        {
            string fr = string.Empty;
            string en = string.Empty;

            switch (debug)
            {
                case OutputDebug.NoInformation:
                    fr = "En Attente"; en = "No information";
                    break;
                case OutputDebug.PortException:
                    fr = "Exception sur le port"; en = "Port exception";
                    break;
                case OutputDebug.PortExist:
                    fr = "Le port existe"; en = "Port exists";
                    break;
                case OutputDebug.PortDoesntExist:
                    fr = "Le port n'existe pas"; en = "Port doesnt exist";
                    break;
                case OutputDebug.TryingToAccess:
                    fr = "Acces en cours"; en = "Trying to Access";
                    break;
                case OutputDebug.OpeningError:
                    fr = "Erreur d'ouverture"; en = "Opening Error";
                    break;
                case OutputDebug.Opened:
                    fr = "Ouvert"; en = "Opened";
                    break;
                case OutputDebug.DeviceKFORCEPlateL:
                    fr = "KFORCEPlateL trouvée"; en = "KFORCEPlateL detected";
                    break;
                case OutputDebug.DeviceKFORCEPlateR:
                    fr = "KFORCEPlateR trouvée"; en = "KFORCEPlateR detected";
                    break;
                case OutputDebug.UnknownDevice:
                    fr = "Périphérique inconnu"; en = "Unknown device";
                    break;
                case OutputDebug.Timeout:
                    fr = "Temps dépassé"; en = "Timeout";
                    break;
                case OutputDebug.Abort:
                    fr = "Abandon"; en = "Abort";
                    break;
            }
            // Any language other than French falls back to English.
            return I2.Loc.LocalizationManager.CurrentLanguage == "French" ? fr : en;
        }

        /// <summary>
        /// Start the seraching protocol for two platforms
        /// </summary>
        internal void StartSearchingPlatforms(bool force = false)
        {
            // The timer is reset even when a search coroutine is already running. In that case a new
            // coroutine is not started, and the started flag that the running one has set is kept.
            _currentSearchingTime = 0;
            if(c_StartSearchingPlatforms == null)
            {
                _isSearchingStarted = false;
                c_StartSearchingPlatforms = StartCoroutine(_StartSearchingPlatforms(force));
            }
        }
        private IEnumerator _StartSearchingPlatforms(bool forceSearching = false)
        {
            if(KFORCE_Manager.instance.verbose_debugLocalization)
                Debug.Log("Start searching for ports");
            // This flag is what lets Update start counting time and checking for completion.
            _isSearchingStarted = true;

            /// si on force la demande de mesure pour récuperer le port (cas en cours de route)
            if (forceSearching)
                ResetSearchingProtocol();
            /// if all ports are already found, we don't repeat the routine, we close this thread
            if (AllPortsFound())
                yield break;

            /// first step : get all ports existing on the computer
            string[] portNames = SerialPort.GetPortNames();
            // The stop flag is cleared here so that threads started below do not exit at once
            // after an earlier StopAllThreads.
            _stopAllThreads = false;

            ///on remet à jours la liste des ports existant sur l'ordinateur
            for (int i = 0; i < portNames.Length; i++)
            {
                // Ports are only ever added to this list, never removed, unless a forced search
                // resets it. Indexes that running threads hold stay valid that way.
                if (!_allExistingPortsOnComputer.Contains(portNames[i]))
                {
                    if(KFORCE_Manager.instance.verbose_debugLocalization)
                        Debug.Log("New port found : " +portNames[i]);
                    // Every listed port gets a status entry, so GetDebugInformations can look up
                    // each port by name.
                    SetDebugOutput(portNames[i], OutputDebug.NoInformation);
                    _allExistingPortsOnComputer.Add(portNames[i]);
                }
            }

            /// second step : start a thread for each port to control it here and ask it if it's a kforce platform
            if (KFORCE_Manager.instance.verbose_debugLocalization)
                Debug.Log("Start searching threads");
            for (int i = 0; i < _allExistingPortsOnComputer.Count; i++)
            {
                var currentIndex = i;
                if (KFORCE_Manager.instance.verbose_debugLocalization)
                    Debug.Log(" - Initialisation of thread: " + _allExistingPortsOnComputer[i] + " (index: "+currentIndex+")");
                // Each thread gets its own copy of the loop index, so a lambda started later still
                // reads the index it was created for and not the final value of i.
                var searchingThread = new Thread(() => Thread_SearchForPlatformOnPort(currentIndex));
                if (searchingThread != null)
                {
                    try
                    {
                        SetDebugOutput(_allExistingPortsOnComputer[i], OutputDebug.PortExist);
                        _searchingThreads.Add(searchingThread);
                        searchingThread.Start();
                    }
                    catch (Exception e)
                    {
                        if (KFORCE_Manager.instance.verbose_debugLocalizationError)
                            Debug.LogError(" - ERROR: Thread start exception (" + e.Message + ")");
                        SetDebugOutput(_allExistingPortsOnComputer[i], OutputDebug.PortException);

                    }
                }
                else
                {
                    if (KFORCE_Manager.instance.verbose_debugLocalizationError)
                        Debug.LogError(" - ERROR: Thread null");
                    SetDebugOutput(_allExistingPortsOnComputer[i], OutputDebug.PortDoesntExist);
                }
                // One thread is started per frame, which spreads the opening of ports across
                // frames.
                yield return new WaitForEndOfFrame();
            }
            // Clearing the handle lets StartSearchingPlatforms launch a new coroutine next time.
            c_StartSearchingPlatforms = null;
            yield return null;
        }


        /// <summary>
        /// The thread function running to search for platform
        /// </summary>
        /// <param name="portIndex"></param>
        private void Thread_SearchForPlatformOnPort(int portIndex)
        {
        probe:
            bool validPortFound = false;

            string portName = _allExistingPortsOnComputer[portIndex];
            string idErrorCode = "[" + portName +" (" +portIndex.ToString()+")"+"]";
            // The "\\.\" device prefix lets Windows open port names beyond COM9, such as COM10,
            // which the plain name alone cannot reach.
            string fullPortName = "\\\\.\\" + portName;
            if (KFORCE_Manager.instance.verbose_debugLocalization)
                Debug.Log("  - THREAD" + idErrorCode + ": Start new thread ");
            SetDebugOutput(portName, OutputDebug.TryingToAccess);


            SerialPort serialPort = null;
            try
            {
                if (KFORCE_Manager.instance.verbose_debugLocalization)
                    Debug.Log("  - THREAD" + idErrorCode + ": SerialPort configuration");
                /// configuring serialPort
                serialPort = new SerialPort(fullPortName);
                serialPort.BaudRate = 9600;
                serialPort.Parity = Parity.None;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.WriteTimeout = 2000;
                serialPort.ReadTimeout = 2000;

                ///start opening the port
                if (KFORCE_Manager.instance.verbose_debugLocalization)
                    Debug.Log("  - THREAD" + idErrorCode + ": SerialPort opening");
                serialPort.Open();
               
                if (serialPort.IsOpen)
                {
                    if (KFORCE_Manager.instance.verbose_debugLocalization)
                        Debug.Log("  - THREAD" + idErrorCode + ": SerialPort opened");
                    /// ask the serial port a specific symbol to return : 1000
                    SendMessageToPort(serialPort, 0x08, idErrorCode);

                    string result = string.Empty;//clear result

                    SetDebugOutput(portName, OutputDebug.Opened);
                    //wait confirmation 
                    if (KFORCE_Manager.instance.verbose_debugLocalization)
                        Debug.Log("  - THREAD" + idErrorCode + ": Start reading loop");
                    while (true)
                    {
                        // The stop flag is only checked between bytes, so a thread blocked in
                        // ReadByte notices a stop only after a byte arrives or the read times out.
                        if (_stopAllThreads) break;//stop this loop if thread stop
                        /// get data from serial port
                        int receivedByte = serialPort.ReadByte();
                        // Bytes are appended as single characters until CompatibleName gives a
                        // verdict. A silent device never grows the buffer and ends on the 2000 ms
                        // read timeout instead.
                        result += (char)receivedByte;

                        /// if ascii name found or unexpected thing found
                        int foundName = CompatibleName(result);

                        if (foundName == 1) /// found L
                        {
                            validPortFound = true;
                            if (KFORCE_Manager.instance.verbose_debugLocalization)
                                Debug.Log("  - THREAD" + idErrorCode + ": Found " + PlatformNameLeft);
                            foundPortNameLeft = portName;
                            SetDebugOutput(portName, OutputDebug.DeviceKFORCEPlateL);
                            serialPort.Close();
                            break;
                        }
                        else if (foundName == 2) /// found R
                        {
                            validPortFound = true;
                            if (KFORCE_Manager.instance.verbose_debugLocalization)
                                Debug.Log("  - THREAD" + idErrorCode + ": Found " + PlatformNameRight);
                            foundPortNameRight = portName;
                            SetDebugOutput(portName, OutputDebug.DeviceKFORCEPlateR);
                            serialPort.Close();
                            break;
                        }
                        else if (foundName == -1) /// found unwanted thing
                        {
                            if (KFORCE_Manager.instance.verbose_debugLocalization)
                                Debug.Log("  - THREAD" + idErrorCode + ": Uncompatible data (" + result + ")");
                            SetDebugOutput(portName, OutputDebug.UnknownDevice);
                            serialPort.Close();
                            break;
                        }
                    }

                }
                else
                {
                    if (KFORCE_Manager.instance.verbose_debugLocalizationError)
                        Debug.LogWarning("  - THREAD" + idErrorCode + " ERROR: opening problem");
                    SetDebugOutput(portName, OutputDebug.OpeningError);
                }

                ///CATCH EXCEPTIONS
            }
            catch (System.IO.IOException err)
            {
                if (KFORCE_Manager.instance.verbose_debugLocalizationError)
                    Debug.LogWarning("  - THREAD" + idErrorCode + " EXCEPTION (IO): " + err.Message);
                SetDebugOutput(portName, OutputDebug.PortDoesntExist);
            }
            catch (System.TimeoutException err)
            {
                if (KFORCE_Manager.instance.verbose_debugLocalizationError)
                    Debug.LogWarning("  - THREAD" + idErrorCode + " EXCEPTION (Timeout): " + err.Message);
                SetDebugOutput(portName, OutputDebug.Timeout);
            }
            catch (System.Threading.ThreadAbortException err)
            {
                // The abort is raised again after this block, so the port is closed here.
                if (serialPort != null && serialPort.IsOpen)
                    serialPort.Close();
                if (KFORCE_Manager.instance.verbose_debugLocalizationError)
                    Debug.LogWarning("  - THREAD" + idErrorCode + " EXCEPTION (Abort): " + err.Message);
                SetDebugOutput(portName, OutputDebug.Abort);
            }
            catch (Exception err)
            {
                if (KFORCE_Manager.instance.verbose_debugLocalizationError)
                    Debug.LogWarning("  - THREAD" + idErrorCode + " EXCEPTION: " + err.Message);
                Debug.LogException(err);
                SetDebugOutput(portName, OutputDebug.OpeningError);


            }


            /// end : close thread
            if (KFORCE_Manager.instance.verbose_debugLocalization)
                Debug.Log("  - THREAD" + idErrorCode + ": Thread end ");

            if (serialPort != null && serialPort.IsOpen)
            {
                // 0x10 is sent before closing a port that is still open. The read loop closes the
                // port itself when it gets a verdict, so this only runs when a port was left open.
                SendMessageToPort(serialPort, 0x10, idErrorCode);
                serialPort.Close();
            }

            // A port that gave no plate name, whatever the reason, is probed again after a pause,
            // from the top on this same thread: a jump, not a nested call, so the stack does not
            // grow. This keeps going until the stop flag is raised.
            if (!validPortFound && Thread_Retry())
            {
                goto probe;
            }


            // Clearing this thread's slot is how IsSearching learns that this port's probe has
            // finished. The slot is looked up, as a later search appends threads and a stop
            // removes them.
            int slot = _searchingThreads.IndexOf(Thread.CurrentThread);
            if (slot >= 0)
                _searchingThreads[slot] = null;
        }
       
        private void Update()
        {
            if (_isSearchingStarted)
            {
                // Completion is only checked here on the main thread. The worker threads only fill
                // in the port-name fields, and Unity callbacks and events are then fired from this
                // frame loop.
                if (AllPortsFound())
                {
                    // The threads are stopped before the events are raised, so no probe is still
                    // holding a port when listening starts on the found plates.
                    StopAllThreads();
                    _isSearchingStarted = false;
                    _currentSearchingTime = 0;
                    KFORCE_Manager.instance.SetAllPortsFound(true);
                    KFORCE_Manager.AutoStartListeningFromPlatforms();
                    OnPortsFound.Invoke();
                }
                else
                {
                    // The counter stops at 15 seconds. IsSearchingValid and GetTimeRemaining read
                    // it as the search window.
                    if (_currentSearchingTime < 15)
                    {
                        _currentSearchingTime += Time.deltaTime;
                    }
               }
            }
        }

        public float GetTimeRemaining()
        {
            // Example: 4.2 s elapsed gives 10.8 s remaining. The result is clamped to the range 0
            // to 15, so it never goes negative.
            return Mathf.Clamp(15f - _currentSearchingTime, 0f, 15f);
        }

        /// <summary>
        /// Clear all information and prepare a new searching protocol
        /// </summary>
        private void ResetSearchingProtocol()
        {
            if(KFORCE_Manager.instance.verbose_debugLocalization)
                Debug.Log("Reset searching protocol");
            // The manager is told that the ports are no longer found before the names are cleared,
            // so the two stay in step.
            KFORCE_Manager.instance.SetAllPortsFound(false);
            // Probes of the earlier search are stopped, as they index the port list cleared below.
            StopAllThreads();
            _stopAllThreads = false;

            foundPortNameLeft = string.Empty;
            foundPortNameRight = string.Empty;
            lock (_outputDebugList)
                _outputDebugList.Clear();
            _allExistingPortsOnComputer.Clear();
        }


        private void StopAllThreads()
        {
            if (KFORCE_Manager.instance.verbose_debugLocalization)
                Debug.Log("Stop all threads");

            /// stop the seraching protocol coroutine
            if (c_StartSearchingPlatforms != null)
            {
                StopCoroutine(c_StartSearchingPlatforms);
                c_StartSearchingPlatforms = null;
            }


            _stopAllThreads = true;

            // The list is walked backwards so that RemoveAt does not shift the entries still to be
            // visited.
            for (int i = _searchingThreads.Count-1; i >=0; i--)
            {
                if (_searchingThreads[i] == null)
                {
                    _searchingThreads.RemoveAt(i);
                }
                else
                {
                    // Abort raises ThreadAbortException in the worker, which its catch block
                    // records as an Abort status.
                    _searchingThreads[i].Abort();
                    _searchingThreads[i] = null;
                    _searchingThreads.RemoveAt(i);
                }
            }
        }


        /// <summary>
        /// Check the format of data detected on port
        /// Return 1 if left name
        /// Return 2 if right name
        /// Return -1 if data is unsupported
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int CompatibleName(string data)
        {
            // An empty or null buffer is treated as "need more data" (0), not as an unknown
            // device.
            if (data == null || data == string.Empty)
                return 0;

            // The left name is tested first. If the buffer somehow holds both names, the port is
            // reported as left.
            if (data.Contains(PlatformNameLeft))
                return 1;
            else if (data.Contains(PlatformNameRight))
                return 2;
            else
            {
                foreach (char c in data)
                {
                    // Any character that appears in neither name means the stream cannot be
                    // building up to a plate name, so the device is rejected at once. While every
                    // character still belongs to one of the names, 0 keeps the read loop waiting
                    // for more bytes.
                    if (!PlatformNameLeft.Contains(c.ToString()) && !PlatformNameRight.Contains(c.ToString()))
                        return -1;
                }
                return 0;
            }
        }


        private void SetDebugOutput(string key, OutputDebug value)
        {
            // This is an insert-or-overwrite on the port name. Worker threads call it at the same
            // time as the main thread reads the dictionary, so both take its lock.
            lock (_outputDebugList)
            {
                if (!_outputDebugList.ContainsKey(key))
                    _outputDebugList.Add(key, value);
                else _outputDebugList[key] = value;
            }
        }

        private void SendMessageToPort(SerialPort serialPort, byte message, string portInformation = "")
        {
            if (KFORCE_Manager.instance.verbose_debugLocalization)
                Debug.Log("  - THREAD"+ portInformation +": Send message to port : " + decToHex(message));
            Byte[] data = new Byte[1] { message };
            serialPort.Write(data, 0, 1);
        }

        private string decToHex(int dec)
        {
            // "X" gives uppercase hex. Single digits are padded to two, so 8 becomes "08" and 16
            // becomes "10".
            string hex = dec.ToString("X");
            if (hex.Length == 0)
                return "00";

            if (hex.Length == 1)
                return "0" + hex;

            return hex;
        }

        private bool Thread_Retry()
        {
            if (!_stopAllThreads) /// if all platforms wasn't found
            {
                // The 500 ms pause keeps a failing port from being reopened in a tight loop. The
                // caller then probes again on this same thread rather than starting a new one.
                Thread.Sleep(500);
                return true;
            }
            return false;
        }


        #region Getters

        public bool AllPortsFound()
        {
            // A plate counts as found only when its port-name field is non-empty. Both plates must
            // be found.
            return foundPortNameLeft != string.Empty && foundPortNameRight != string.Empty;
        }

        /// <summary>
        /// Check if process is running and return false if searching is more than 15 seconds
        /// </summary>
        /// <returns></returns>
        public bool IsSearchingValid()
        {
            // This is false once 15 seconds have passed, even if probe threads are still running.
            return IsSearching() && _currentSearchingTime < 15;
        }

        public bool IsSearching()
        {
            foreach (var thread in _searchingThreads)
            {
                if (thread != null)
                    return true;
            }
            return false;
        }

        public string GetDebugInformations()
        {
            /// if searching is not started an no result posted
            if (!_isSearchingStarted && !AllPortsFound())
            {
                return (I2.Loc.LocalizationManager.CurrentLanguage == "French") ? "\nEn attente" : "\nNot searching";
            }

            /// if the thread doesnt have access to the serial ports of the computer
            if (_allExistingPortsOnComputer.Count == 0 && !AllPortsFound())
            {
                return (I2.Loc.LocalizationManager.CurrentLanguage == "French") ? "\nAucun port COM detectés" : "\nCan't find COM ports on computer";
            }

            string output = string.Empty;
            lock (_outputDebugList)
            {
                foreach (var item in _allExistingPortsOnComputer)
                {
                    // Names shorter than five characters, such as "COM3", get two extra spaces to line
                    // up the status column.
                    output += "\n - " + item + ((item.Length < 5) ? "  " : string.Empty) + " : " + Translate(_outputDebugList[item]);
                }
            }
            return output;
        }
        #endregion


        #region Force stop related

        public void ForceStop()
        {
            StopAllThreads();
        }

        private void OnDestroy()
        {
            StopAllThreads();
        }
        private void OnApplicationQuit()
        {
            StopAllThreads();
        }
        #endregion
    }
}
