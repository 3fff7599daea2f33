// Stand-in for the character-motion DrawArea: maps points from a canvas range into an area and draws lines between them with GL.
using UnityEngine;

public class DrawArea
{
    public Vector3 min;
    public Vector3 max;
    public Vector3 canvasMin = Vector3.zero;
    public Vector3 canvasMax = Vector3.one;

    public DrawArea(Vector3 min, Vector3 max)
    {
        this.min = min;
        this.max = max;
    }

    /// <summary>p, with x and y in the canvas range and z from 0 to 1, as a point of the area.</summary>
    public virtual Vector3 Point(Vector3 p)
    {
        Vector3 fraction = new Vector3(
            (p.x - canvasMin.x) / (canvasMax.x - canvasMin.x),
            (p.y - canvasMin.y) / (canvasMax.y - canvasMin.y),
            p.z);
        return Vector3.Scale(fraction, max - min) + min;
    }

    /// <summary>One line of colour c from a to b; call between GL.Begin(GL.LINES) and GL.End().</summary>
    public void DrawLine(Vector3 a, Vector3 b, Color c)
    {
        GL.Color(c);
        GL.Vertex(Point(a));
        GL.Vertex(Point(b));
    }
}
