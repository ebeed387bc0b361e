using System.IO;
using UnityEngine;

/// <summary>
/// GP (patient management) mode: the GP launched the application, leaving gp.lock beside the data folder.
/// </summary>
public static class GestionPatient
{
    public static bool IsOn()
    {
        return File.Exists(Application.dataPath + "/../gp.lock");
    }
}
