/*
 * Shows a player's title and name. When SetData is given a ball number, the frame draws that
 * ball's mesh every LateUpdate at ballAnchor, except while exitObj is active. SetData fetches the
 * mesh and material from BowAndArrowListManager, always with COLOR_0. SetPlayerColor tints all
 * colorTex sprites with the same single-mode rule as ScoreFrame.GetPlayerColor.
 */
using UnityEngine;

public class UserDataFrame : MonoBehaviour
{
    #region SerializeField

    /// <summary> 称号</summary>
    [SerializeField, Header("称号")]
    TextMesh titleText;

    /// <summary> 名前</summary>
    [SerializeField, Header("名前")]
    TextMesh nameText;

    /// <summary> プレイヤー色</summary>
    [SerializeField, Header("プレイヤー色")]
    tk2dSlicedSprite[] colorTex;

    /// <summary> ボールアンカー </summary>
    [SerializeField, Header("ボールアンカー")]
    Transform ballAnchor;

    /// <summary> 終わりオブジェ</summary>
    [SerializeField, Header("終わりオブジェ")]
    GameObject exitObj;

    /// <summary> フレームサイズ </summary>
    [SerializeField, Header("フレームサイズ")]
    Vector2 frameSize = new Vector2(75, 105);

    [SerializeField, Header("ボール表示サイズ")] float BALL_SHOW_SIZE = 100.0f;

    #endregion

    Mesh showMesh;
    Material showMaterial;
    /// <summary>
    /// -1 means no ball is drawn, and it is also SetData's default.
    /// </summary>
    int showNo = -1;

    #region プロパティ

    public Vector2 FrameSize { get { return frameSize; } }

    #endregion

    public void SetData(string _title, string _name, int _ballNo = -1)
    {
        titleText.text = _title;
        nameText.text = _name;

        // Passing -1 again stops drawing, while the previously fetched mesh and material stay
        // stored.
        showNo = _ballNo;

        if (showNo != -1)
        {
            showMaterial = SingletonCustom<BowAndArrowListManager>.Instance.GetMaterial(_ballNo, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
            showMesh = SingletonCustom<BowAndArrowListManager>.Instance.GetBowMesh(_ballNo);
        }
    }

    private void LateUpdate()
    {
        // All three are required, so a null mesh or material from the manager simply skips
        // drawing.
        if (showNo != -1 && showMesh != null && showMaterial != null)
        {
            // An unassigned exitObj counts as hidden, so the ball is still drawn.
            if (exitObj == null || !exitObj.activeSelf)
            {
                // Graphics.DrawMesh only renders for the current frame, so it is issued every
                // LateUpdate. The scale is uniform: lossyScale.x 0.01 times BALL_SHOW_SIZE 100
                // gives 1. The rotation comes from the ball's data in GameDataParams.
                Graphics.DrawMesh(

                showMesh,                                                                     //メッシュ

                Matrix4x4.TRS(                                                                //マトリックス
                    ballAnchor.position,                                                      //ポジション
                    Quaternion.Euler(GameDataParams.GetBallData(showNo).eulerAngles),         //回転
                    Vector3.one * transform.lossyScale.x * BALL_SHOW_SIZE                     //スケール
                ),

                showMaterial,                                                                 //マテリアル
                0                                                                             //レイヤー
                );
            }
        }
    }

    public void SetPlayerColor(int _playerNo)
    {
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE) &&
            !SingletonCustom<MainPlayerManager>.Instance.IsPlayer(_playerNo))
        {
            // All color sprites get the same color, so every entry must be assigned.
            for (int i = 0; i < colorTex.Length; i++)
            {
                colorTex[i].color = GameDataParams.PlayerColor[GameDataParams.PlayerColor.Length - 1];
            }
        }
        else
        {
            for (int i = 0; i < colorTex.Length; i++)
            {
                colorTex[i].color = GameDataParams.PlayerColor[_playerNo];
            }
        }
    }
}
