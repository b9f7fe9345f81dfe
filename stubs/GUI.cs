// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI). Nothing is drawn: each call
// is recorded with its screen position (group offsets, then GUI.matrix), and the clicks, typing and
// slides that the host's commands ask for are answered here.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        private static readonly Stack<Vector2> itsGroups = new Stack<Vector2>();

        private static Vector2 offset => itsGroups.Count == 0 ? Vector2.zero : itsGroups.Peek();

        internal static void Reset()
        {
            matrix = Matrix4x4.identity;
            itsGroups.Clear();
        }

        private static void Draw(string theKind, Rect thePosition, string theText, GUIStyle theStyle)
        {
            Vector3 theScreen = matrix.MultiplyPoint3x4(offset + new Vector2(thePosition.x, thePosition.y));
            Host.drawing.Add(new Host.Draw(theKind, Mathf.FloorToInt(theScreen.x + 0.5f),
                Mathf.FloorToInt(theScreen.y + 0.5f), theText, theStyle?.name));
        }

        public static void BeginGroup(Rect position)
        {
            itsGroups.Push(offset + new Vector2(position.x, position.y));
        }

        public static void EndGroup()
        {
            itsGroups.Pop();
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Draw("Label", position, text, style);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Draw("Texture", position, image?.name, null);
        }

        // True once, for the first button drawn with the clicked text.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Draw("Button", position, text, style);
            return Host.Take("click", text) != null;
        }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            string theTyped = Host.Take("type", null);
            if (theTyped != null) text = theTyped.Length > maxLength ? theTyped.Substring(0, maxLength) : theTyped;
            Draw("TextField", position, text, style);
            return text;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue,
            GUIStyle slider, GUIStyle thumb)
        {
            string theSlid = Host.Take("slide", null);
            if (theSlid != null) value = System.Math.Clamp(float.Parse(theSlid, System.Globalization.CultureInfo.InvariantCulture), leftValue, rightValue);
            Draw("Slider", position, value.ToString(), slider);
            return value;
        }
    }
}
