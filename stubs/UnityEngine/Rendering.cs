// Stands in for the Unity engine's drawing: nothing is drawn here. LineRenderer keeps its points
// and Debug.DrawRay keeps its rays, for a caller to read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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

        public static Color yellow => new Color(1, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
    }

    public static class Gizmos
    {
        public static Color color;
    }

    public static class Debug
    {
        public static readonly List<(Vector3 start, Vector3 dir, Color color)> rays = new List<(Vector3 start, Vector3 dir, Color color)>();

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) => rays.Add((start, dir, color));
    }

    public class LineRenderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }
}
