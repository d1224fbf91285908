using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension helpers that replace one component of a position or a color. Vector3 and Color are
/// structs, so a single field cannot be assigned through the property.
/// </summary>
public static class  TransformExtentions
{
    /// <summary>
    /// Sets the X coordinate of the position.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="x">The x coordinate.</param>
    public static void SetX(this Transform transform, float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Sets the Y coordinate of the position.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="y">The y coordinate.</param>
    public static void SetY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    /// <summary>
    /// Sets the Z coordinate of the position.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="z">The z coordinate.</param>
    public static void SetZ(this Transform transform, float z)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }

    /// <summary>
    /// Sets the X coordinate of the local position.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="x">The x coordinate.</param>
    public static void SetXL(this Transform transform, float x)
    {
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// Sets the Y coordinate of the local position.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="y">The y coordinate.</param>
    public static void SetYL(this Transform transform, float y)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
    }

    /// <summary>
    /// Sets the Z coordinate of the local position.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="z">The z coordinate.</param>
    public static void SetZL(this Transform transform, float z)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
    }

    /// <summary>
    /// Removes every child of this transform immediately with DestroyImmediate.
    /// </summary>
    public static void RemoveAllChild(this Transform transform)
    {
        // Children are collected into a list first, so destroying them does not change the set
        // being iterated.
        var childLs = new List<GameObject>();
        foreach (Transform child in transform)
        {
            childLs.Add(child.gameObject);
        }
        childLs.ForEach(child => {
            GameObject.DestroyImmediate(child);
        });
    }

    /// <summary>
    /// Returns a copy with the new alpha and leaves the original color unchanged.
    /// </summary>
    public static Color SetA(this Color color, float a)
    {
        return new Color(color.r, color.g, color.b, a);
    }
}
