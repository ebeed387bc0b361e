using UnityEngine;

using System;

public class NewLineForFSM : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Returns the platform line separator: "\r\n" on Windows and "\n" elsewhere.
    /// </summary>
    public String GetNewLine()
    {
        return Environment.NewLine;
    }
}
