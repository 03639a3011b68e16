using UnityEngine;

/// <summary>
/// Screen values shared by the cameras.
/// </summary>
public class GlobalCameraManager : SingletonCustom<GlobalCameraManager>
{
    /// <summary>
    /// Screen width in pixels, the unit of TouchManager.GetTouchPos(type, no).
    /// </summary>
    public float GetNativeWidth()
    {
        return Screen.width;
    }
}
