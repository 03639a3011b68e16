/*
 * Holds per-side analysis state for a match: per-character distances from the ball and from each
 * goal in [2, 11] arrays, a ball-distance ordering list per side, two 25 by 41 grids of character
 * counts, and one restricted-area record per side. Init runs UpdateMethod once, and UpdateMethod
 * has an empty body in this class. So none of these arrays are filled here, and only the public
 * split fields and nested types are reachable from outside. Every per-side array has two slots,
 * indexed 0 and 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetaArtificialIntelligence
{
    /// <summary>
    /// Pairs a character index with a float value, shaped to be an element of the
    /// distanceFromBallOrder lists.
    /// </summary>
    public struct CharacterData
    {
        public int no;
        public float value;

        public CharacterData(int _no, float _value)
        {
            no = _no;
            value = _value;
        }
    };

    private float updataInterval = 0.0f; // 更新間隔

    private static readonly int DISTRIBUTION_SPLIT_NUM_X = 25; // 細かく見るX軸分割数
    private static readonly int DISTRIBUTION_SPLIT_NUM_Y = 41; // 細かく見るY軸分割数

    /// <summary>
    /// Wraps a 2D count array so that each side gets its own grid, sized XSplit by YSplit when
    /// constructed.
    /// </summary>
    public struct CharaDistribution
    {
        public int[,] charaDistribution; // キャラの分布（XSplit,YSplit分）

        public CharaDistribution(int _xSplit, int _ySplit)
        {
            charaDistribution = new int[_xSplit, _ySplit];
        }
    }
    /// <summary>
    /// Two grids, one per side, each 25 by 41 cells from the constants above.
    /// </summary>
    private CharaDistribution[] charaDistribution = new CharaDistribution[]
    {
        // キャラの分布代入用
        new CharaDistribution(DISTRIBUTION_SPLIT_NUM_X, DISTRIBUTION_SPLIT_NUM_Y),
        new CharaDistribution(DISTRIBUTION_SPLIT_NUM_X, DISTRIBUTION_SPLIT_NUM_Y),
    };
    public Vector2 charaDistributionSplitPer; // charaDistribution算出時にのゆれ幅
    public Vector2 charaDistributionSplitSize; // charaDistribution算出時の１分割分のサイズ
   
    private float UPDATA_INTERVAl = 0.1f; // 0.1f秒間に一度更新する

    /// <summary>
    /// One list per side, created empty.
    /// </summary>
    private List<CharacterData>[] distanceFromBallOrder = new List<CharacterData>[] { new List<CharacterData>(), new List<CharacterData>() };

    private float[,] distanceFromBall = new float[2, 11]; // ボールからの距離
    private float[,] distanceFromMyGoal = new float[2, 11]; // 自ゴールからの距離
    private float[,] distanceFromOpponentGoal = new float[2, 11]; // 相手ゴールからの距離

    private Vector3[] ballPosPer = new Vector3[2];
    private float[] distanceFromGoalToBall = new float[2];

    public void Init()
    {
        UpdateMethod();
    }
    public void UpdateMethod()
    {
        
    }

    // 制限エリアの種類
    public enum RestrictedAreaType
    {
        NONE,
        GOAL_KICK,
        CORNER_KICK,
        KEEPER_KEEP,
        ALLY_KEEP,
    };

    // 制限されているエリアの情報
    public struct InRestrictedArea
    {
        public RestrictedAreaType type; // 制限エリアの種類
        public Vector3 pos; // 制限エリア
        public float size; // 制限エリアの大きさ // CORNER_KICK時は距離、他は半径

        public InRestrictedArea(RestrictedAreaType _type, Vector3 _pos, float _size)
        {
            type = _type;
            pos = _pos;
            size = _size;
        }
    }
    /// <summary>
    /// One restricted-area entry per side; default entries have type NONE, because NONE is the
    /// enum's first member.
    /// </summary>
    private InRestrictedArea[] restrictedArea = new InRestrictedArea[2];
}
