// A stand-in for the Unity engine: not Unity, only the values and static helpers that the game's scripts call.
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

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    // Holds the Euler angles, in degrees, as they were set.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// NextDouble is below 1, so this never returns maxInclusive. Unity's float Range can
        /// return its maximum.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only the four arrows are defined, unlike Unity's full key list, so any other console key
    /// parses to no KeyCode.
    /// </summary>
    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        internal static KeyCode[] down = new KeyCode[0];

        public static bool anyKeyDown { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return Array.IndexOf(down, key) >= 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.next = sceneName;
        }
    }
}
