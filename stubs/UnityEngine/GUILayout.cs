// Stand-in for the Unity engine: immediate-mode GUI. What OnGUI draws in a frame is kept for the host
// (GUILayout.Drawn); the host clicks a button by its text with GUILayout.Click (true for the next OnGUI pass).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        static List<string> s_Drawing = new List<string>();
        static List<string> s_Drawn = new List<string>();
        static readonly HashSet<string> s_Clicks = new HashSet<string>();
        static readonly HashSet<string> s_ClickingNow = new HashSet<string>();

        /// <summary>Host: labels ("label: text") and buttons ("button: text") drawn by the last frame's OnGUI calls.</summary>
        public static IReadOnlyList<string> Drawn { get { return s_Drawn; } }

        /// <summary>Host: the button with this text returns true in the next frame's OnGUI.</summary>
        public static void Click(string buttonText) { s_Clicks.Add(buttonText); }

        public static void Label(string text, params GUILayoutOption[] options) { s_Drawing.Add("label: " + text); }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            s_Drawing.Add("button: " + text);
            return s_ClickingNow.Remove(text);
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }

        internal static void BeginFrame()
        {
            s_Drawing = new List<string>();
            s_ClickingNow.Clear();
            foreach (string c in s_Clicks) s_ClickingNow.Add(c);
            s_Clicks.Clear();
        }

        internal static void EndFrame()
        {
            s_Drawn = s_Drawing;
        }

        internal static void ResetState()
        {
            s_Drawing = new List<string>();
            s_Drawn = new List<string>();
            s_Clicks.Clear();
            s_ClickingNow.Clear();
        }
    }
}
