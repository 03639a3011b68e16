using UnityEngine;

/// <summary>
/// One shared instance through SingletonCustom; the static readonly values are read directly as
/// ChallengeData fields without going through the instance.
/// </summary>
public class ChallengeData : SingletonCustom<ChallengeData>
{
    public static readonly int MAX_STOCK_NUM = 9;//プレイヤーの最大ストック数
    /// <summary>
    /// Used in place of a stock count when play has no real stock limit; it is far above
    /// MAX_STOCK_NUM so the two cannot be confused.
    /// </summary>
    public static readonly int ENDLESS_STOCK_NUM = 999;//エンドレスストック数
    public static readonly int STAGE_ONESET_NUM = 6;//ステージ周回数
    /// <summary>
    /// Number of stages out of each STAGE_ONESET_NUM set that must be cleared before the next ones
    /// open.
    /// </summary>
    public static readonly int STAGE_UNLOCK_NEED = 4;//解放に必要なステージ数    

    //クリアタイプ
    public enum ClearType
    {
        TARGET_DROP,//落とす（隠れている標的を下に落として詳細を見えるようにする）
        TARGET_FALL,//落とす（倒す）
        CONTACT_CHECK,//接触判定
        SPLIT,//分離
    }
    public enum PlayType
    {
        STOCK,//ストック制
        LIMIT_TIME,//時間制
        STOCK_AND_LIMIT_TIME,//併用
    }
    public enum WIND_FORCE
    {
        NONE,
        WIND_WEAK,
        WIND_MEDIUM,
        WIND_FORCEFUL,
        WIND_MAX_POWER,
    }
    //投げるタイプ
    public enum ServeType
    {
        MYSELF, //プレイヤーが投げる
        MACHINE, //自動で投げる
        ENEMY, //敵が投げる（接敵）
    }
    public enum WIND_DIRECTION
    {
        UP,//上
        DOWN,//下
        RIGHT,//右
        LEFT,//左
        RIGHT_UP,//右上
        RIGHT_DOWN,//右下
        LEFT_UP,//左上
        LEFT_DOWN,//左下
    }
}
