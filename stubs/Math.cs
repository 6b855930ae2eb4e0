/* A stand-in for the Unity engine: its vectors, rotations, colours, maths, random numbers and frame time. */
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(Dot(this, this)); }
        }

        public Vector3 normalized
        {
            // A zero vector comes out with NaN components here, as 1/0 is infinity and 0 times
            // that is NaN. Unity instead returns the zero vector for a vector too short to
            // normalize.
            get { return this * (1 / this.magnitude); }
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        /* turns about z, then x, then y, in degrees */
        public static Quaternion Euler(Vector3 euler)
        {
            double half = Math.PI / 360;
            Quaternion aroundX = new Quaternion((float)Math.Sin(euler.x * half), 0, 0, (float)Math.Cos(euler.x * half));
            Quaternion aroundY = new Quaternion(0, (float)Math.Sin(euler.y * half), 0, (float)Math.Cos(euler.y * half));
            Quaternion aroundZ = new Quaternion(0, 0, (float)Math.Sin(euler.z * half), (float)Math.Cos(euler.z * half));
            return aroundY * aroundX * aroundZ;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                  a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                                  a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                                  a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /* a point on the sphere of radius 1, evenly spread */
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = random.NextDouble() * 2 - 1;
                double angle = random.NextDouble() * 2 * Math.PI;
                double r = Math.Sqrt(1 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }
    }

    public static class Time
    {
        /* the stand-in's frame loop runs at a fixed 60 frames a second */
        public static float deltaTime
        {
            get { return 1.0f / 60; }
        }
    }
}
