using UnityEngine;

/// <summary>
/// The help shown on a first visit; dialog is indexed by DIALOG_TYPE. While it is shown the
/// profile ignores its buttons; closing gives the profile back its fields.
/// </summary>
public class OnlineHelpDialog : MonoBehaviour
{
    public enum DIALOG_TYPE
    {
        HELP_PROFILE,
    }

    public bool showFlg = false;

    [SerializeField, Header("プロフィール")]
    private OnlineProfile profile = null;

    [SerializeField, Header("ダイアログ一覧(DIALOG_TYPE順)")]
    private GameObject[] dialog = null;

    [SerializeField, Header("フレーム")]
    private GameObject Frame = null;

    public void Show(DIALOG_TYPE _type)
    {
        showFlg = true;
        Frame.SetActive(true);
        dialog[(int)_type].SetActive(true);
    }

    public void ClickHide()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        showFlg = false;
        Frame.SetActive(false);
        foreach (GameObject obj in dialog)
        {
            obj.SetActive(false);
        }
        profile.Interactable(true);
    }
}
