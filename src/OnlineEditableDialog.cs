using UnityEngine;

/// <summary>
/// The profile's confirmations and errors; dialog is indexed by DIALOG_TYPE. Yes on a check sends
/// the profile (sign-up or update), yes on delete deletes; any close gives the profile back its
/// fields, which it locked before showing this.
/// </summary>
public class OnlineEditableDialog : MonoBehaviour
{
    public enum DIALOG_TYPE
    {
        EDITABLE_EDIT_NO,           // まだ変更できない
        EDITABLE_TEXT,              // 名前が使えない
        EDITABLE_EDIT_FIRST_CHECK,  // 初回登録の確認
        EDITABLE_EDIT_CHECK,        // 変更の確認
        EDITABLE_DELETE,            // データ削除の確認
    }

    public DIALOG_TYPE dialogType;

    [SerializeField, Header("シーン")]
    private Scene_Online sceneOnline = null;

    [SerializeField, Header("プロフィール")]
    private OnlineProfile profile = null;

    [SerializeField, Header("ダイアログ一覧(DIALOG_TYPE順)")]
    private GameObject[] dialog = null;

    [SerializeField, Header("フレーム")]
    private GameObject Frame = null;

    public void Show(DIALOG_TYPE _type)
    {
        dialogType = _type;
        Frame.SetActive(true);
        GameObject obj = dialog[(int)dialogType];
        obj.transform.localScale = new Vector3(0, 0, obj.transform.localScale.z);
        iTween.ScaleTo(obj, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        obj.SetActive(true);
    }

    public void ClickYes()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        Hide();
        if (dialogType == DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK || dialogType == DIALOG_TYPE.EDITABLE_EDIT_CHECK)
        {
            sceneOnline.accessDialog.Show();
            profile.Entry();
        }
        else if (dialogType == DIALOG_TYPE.EDITABLE_DELETE)
        {
            profile.DeleteData();
        }
    }

    public void ClickHide()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        Hide();
    }

    private void Hide()
    {
        Frame.SetActive(false);
        dialog[(int)dialogType].SetActive(false);
        profile.Interactable(true);
    }
}
