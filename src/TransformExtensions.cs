using UnityEngine;

public static class TransformExtensions
{
    /// <summary>Moves t under parent; keepWorld keeps its place in the world, resetLocal puts it
    /// at the parent's origin with no rotation.</summary>
    public static void Set(this Transform t, Transform parent, bool keepWorld, bool resetLocal)
    {
        t.SetParent(parent, keepWorld);
        if (resetLocal)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
        }
    }

    /// <summary>The vector with x set to 0.</summary>
    public static Vector3 YZ(this Vector3 v)
    {
        return new Vector3(0, v.y, v.z);
    }
}
