/*
 * Turns pitch, roll and heave into lengths for four actuators and streams them to the platform
 * over a serial port. BeginMotionControl must succeed first: it opens and configures the port and
 * sends a power-cap frame at 100 percent. Each SendPosition call limits tilt according to heave
 * and scales it by the tilt angles the actuator stroke allows. It then computes each actuator's
 * length from the platform geometry, clamps it to the security range around mid-stroke, divides it
 * by the actuator length and sends the resulting 0..1 fractions as a 12-byte frame. Dispose or
 * finalization parks the actuators and closes the port.
 */
using System;
using System.IO.Ports;
using UnityEngine;
using LorreNix.Debugger;
using Debug = LorreNix.Debugger.Debug;

namespace LorreNix.MotionPlatformPackage
{
    namespace Prosimu_P5MP
    {
        [Serializable]
        public class Prosimu_P5MP_CommunicationManager : IDisposable
        {
            /// <summary>
            /// Platform and actuator sizes in meters, plus the share of actuator stroke allowed for
            /// motion; the only constructor sets all four.
            /// </summary>
            float? _platformLengthMeters = null;
            float? _platformWidthMeters = null;
            float? _verrinsLengthMeters = null;
            float? _securityPercentage = null;

            bool _isLoaded = false;
            SerialPort _serialPort;
            /// <summary>
            /// Actuator 1's last 16-bit value, recorded each time a frame is built from -1..1
            /// values.
            /// </summary>
            int lastVerrin1LogicalValue;

            /// <summary>
            /// Full scale of a 16-bit actuator value.
            /// </summary>
            int ConvertToLogicalValue = 65535;

            public Prosimu_P5MP_CommunicationManager(float platformLengthMeters, float platformWidthMeters, float verrinsLengthMeters, float securityPercentage = 0.95f)
            {
                _platformLengthMeters = platformLengthMeters;
                _platformWidthMeters = platformWidthMeters;
                _verrinsLengthMeters = verrinsLengthMeters;
                _securityPercentage = securityPercentage;
            }

            public bool BeginMotionControl(string COMPortName)
            {
                // Opens at a 100 percent power cap and also stores the result in _isLoaded.
                _isLoaded = OpenSerialPort(COMPortName, 100);
                return _isLoaded;
            }

            public void SendPosition(float pitch, float roll, float heave)
            {
                // Pitch and roll of 1 mean the full allowed tilt, and heave of 1 means half the
                // actuator length. The returned 0..1 fractions of actuator length are scaled to
                // 0..65535 by the logical-value constructor.
                float[] verrinValues = GetVerrinValues(pitch, roll, heave);
                Prosimu_P5MP_LogicalValues pistonvalue = new Prosimu_P5MP_LogicalValues(verrinValues);
                SendValuesToPlatform(pistonvalue);
            }
            #region getters
            public float GetVerrinMaxSize()
            {
                // Usable stroke is the actuator length times the security share clamped to 0..1;
                // for example, 0.2 m at 0.95 gives 0.19 m.
                return _verrinsLengthMeters.Value * Mathf.Clamp01(_securityPercentage.Value);
            }
            public float GetVerrinMiddlePosition() //position 0.5 par défaut
            {
                return _verrinsLengthMeters.Value / 2;
            }
            public float GetVerrinMin()
            {
                // Min and max sit half the usable stroke either side of mid-stroke, so a 0.2 m
                // actuator gets 0.1 ± 0.095, that is 0.005 to 0.195 m.
                return GetVerrinMiddlePosition() - GetVerrinMaxSize() / 2;
            }
            public float GetVerrinMax()
            {
                return GetVerrinMiddlePosition() + GetVerrinMaxSize() / 2;
            }
            public float GetPlatformLengthMeters()
            {
                return _platformLengthMeters.Value;
            }
            public float GetPlatformWidthMeters()
            {
                return _platformWidthMeters.Value;
            }
            public float GetVerrinLengthMeters()
            {
                return _verrinsLengthMeters.Value;
            }
            public bool IsLoaded()
            {
                return _isLoaded;
            }
            #endregion
            public void Dispose()
            {
                Destructor();
                GC.SuppressFinalize(this);
            }
            ~Prosimu_P5MP_CommunicationManager()
            {
                Destructor();
            }
            private void Destructor()
            {
                // Dispose and the finalizer both end here. Dispose suppresses finalization, and
                // the IsOpen check means a port that is already closed gets no parking frame.
                if (_serialPort != null)
                    if (_serialPort.IsOpen)
                    {
                        // Parks all four actuators near the bottom (-1..1, held within the
                        // security range) before closing, so the seat does not stay raised once
                        // the link is gone.
                        SendValuesToPlatform(new float[] { -0.98f, -0.98f, -0.98f, -0.98f });
                        _serialPort.Close();
                    }
            }

