/*
 * Runs two on-screen turn banners with iTween: a user data frame, and a backing plate with a
 * two-part text that slides across. Each start method first stops the tweens already running on
 * its objects, sets alpha to zero, and then queues a delayed fade-in, a hold and a fade-out in one
 * call. StartProduction chooses the first text sprite's texture and colour from the game mode and
 * player number. It lays out the two sprites, slides their anchor in and out, and returns a
 * duration to the caller. Awake must run first because it sizes the colour buffer used by
 * StartProduction.
 */
using UnityEngine;

/// <summary>
/// YOUR TURN画面演出管理クラス
/// </summary>
public class TurnProduction : MonoBehaviour
{
    /** :EDIT_INSPECTOR: 下敷き */
    [SerializeField, Header("下敷き")]
    private tk2dSlicedController back;

    /** :EDIT_INSPECTOR: 文字アンカー */
    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    /** :EDIT_INSPECTOR: 文字 */
    [SerializeField, Header("文字")]
    private tk2dSpriteController[] text;
    /// <summary>
    /// Combined width of the first two text sprites, recomputed on each StartProduction call.
    /// </summary>
    private float textLength;
    private Color[] colorBuf;      // 透明度を変化させる為の色保存用バッファ

    /** :EDIT_INSPECTOR: ユーザーデータ */
    [SerializeField, Header("ユーザーデータ")]
    private UserDataFrame userDataFrame;

    /** :EDIT_INSPECTOR: ユーザーデータ画像 */
    [SerializeField, Header("ユーザーデータ画像")]
    private tk2dSlicedController[] userDataFrameTex;

    /** :EDIT_INSPECTOR: ユーザーデータ文字 */
    [SerializeField, Header("ユーザーデータ文字")]
    private TextMesh[] userDataFrameText;

    /** :EDIT_INSPECTOR: フェード時間 */
    [SerializeField, Header("フェード時間")]
    private float FADE_TIME = 0.2f;

    /** :EDIT_INSPECTOR: 文字フェードイン時間 */
    [SerializeField, Header("文字フェードイン時間")]
    private float TEXT_FADE_IN_TIME = 0.1f;

    /** :EDIT_INSPECTOR: 表示時間 */
    [SerializeField, Header("表示時間")]
    private float SHOW_TIME = 0.4f;

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Awake()
    {
        // Sized once to match the text sprites, so StartProduction reads and writes one buffered
        // colour per sprite.
        colorBuf = new Color[text.Length];
    }

