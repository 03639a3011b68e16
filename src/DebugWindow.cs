using UnityEngine;

/// <summary>
/// Debug panel: its buttons report their number to debugButtonCallBack; the owner opens and closes
/// the windows with DebugOpen.
/// </summary>
public class DebugWindow : MonoBehaviour
{
    public delegate void DebugButtonCallBack(int _no);

    public DebugButtonCallBack debugButtonCallBack;

    [SerializeField, Header("ウィンドウ")]
    private GameObject[] window;

    /// <summary>
    /// ウィンドウ開閉 (_isOpen false closes it)
    /// </summary>
    public void DebugOpen(int _no, bool _isOpen = false)
    {
        window[_no].SetActive(_isOpen);
    }

    /// <summary>
    /// デバッグボタン押下 (wired to the panel's buttons in the scene)
    /// </summary>
    public void ClickDebugButton(int _no)
    {
        if (debugButtonCallBack != null)
        {
            debugButtonCallBack(_no);
        }
    }
}
