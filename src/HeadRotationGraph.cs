/*
 * Plots up to six time series (pitch, yaw, roll, X, Y, Z) on UI line renderers and shows an
 * average angular speed as text. A series is replaced through a SetPoints method or extended
 * through an AddPoint method, and either call redraws all series through Refresh. Refresh passes
 * each enabled series that has a renderer to RefreshLineRender, then shows or hides each assigned
 * renderer by its flag. RefreshLineRender keeps only the newest nbPointsMax samples, maps each
 * into 0..1 by its bounds pair and spreads them along x.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class HeadRotationGraph : MonoBehaviour
{
    public UILineRenderer LineRenderer_Pitch;
    public UILineRenderer LineRenderer_Yaw;
    public UILineRenderer LineRenderer_Roll;
    public UILineRenderer LineRenderer_X;
    public UILineRenderer LineRenderer_Y;
    public UILineRenderer LineRenderer_Z;

    /// <summary>
    /// In each bounds pair x is the minimum and y the maximum; samples outside are clamped to the
    /// edge before plotting.
    /// </summary>
    public Vector2 bornePitch;
    public Vector2 borneYaw;
    public Vector2 borneRoll;
    public Vector2 borneX;
    public Vector2 borneY;
    public Vector2 borneZ;

    public Text text_AverageSpeed;
    public float averageSpeed;

    public bool Pitch = true;
    public bool Yaw = true;
    public bool Roll = true;
    public bool X = true;
    public bool Y = true;
    public bool Z = true;

    /// <summary>
    /// nbPointsMin fixes the horizontal scale, so a short series fills only the left part of the
    /// graph; nbPointsMax caps how many of the newest samples are drawn.
    /// </summary>
    public int nbPointsMin = 100;
    public int nbPointsMax = 300;

    private List<float> points_Pitch = new List<float>();
    private List<float> points_Yaw = new List<float>();
    private List<float> points_Roll = new List<float>();
    private List<float> points_X = new List<float>();
    private List<float> points_Y = new List<float>();
    private List<float> points_Z = new List<float>();

    /// <summary>
    /// Assumes one sample per physics step, so the sum is divided by count times the fixed
    /// timestep; 50 samples summing 10 degrees at 0.02 s give 10 / (50 * 0.02) = 10 °/s.
    /// </summary>
    public void SetAngles(List<float> list)
    {
        float total_angles = 0;
        for (int i = 0; i < list.Count; i++)
        {
            total_angles += list[i];
        }

        // No sample gives a speed of 0.
        averageSpeed = list.Count > 0 ? total_angles / (list.Count * Time.fixedDeltaTime) : 0;
        text_AverageSpeed.text = "Average speed : " + averageSpeed.ToString("F2") + " °/s";
    }



    public void Refresh()
    {
        if (LineRenderer_Pitch != null && Pitch)
        {
            RefreshLineRender(points_Pitch, LineRenderer_Pitch, bornePitch.x, bornePitch.y);
        }

        if (LineRenderer_Yaw != null && Yaw)
        {
            RefreshLineRender(points_Yaw, LineRenderer_Yaw, borneYaw.x, borneYaw.y);
        }

        if (LineRenderer_Roll != null && Roll)
        {
            RefreshLineRender(points_Roll, LineRenderer_Roll, borneRoll.x, borneRoll.y);
        }

        if (LineRenderer_X != null && X)
        {
            RefreshLineRender(points_X, LineRenderer_X, borneX.x, borneX.y);
        }

        if (LineRenderer_Y != null && Y)
        {
            RefreshLineRender(points_Y, LineRenderer_Y, borneY.x, borneY.y);
        }

        if (LineRenderer_Z != null && Z)
        {
            RefreshLineRender(points_Z, LineRenderer_Z, borneZ.x, borneZ.y);
        }


        // Runs after redrawing; a disabled series keeps its stored samples and is only hidden, so
        // re-enabling it needs another Refresh to redraw.
        if (LineRenderer_Pitch)
            LineRenderer_Pitch.gameObject.SetActive(Pitch);

        if (LineRenderer_Yaw)
            LineRenderer_Yaw.gameObject.SetActive(Yaw);

        if (LineRenderer_Roll)
            LineRenderer_Roll.gameObject.SetActive(Roll);

        if (LineRenderer_X)
            LineRenderer_X.gameObject.SetActive(X);

        if (LineRenderer_Y)
            LineRenderer_Y.gameObject.SetActive(Y);

        if (LineRenderer_Z)
            LineRenderer_Z.gameObject.SetActive(Z);
    }


    /// <summary>
    /// A raised nbPointsMin is written back into nbPointsMax, so the change persists on the
    /// component.
    /// </summary>
    public void RefreshLineRender(List<float> rawPoints, UILineRenderer lineRenderer, float min, float max)
    {
        // Change the settings if the boundaries are conflicting
        if (nbPointsMax < nbPointsMin)
        {
            nbPointsMax = nbPointsMin;
        }

        // Selection of the points
        List<Vector2> points = new List<Vector2>();

        List<float> rawPointsLimited = null;
        // With 350 samples and nbPointsMax 300, GetRange(50, 300) keeps the newest 300.
        if (rawPoints.Count > nbPointsMax)
        {
            // Keep only last values
            rawPointsLimited = rawPoints.GetRange(rawPoints.Count - nbPointsMax, nbPointsMax);
        }
        else
        {
            rawPointsLimited = rawPoints;
        }

        // With nbPointsMin 100 and 40 samples, nbPoints is 100 and x is i / 99, so the 40 points
        // span only the left ~39% of the width; slots beyond the sample count stay empty.
        int nbPoints = Mathf.Max(nbPointsMin, rawPointsLimited.Count);

        for (int i = 0; i < nbPoints; i++)
        {
            if (i < rawPointsLimited.Count)
            {
                // Select point from limited range
                float current_y = GetNormalized(rawPointsLimited[i], min, max);
                points.Add(new Vector2(i / (float)(nbPoints - 1), current_y));
            }
        }

        // Apply points to the line renderer
        lineRenderer.Points = points.ToArray();
    }

    /// <summary>
    /// Clears the lists in place, so a list handed in through a SetPoints method is emptied for its
    /// caller too.
    /// </summary>
    public void Reset()
    {
        points_Pitch.Clear();
        points_Yaw.Clear();
        points_Roll.Clear();
        points_X.Clear();
        points_Y.Clear();
        points_Z.Clear();

        Refresh();
    }

    /// <summary>
    /// Stores the caller's list itself rather than a copy, so later AddPoint or Reset calls change
    /// that list and caller edits appear on the next Refresh.
    /// </summary>
    public void SetPointsPitch(List<float> points)
    {
        points_Pitch = points;
        Refresh();
    }
    public void SetPointsYaw(List<float> points)
    {
        points_Yaw = points;

        Refresh();
    }
    public void SetPointsRoll(List<float> points)
    {
        points_Roll = points;

        Refresh();
    }

    public void SetPointsX(List<float> points)
    {
        points_X = points;

        Refresh();
    }
    public void SetPointsY(List<float> points)
    {
        points_Y = points;

        Refresh();
    }
    public void SetPointsZ(List<float> points)
    {
        points_Z = points;

        Refresh();
    }

    /// <summary>
    /// Every single added sample redraws all six series.
    /// </summary>
    public void AddPointPitch(float value)
    {
        points_Pitch.Add(value);

        Refresh();
    }
    public void AddPointYaw(float value)
    {
        points_Yaw.Add(value);

        Refresh();
    }
    public void AddPointRoll(float value)
    {
        points_Roll.Add(value);

        Refresh();
    }

    public void AddPointX(float value)
    {
        points_X.Add(value);

        Refresh();
    }
    public void AddPointY(float value)
    {
        points_Y.Add(value);

        Refresh();
    }
    public void AddPointZ(float value)
    {
        points_Z.Add(value);

        Refresh();
    }

    /// <summary>
    /// Clamps, then maps linearly: with min -90 and max 90, a value of 45 gives (45 + 90) / 180 =
    /// 0.75.
    /// </summary>
    private float GetNormalized(float value, float min, float max)
    {
        float clampValue = Mathf.Clamp(value, min, max);
        float ratio = (clampValue - min) / (max - min);

        return ratio;
    }
}
