using System;
using UnityEngine;

namespace Vellatix
{
    public static class MathUtils
    {
        public static int Truncate(this float v)
        {
            return (int)Math.Truncate(v);
        }

        public static float AbsMin(float a, float b)
        {
            return (Mathf.Abs(a) < Mathf.Abs(b)) ? a : b;
        }

        public static bool Even(this int x)
        {
            return (x & 1) == 0;
        }

        public static bool IsFlag(this int x, int flag)
        {
            return (x & flag) != 0;
        }

        public static int IndexToFlag(this int index)
        {
            return 1 << index;
        }

        public static int SetFlag(this int x, int flag, bool use)
        {
            return use ? x | flag : x & ~flag;
        }

        public static int GetCol(this int index, int width)
        {
            return index % width;
        }

        public static int GetRow(this int index, int width)
        {
            return index / width;
        }

        /**
         * Returns a determined random number between the given min and max.
         * The random is deterministic and outcome it solely dependent on the device
         * state not on an actual seed. That's because until 5.3 unity does not allow
         * such an manual seeding.
         * WARNING: This method is no reliable and should not be used for validations.
         */
        public static int RandomRange(int min, int max)
        {
            var v = (int)(Time.deltaTime + Mathf.Sqrt(Time.realtimeSinceStartup)) * 1000 % UnityEngine.Random.Range(10, 1000) + min;
            return ((v % (max - min)) + (max - min)) % (max - min) + min;
        }

        public static float Angle(Vector3 a, Vector3 b, Vector3 n)
        {
            var v = Vector3.Angle(a, b);
            var s = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
            return v * s;
        }

        public static Vector3 NormalizeAngles(this Vector3 angles)
        {
            return new Vector3(NormalizeAngle(angles.x),
                NormalizeAngle(angles.y),
                NormalizeAngle(angles.z));
        }

        /**
         * <summary>
         * Returns -180 to 180 as is expected for many function
         * while unity keeps it in degrees of 0 through 360
         * </summary>
         */
        public static float NormalizeAngle(this float angle)
        {
            angle = Mathf.Repeat(angle, 360);
            if (angle > 180)
                angle -= 360;
            else if (angle < -180)
                angle += 360;
            return angle;
        }

        /**<summary>
         * Clamps around zero a full 360 circle to -maxAngle and maxAngle.
         * </summary>
         */
        public static float ClampAngle(this float angle, float max)
        {
            return Mathf.Clamp(NormalizeAngle(angle), -max, max);
        }

        /**<summary>
         * Clamps around zero a full 360 circle to -minAndle and maxAngle.
         * </summary>
         */
        public static float ClampAngle(this float angle, float min, float max)
        {
            return Mathf.Clamp(NormalizeAngle(angle), -min, max);
        }

        /**
         * <summary>
         * Clamp the value between the two values whether there are in order or not.
         * </summary>
         */
        public static float Lerp(float from, float to, float length)
        {
            var max = Mathf.Max(from, to);
            var min = Mathf.Min(from, to);
            return Mathf.Clamp(from + (to - from) * length, min, max);
        }

        /**
         * <summary>
         * Lerp but accounts for overshooting you to get an smoother movement.
         * The value may still overshoot but not by much.
         * </summary>
         */
        public static float SLerp(float from, float to, float length, float smooth = 0.25f)
        {
            if (to > from)
            {
                return Mathf.Clamp((from) + ((to) - (from * smooth)) * length, from, to);
            }
            else if (to < from)
            {
                return Mathf.Clamp((from) + ((to * smooth) - (from)) * length, to, from);
            }
            return to;
        }

        /**
         * Solves the fact that float comparassion cannot be equal if one path involves a division.
         */
        public static bool Near(float a, float b, float delta)
        {
            var diff = a - b;
            return diff <= delta && diff >= -delta;
        }

        /**
              * Calculates the lerp parameter between min and max. This works similar to
              * Mathf.InverseLerp.
              * Value returned is between 0 and 1.
              */
        public static float InverseLerp(Vector3 from, Vector3 to, Vector3 now)
        {
            return Mathf.Max(Mathf.Max(Mathf.InverseLerp(from.x, to.x, now.x), Mathf.InverseLerp(from.y, to.y, now.y)), Mathf.InverseLerp(from.z, to.z, now.z));
        }

