/*
 * Moves calibration sliders toward a shared normalized value over time, running one coroutine at a
 * time. MoveSmoothTo stops any move in progress and starts a new one. The coroutine lerps the six
 * directional sliders from their starting values, while Global and Vertical are set to the target
 * only at the end. While a move runs, C_MoveSmoothTo is non-null, which is what the ForceSliders
 * methods check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace LorreNix.MotionPlatformPackage
{
    public class MotionPlatform_SmoothTransitionSliders : MonoBehaviour
    {
        public Slider Global;
        public Slider Vertical;
        public Slider Front;
        public Slider Back;
        public Slider Left;
        public Slider Right;
        public Slider Bottom;
        public Slider Top;

        /// <summary>
        /// Handle of the move in progress. It is cleared when the coroutine finishes.
        /// </summary>
        private Coroutine C_MoveSmoothTo;

        public void MoveSmoothTo(float value)
        {
            if (C_MoveSmoothTo != null)
                StopCoroutine(C_MoveSmoothTo);
            C_MoveSmoothTo = StartCoroutine(_MoveSmoothTo(value));
        }

        public void ForceSliders_Global(float value)
        {
            if (C_MoveSmoothTo != null)
                return;
        }
        public void ForceSliders_Vertical(float value)
        {
            if (C_MoveSmoothTo != null)
                return;
        }




        private IEnumerator _MoveSmoothTo(float value)
        {
            // The duration is four seconds per unit of gap on Global. Global at 0.25 with a target
            // of 0.75 takes 2 seconds, and a zero gap skips the loop and sets the final values at
            // once.
            float ecart = Mathf.Abs(Global.normalizedValue - value);
            Debug.Log("Ecart : " + ecart);
            float maxTime = ecart * 4f;
            float time = maxTime;
            Debug.Log("MaxTime : " + maxTime);

            // Starting values are captured once, so every frame lerps from the same origin.
            // Missing sliders count as 0 and are skipped when writing.
            float front = Front ? Front.normalizedValue : 0f;
            float back = Back ? Back.normalizedValue : 0f;
            float left = Left ? Left.normalizedValue : 0f;
            float right = Right ? Right.normalizedValue : 0f;
            float bottom = Bottom ? Bottom.normalizedValue : 0f;
            float top = Top ? Top.normalizedValue : 0f;


            float delta = 0;
            while (time > 0f)
            {
                // delta rises from 0 toward 1 as time runs down, and time is reduced by the
                // frame's deltaTime after each end of frame.
                delta = 1f - (time / maxTime);
                LerpNormalizedSlider(Front, front, value, delta);
                LerpNormalizedSlider(Back, back, value, delta);
                LerpNormalizedSlider(Left, left, value, delta);
                LerpNormalizedSlider(Right, right, value, delta);
                LerpNormalizedSlider(Bottom, bottom, value, delta);
                LerpNormalizedSlider(Top, top, value, delta);
                Debug.Log("Delta : " + delta);

                yield return new WaitForEndOfFrame();
                time -= Time.deltaTime;
            }

            // A final pass at delta 1 puts every slider exactly on the target. That includes
            // Global and Vertical, whose start of 0 has no effect at delta 1.
            delta = 1f;
            LerpNormalizedSlider(Global, 0, value, delta);
            LerpNormalizedSlider(Vertical, 0, value, delta);
            LerpNormalizedSlider(Front, front, value, delta);
            LerpNormalizedSlider(Back, back, value, delta);
            LerpNormalizedSlider(Left, left, value, delta);
            LerpNormalizedSlider(Right, right, value, delta);
            LerpNormalizedSlider(Bottom, bottom, value, delta);
            LerpNormalizedSlider(Top, top, value, delta);
            Debug.Log("Delta : " + delta);

            C_MoveSmoothTo = null;
        }

        private void LerpNormalizedSlider(Slider slider, float valueMin, float valueMax, float time)
        {
            if (slider)
                slider.normalizedValue = Mathf.Lerp(valueMin, valueMax, time);
        }

    }
}