            /// <summary>
            /// Largest tilt reachable when an actuator travels its whole usable stroke, in degrees:
            /// atan(stroke / length) for x and atan(stroke / width) for y. A 0.19 m stroke over a 1
            /// m length gives about 10.8°.
            /// </summary>
            public Vector2 GetRealMaxAmplitudes()
            {
                #region Calculate
                float depth_RightLeft = GetVerrinMaxSize(); //Vertical depth during run-time
                float length = GetPlatformLengthMeters(); //Platform Length

                float depth_FrontBack = GetVerrinMaxSize(); //Vertical depth during run-time
                float width = GetPlatformWidthMeters(); //Platform Width

                //Compute Max angle in deg
                float maxAngle_RightLeft = Mathf.Atan(depth_RightLeft / length) * Mathf.Rad2Deg;
                float maxAngle_FrontBack = Mathf.Atan(depth_FrontBack / width) * Mathf.Rad2Deg;

                #endregion

                Vector2 maxAngle = new Vector2(maxAngle_RightLeft, maxAngle_FrontBack);

                return maxAngle;
            }

            /// <summary>
            /// Clamps each angle to its own limit, then adds up the share of each limit used. When
            /// that sum exceeds 1, both limits are divided by it so the pair fits inside a diamond.
            /// Limits of 10° (x, pitch) and 8° (y, roll) with pitch 6° and roll 6° give 0.6 + 0.75
            /// = 1.35, so the limits become about 7.41° and 5.93°.
            /// </summary>
            public Vector2 GetRelativesMaxAmplitudes(float pitch, float roll)
            {
                float maxHeadingPlatform2 = GetRealMaxAmplitudes().x; //Pitch
                float maxHeadingPlatform = GetRealMaxAmplitudes().y; //Roll

                roll = Mathf.Clamp(roll, -maxHeadingPlatform, maxHeadingPlatform);
                pitch = Mathf.Clamp(pitch, -maxHeadingPlatform2, maxHeadingPlatform2);

                #region idkwhatisthatelse
                float max = (Mathf.Abs(pitch) / maxHeadingPlatform2) + (Mathf.Abs(roll) / maxHeadingPlatform);

                maxHeadingPlatform2 = max <= 1 ? maxHeadingPlatform2 : maxHeadingPlatform2 / max;
                maxHeadingPlatform = max <= 1 ? maxHeadingPlatform : maxHeadingPlatform / max;
                #endregion

                return new Vector2(maxHeadingPlatform2, maxHeadingPlatform);
            }

            public Vector2 GetPitchRollFromTransform(Transform platform)
            {
                // Local Euler angles come back in 0..360, so values above 180 are shifted to
                // negatives and 350° reads as -10°. The x angle is taken as pitch and z as roll.
                float pitch = platform.localEulerAngles.x > 180f ? platform.localEulerAngles.x - 360f : platform.localEulerAngles.x;
                float roll = platform.localEulerAngles.z > 180f ? platform.localEulerAngles.z - 360f : platform.localEulerAngles.z;

                Vector2 maximums = GetRelativesMaxAmplitudes(pitch, roll);

                // With the example limits above, pitch 6° stays 6° and roll 6° becomes about
                // 5.93°.
                return new Vector2(Mathf.Clamp(pitch, -maximums.x, maximums.x), Mathf.Clamp(roll, -maximums.y, maximums.y));
            }

