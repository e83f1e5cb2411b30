// Stand-in for the Unity engine: time, input, logging and the GUI box, as the scripts call them.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        C
    }

    public static class Input
    {
        internal static KeyCode? pressed;

        // True in the frame in which the host pressed the key.
        public static bool GetKeyDown(KeyCode key) => pressed == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        // Lines are drawn by the editor's renderer only: nothing to do here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class GUI
    {
        // The text of the last box shown, for the host to print.
        public static string boxText { get; private set; }

        public static void Box(Rect position, string text) => boxText = text;
    }
}
