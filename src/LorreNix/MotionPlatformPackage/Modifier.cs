/*
 * Holds a pitch, roll and up value, each kept in -1..1: every constructor and setter passes its
 * input through Mathf.Clamp, so an input of 3 is stored as 1.
 */
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
    [System.Serializable]
    public class Modifier
    {
        float _pitch = 0;
        float _roll = 0;
        float _up = 0;
        public Modifier()
        {
            pitch = 0f;
            roll = 0f;
            up = 0f;
        }
        public Modifier(float pitch, float roll, float up)
        {
            this.pitch = Mathf.Clamp(pitch, -1, 1);
            this.roll = Mathf.Clamp(roll, -1, 1);
            this.up = Mathf.Clamp(up, -1, 1);
        }
        /// <summary>
        /// The vector's x becomes pitch and its y becomes roll.
        /// </summary>
        public Modifier(Vector2 angles, float up)
        {
            this.pitch = Mathf.Clamp(angles.x, -1, 1);
            this.roll = Mathf.Clamp(angles.y, -1, 1);
            this.up = Mathf.Clamp(up, -1, 1);
        }

        #region getter setter
        public float pitch
        {
            get { return _pitch; }
            set { _pitch = Mathf.Clamp(value, -1, 1); }
        }
        public float roll
        {
            get { return _roll; }
            set { _roll = Mathf.Clamp(value, -1, 1); }
        }
        public float up
        {
            get { return _up; }
            set { _up = Mathf.Clamp(value, -1, 1); }
        }
        #endregion

        /// <summary>
        /// Interpolates each value on its own. Mathf.Lerp clamps t to 0..1, so t = 1.5 returns the
        /// values of to, and the result still goes through the clamping setters.
        /// </summary>
        public static Modifier Lerp(Modifier from, Modifier to, float t)
        {
            return new Modifier
            {
                pitch = Mathf.Lerp(from.pitch, to.pitch, t),
                roll = Mathf.Lerp(from.roll, to.roll, t),
                up = Mathf.Lerp(from.up, to.up, t)
            };
        }
    }
}