        /**
         * Calculates the lerp parameter between min and max with falls between 0 and -1, 0 and 1 and 0 and 0.
         */
        public static float InverseLerp(Color from, Color to, Color now)
        {
            return Mathf.Max(Mathf.Max(Mathf.InverseLerp(from.r, to.r, now.r), Mathf.InverseLerp(from.g, to.g, now.g)), Mathf.Max(Mathf.InverseLerp(from.b, to.b, now.b), Mathf.InverseLerp(from.a, to.a, now.a)));
        }

        /**
        * Clamps the given vector betweem min and max on every entry. This seperates the axis so if v.x is not between min.x and max.x it'll be clamped.
        */
        public static Vector3 Clamp(this Vector3 v, Vector3 min, Vector3 max)
        {
            v.x = Mathf.Clamp(v.x, min.x, max.x);
            v.y = Mathf.Clamp(v.y, min.y, max.y);
            v.z = Mathf.Clamp(v.z, min.z, max.z);
            return v;
        }

        /**
         * Slerps the rotation but in constant speed rather than expanential.
         */
        public static Quaternion ConstantSlerp(Quaternion from, Quaternion to, float angle)
        {
            var value = Mathf.Min(1, angle / Quaternion.Angle(from, to));
            return Quaternion.Slerp(from, to, value);
        }

        /**
         * Precision delta compare.
         */
        public static bool Near(this Vector2 v1, Vector2 v2)
        {
            var d = Mathf.Abs(v1.x - v2.x) + Mathf.Abs(v1.y - v2.y);
            return d <= 0.001f && d >= -0.001f;
        }

        public static bool Near(this Vector2 v1, Vector2 v2, float delta)
        {
            var d = Mathf.Abs(v1.x - v2.x) + Mathf.Abs(v1.y - v2.y);
            return d <= delta && d >= -delta;
        }

        /// <summary>
        /// If all entries of v1 and v2 are near enough using delta.
        /// </summary>
        public static bool NearAxis(this Vector3 v1, Vector3 v2, float delta)
        {
            return Mathf.Abs(v1.x - v2.x) <= delta && Mathf.Abs(v1.y - v2.y) <= delta && Mathf.Abs(v1.z - v2.z) <= delta;
        }

        /**
        * Precision delta compare.
        */
        public static bool Near(this Vector3 v1, Vector3 v2)
        {
            var d = Mathf.Abs(v1.x - v2.x) + Mathf.Abs(v1.y - v2.y) + Mathf.Abs(v1.z - v2.z);
            return d <= 0.001f && d >= -0.001f;
        }

        public static bool Near(this Vector3 v1, Vector3 v2, float delta)
        {
            var d = Mathf.Abs(v1.x - v2.x) + Mathf.Abs(v1.y - v2.y) + Mathf.Abs(v1.z - v2.z);
            return d <= delta && d >= -delta;
        }

        public static bool Near(this Vector4 v1, Vector4 v2)
        {
            var d = Mathf.Abs(v1.x - v2.x) + Mathf.Abs(v1.y - v2.y) + Mathf.Abs(v1.z - v2.z) + Mathf.Abs(v1.w - v2.w);
            return d <= 0.001f && d >= -0.001f;
        }

        public static bool Near(this Vector4 v1, Vector4 v2, float delta)
        {
            var d = Mathf.Abs(v1.x - v2.x) + Mathf.Abs(v1.y - v2.y) + Mathf.Abs(v1.z - v2.z) + Mathf.Abs(v1.w - v2.w);
            return d <= delta && d >= -delta;
        }

        /**
		 * Returns a a float between a and b by interpolating it using t. A t of 0 returns a with 1 returns b with a t of 0.5 returns the average of a and b.
		 */
        public static float FreeLerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        /**
		 * Returns a vector a between a and b by interpolating it using t. A t of 0 returns a with 1 returns b with a t of 0.5 returns the average of a and b.
		 */
        public static Vector3 FreeLerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(FreeLerp(a.x, b.x, t), FreeLerp(a.y, b.y, t), FreeLerp(a.z, b.z, t));
        }

