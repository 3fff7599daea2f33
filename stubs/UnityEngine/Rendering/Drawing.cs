// Stand-in for Unity's immediate-mode drawing (GL, GUI, Gizmos): calls that draw nothing here.
namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1, TRIANGLES = 4, QUADS = 7;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex(Vector3 v) { }
        public static void Color(Color c) { }
    }

    public static class GUI
    {
        public static void Box(Rect position, string text) { }
        /// <summary>
        /// This never reports a click, unlike Unity, which returns true on the frame the button is
        /// clicked.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
