// Stand-in for NGraph: a graph component with axis ranges and data series. Nothing is drawn; a
// live transient series samples its UpdateValue every UpdateRate seconds at the right end of the
// x range and scrolls older points left, dropping those that leave the range.
using System.Collections.Generic;
using UnityEngine;

public class NGraph : MonoBehaviour
{
    readonly List<NGraphDataSeries> m_series = new List<NGraphDataSeries>();
    internal float m_xMin, m_xMax;

    // The y range only frames the drawing.
    public void setRanges(float xMin, float xMax, float yMin, float yMax)
    {
        m_xMin = xMin;
        m_xMax = xMax;
    }

    public T addDataSeries<T>(string name, Color color, Object material) where T : NGraphDataSeries, new()
    {
        var series = new T();
        m_series.Add(series);
        return series;
    }

    // After the scripts' Update, so a series shows this frame's value.
    void LateUpdate()
    {
        foreach (NGraphDataSeries s in m_series) s.Tick(this, Time.deltaTime);
    }
}

public abstract class NGraphDataSeries
{
    internal abstract void Tick(NGraph graph, float dt);
}

public class NGraphDataSeriesXyLiveTransient : NGraphDataSeries
{
    float m_elapsed;

    public List<Vector2> Data { get; set; } = new List<Vector2>();
    public float UpdateRate { get; set; }
    public float UpdateValue { get; set; }

    internal override void Tick(NGraph graph, float dt)
    {
        m_elapsed += dt;
        if (m_elapsed < UpdateRate) return;
        for (int i = Data.Count - 1; i >= 0; i--)
        {
            Vector2 p = Data[i] - new Vector2(m_elapsed, 0f);
            if (p.x < graph.m_xMin) Data.RemoveAt(i); else Data[i] = p;
        }
        Data.Add(new Vector2(graph.m_xMax, UpdateValue));
        m_elapsed = 0f;
    }
}