    /// <summary>
    /// ユーザーデータ演出開始
    /// </summary>
    public void StartProductionUserData(int _playerNo, string _title,string _name)
    {
        // ユーザーフレームをアクティブ
        userDataFrame.gameObject.SetActive(true);

        // ユーザーデータセット
        userDataFrame.SetData(_title, _name, -1);

        // プレイヤーカラーセット
        userDataFrame.SetPlayerColor(_playerNo);

        // With the defaults, the frame fades in from 0.1 s to 0.2 s, holds, and fades out from 0.6
        // s to 0.8 s.
        Color color;
        for (int i = 0; i < userDataFrameTex.Length; i++)
        {
            // 現在進行中のTweenを停止する
            iTween.Stop(userDataFrameTex[i].gameObject);

            // Keeps the current colour at full alpha as the fade-in target and sets the shown
            // alpha to zero.
            color = userDataFrameTex[i].Color;
            color.a = 1;
            userDataFrameTex[i].ColorA = 0;
            iTween.ColorTo(userDataFrameTex[i].gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, color, iTween.PARAM_LIST.TIME, TEXT_FADE_IN_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME - TEXT_FADE_IN_TIME));
        }
        // Text meshes follow the same fade-in as the frame images, going through the colour
        // property.
        for (int i = 0; i < userDataFrameText.Length; i++)
        {
            // 現在進行中のTweenを停止する
            iTween.Stop(userDataFrameText[i].gameObject);

            color = userDataFrameText[i].color;
            color.a = 0;
            userDataFrameText[i].color = color;
            color.a = 1;
            iTween.ColorTo(userDataFrameText[i].gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, color, iTween.PARAM_LIST.TIME, TEXT_FADE_IN_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME - TEXT_FADE_IN_TIME));
        }
        // The fade-out targets are read after alpha was zeroed and keep alpha at zero; they are
        // delayed by FADE_TIME + SHOW_TIME so they run after the fade-in.
        for (int i = 0; i < userDataFrameTex.Length; i++)
        {
            color = userDataFrameTex[i].Color;
            color.a = 0;
            iTween.ColorTo(userDataFrameTex[i].gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, color, iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME + SHOW_TIME));
        }
        for (int i = 0; i < userDataFrameText.Length; i++)
        {
            color = userDataFrameText[i].color;
            color.a = 0;
            iTween.ColorTo(userDataFrameText[i].gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, color, iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME + SHOW_TIME));
        }
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    /// <param name="_playerNo">プレイヤーの番号</param>
    public float StartProduction(int _playerNo)
    {
        // 下敷きフェードイン
        back.ColorA = 0;
        // Cancels any backing tween still running from an earlier call before the new fade-in is
        // queued.
        iTween.Stop(back.gameObject);
        iTween.ColorTo(back.gameObject,
            iTween.Hash(iTween.PARAM_LIST.COLOR, ColorPalet.white, iTween.PARAM_LIST.TIME, FADE_TIME));

        // モードが通信対戦の場合
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME))
        {
            // プレイヤーとお互いの人数が一致したら
            if (_playerNo == GameSaveData.GetPlayerNum(false))
            {
                // In real-time mode the network texture numbered 0 is used only when the player
                // number equals GetPlayerNum(false), and the text is then tinted white.
                text[0].TextureName = "tex_player_network_0";
                // カラー設定
                text[0].Color = ColorPalet.white;
            }
            else
            {
                // Outside that case in real-time mode, only the texture changes, and the sprite
                // keeps its existing colour.
                text[0].TextureName = "tex_player_" + _playerNo;
            }
        }
        // マルチプレイヤーの場合
        else if (SingletonCustom<MainPlayerManager>.Instance.MemberNum == GameSaveData.GetPlayerNum(false))
        {
            // それぞれ文字の色設定
            text[0].TextureName = "tex_player_" + _playerNo;
        }
        else
        {
            // それぞれ文字の色設定
            text[0].TextureName = "tex_player_network_" + _playerNo;
            // 自分の番の場合
            if (_playerNo == 0)
            {
                // カラー設定
                text[0].Color = ColorPalet.white;
                // Player 0 gets white text and a log line; other players take a colour chosen from
                // the game mode.
                Debug.Log("あなたの番");
            }
            // 相手の番の場合
            else
            {
                // 対戦モードがシングルの場合
                if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
                {
                    // カラー設定
                    text[0].Color = new Color(199 / 255.0f, 64 / 255.0f, 255 / 255.0f);
                }
                // それ以外の場合
                else
                {
                    // カラー設定
                    text[0].Color = (Color)GameDataParams.PlayerColor[1];
                } 
                // In single mode this colour is the fixed RGB value (199, 64, 255) divided by 255,
                // and otherwise it is the second entry of the player colour table.
                Debug.Log("あいての番");
            }
        }

        // Places text[0] at half its width and text[1] at the full width of text[0]; for example,
        // widths 200 and 300 give x 100 and 200 and a textLength of 500.
        textLength = text[0].GetSize().x;
        text[0].transform.SetLocalPositionX(textLength * 0.5f);
        text[1].transform.SetLocalPositionX(textLength);
        textLength += text[1].GetSize().x;

        iTween.Stop(textAnchor.gameObject);
        // The anchor starts 1000 units to the right of its resting x of -textLength/2; with a
        // textLength of 500 it goes from 750 to -250 and later leaves to -1250.
        textAnchor.SetLocalPositionX(1000 - textLength * 0.5f);

        for (int i = 0; i < text.Length; i++)
        {
            // 現在進行中のTweenを停止する
            iTween.Stop(text[i].gameObject);
            // Buffers each sprite's colour at full alpha, so the fade-out below can reuse the same
            // RGB after the shown alpha has been zeroed.
            colorBuf[i] = text[i].Color;
            colorBuf[i].a = 1;
            text[i].ColorA = 0;
            iTween.ColorTo(text[i].gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, colorBuf[i], iTween.PARAM_LIST.TIME, TEXT_FADE_IN_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME - TEXT_FADE_IN_TIME));
        }

        // 移動
        iTween.MoveTo(
            textAnchor.gameObject,
            iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, -textLength * 0.5f, iTween.PARAM_LIST.TIME, FADE_TIME,
            iTween.PARAM_LIST.DELAY, FADE_TIME - TEXT_FADE_IN_TIME));

        // 下敷き透明に
        iTween.ColorTo(back.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME + SHOW_TIME));

        for (int i = 0; i < text.Length; i++)
        {
            // Only the alpha of the buffered colour changes, so each sprite fades to its own tint
            // at zero opacity, starting at FADE_TIME + SHOW_TIME.
            colorBuf[i].a = 0.0f;
            iTween.ColorTo(text[i].gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, colorBuf[i], iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME + SHOW_TIME));
        }

        // 移動
        iTween.MoveTo(
            textAnchor.gameObject,
            iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, - 1000 - textLength * 0.5f, iTween.PARAM_LIST.TIME, FADE_TIME,
            iTween.PARAM_LIST.DELAY, FADE_TIME + SHOW_TIME));

        // With the defaults this returns 0.2 + 0.8 = 1.0 s, while the last tweens queued here end
        // at 2 × FADE_TIME + SHOW_TIME = 0.8 s.
        return FADE_TIME + SHOW_TIME * 2.0f;
    }
}
