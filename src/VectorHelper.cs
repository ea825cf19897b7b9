/*
 * Vector3 helpers for facing and movement: conversion to and from float arrays, length and angles
 * on the horizontal XZ plane, and a four-way direction classification. The XZ helpers zero y
 * before measuring, so height differences never change their results.
 */
using UnityEngine;

public static class VectorHelper
{
    public const string DIR_FORWARD = "forward";
    public const string DIR_BACK = "back";
    public const string DIR_LEFT = "left";
    public const string DIR_RIGHT = "right";

    public static float[] ToArray(this Vector3 vec3)
    {
        float[] arr = new float[] { vec3.x, vec3.y, vec3.z };
        return arr;
    }

    public static Vector3 ToVector3(this float[] arr)
    {
        if (arr.Length < 3)
            return Vector3.zero;
        Vector3 vec3 = new Vector3(arr[0], arr[1], arr[2]);
        return vec3;
    }

    public static float XZLength(this Vector3 vec3)
    {
        return Mathf.Sqrt(vec3.x * vec3.x + vec3.z * vec3.z);
    }

    /// <summary>
    /// Both vectors are flattened and normalized, then the angle picks forward (up to 45), back
    /// (135 or more) or a side. With face (0,0,1) and dir2 (1,0,0), the angle is 90 and the cross
    /// product is (0,1,0), so the result is right.
    /// </summary>
    public static string GetDir(Vector3 face, Vector3 dir2)
    {
        string dir = "";
        face.y = 0;
        dir2.y = 0;
        face.Normalize();
        dir2.Normalize();
        float angle = Vector3.Angle(face, dir2);
        if (angle <= 45)
        {
            dir = DIR_FORWARD;
        }
        else if (angle >= 135)
        {
            dir = DIR_BACK;
        }
        else
        {
            if (Vector3.Cross(face, dir2).y > 0)
            {
                dir = DIR_RIGHT;
            }
            else
            {
                dir = DIR_LEFT;
            }
        }

        return dir;
    }

    public static Vector3 NormalizeXZ(Vector3 vec)
    {
        vec.y = 0;
        vec.Normalize();
        return vec;
    }

    public static float AngleXZ(Vector3 dir1, Vector3 dir2)
    {
        dir1.y = 0;
        dir2.y = 0;
        return Vector3.Angle(dir1, dir2);
    }

    /// <summary>
    /// The sign of the cross product's z picks angle or 360 minus angle, so this suits the XY
    /// plane: (1,0,0) to (0,1,0) gives 90, to (0,-1,0) gives 270, and parallel vectors give 360.
    /// </summary>
    public static float Angle360(Vector3 dir1, Vector3 dir2)
    {
        Vector3 axis = Vector3.Cross(dir1, dir2);
        float angle = Vector3.Angle(dir1, dir2);
        if (axis.z > 0)
        {
            return angle;
        }
        else
        {
            return 360 - angle;
        }
    }
}
