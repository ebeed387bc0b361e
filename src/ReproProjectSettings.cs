using UnityEngine;

/// <summary>
/// A Scriptable object to hold monobilty project settings
/// </summary>
public class ReproProjectSettings : ScriptableObject
{
    /// <summary>
    /// Project Name
    /// </summary>
    public string ProjectName;

    /// <summary>
    /// Project Path
    /// </summary>
    public string ProjectPath;

    /// <summary>
    /// Should the project be opened in Unity on Generation 
    /// </summary>
    public bool OpenProject;

    /// <summary>
    /// A multipilier for shraking I2 textures on import
    /// </summary>
    public int TextureScale;
    /// <summary>
    /// A struct for pair of Repro asset type and location 
    /// </summary>
    [System.Serializable]
    public struct InputItem
    {
        /// <summary>
        /// Paired with AssetPath; each entry of InputFiles and ProjectFiles carries both.
        /// </summary>
        public ReproProjectAssetType AssetType;
        /// <summary>
        /// Location of the asset that Repro adds to the new project.
        /// </summary>
        public string AssetPath;
    }

    /// <summary>
    /// a list of file that will be added by repro to the new project
    /// </summary>
    public InputItem[] InputFiles;
    
    /// <summary>
    /// a list of file that will be included in the project root folder
    /// </summary>
    public InputItem[] ProjectFiles;
}
