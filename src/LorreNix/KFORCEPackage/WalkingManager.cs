/*
 * Detects walking in place from how a person's weight shifts between the right and left platforms,
 * and turns it into forward motion. Each physics step classifies the weight as right, left or
 * neutral and records a WalkStep whenever the side flips. A flip within stepMaxTime of the last
 * one marks walking, and no flip for stepMaxTime ends it. Each flip also pushes an impulse of 15
 * into a 50-sample buffer that decays by 0.9 per step. A weighted average of that buffer, times
 * 0.1, is the speed that advances defilementFeedBack.offset and moves the camera parent along the
 * camera's level forward direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorreNix.KFORCEPackage
{
    public class WalkingManager : MonoBehaviour
    {
        private bool _isWalking;
        /// <summary>
        /// Entries are only appended and, because neutral readings never add one, their sides
        /// alternate between 1 and -1.
        /// </summary>
        private List<WalkStep> _walkingData = new List<WalkStep>();
        public float stepMaxTime = 1.5f;
        private float previousHorizontalPosition;
        private int _walkingSide;

        public DefilementFeedBack defilementFeedBack;
        public Transform m_camera;
        public Transform m_cameraParent;

        /// <summary>
        /// One sample is added per FixedUpdate, newest last.
        /// </summary>
        private List<float> _deltaSpeedList = new List<float>();

        // Use this for initialization
        void Start()
        {

        }

        void FixedUpdate()
        {
            bool newSide = false;
            _walkingSide = GetWalkingSide(0.6f);
            // Neutral readings are ignored once a step exists, so the last recorded side persists
            // through them.
            if (_walkingData.Count == 0 || _walkingSide != 0)
            {
                // With no steps yet the current side counts as neutral, so the first right or left
                // reading is recorded.
                int currentSide = _walkingData.Count == 0 ? 0 : _walkingData[_walkingData.Count - 1].side;
                if (_walkingSide != currentSide)
                {
                    newSide = true;
                    Debug.Log("New side : " + (_walkingSide == 1 ? "Right" : "Left"));
                    if (_walkingData.Count != 0)
                    {
                        // Example: right at 0 s and left at 1.2 s with stepMaxTime 1.5 sets
                        // walking; a flip at 1.6 s would not. The first step alone never sets it.
                        if ((DateTime.Now - _walkingData[_walkingData.Count - 1].time).TotalSeconds < stepMaxTime)
                        {
                            _isWalking = true;
                        }
                    }
                    _walkingData.Add(new WalkStep() { side = _walkingSide, time = DateTime.Now });
                }
            }
            // No side change for stepMaxTime ends the walking.
            if (_walkingData.Count != 0 && (DateTime.Now - _walkingData[_walkingData.Count - 1].time).TotalSeconds >= stepMaxTime)
            {
                _isWalking = false;
            }

            if (newSide)
            {
                // A flip resets the sample to 15 rather than adding to the previous one.
                _deltaSpeedList.Add(15);
            }
            else if(_deltaSpeedList.Count == 0)
            {
                _deltaSpeedList.Add(0);
            }
            else
            {
                // Decay example: 15, 13.5, 12.15, and so on each step; Max keeps samples
                // non-negative.
                _deltaSpeedList.Add(Mathf.Max(0, _deltaSpeedList[_deltaSpeedList.Count - 1] * 0.9f));
            }

            // Dropping the oldest samples caps the window at 50 steps.
            while(_deltaSpeedList.Count > 50)
            {
                _deltaSpeedList.RemoveAt(0);
            }

            // Speed is applied per physics step without deltaTime, so it is a distance per step.
            defilementFeedBack.offset += GetWalkingSpeed();
            // Zeroing y before normalizing keeps the motion horizontal whatever the camera's
            // pitch; a camera looking straight up or down gives a zero vector.
            m_cameraParent.position += new Vector3(m_camera.forward.x, 0, m_camera.forward.z).normalized * GetWalkingSpeed();
        }

        private float GetHorizontalPosition()
        {
            // With no weight, the reading is neutral and the division below is avoided.
            if (KFORCE_Manager.instance.GetWeight_TotalRaw() == 0)
            {
                return 0;
            }
            float horizontalPosition = KFORCE_Manager.instance.GetWeight_RightRaw() / KFORCE_Manager.instance.GetWeight_TotalRaw();
            // Maps the right share 0..1 to -1..1; example: right 85 of 100 gives 0.85, then 0.7,
            // which passes the 0.6 threshold as the right side.
            return 2 * horizontalPosition - 1;
        }

        /// <summary>
        /// Returns 1 if the person is on the right side.
        /// -1 if on the lefts.
        /// 0 otherwise.
        /// </summary>
        /// <param name="precentage"></param>
        /// <returns></returns>
        private int GetWalkingSide(float precentage = 0.6f)
        {
            float horizontalPosition = GetHorizontalPosition();
            // A 0.6 threshold means over 80% of the weight on one side.
            if (horizontalPosition > precentage)
            {
                return 1;
            }
            else if (horizontalPosition < -precentage)
            {
                return -1;
            }
            return 0;
        }

        public bool IsWalking()
        {
            return _isWalking;
        }

        /// <summary>
        /// Converts a fraction of the horizontal span (sensor distance, platform size and spacing)
        /// into an absolute per-second speed; a zero frame time returns 0.
        /// </summary>
        private float GetInstantWalkingSpeed(float delta)
        {
            if (Time.deltaTime != 0)
            {
                float maxDistance = KFORCE_Manager.Settings.SensorDistanceHorizontal + KFORCE_Manager.Settings.PlatformSizeHorizontal + KFORCE_Manager.Settings.PlatformSpace;
                float instantDistance = delta * maxDistance;
                return Mathf.Abs(instantDistance / Time.deltaTime);
            }
            return 0;
        }

        public float GetWalkingSpeed()
        {
            // Example: a single sample of 15 gives 1.5.
            return SlidingAverage(_deltaSpeedList) * 0.1f;
        }

        private float SlidingAverage(List<float> _deltaSpeedList)
        {
            float s = 0;
            float n = 0;
            for (int i = 0; i < _deltaSpeedList.Count; i++)
            {
                // The newest sample weighs Count and the oldest weighs 1. Example: [0, 15] gives
                // (15·2 + 0·1) / 3 = 10.
                s += _deltaSpeedList[_deltaSpeedList.Count - 1 - i] * (_deltaSpeedList.Count - i);
                n += (_deltaSpeedList.Count - i);
            }
            // An empty list returns 0 instead of dividing by zero.
            if(n == 0)
            {
                return 0;
            }
            return s / n;
        }

        /// <summary>
        /// side is 1 or -1 and time is the wall-clock moment of the flip.
        /// </summary>
        [Serializable]
        public class WalkStep
        {
            public int side;
            public DateTime time;
        }
    }
}
