/*
 * Stores one tare baseline per serial port in a JSON file named Tare.config, one folder above
 * Application.dataPath, so a zero reference survives restarts. GetTare reads the whole file,
 * parses it into a BaseLineList and returns the entry for the port, or null. SetTare reads the
 * file the same way, replaces or appends the port's entry and rewrites the whole file. The two
 * methods share only the file, so a saved tare is what the next GetTare reads.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LorreNix.KFORCEPackage;

namespace LorreNix.KFORCEPackage
{
    public class KFORCE_FileManager : MonoBehaviour
    {
        #region Data

        /// <summary>
        /// JsonUtility cannot serialize dictionaries, so the port-to-baseline map is a serializable
        /// list of pairs searched linearly by port name; with duplicate names every lookup hits the
        /// first match.
        /// </summary>
        [System.Serializable]
        public class BaseLineList
        {
            [System.Serializable]
            public class BaseLine
            {
                public string portName;
                /// <summary>
                /// JsonUtility does not serialize DateTime, so only the float fields of the tick
                /// round-trip through the file.
                /// </summary>
                public KFORCE_Listener.Data.TickInformation baseLine;
            }

            public List<BaseLine> baseLineList = new List<BaseLine>();

            public bool ContainsKey(string key)
            {
                return baseLineList.Find(x => x.portName == key) != null;
            }
            /// <summary>
            /// Find yields null for a missing port, so GetValue and SetValue throw
            /// NullReferenceException unless ContainsKey was checked first, as both tare methods
            /// do.
            /// </summary>
            public KFORCE_Listener.Data.TickInformation GetValue(string key)
            {
                return baseLineList.Find(x => x.portName == key).baseLine;
            }
            public void SetValue(string key,KFORCE_Listener.Data.TickInformation value)
            {
                baseLineList.Find(x => x.portName == key).baseLine = value;
            }
            /// <summary>
            /// Appends without looking for an existing entry; SetTare calls it only after
            /// ContainsKey returned false.
            /// </summary>
            public void AddValue(string key, KFORCE_Listener.Data.TickInformation value)
            {
                baseLineList.Add(new BaseLine() { baseLine = value, portName = key });
            }
        }

        #endregion

        #region Tare file

        public static KFORCE_Listener.Data.TickInformation GetTare(string portName)
        {
            // In a build dataPath is the Data folder, so the file sits next to it; in the Editor
            // it lands in the project root.
            string path = Application.dataPath + "/../Tare.config";
            
            if (File.Exists(path))
            {
                try
                {
                    StreamReader reader = new StreamReader(path);
                    string text = reader.ReadToEnd();
                    reader.Close();
                    // An empty file makes FromJson return null and ContainsKey then throws; that
                    // and any read or parse error land in the silent catch, so the result is null
                    // just as for a missing file or port.
                    BaseLineList baseLineList = JsonUtility.FromJson<BaseLineList>(text);

                    if (baseLineList.ContainsKey(portName))
                    {
                        return baseLineList.GetValue(portName);
                    }
                }
                catch (System.Exception)
                {
                    
                }
            }

            // Null means no stored baseline, which _AutoStartTare in the listener takes as the cue
            // to tare afresh.
            return null;
        }
        public static void SetTare(string portName, KFORCE_Listener.Data.TickInformation value)
        {
            string path = Application.dataPath + "/../Tare.config";
            if (File.Exists(path))
            {
                try
                {
                    StreamReader reader = new StreamReader(path);
                    string text = reader.ReadToEnd();
                    reader.Close();
                    // An empty file parses to null and is written afresh.
                    BaseLineList baseLineList = JsonUtility.FromJson<BaseLineList>(text) ?? new BaseLineList();

                    if (baseLineList.ContainsKey(portName))
                    {
                        baseLineList.SetValue(portName, value);
                    }
                    else
                    {
                        baseLineList.AddValue(portName, value);
                    }

                    // The whole list is written pretty-printed, and append false replaces the
                    // file's previous contents.
                    string json = JsonUtility.ToJson(baseLineList, true);
                    StreamWriter writer = new StreamWriter(path, false);
                    writer.Write(json);
                    writer.Close();
                }
                catch (System.Exception ex)
                {
                    // Read, parse and write errors are logged and the tare is not saved; the
                    // baseline the caller already set in memory stays.
                    Debug.LogException(ex);
                }
            }
            else
            {
                // Without a file the list starts empty, so the entry is added and the file
                // created; errors on this path are not caught and reach the caller.
                BaseLineList baseLineList = new BaseLineList();      
                
                if (baseLineList.ContainsKey(portName))
                {
                    baseLineList.SetValue(portName, value);
                }
                else
                {
                    baseLineList.AddValue(portName, value);
                }

                StreamWriter writer = new StreamWriter(path, false);
                writer.Write(JsonUtility.ToJson(baseLineList, true));
                writer.Close();
            }
        }

        #endregion
    }
}
