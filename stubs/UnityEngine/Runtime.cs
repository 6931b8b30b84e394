// Stands in for the Unity engine, which is not rebuilt: time, the keyboard, the screen, the log,
// the application and random numbers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        internal static double scaledTime;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist, numbered from 0 in order. Unity's KeyCode members have fixed
        /// codes, such as 13 for Return.
        /// </summary>
        Return,
        Escape,
        Space,
        Home,
        LeftShift,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        A,
        D,
        S,
        T,
        W,
        Joystick1Button0,
        Joystick1Button1,
        Joystick1Button3
    }

    // Axes are read raw: -1, 0 or 1.
    public static class Input
    {
        internal static readonly Dictionary<string, (KeyCode[] negative, KeyCode[] positive)> axes = new Dictionary<string, (KeyCode[], KeyCode[])>
        {
            ["Horizontal"] = (new[] { KeyCode.LeftArrow, KeyCode.A }, new[] { KeyCode.RightArrow, KeyCode.D }),
            ["Vertical"] = (new[] { KeyCode.DownArrow, KeyCode.S }, new[] { KeyCode.UpArrow, KeyCode.W }),
            ["Jump"] = (new KeyCode[0], new[] { KeyCode.Space })
        };
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        internal static void Hold(IEnumerable<KeyCode> keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            var axis = axes[axisName];
            return (axis.positive.Any(GetKey) ? 1 : 0) - (axis.negative.Any(GetKey) ? 1 : 0);
        }

        public static bool GetButton(string buttonName)
        {
            return GetAxis(buttonName) != 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is always 1920 by 1080, while Unity reports the size of the current window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        // The host listens and stops; Quit never ends the process itself.
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // The upper bound is excluded.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }
}
