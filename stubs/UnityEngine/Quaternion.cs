// Stand-in for Unity's Quaternion: rotations with Unity's conventions (left-handed, degrees, Euler applied Z, X, then Y).
using System;

namespace UnityEngine
{
    public struct Quaternion : IEquatable<Quaternion>
    {
        public const float kEpsilon = 0.000001f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x = rotation.x * 2f;
            float y = rotation.y * 2f;
            float z = rotation.z * 2f;
            float xx = rotation.x * x;
            float yy = rotation.y * y;
            float zz = rotation.z * z;
            float xy = rotation.x * y;
            float xz = rotation.x * z;
            float yz = rotation.y * z;
            float wx = rotation.w * x;
            float wy = rotation.w * y;
            float wz = rotation.w * z;

            Vector3 res;
            res.x = (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
            res.y = (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z;
            res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z;
            return res;
        }

        static bool IsEqualUsingDot(float dot) { return dot > 1f - kEpsilon; }

        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return IsEqualUsingDot(Dot(lhs, rhs)); }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return IsEqualUsingDot(dot) ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon) return identity;
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public Quaternion normalized { get { return Normalize(this); } }

        // Rotation of angle degrees around axis; identity for a (near) zero axis.
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double mag = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (mag < Vector3.kEpsilon) return identity;
            double half = angle * Math.PI / 360.0;
            double s = Math.Sin(half) / mag;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        // q = qY * qX * qZ: Z is applied first, then X, then Y.
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
            double cx = Math.Cos(hx), sx = Math.Sin(hx);
            double cy = Math.Cos(hy), sy = Math.Sin(hy);
            double cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public Vector3 eulerAngles
        {
            get { return MakePositive(ToEulerDegrees(this)); }
            set { this = Euler(value); }
        }

