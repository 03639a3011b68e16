/*
 * Shows scores for each game mode, with one layout root and one set of ScoreSprite digit displays
 * per mode. Init hides every root and refreshes the digits. SetEffect spawns a PointEffect
 * particle prefab at the current racket's score display for the selected mode and destroys it 1.3
 * seconds later. CallAnimUpdateSprite refreshes the digits and plays the point sound together.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// クラス：得点表示
/// </summary>
public class ScoreDisplay : MonoBehaviourExtension {
    /// <summary>レイアウトルート</summary>
    [SerializeField, Header("モード別レイアウトルート")]
    private GameObject[] arrayRoot;
    /// <summary>ポイント配列</summary>
    [SerializeField, Header("一人用ポイント")]
    private ScoreSprite[] arraySinglePoint;
    /// <summary>手前プレイヤー表示オブジェクト</summary>
    [SerializeField, Header("対戦用、手前側プレイヤー表示ポイント")]
    private ScoreSprite[] arrayMultiFrontPoint;
    /// <summary>奥プレイヤー表示オブジェクト</summary>
    [SerializeField, Header("対戦用、奥側プレイヤー表示ポイント")]
    private ScoreSprite[] arrayMultiBackPoint;
    /// <summary>配列</summary>
    [SerializeField, Header("通信対戦用ポイント")]
    private ScoreSprite[] arrayNetworkPoint;
    /// <summary>ポイントアニメーション</summary>
    [SerializeField, Header("ポイントアニメーション")]
    private Animation animPoint;

    /// <summary>配列 マッチ数</summary>
    [SerializeField, Header("マッチ数テキスト")]
    private TextMesh[] arrayMatchText;
    /// <summary>配置する場所</summary>
    [SerializeField, Header("スコア時のキャラ表示位置")]
    private Transform charAnchor;

    /// <summary>ラケット番号</summary>
    private int racketNo;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init() {
        for (int i = 0; i < this.arrayRoot.Length; i++) {
            this.arrayRoot[i].SetActive(false);
        }

        this.UpdateSprite();
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void Show(int _racket_no) {
    }

    IEnumerator _ShowExec() {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// エフェクト再生
    /// </summary>
    public void SetEffect() {
        GameSaveData.MainGameMode game_mode = GameSaveData.GetSelectGameMode();

        // The prefab is loaded by name from a Resources folder, and its ParticleSystem is started
        // before it is placed.
        GameObject ef_obj = Instantiate(Resources.Load("PointEffect")) as GameObject;
        ef_obj.GetComponent<ParticleSystem>().Play();

        switch (game_mode) {
            case GameSaveData.MainGameMode.SINGLE:
                // racketNo picks which display in the mode's array receives the effect. That
                // display's PosDefault, captured in ScoreSprite.Awake from its first digit,
                // becomes the effect's local position.
                ef_obj.transform.parent = this.arraySinglePoint[this.racketNo].transform;
                ef_obj.transform.localPosition = this.arraySinglePoint[this.racketNo].PosDefault;

                break;
            case GameSaveData.MainGameMode.MULTI:
                ef_obj.transform.parent = this.arrayMultiFrontPoint[this.racketNo].transform;
                ef_obj.transform.localPosition = this.arrayMultiFrontPoint[this.racketNo].PosDefault;

                // In multiplayer the effect appears on both the front and the back player's
                // display at the same index, and each copy gets its own delayed destroy.
                GameObject ef_obj_opponent = Instantiate(Resources.Load("PointEffect")) as GameObject;
                ef_obj_opponent.GetComponent<ParticleSystem>().Play();
                ef_obj_opponent.transform.parent = this.arrayMultiBackPoint[this.racketNo].transform;
                ef_obj_opponent.transform.localPosition = this.arrayMultiBackPoint[this.racketNo].PosDefault;
                this.WaitAfterExec(1.3f, () => {
                    Destroy(ef_obj_opponent);
                });
                break;
            case GameSaveData.MainGameMode.NETWORK:
                ef_obj.transform.parent = this.arrayNetworkPoint[this.racketNo].transform;
                ef_obj.transform.localPosition = this.arrayNetworkPoint[this.racketNo].PosDefault;
                break;
        }
        // This delay matches the opponent copy's, so both copies disappear together 1.3 seconds
        // after spawning.
        WaitAfterExec(1.3f, () => {
            Destroy(ef_obj);
        });
    }

    /// <summary>
    /// 表示数更新
    /// </summary>
    public void UpdateSprite() {
    }

    /// <summary>
    /// ポイントが入ったときのアニメーションから呼ばれる
    /// </summary>
    public void CallAnimUpdateSprite() {
        this.UpdateSprite();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.POINT_GET);
    }
}