            public float[] GetVerrinSizesFromAnglesAndUp(float pitch, float roll, float up)
            {
                float[] verrinSizes = new float[4];

                // Sign of each actuator's pitch and roll offset: row 0 multiplies the pitch term
                // and row 1 the roll term. Actuator 0 lowers with pitch and rises with roll, while
                // actuator 2 does the reverse.
                float[,] rapportDesPointsDePivot = new float[2, 4] {
                { -1, -1, +1, +1 },
                { +1, -1, -1, +1 }
            };

                for (int i = 0; i < verrinSizes.Length; i++)
                {
                    // Each length is mid-stroke plus half the platform length times tan(pitch)
                    // plus half the width times tan(roll). For a 0.2 m actuator on a 1 m long
                    // platform, pitch 5° and roll 0 give 0.1 - 0.044 = 0.056 m for actuators 0 and
                    // 1, and 0.144 m for actuators 2 and 3.
                    verrinSizes[i] = GetVerrinMiddlePosition() + rapportDesPointsDePivot[0, i] * (GetPlatformLengthMeters() / 2) * Mathf.Tan(pitch * Mathf.Deg2Rad);
                    verrinSizes[i] += (rapportDesPointsDePivot[1, i] * (GetPlatformWidthMeters() / 2) * Mathf.Tan(roll * Mathf.Deg2Rad));
                    // Heave is already in meters here and is added before clamping, so a large
                    // heave pins all four actuators at GetVerrinMin or GetVerrinMax.
                    verrinSizes[i] = Mathf.Clamp(verrinSizes[i] + up, GetVerrinMin(), GetVerrinMax());
                }

                return verrinSizes;
            }

            public float[] GetVerrinValues(float[] verrinSizes)
            {
                for (int i = 0; i < verrinSizes.Length; i++)
                {
                    // Divides in place, so the caller's array is changed and returned; 0.056 m on
                    // a 0.2 m actuator becomes 0.28.
                    verrinSizes[i] = verrinSizes[i] / GetVerrinLengthMeters();
                }
                return verrinSizes;
            }

            public float[] GetVerrinValues(float pitch, float roll, float up)
            {
                Vector2 amplitudeMax = GetRealMaxAmplitudes();

                Vector2 pitchRollCopy = new Vector2(pitch, roll);

                // Largest allowed length of the pitch/roll vector for this heave: 1 at heave 0,
                // about 0.54 at ±0.1, 0.3 at ±0.5 and 0 at ±1. The allowed tilt therefore shrinks
                // as heave moves away from zero.
                float maxLength = Mathf.Clamp01(0.25f * Mathf.Log10(1 / Mathf.Abs(up) - 1) + 0.3f);
                float pitchRollMagnitude = pitchRollCopy.magnitude;

                if (pitchRollMagnitude > maxLength)
                {
                    // Only the length is cut and the direction is kept, so pitch 0.6 and roll 0.8
                    // at heave 0.5 become 0.18 and 0.24.
                    pitchRollCopy = (pitchRollCopy / pitchRollMagnitude) * maxLength;
                }

                // Normalized tilt becomes degrees through the x and y limits, and heave becomes
                // meters as up times half the actuator length.
                float[] verrinSizes = GetVerrinSizesFromAnglesAndUp(pitchRollCopy.x * amplitudeMax.x, pitchRollCopy.y * amplitudeMax.y, up * GetVerrinLengthMeters() / 2);

                return GetVerrinValues(verrinSizes);
            }

