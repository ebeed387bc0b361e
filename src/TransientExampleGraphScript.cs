/*
 * Feeds a live transient series on the attached graph with a sine wave and can save numbered
 * screenshots about every half second. Awake finds the graph, sets its ranges and registers the
 * series. Update returns early if no graph was found, then pushes a new value and, when
 * TakeScreenShots is set, counts elapsed time toward the next capture.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TransientExampleGraphScript : MonoBehaviour
{
    public bool TakeScreenShots;
    private NGraph mGraph;
    private NGraphDataSeriesXyLiveTransient mSeries1;
    private float mLastShot;

    private void Awake()
    {
        mGraph = gameObject.GetComponent<NGraph>();
        
        if (mGraph == null)
        {
            Debug.LogWarning("NGraph component not found.  Aborting.");
            return;
        }
        mGraph.setRanges(-10f, 0f, -8f, 8f);

        List<Vector2> series1 = new List<Vector2>();
        mSeries1 = mGraph.addDataSeries<NGraphDataSeriesXyLiveTransient>("Transient", Color.green, null);
        mSeries1.Data = series1;
        mSeries1.UpdateRate = 0.005f;
    }

    private int screenshotCount;

    public void Update()
    {
        if (mGraph == null)
        {
            return;
        }
        
        // Values swing between -7 and 7, repeating about every 6.28 seconds of game time.
        mSeries1.UpdateValue = Mathf.Sin(Time.time) * 7f;

        if (!TakeScreenShots)
        {
            return;
        }

        mLastShot += Time.deltaTime;

        if (mLastShot > 0.5f)
        {
            // Resetting to zero drops leftover time, so captures come slightly more than half a
            // second apart.
            mLastShot = 0f;
            string path;

            // increment and set path
            do
            {
                // The counter persists between captures and skips any number whose file already
                // exists, so images from earlier runs are not overwritten.
                screenshotCount++;
                path = "transient_" + screenshotCount + ".png";
            } while (File.Exists(path));

            // capture screenshot
            ScreenCapture.CaptureScreenshot(path);
        }
    }
}
