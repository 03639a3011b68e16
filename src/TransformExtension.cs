/*
 * Extension methods that change one part of a transform's position, rotation or scale and keep the
 * rest. Each single-axis setter reads the current Vector3, changes one component and writes the
 * whole vector back. World and local forms are separate: a Position setter moves the object in
 * world space, while a LocalPosition setter works in the parent's space.
 */
using UnityEngine;

/// <summary>
/// Sets or shifts single components of a transform's position, rotation and scale.
/// </summary>
public static class TransformExtension
{
    public static void SetPosition(this Transform _transform, float _x, float _y, float _z)
    {
        _transform.position = new Vector3(_x, _y, _z);
    }

    /// <summary>
    /// Transform.position returns a copy of the vector, so changing pos.x alone would not move the
    /// object. The write back on the last line is what moves it, and the same holds for every
    /// read-change-write setter below.
    /// </summary>
    public static void SetPositionX(this Transform _transform, float _x)
    {
        Vector3 pos = _transform.position;
        pos.x = _x;
        _transform.position = pos;
    }

    public static void SetPositionY(this Transform _transform, float _y)
    {
        Vector3 pos = _transform.position;
        pos.y = _y;
        _transform.position = pos;
    }

    public static void SetPositionZ(this Transform _transform, float _z)
    {
        Vector3 pos = _transform.position;
        pos.z = _z;
        _transform.position = pos;
    }

    /// <summary>
    /// Replaces all three local components at once. For an object with no parent, the local and
    /// world positions are the same.
    /// </summary>
    public static void SetLocalPosition(this Transform _transform, float _x, float _y, float _z)
    {
        _transform.localPosition = new Vector3(_x, _y, _z);
    }

    public static void SetLocalPositionX(this Transform _transform, float _x)
    {
        Vector3 pos = _transform.localPosition;
        pos.x = _x;
        _transform.localPosition = pos;
    }

    public static void SetLocalPositionY(this Transform _transform, float _y)
    {
        Vector3 pos = _transform.localPosition;
        pos.y = _y;
        _transform.localPosition = pos;
    }

    public static void SetLocalPositionZ(this Transform _transform, float _z)
    {
        Vector3 pos = _transform.localPosition;
        pos.z = _z;
        _transform.localPosition = pos;
    }

    /// <summary>
    /// The offset is added in the parent's space, so the parent's rotation and scale shape the move
    /// in world space. For example, a local position of (1, 2, 0) with (3, 0, 0) added becomes (4,
    /// 2, 0).
    /// </summary>
    public static void AddLocalPosition(this Transform _transform, float _x, float _y, float _z)
    {
        _transform.localPosition += new Vector3(_x, _y, _z);
    }

    public static void AddLocalPositionX(this Transform _transform, float _x)
    {
        _transform.localPosition += new Vector3(_x, 0f, 0f);
    }

    public static void AddLocalPositionY(this Transform _transform, float _y)
    {
        _transform.localPosition += new Vector3(0f, _y, 0f);
    }

    /// <summary>
    /// x and y only; z keeps its value.
    /// </summary>
    public static void SetLocalScale(this Transform _transform, float _x, float _y)
    {
        _transform.localScale = new Vector3(_x, _y, _transform.localScale.z);
    }

    public static void SetLocalScale(this Transform _transform, float _x, float _y, float _z)
    {
        _transform.localScale = new Vector3(_x, _y, _z);
    }

    public static void SetLocalScaleY(this Transform _transform, float _y)
    {
        Vector3 scale = _transform.localScale;
        scale.y = _y;
        _transform.localScale = scale;
    }

    public static void SetEulerAngles(this Transform _transform, float _x, float _y, float _z)
    {
        _transform.eulerAngles = new Vector3(_x, _y, _z);
    }

    /// <summary>
    /// The x and z angles are read back from the rotation as Unity derives them. They come in
    /// 0..360 and may come as an equivalent set of angles, so they can read differently afterwards
    /// while the rotation they describe stays the same.
    /// </summary>
    public static void SetEulerAnglesY(this Transform _transform, float _y)
    {
        Vector3 angles = _transform.eulerAngles;
        angles.y = _y;
        _transform.eulerAngles = angles;
    }

    public static void SetLocalEulerAngles(this Transform _transform, float _x, float _y, float _z)
    {
        _transform.localEulerAngles = new Vector3(_x, _y, _z);
    }

    public static void SetLocalEulerAnglesX(this Transform _transform, float _x)
    {
        Vector3 angles = _transform.localEulerAngles;
        angles.x = _x;
        _transform.localEulerAngles = angles;
    }

    public static void SetLocalEulerAnglesZ(this Transform _transform, float _z)
    {
        Vector3 angles = _transform.localEulerAngles;
        angles.z = _z;
        _transform.localEulerAngles = angles;
    }

    /// <summary>
    /// World rotation as angles in 0..360 (eulerAngles): a tilt of -10 degrees reads 350.
    /// </summary>
    public static Vector3 GetNegativeNumberRotation(this Transform _transform)
    {
        return _transform.eulerAngles;
    }
}
