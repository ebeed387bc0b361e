/*
 * Reads a one-line panel number from a text file two folders above the data folder.
 */
using System;
using System.IO;
using UnityEngine;

public class PhysioVR_LoadPannel : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public string GetPannel()
    {
        try
        {
            String path = Application.dataPath + "/../../Pannel.txt";
            StreamReader sr = new StreamReader(path, false);
            String lines = sr.ReadLine();
            sr.Close();

            // Only 1 to 8 are accepted; any other first line, a missing file or any read error
            // returns -1.
            if (lines == "1" || lines == "2" || lines == "3" || lines == "4" || lines == "5" || lines == "6" || lines == "7" || lines == "8")
            {
                return lines;
            }

            return "-1";
        }
        catch { }
        return "-1";
    }
}
