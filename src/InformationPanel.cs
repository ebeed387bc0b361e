/*
 * Shows a frame-rate readout while the component is enabled, using a coroutine started in OnEnable
 * and stopped in OnDisable. At the end of every frame it adds the unscaled frame time and counts
 * the frame. Each half second or more it writes frames divided by elapsed time to the text,
 * colours it against targetFPS, then resets both counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InformationPanel : MonoBehaviour
{
    private const float _updateInterval = 0.5f;
    [SerializeField] public Text Text_FPS;
    private Coroutine c_FPS;
    public int targetFPS = 90;
    public Color goodColor = Color.green;
    public Color warnColor = Color.yellow;
    public Color badColor = Color.red;

    void OnEnable()
    {
        // The guard keeps a second coroutine from starting if OnEnable runs while one is already
        // stored.
        if (c_FPS == null)
        {
            c_FPS = StartCoroutine(_FPS());
        }
    }

    void OnDisable()
    {
        if (c_FPS != null)
        {
            StopCoroutine(c_FPS);
            c_FPS = null;
        }
    }

    private IEnumerator _FPS()
    {
        float timeCount = 0.0f;
        int frameCount = 0;

        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Unscaled time keeps the reading correct when Time.timeScale is changed or zero.
            timeCount += Time.unscaledDeltaTime;
            frameCount++;

            if (timeCount >= _updateInterval)
            {
                float FPS = frameCount / timeCount;
                Text_FPS.text = string.Format("{0:F2} FPS", FPS);

                // With targetFPS 90: above 85 is good, above 60 is warn, anything else is bad.
                Text_FPS.color = FPS > targetFPS - 5 ? goodColor : FPS > targetFPS - 30 ? warnColor : badColor;

                timeCount = 0.0f;
                frameCount = 0;
            }
        }
    }
}
