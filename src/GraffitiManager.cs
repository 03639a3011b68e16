/*
 * Gives each graffiti sprite a random image drawn from several sprite collections, with no image
 * used twice, then tints it and nudges it by a random offset on X and Z. It runs once in Awake and
 * can be run again through SettingGraffiti, which adds a fresh offset on top of the current
 * position.
 */
using UnityEngine;

public class GraffitiManager : MonoBehaviour
{
    [SerializeField, Header("スプライトコレクション")]
    private tk2dSpriteCollectionData[] collectionDataList;

    [SerializeField, Header("画像配列")]
    private tk2dSprite[] graffitiList;

    int[] collectionNo;
    int[] spriteNo;

    readonly Vector3 posRandValue = new Vector3(0.3f, 0f, 0.3f);

    [SerializeField, Header("表示色")]
    private Color showColor = Color.white;

    void Awake()
    {
        SettingGraffiti();
    }

    public void SettingGraffiti()
    {
        collectionNo = new int[graffitiList.Length];
        spriteNo = new int[graffitiList.Length];

        // The collections together must hold at least as many distinct images as there are slots,
        // or the retry loop below cannot finish.
        for (int i = 0; i < graffitiList.Length; i++)
        {
            //被りチェック
            do
            {
                collectionNo[i] = UnityEngine.Random.Range(0, collectionDataList.Length);
                spriteNo[i] = UnityEngine.Random.Range(0, collectionDataList[collectionNo[i]].Count);
            } while (CheckSelected(i, collectionNo[i], spriteNo[i]));
            Debug.Log(i + "に" + collectionDataList[collectionNo[i]] + "の" + spriteNo[i] + "を設定");
            graffitiList[i].SetSprite(collectionDataList[collectionNo[i]], spriteNo[i]);
            graffitiList[i].color = showColor;

            //位置ランダム
            graffitiList[i].transform.AddLocalPosition(
                UnityEngine.Random.Range(-posRandValue.x, posRandValue.x),
                0f,
                UnityEngine.Random.Range(-posRandValue.z, posRandValue.z)
                );
        }
    }

    /// <summary>
    /// Compares only slots before _index, which already hold final picks, and returns true on a
    /// matching collection and image pair.
    /// </summary>
    private bool CheckSelected(int _index, int _collectionNo, int _spriteNo)
    {
        for (int i = 0; i < _index; i++)
        {
            //検査している場所まで行って、同じ値が存在したらtrue
            if (collectionNo[i] == _collectionNo && spriteNo[i] == _spriteNo)
            {
                return true;
            }
        }
        //falseだったら被ってない
        return false;
    }
}