            #region SerialPort
            public bool OpenSerialPort(string COMPortName)
            {
                #region Open and configure serial port
                // Both overloads configure the port the same way: 19200 baud, 8 data bits, no
                // parity, two stop bits, no handshake, with RTS and DTR raised.
                _serialPort = new SerialPort(COMPortName);

                // Configure Serial Port
                _serialPort.BaudRate = 19200;
                _serialPort.DataBits = 8;
                _serialPort.Parity = Parity.None;
                _serialPort.StopBits = StopBits.Two;
                _serialPort.RtsEnable = true;
                _serialPort.Handshake = Handshake.None;
                _serialPort.DtrEnable = true;
                #endregion

                try
                {
                    #region prepare commands
                    //limit the upstroke of verrin
                    string[] hex_Set = { "AA", "01", "04", "DA", "27", "00", "00", "00", "00", "00", "55", "00" };

                    //Set verrin 1 to max speed
                    string[] hex_VER1 = { "AA", "01", "04", "19", "e6", "00", "00", "00", "00", "00", "55", "00" };

                    //set power cap to one 
                    string[] hex_VER1one = { "AA", "01", "04", "05", "1f", "00", "00", "00", "00", "00", "55", "00"};
                    #endregion
                    // send command Hex
                    Debug.Log("Trying to open serial port " + COMPortName, "PlatformCommunicationManager", DebugType.PLATFORM);
                    // If Open throws, the catch logs the error, clears _isLoaded and returns
                    // false.
                    _serialPort.Open();
                    Debug.Log("Serial port opened", "PlatformCommunicationManager", DebugType.PLATFORM);
                    _isLoaded = true;

                    SendHexToPlatform(hex_VER1one);


                    return true;
                }
                catch (Exception e)
                {
                    Debug.LogError("Unable to establish communication with the platform : " + e.Message, "PlatformCommunicationManager", DebugType.PLATFORM);
                    _isLoaded = false;
                    return false;
                }
            }
            public bool OpenSerialPort(string COMPortName, int powerCap)
            {
                #region Open and configure serial port
                _serialPort = new SerialPort(COMPortName);

                // Configure Serial Port
                _serialPort.BaudRate = 19200;
                _serialPort.DataBits = 8;
                _serialPort.Parity = Parity.None;
                _serialPort.StopBits = StopBits.Two;
                _serialPort.RtsEnable = true;
                _serialPort.Handshake = Handshake.None;
                _serialPort.DtrEnable = true;
                #endregion

                try
                {
                    Debug.Log("Trying to open serial port " + COMPortName, "PlatformCommunicationManager", DebugType.PLATFORM);
                    _serialPort.Open();
                    Debug.Log("Serial port opened", "PlatformCommunicationManager", DebugType.PLATFORM);
                    _isLoaded = true;
                    // A cap of zero is raised to 1 percent.
                    if (powerCap == 0)
                        powerCap = 1;
                    // Percent is scaled to 16 bits: 100 gives FFFF and 50 gives 7FFF. The "0" pad
                    // gives four hex digits to a scaled value below 0x1000: 1 gives "028F".
                    string hexa = (65535 * powerCap) / 100 < 4096 ? "0" + ((65535 * powerCap) / 100).ToString("X") : ((65535 * powerCap) / 100).ToString("X");
                    // The scaled cap fills bytes 3 and 4 of the command frame, high byte first, so
                    // 100 gives FF FF.
                    SendHexToPlatform(new string[] { "AA", "01", "04", hexa.Substring(0, 2), hexa.Substring(2, 2), "00", "00", "00", "00", "00", "55", "00" });
                    return true;
                }
                catch (Exception e)
                {
                    Debug.LogError("Unable to establish communication with the platform : " + e.Message, "PlatformCommunicationManager", DebugType.PLATFORM);
                    _isLoaded = false;
                    return false;
                }
            }
            /// <summary>
            /// Writes the whole 12-byte frame in one call. Any exception from the write, including
            /// one from a port that was never opened, is logged and not rethrown.
            /// </summary>
            internal void SendHexToPlatform(string[] hex)
            {
                byte[] bytes = GetBytesFromHex(hex);
                try
                {
                    _serialPort.Write(bytes, 0, bytes.Length);
                }
                catch (Exception e)
                {
                    Debug.LogError("Can't send message : " + e.Message, "PlatformCommunicationManager", DebugType.PLATFORM);
                }
            }

