/*
 * Drives one cell of a score board. Init writes the one-based lane number. SetScore writes the
 * fall count once the frame data is complete. SetTotalScore and SetFoulData together decide the
 * total's size, position and color from the foul markers. SetDisConnectData switches the cell into
 * a disconnected look and blocks later foul updates. The remaining methods tint the player marker
 * and background sprites.
 */
using UnityEngine;

public class ScoreFrame : MonoBehaviour
{
    #region SerializeField

    /// <summary> プレイヤー色</summary>
    [SerializeField, Header("プレイヤー色")]
    tk2dSprite colorTex;

    /// <summary> レーン数表示 </summary>
    [SerializeField, Header("レーン数表示")]
    NumberSpriteManager laneNumText;

    /// <summary> スコア表示 </summary>
    [SerializeField, Header("スコア表示")]
    NumberSpriteManager[] scoreText;

    /// <summary> スプリット表示 </summary>
    [SerializeField, Header("スプリット表示")]
    GameObject[] splitObj;

    /// <summary> 総合スコア表示 </summary>
    [SerializeField, Header("総合スコア表示")]
    NumberSpriteManager totalScoreText;

    /// <summary> ファール表示リスト </summary>
    [SerializeField, Header("ファール表示リスト")]
    GameObject[] foulTexList;

    /// <summary> ファール色 </summary>
    [SerializeField, Header("ファール色")]
    Color foulColor;

    /// <summary> 接続切れ表示 </summary>
    [SerializeField, Header("接続切れ表示")]
    GameObject disConnectTex;

    /// <summary> フレームサイズ</summary>
    [SerializeField, Header("フレームサイズ")]
    Vector2 frameSize = new Vector2(75, 105);

    /// <summary> 背景画像 </summary>
    [SerializeField, Header("背景画像")]
    private tk2dSprite backSprite = null;

    /// <summary> 背景画像(Sliced) </summary>
    [SerializeField, Header("背景画像(Sliced)")]
    private tk2dSlicedSprite backSlicedSprite = null;

    #endregion

    /// <summary>
    /// Set true only by SetScore once the frame data reports complete; it is read through
    /// IsCompSetting.
    /// </summary>
    bool isCompSetting;
    /// <summary>
    /// Once SetDisConnectData sets this, SetFoulData returns early, so foul markers stay hidden.
    /// </summary>
    bool isDisConnect;
    /// <summary>
    /// Index 0 holds the small lane-number size and index 1 the score size; fontSpace pairs up the
    /// same way.
    /// </summary>
    float[] fontSize = { 0.35f, 1.0f };
    float[] fontSpace = { 2, 5 };

    #region プロパティ

    public Vector2 FrameSize { get { return frameSize; } }

    public Color FoulColor { get { return foulColor; } }

    public bool IsCompSetting { get { return isCompSetting; } }

    #endregion

    public void Init(int _frameNum)
    {
        //レーン数表示
        laneNumText.SetNumber((_frameNum + 1).ToString(), fontSize[0], fontSpace[0],
            NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.CHINESE);
    }

    /// <summary>
    /// スコア表示セット
    /// </summary>
    /// <param name="_data"></param>
    public void SetScore(ScoreManager.FrameData _data)
    {
        // When the data is not complete, nothing is drawn and isCompSetting keeps its value.
        if (_data.IsCompSetting())
        {
            totalScoreText.SetNumber(_data.GetFallNum(0).ToString(), fontSize[1], fontSpace[1],
                NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);

            isCompSetting = true;

            return;
        }
    }

    /// <summary>
    /// 総合スコア表示セット
    /// </summary>
    public void SetTotalScore(int _score, float _scale)
    {
       
        // Scale is applied unless the first foul marker is active. For example, _scale 0.8 gives
        // size 0.8 and spacing 4 normally, but 1.0 and 5 while a foul is shown.
        if (foulTexList.Length == 0)
        {
            totalScoreText.SetNumber(_score.ToString(), fontSize[1] * _scale, fontSpace[1] * _scale,
            NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);
        }
        else if (foulTexList[0].activeSelf)
        {
            totalScoreText.SetNumber(_score.ToString(), fontSize[1], fontSpace[1],
            NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);
        }
        else
        {
            totalScoreText.SetNumber(_score.ToString(), fontSize[1] * _scale, fontSpace[1] * _scale,
            NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);
        }
    }

    /// <summary>
    /// ファールデータセット
    /// </summary>
    /// <param name="_foulCnt"></param>
    public void SetFoulData(int _foulCnt)
    {
        if (isDisConnect)
        {
            return;
        }

        //ファール表示
        for (int i = 0; i < foulTexList.Length; i++)
        {
            // Markers below the count are shown, so _foulCnt 2 with three markers shows the first
            // two. A count of 0 hides all markers, and any count at or above the length shows
            // every one.
            foulTexList[i].SetActive(i < _foulCnt);
        }

        if (foulTexList.Length != 0 && foulTexList[0].activeSelf)
        {
            // This is the same offset SetDisConnectData uses; this method never moves the text
            // back.
            totalScoreText.transform.SetLocalPositionY(-46.2f);

            //3回目以上もファールだった場合テキストを赤くする
            if (foulTexList[foulTexList.Length - 1].activeSelf)
            {
                totalScoreText.SetColor(foulColor);
                totalScoreText.SetFontColor(foulColor);
            }
        }
    }

    public void SetTextColor(Color _color)
    {
        totalScoreText.SetColor(_color);                    //スコアテキストの色変更
        totalScoreText.SetFontColor(_color);                //スコアフォントの色変更
    }

    /// <summary>
    /// nullデータセット
    /// </summary>
    public void SetDisConnectData()
    {
        // Set first so that later SetFoulData calls cannot show the markers again.
        isDisConnect = true;

        disConnectTex.SetActive(true);

        for (int i = 0; i < foulTexList.Length; i++)
        {
            foulTexList[i].SetActive(false);
        }

        totalScoreText.SetColor(foulColor);
        totalScoreText.SetFontColor(foulColor);
        totalScoreText.transform.SetLocalPositionY(-46.2f);
    }

    public void SetPlayerColor(int _playerNo)
    {
        colorTex.color = GetPlayerColor(_playerNo);
    }

    public Color GetPlayerColor(int _playerNo)
    {
        // In single mode, any number that MainPlayerManager does not report as a player gets the
        // last palette color; otherwise the palette is indexed directly by _playerNo.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE) &&
            !SingletonCustom<MainPlayerManager>.Instance.IsPlayer(_playerNo))
        {
            return GameDataParams.PlayerColor[GameDataParams.PlayerColor.Length - 1];
        }

        return GameDataParams.PlayerColor[_playerNo];
    }

    /// <summary>
    /// 背景Sprite設定処理
    /// </summary>
    public void SetBackColor(Color32 _color)
    {
        // Either background may be unassigned, and each one is tinted only if it is present.
        if(this.backSprite != null)
        {
            this.backSprite.color = _color;
        }

        if(this.backSlicedSprite != null)
        {
            this.backSlicedSprite.color = _color;
        }
    }
}
