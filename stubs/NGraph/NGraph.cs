// Stand-in for NGraph: a graph component with axis ranges and data series. Nothing is drawn; a
// live transient series samples its UpdateValue every UpdateRate seconds at the right end of the
// x range and scrolls older points left, dropping those that leave the range.
using System.Collections.Generic;
using UnityEngine;

public class NGraph : MonoBehaviour
{
    // What the host can read back: the series by name and the ranges (xMin, xMax, yMin, yMax).
    public readonly Dictionary<string, NGraphDataSeries> Series = new Dictionary<string, NGraphDataSeries>();
    public Vector4 Ranges { get; private set; }

    public void setRanges(float xMin, float xMax, float yMin, float yMax)
    {
        Ranges = new Vector4(xMin, xMax, yMin, yMax);
    }

    public T addDataSeries<T>(string name, Color color, Object material) where T : NGraphDataSeries, new()
    {
        var series = new T();
        Series[name] = series;
        return series;
    }

    // After the scripts' Update, so a series shows this frame's value.
    void LateUpdate()
    {
        foreach (NGraphDataSeries s in Series.Values) s.Tick(this, Time.deltaTime);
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
            if (p.x < graph.Ranges.x) Data.RemoveAt(i); else Data[i] = p;
        }
        Data.Add(new Vector2(graph.Ranges.y, UpdateValue));
        m_elapsed = 0f;
    }
}