            /// <summary>
            /// Encodes four -1..1 values, held within ±_securityPercentage, and writes the frame
            /// one byte per call; failures are logged, not thrown.
            /// </summary>
            internal void SendValuesToPlatform(float[] values)
            {
                byte[] bytes = GetBytesFromValues(values);
                try
                {
                    foreach (byte b in bytes)
                    {
                        _serialPort.Write(new byte[] { b }, 0, 1);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Can't send message : " + e.Message, "PlatformCommunicationManager", DebugType.PLATFORM);
                }
            }
            /// <summary>
            /// Writes a frame built from already-scaled 16-bit values, one byte per call; the
            /// values are sent as they are, with no security clamp at this step.
            /// </summary>
            internal void SendValuesToPlatform(Prosimu_P5MP_LogicalValues prosimu_P5MP_LogicalValues)
            {
                byte[] bytes = prosimu_P5MP_LogicalValues.ToByteArray();

                try
                {
                    foreach (byte b in bytes)
                    {
                        _serialPort.Write(new byte[] { b }, 0, 1);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Can't send message : " + e.Message, "PlatformCommunicationManager", DebugType.PLATFORM);
                }
            }

            /// <summary>
            /// Builds the same frame as SendValuesToPlatform(float[]) but only logs it, as hex
            /// pairs separated by spaces.
            /// </summary>
            internal void DebugSendValuesToPlatform(float[] values)
            {
                byte[] bytes = GetBytesFromValues(values);
                Debug.Log("Send bytes : " + BitConverter.ToString(bytes).Replace("-", " "), "PlatformCommunicationManager", DebugType.PLATFORM);
            }
            #region Transform pitch, roll and up in bytes array
            private byte[] GetBytesFromHex(string[] Hex)
            {
                // Always returns 12 bytes, parsing each string as base 16; a shorter hex array
                // leaves the remaining bytes zero.
                byte[] bytes = new byte[12];
                for (int i = 0; i < Hex.Length; i++)
                {
                    bytes[i] = Convert.ToByte(Hex[i], 16);
                }
                return bytes;
            }
            private byte[] GetBytesFromValues(float[] pistonsValue)
            {
                // Needs at least four values, because bytes 2 to 9 read four hex strings.
                int[] logicalValues = GetPistonsLogicalValueFromValue(pistonsValue);
                lastVerrin1LogicalValue = logicalValues[0];
                string[] pistonsHex = GetPistonsHexFromLogicalValues(logicalValues);

                byte[] bytes = new byte[12];
                // Frame layout: AA 02, then four 16-bit values high byte first, then 55 00. A
                // value of 32768 becomes "8000" and is sent as 0x80 0x00.
                bytes[0] = Convert.ToByte("AA", 16); //0xAA
                bytes[1] = Convert.ToByte("02", 16); //0x02
                bytes[2] = Convert.ToByte(pistonsHex[0].Substring(0, 2), 16);
                bytes[3] = Convert.ToByte(pistonsHex[0].Substring(2, 2), 16);
                bytes[4] = Convert.ToByte(pistonsHex[1].Substring(0, 2), 16);
                bytes[5] = Convert.ToByte(pistonsHex[1].Substring(2, 2), 16);
                bytes[6] = Convert.ToByte(pistonsHex[2].Substring(0, 2), 16);
                bytes[7] = Convert.ToByte(pistonsHex[2].Substring(2, 2), 16);
                bytes[8] = Convert.ToByte(pistonsHex[3].Substring(0, 2), 16);
                bytes[9] = Convert.ToByte(pistonsHex[3].Substring(2, 2), 16);
                bytes[10] = Convert.ToByte("55", 16); //0x55
                bytes[11] = Convert.ToByte("00", 16); //0x00

                return bytes;
            }
            private int[] GetPistonsLogicalValueFromValue(float[] values)
            {
                int[] logicalValues = new int[values.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    // Clamps to ±_securityPercentage, then maps -1..1 onto 0..65535: 0 gives
                    // 32767.5, which rounds to 32768, and 0.95 gives 63897.
                    float realValue = Mathf.Clamp(values[i], -_securityPercentage.Value, _securityPercentage.Value);
                    realValue = (1f + realValue) * ConvertToLogicalValue / 2f;
                    //cast to int
                    logicalValues[i] = Mathf.RoundToInt(Mathf.Clamp(realValue, 0, ConvertToLogicalValue));
                }

                return logicalValues;
            }

            private string[] GetPistonsHexFromLogicalValues(int[] pistonsValue)
            {
                string[] pistonsHex = new string[pistonsValue.Length];

                for (int i = 0; i < pistonsValue.Length; i++)
                {
                    // X4 pads to four uppercase hex digits, which the frame builder splits into
                    // two bytes.
                    pistonsHex[i] = pistonsValue[i].ToString("X4");
                }

                return pistonsHex;
            }

            public void SetPowerCap(int COMPort, int powerCap)
            {
                Debug.Log("Closing serial port");
                // Reopening reconfigures the port and sends the new cap frame; the port number
                // becomes a device path such as \\.\COM3.
                CloseSerialPort();
                Debug.Log("Openning serial port " + COMPort);
                OpenSerialPort(@"\\.\COM" + COMPort, powerCap);
                Debug.Log("Success at openning serial port " + COMPort);
            }

            public bool CloseSerialPort()
            {
                // Any exception, including one from a port that was never opened, is logged and
                // reported as false.
                try
                {
                    _serialPort.Close();
                    return true;
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                    return false;
                }
            }
            #endregion
            #endregion
        }
    }
}
