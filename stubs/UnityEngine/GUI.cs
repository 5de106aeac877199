// Stand-in for the Unity engine: immediate GUI, GUI textures and texts. Nothing is drawn; controls take taps.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;

        internal static bool taken;

        /// <summary>
        /// A control takes an ended touch that lies in its rect after the matrix; the first control
        /// drawn in a frame that holds the touch takes it. Touches count from the bottom left,
        /// rects from the top left.
        /// </summary>
        private static bool Tapped(Rect rect, out Vector2 at)
        {
            at = default;
            if (taken)
                return false;
            foreach (Touch touch in Input.touches)
            {
                at = matrix.Unmap(new Vector2(touch.position.x, Screen.height - touch.position.y));
                if (touch.phase == TouchPhase.Ended && rect.Holds(at))
                    return taken = true;
            }
            return false;
        }

        public static bool Button(Rect position, string text, GUIStyle style) => Tapped(position, out _);

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => Tapped(position, out _) ? !value : value;

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) =>
            Tapped(position, out Vector2 at) ? leftValue + Mathf.Clamp((at.x - position.x) / position.width, 0, 1) * (rightValue - leftValue) : value;

        public static void Label(Rect position, string text, GUIStyle style) => Engine.labels.Add(text);
    }

    public static class GUILayout
    {
        public static void Label(string text) => Engine.labels.Add(text);
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class GUITexture : Component
    {
        public Texture texture;
        public Rect pixelInset;

        /// <summary>Whether the screen point (pixels from the bottom left) lies on the texture: its viewport position plus pixelInset.</summary>
        public bool HitTest(Vector2 screenPosition)
        {
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Holds(screenPosition);
        }
    }

    public class GUIText : Component
    {
        public string text = "";
        public Vector2 pixelOffset;
        public int fontSize;
    }
}
