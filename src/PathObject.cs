using System;

/// <summary>
/// A path entry of SerialiseDirectory; it declares no members of its own.
/// </summary>
[Serializable]
public class PathObject
{
}
