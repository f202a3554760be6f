// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout): nothing is drawn. What each frame shows
// is recorded (window titles, labels, button captions), and a button returns true when a click on
// its caption was queued with GUI.QueueClick.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private static List<string> _shown = new List<string>();
        private static readonly List<string> _clicks = new List<string>();

        public static Color contentColor { get; set; } = Color.white;

        /// <summary>What the last finished frame showed.</summary>
        public static List<string> LastFrame { get; private set; } = new List<string>();

        /// <summary>Queues a click on the button with this caption; the next frame that draws it gets true.</summary>
        public static void QueueClick(string caption)
        {
            _clicks.Add(caption);
        }

        internal static void Show(string text)
        {
            _shown.Add(text);
        }

        internal static bool Pressed(string caption)
        {
            Show(caption);
            return _clicks.Remove(caption);
        }

        internal static void EndFrame()
        {
            LastFrame = _shown;
            _shown = new List<string>();
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Show(text);
            func(id);
            return clientRect;
        }

        public static bool Button(Rect position, string text)
        {
            return Pressed(text);
        }

        public static void Label(Rect position, string text)
        {
            Show(text);
        }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void BeginVertical(params GUILayoutOption[] options) { }

        public static void EndVertical() { }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView() { }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Show(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Pressed(text);
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return value;
        }
    }
}
