/*
 * Drives a motion platform from numeric-keypad input: each keypad key sets a target two-axis
 * modifier, and a coroutine moves the current modifier toward it after a configurable delay.
 * Update reads the delay from an optional slider, restarts the coroutine when the target changes,
 * and sends the current modifier to the active platform controller every frame, while OnDestroy
 * releases the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LorreNix.Debugger;

namespace LorreNix.MotionPlatformPackage
{
    public class CurvedWorldToPlateformManager : MonoBehaviour
    {
        /// <summary>
        /// Seconds to wait before the platform moves toward a new target; the movement itself then
        /// lasts 5 minus this value.
        /// </summary>
        [Range(.0f, 10.0f)]
        public float latence = 3;
        public VacuumShaders.CurvedWorld.CurvedWorld_Controller curvedWorld_Controller;

        private List<Vector2> previousTunelPosition = new List<Vector2>();
        public MotionVR_BaseController platformController;
        private Vector2 debug_modifier;
        public UnityEngine.UI.Slider Slider_Latence;
        public UnityEngine.UI.Text Text_FeedBack;

        /// <summary>
        /// _currentModifier is written only by Move and read by Update, and
        /// _prevDestinationModifier lets Update react to a new target once instead of every frame.
        /// </summary>
        private Vector2 _currentModifier;
        private Vector2 _destinationModifier;
        private Vector2 _prevDestinationModifier;
        private Coroutine _coroutine;

        // Use this for initialization
        void Start()
        {
            if (!curvedWorld_Controller)
            {
                curvedWorld_Controller = GetComponent<VacuumShaders.CurvedWorld.CurvedWorld_Controller>();
            }
            if (Slider_Latence)
            {
                // The slider works in tenths of a second: a delay of 3 sets it to 30, and Update
                // divides by 10 to get the delay back.
                Slider_Latence.value = latence * 10.0f;
            }

            platformController = MotionPlatform_Manager.GetActiveController();
        }

        // Update is called once per frame
        void Update()
        {
            if (Slider_Latence)
            {
                latence = Slider_Latence.value / 10.0f;
            }

            // The checks run in this order, so if several keys are held the last match wins, for
            // example Keypad3 over Keypad7.
            if (Input.GetKey(KeyCode.Keypad7))
            {
                _destinationModifier = new Vector2(-1.0f, -1.0f);
            }
            if (Input.GetKey(KeyCode.Keypad4))
            {
                _destinationModifier = new Vector2(0.0f, -1.0f);
            }
            if (Input.GetKey(KeyCode.Keypad1))
            {
                _destinationModifier = new Vector2(1.0f, -1.0f);
            }

            if (Input.GetKey(KeyCode.Keypad8))
            {
                _destinationModifier = new Vector2(-1.0f, 0.0f);
            }
            if (Input.GetKey(KeyCode.Keypad5))
            {
                _destinationModifier = new Vector2(0.0f, 0.0f);
            }
            if (Input.GetKey(KeyCode.Keypad2))
            {
                _destinationModifier = new Vector2(1.0f, 0.0f);
            }

            if (Input.GetKey(KeyCode.Keypad9))
            {
                _destinationModifier = new Vector2(-1.0f, 1.0f);
            }
            if (Input.GetKey(KeyCode.Keypad6))
            {
                _destinationModifier = new Vector2(0.0f, 1.0f);
            }
            if (Input.GetKey(KeyCode.Keypad3))
            {
                _destinationModifier = new Vector2(1.0f, 1.0f);
            }

            if (_prevDestinationModifier != _destinationModifier)
            {
                _prevDestinationModifier = _destinationModifier;
                if (_coroutine != null)
                {
                    StopCoroutine(_coroutine);
                }
                // The new move starts from the current modifier, so an interrupted move carries on
                // from where it stopped; with a delay of 3 it waits 3 s and then blends over 2 s.
                _coroutine = StartCoroutine(Move(_currentModifier, _destinationModifier, latence, 5.0f - latence));
            }

            // Sent every frame, including during the wait, so the platform holds its previous
            // position until the delay ends.
            platformController.StartUsingCustomModifiers(_currentModifier, 0.0f);

            if (Text_FeedBack)
            {
                Text_FeedBack.text = (I2.Loc.LocalizationManager.CurrentLanguage == "French" ? "Latence de la plateforme : " : "Plateform delay : ") + latence.ToString("F1") + "s";
            }
        }

        IEnumerator Move(Vector2 origin, Vector2 destination, float latence, float duration)
        {
            // A real-time wait, so the delay ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(latence);

            float time = 0.0f;
            // With a delay of 5 or more the duration is zero or negative, so the loop is skipped
            // and the modifier jumps straight to the destination.
            while (time < duration)
            {
                _currentModifier = Vector2.Lerp(origin, destination, time / duration);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }

            _currentModifier = destination;
            yield return null;
        }

        private void OnDestroy()
        {
            if (platformController)
            {
                platformController.StopUsingCustomModifiers();
            }
        }
    }
}
