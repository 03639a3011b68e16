/*
 * Shows one stage's thumbnail and name and holds its lock marker. The lock state is kept only as
 * the lock object's active flag, which SetLock writes and IsLock reads.
 */
using UnityEngine;
using TMPro;

public class StageSelectButton : MonoBehaviour
{
    [SerializeField]
    [Header("サムネ")]
    private SpriteRenderer thumbnailSprite;  //!< ステージサムネ

    [SerializeField]
    [Header("名前")]
    private SpriteRenderer nameSprite;  //!< 名前

    [SerializeField]
    [Header("名前テキスト")]
    private TextMeshPro nameText;

    [SerializeField]
    [Header("ロック表示")]
    private GameObject lockObj;     //!< ロック表示

    /** 初期化. */
    public void SetData(int _no)
    {
        // Indexes at or beyond the stage count, such as the random slot, keep the visuals already
        // set on the object.
        if (_no >= SingletonCustom<StageListManager>.Instance.GetStageNum())
        {
            return;
        }
        thumbnailSprite.sprite = SingletonCustom<StageListManager>.Instance.GetStageData(_no).GetThumbnail();
        nameSprite.sprite = SingletonCustom<StageListManager>.Instance.GetStageData(_no).GetName();

        // The name sprite is assigned but hidden, and the name is shown as text instead, with a
        // font size of 280 for two specific stage names.
        nameSprite.enabled = false;
        nameText.text = SingletonCustom<StageListManager>.Instance.GetStageData(_no).GetNameText();
        if (nameText.text == "弓道場 翠" || nameText.text == "弓道場 朱")
            nameText.fontSize = 280;
    }

    /** ロック設定. */
    public void SetLock(bool _lock)
    {
        lockObj.SetActive(_lock);
    }

    /** ロック判定. */
    public bool IsLock()
    {
        return lockObj.activeSelf;
    }
}
