// A plain stand-in for the Unity engine's values and maths, only as far as the game's scripts and
// the start call them.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        // A critically damped spring toward target over Time.deltaTime.
        public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime)
        {
            return new Vector2(Damp(current.x, target.x, ref currentVelocity.x, smoothTime), Damp(current.y, target.y, ref currentVelocity.y, smoothTime));
        }

        // The spring's exact solution (offset + (velocity + omega offset) t) e^(-omega t) after one frame.
        static float Damp(float current, float target, ref float velocity, float smoothTime)
        {
            float omega = 2 / smoothTime, offset = current - target;
            // Uses MathF.Exp with no speed or overshoot limit, unlike Unity, which approximates
            // the exponential and snaps to the target when it would overshoot.
            float temp = (velocity + omega * offset) * Time.deltaTime, decay = MathF.Exp(-omega * Time.deltaTime);
            velocity = (velocity - omega * temp) * decay;
            return target + (offset + temp) * decay;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);

        /// <summary>
        /// t is not clamped here, unlike Unity's Vector3.Lerp, which clamps it to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public struct Quaternion
    {
        /// <summary>
        /// All components zero here, unlike Unity, whose identity has w = 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// t is not clamped here either, unlike Unity's Color.Lerp.
        /// </summary>
        public static Color Lerp(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        public static float Cos(float f) => MathF.Cos(f);

        public static float Sin(float f) => MathF.Sin(f);
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        // A point spread evenly over the circle of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = source.NextSingle() * 2 * MathF.PI, radius = MathF.Sqrt(source.NextSingle());
                return new Vector2(radius * MathF.Cos(angle), radius * MathF.Sin(angle));
            }
        }
    }

    // A bit for each layer.
    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Linear between its keys; outside them it holds the end values.
    public class AnimationCurve
    {
        Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // Straight lines between keys, unlike Unity, which joins keys with cubic
                    // curves shaped by their tangents.
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
