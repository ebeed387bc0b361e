using UnityEngine;

/// <summary>
/// This Script provides an Opportunity to open a URL via a public function called through a Button Event or similar.
/// </summary>
public class OpenURL : MonoBehaviour
{
    /// <summary>
    /// Called to open an URL.
    /// </summary>
    public void ApplicationOpenURL(string url)
    {
        // Only the empty string is skipped; null still reaches Application.OpenURL.
        if (url != string.Empty)
        {
            Application.OpenURL(url);
        }
    }
}
