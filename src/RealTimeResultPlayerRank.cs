/*
 * Shows one row of the online result ranking. Init fills in the rank sprite, player frame and
 * score, and stores the player number. RealTimeResultManager uses that number to find the row when
 * Exit, Rematch or Cancel toggle its markers and flags.
 */
using UnityEngine;

public class RealTimeResultPlayerRank : MonoBehaviour
{
    #region SerializeField
    [SerializeField,Header("順位")]
    private tk2dSpriteController rank;
    /// <summary>
    /// Half the row height for first place; GetHeightHalf scales it by 0.825 for other ranks,
    /// giving 43.3125.
    /// </summary>
    private float heightHalf = 52.5f;
    
    [SerializeField, Header("王冠")]
    private GameObject crown;
    [SerializeField, Header("プレイヤー情報")]
    private UserDataFrame UserDataFrame;
    [SerializeField, Header("スコア")]
    private NumberSpriteManager score;

    [SerializeField, Header("退出表示")]
    private tk2dSlicedSprite exitObj;
    [SerializeField, Header("再戦表示")]
    private GameObject rematchObj;
    #endregion

    #region プライベート変数
    private int playerNo;

    //再戦してないフラグ
    public bool endFlg;
    //再戦フラグ
    public bool rematchFlg;
    #endregion

    #region public関数
    //初期化
    public void Init(int _rank, int _playerNo, string _achieve, string _name, int _ballNo, int _score)
    {
        playerNo = _playerNo;

        // Every "0" in the texture name becomes the zero-based rank, so first place keeps the name
        // and third place, rank 2, swaps in "2".
        rank.TextureName = rank.TextureName.Replace("0", _rank.ToString());
        UserDataFrame.SetData(_achieve, _name, _ballNo);
        UserDataFrame.SetPlayerColor( _playerNo );
        exitObj.color += ColorPalet.gray;

        //1位以外は順位の数字を縮小、1位なら王冠表示.
        if (_rank != 0)
        {
            rank.SetScale(0.7f);
        }
        else
        {
            crown.SetActive(true);
        }

        //順位UIのオフセット
        rank.transform.AddLocalPositionX(-rank.Size.x * 0.5f);
        // First place's score digits are drawn at 0.53, the others at 0.46.
        score.SetNumber(_score.ToString(), _rank == 0 ? 0.53f : 0.46f);
    }

    public float GetHeightHalf(int _rank = 0)
    {
        if (_rank == 0)
        {
            return heightHalf;
        }
        return heightHalf * 0.825f;
    }

    //退出
    public void Exit()
    {
        // Exit and Rematch clear each other's flag; Cancel clears both.
        endFlg = true;
        rematchFlg = false;
        exitObj.gameObject.SetActive(true);
        rematchObj.SetActive(false);
    }
    //再戦
    public void Rematch()
    {
        rematchFlg = true;
        endFlg = false;
        rematchObj.SetActive(true);
    }
    //再戦キャンセル
    public void Cancel()
    {
        rematchFlg = false;
        endFlg = false;
        rematchObj.SetActive(false);
    }
    //プレイヤー番号
    public int PlayerNo
    {
        get { return playerNo; }
    }
    #endregion
}