        // Inverse of Euler, read from the rotation matrix R = Ry * Rx * Rz.
        static Vector3 ToEulerDegrees(Quaternion q)
        {
            double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
            double m12 = 2.0 * (qy * qz - qw * qx);
            double ex, ey, ez;
            if (m12 < 1.0 - 1e-6)
            {
                if (m12 > -1.0 + 1e-6)
                {
                    double m02 = 2.0 * (qx * qz + qw * qy);
                    double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);
                    double m10 = 2.0 * (qx * qy + qw * qz);
                    double m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
                    ex = Math.Asin(-m12);
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    // Gimbal lock, x = +90: only y - z is defined, so z is set to 0.
                    double m01 = 2.0 * (qx * qy - qw * qz);
                    double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
                    ex = Math.PI * 0.5;
                    ey = Math.Atan2(m01, m00);
                    ez = 0.0;
                }
            }
            else
            {
                // Gimbal lock, x = -90: only y + z is defined, so z is set to 0.
                double m01 = 2.0 * (qx * qy - qw * qz);
                double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
                ex = -Math.PI * 0.5;
                ey = Math.Atan2(-m01, m00);
                ez = 0.0;
            }
            double r2d = 180.0 / Math.PI;
            return new Vector3((float)(ex * r2d), (float)(ey * r2d), (float)(ez * r2d));
        }

        // Unity's wrap into [0, 360), leaving values within 0.0001 rad below 0 as they are.
        static Vector3 MakePositive(Vector3 euler)
        {
            float negativeFlip = -0.0001f * Mathf.Rad2Deg;
            float positiveFlip = 360f + negativeFlip;
            euler.x += 0f; euler.y += 0f; euler.z += 0f; // turns -0 into 0
            if (euler.x < negativeFlip) euler.x += 360f;
            else if (euler.x > positiveFlip) euler.x -= 360f;
            if (euler.y < negativeFlip) euler.y += 360f;
            else if (euler.y > positiveFlip) euler.y -= 360f;
            if (euler.z < negativeFlip) euler.z += 360f;
            else if (euler.z > positiveFlip) euler.z -= 360f;
            return euler;
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        // Rotation whose +Z is forward and whose +Y is as close to upwards as possible. When
        // forward is parallel to upwards, falls back to the shortest rotation from +Z to forward.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float mag = forward.magnitude;
            // A zero forward gives identity with no message here. Unity also logs that the look
            // rotation viewing vector is zero.
            if (mag < Vector3.kEpsilon) return identity;
            Vector3 z = forward / mag;
            Vector3 xa = Vector3.Cross(upwards, z);
            float xmag = xa.magnitude;
            if (xmag >= Vector3.kEpsilon)
            {
                xa /= xmag;
                Vector3 ya = Vector3.Cross(z, xa);
                return FromMatrix(
                    xa.x, ya.x, z.x,
                    xa.y, ya.y, z.y,
                    xa.z, ya.z, z.z);
            }
            return FromToFromZ(z);
        }

        // Möller-Hughes rotation taking +Z onto the unit vector to, as Unity's SetFromToRotation.
        static Quaternion FromToFromZ(Vector3 to)
        {
            double fx = 0, fy = 0, fz = 1;
            double tx = to.x, ty = to.y, tz = to.z;
            double vx = fy * tz - fz * ty, vy = fz * tx - fx * tz, vz = fx * ty - fy * tx;
            double e = fx * tx + fy * ty + fz * tz;
            double[,] m = new double[3, 3];
            if (Math.Abs(e) > 1.0 - 0.000001)
            {
                // +Z and to are (anti)parallel; use the axis most orthogonal to +Z, which is +Y.
                double[] xs = { 0, 1, 0 };
                double[] u = { xs[0] - fx, xs[1] - fy, xs[2] - fz };
                double[] v = { xs[0] - tx, xs[1] - ty, xs[2] - tz };
                double c1 = 2.0 / (u[0] * u[0] + u[1] * u[1] + u[2] * u[2]);
                double c2 = 2.0 / (v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
                double c3 = c1 * c2 * (u[0] * v[0] + u[1] * v[1] + u[2] * v[2]);
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                        m[i, j] = -c1 * u[i] * u[j] - c2 * v[i] * v[j] + c3 * v[i] * u[j];
                    m[i, i] += 1.0;
                }
            }
            else
            {
                double h = 1.0 / (1.0 + e);
                double hvx = h * vx, hvz = h * vz;
                double hvxy = hvx * vy, hvxz = hvx * vz, hvyz = hvz * vy;
                m[0, 0] = e + hvx * vx; m[0, 1] = hvxy - vz; m[0, 2] = hvxz + vy;
                m[1, 0] = hvxy + vz; m[1, 1] = e + h * vy * vy; m[1, 2] = hvyz - vx;
                m[2, 0] = hvxz - vy; m[2, 1] = hvyz + vx; m[2, 2] = e + hvz * vz;
            }
            return FromMatrix(m[0, 0], m[0, 1], m[0, 2], m[1, 0], m[1, 1], m[1, 2], m[2, 0], m[2, 1], m[2, 2]);
        }

        // Rotation matrix (row-major) to a normalized quaternion.
        static Quaternion FromMatrix(double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22)
        {
            double qx, qy, qz, qw;
            double trace = m00 + m11 + m22;
            if (trace > 0.0)
            {
                double root = Math.Sqrt(trace + 1.0);
                qw = 0.5 * root;
                root = 0.5 / root;
                qx = (m21 - m12) * root;
                qy = (m02 - m20) * root;
                qz = (m10 - m01) * root;
            }
            else if (m00 >= m11 && m00 >= m22)
            {
                double root = Math.Sqrt(m00 - m11 - m22 + 1.0);
                qx = 0.5 * root;
                root = 0.5 / root;
                qw = (m21 - m12) * root;
                qy = (m10 + m01) * root;
                qz = (m20 + m02) * root;
            }
            else if (m11 >= m22)
            {
                double root = Math.Sqrt(m11 - m22 - m00 + 1.0);
                qy = 0.5 * root;
                root = 0.5 / root;
                qw = (m02 - m20) * root;
                qz = (m21 + m12) * root;
                qx = (m01 + m10) * root;
            }
            else
            {
                double root = Math.Sqrt(m22 - m00 - m11 + 1.0);
                qz = 0.5 * root;
                root = 0.5 / root;
                qw = (m10 - m01) * root;
                qx = (m02 + m20) * root;
                qy = (m12 + m21) * root;
            }
            double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            return new Quaternion((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
        }

        public override bool Equals(object other) { return other is Quaternion q && Equals(q); }
        /// <summary>
        /// Components are compared with ==, so a quaternion holding NaN is not equal to itself
        /// here. Unity compares them with float.Equals, which treats NaN as equal to NaN.
        /// </summary>
        public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

        public override string ToString()
        {
            return "(" + Mathf.Fmt(x, 1) + ", " + Mathf.Fmt(y, 1) + ", " + Mathf.Fmt(z, 1) + ", " + Mathf.Fmt(w, 1) + ")";
        }
    }
}
