using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes the date and time at which the exercise really starts, beside the data folder like the
/// other GP files.
/// </summary>
public class RefreshWriteDateFile : MonoBehaviour
{
    public string FileName = "Date.txt";

    public void RefreshWriteDateToFileNow()
    {
        File.WriteAllText(Application.dataPath + "/../" + FileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }
}
