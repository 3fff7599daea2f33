// Stand-in for the UI library's NGUITools and RealTime helpers: the camera that draws a layer, and the unscaled frame time.
using UnityEngine;

public static class NGUITools
{
    /// <summary>The first enabled camera whose culling mask includes layer, or null.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Camera cam in Camera.allCameras)
            if ((cam.cullingMask & mask) != 0) return cam;
        return null;
    }
}

public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
