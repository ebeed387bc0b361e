using System;
using System.Collections.Generic;
using System.IO;
using iTS.Device;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The GP's files as classes, through Json.NET.
/// </summary>
public static class CommunicationManager
{
    /// <summary>
    /// The file's content as an object of the given type; null when the file is missing or
    /// malformed, which is logged as a warning when warn is set.
    /// </summary>
    public static object ImportClass(string path, Type type, bool warn)
    {
        try
        {
            return JsonConvert.DeserializeObject(File.ReadAllText(path), type);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
        {
            if (warn) Debug.LogWarning("Can't import " + path + " : " + e.Message);
            return null;
        }
    }
}

/// <summary>
/// A GP file: the session's parameters.
/// </summary>
public class CommunicationSettings
{
    public DeviceSettings Settings;
}

/// <summary>
/// The content of a director parameter choosing among options (the environment dropdown).
/// </summary>
public class DropdownInfo
{
    public List<string> Options;
    public int IndexSelected;
}