        /**
		 * Inverse all values x = 1f/x.
		 */
        public static Vector3 InverseValues(this Vector3 v)
        {
            if (v.x != 0)
                v.x = 1f / v.x;
            if (v.y != 0)
                v.y = 1f / v.y;
            if (v.z != 0)
                v.z = 1f / v.z;
            return v;
        }

        /**
		 * Inverse all values x = 1f/x.
		 */
        public static Vector2 InverseValues(this Vector2 v)
        {
            if (v.x != 0)
                v.x = 1f / v.x;
            if (v.y != 0)
                v.y = 1f / v.y;
            return v;
        }

        /**
		 * Sets the x component to the value but leavs the y component unchanged.
		 * This allows chaining such as v.x(4).y(5).z(6);
		 */
        public static Vector3 X(this Vector3 v, float x)
        {
            return new Vector3(x, v.y, v.z);
        }

        /**
		 * Sets the x component to the value but leavs the x component unchanged.
		 * This allows chaining such as v.x(4).y(5).z(6);
		 */
        public static Vector3 Y(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }

        /**
		 * Sets the z component to the given valuper this keeps the x and y unchanged.
		 * This allows chaining such as v.x(4).y(5).z(6);
		 */
        public static Vector3 Z(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, z);
        }

        public static Vector2 XY(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static Vector2 YZ(this Vector3 v)
        {
            return new Vector2(v.y, v.z);
        }

        public static Vector2 XZ(this Vector3 v)
        {
            return new Vector2(v.x, v.z);
        }

        public static Vector3 DirectionToAngles(this Vector3 direction)
        {
            return DirectionToRotation(direction).eulerAngles;
        }

        public static Vector3 DirectionToAngles(this Vector3 direction, Vector3 up)
        {
            return DirectionToRotation(direction, up).eulerAngles;
        }

        public static Quaternion DirectionToRotation(this Vector3 direction)
        {
            return DirectionToRotation(direction, Vector3.up);
        }

        public static Quaternion DirectionToRotation(this Vector3 direction, Vector3 up)
        {
            if (direction == Vector3.zero)
            {
                return Quaternion.identity;
            }
            else
            {
                Quaternion id = new Quaternion();
                id.SetLookRotation(direction, up);
                return id;
            }
        }

        public static float GetAngleBetween(Vector3 from, Vector3 to, Vector3 normal)
        {
            var angle = Vector3.Angle(from, to);
            Vector3 cross = Vector3.Cross(from, to);
            var up = Vector3.Angle(cross, normal);
            if (up > 90)
            {
                angle = -angle;
            }
            return angle;
        }

        // upV rotation can be undefined if front vector an up vector are co linear
        public static float GetAngle(Vector3 targetForward, Vector3 targetUp)
        {
            return GetAngle(targetForward, targetUp, Vector3.up);
        }

        /// <summary>
        /// Calculates either angle of front or angle of the targetUp.
        /// If the target up has larger distance than 90 degrees to up this will return
        /// the angle between the target forth and the up. Else it'll return the angle of the
        /// targets up. As default the targetUp is negative and the forth is positive.
        /// </summary>
        public static float GetAngle(Vector3 targetForward, Vector3 targetUp, Vector3 up)
        {
            var fa = Vector3.Angle(targetForward, up);
            var ua = Vector3.Angle(targetUp, up);
            var r = fa <= 90 ? 360 - ua : ua;
            return MathUtils.NormalizeAngle(r);
        }

        /**
        * Determens the angle of the rotation on the direction given by the up vector.
        *
        */
        public static float GetAngleFromRotation(Quaternion rotation, Vector3 up)
        {
            return GetAngle(rotation * Vector3.forward, rotation * Vector3.up, up);
        }

        public static Quaternion GetRotationFromAngle(float angle)
        {
            return GetRotationFromAngle(angle, Vector3.right);
        }

        public static Quaternion GetRotationFromAngle(float angle, Vector3 axis)
        {
            return Quaternion.AngleAxis(angle, axis);
        }

        public static Vector3 LerpAngles(Vector3 from, Vector3 to, float time)
        {
            return new Vector3(Mathf.LerpAngle(from.x, to.x, time),
                Mathf.LerpAngle(from.y, to.y, time),
                Mathf.LerpAngle(from.z, to.z, time));
        }
    }

}
