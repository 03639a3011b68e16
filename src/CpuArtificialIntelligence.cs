/*
 * Runs a CPU archer. Init picks a tactic and a strength tier, either from a network rival's record
 * or from the saved CPU settings. It copies that tier's row from strengthParamsList, then shifts
 * the row's pointsPer weights according to the tactic. Throw runs a timed coroutine: wait, aim,
 * pull the string, then fire. The shot starts from the current turn's best throw data, adds a
 * deliberate miss offset whose size comes from GetTargetPointIndex, and cancels wind drift. Init
 * must run before Throw, since GetTargetPointIndex reads the pointsPer array that Init fills in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CpuArtificialIntelligence : MonoBehaviour
{
    #region パラメータ系
    //=========================================================================================
    // 構造体
    //=========================================================================================
    /// <summary>
    /// 固定値に持つ必要のある数値計算用汎用構造体
    /// </summary>
    /// <typeparam name="T">数値(int,floatなど)</typeparam>
    public struct ValueLimit<T>
    {
        /// <summary>
        /// A plain pair with no check that min is not above max.
        /// </summary>
        public T min;   //最小値
        public T max;   //最大値

        public ValueLimit(T _min, T _max)
        {
            min = _min;
            max = _max;
        }
    }
    /// <summary>
    /// 乱数の値を持つ構造体
    /// </summary>
    /// <typeparam name="T">数値(int,floatなど)</typeparam>
    public struct RandomSeed<T>
    {
        public T minValue;
        public T maxValue;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_mirror">値1を基準に描かれる持つ乱数の幅を反転させます</param>
        public RandomSeed(T _value1, T _value2, bool _mirror = false)
        {
            // With mirroring, _value1 is the centre and _value2 the half-width, e.g. (0.5f, 0.1f,
            // true) gives 0.4 to 0.6; without it the two values are stored as given.
            if (_mirror)
            {
                //int型の場合、キャストして計算
                if (typeof(T) == typeof(int))
                {
                    // int arithmetic goes through Convert.ChangeType because T cannot be
                    // subtracted or added directly; e.g. (10, 3, true) gives 7 to 13.
                    minValue = (T)System.Convert.ChangeType(((int)(System.Convert.ChangeType(_value1, typeof(int)))) - ((int)(System.Convert.ChangeType(_value2, typeof(int)))), typeof(T));
                    maxValue = (T)System.Convert.ChangeType(((int)(System.Convert.ChangeType(_value1, typeof(int)))) + ((int)(System.Convert.ChangeType(_value2, typeof(int)))), typeof(T));
                }
                //float型の場合、キャストして計算
                else if (typeof(T) == typeof(float))
                {
                    minValue = (T)System.Convert.ChangeType(((float)(System.Convert.ChangeType(_value1, typeof(float)))) - ((float)(System.Convert.ChangeType(_value2, typeof(float)))), typeof(T));
                    maxValue = (T)System.Convert.ChangeType(((float)(System.Convert.ChangeType(_value1, typeof(float)))) + ((float)(System.Convert.ChangeType(_value2, typeof(float)))), typeof(T));
                }
                //上記以外はそのまま代入
                else
                {
                    // Any T other than int or float ignores _mirror and keeps the values as given.
                    minValue = _value1;
                    maxValue = _value2;
                }
            }
            else
            {
                minValue = _value1;
                maxValue = _value2;
            }
        }
    }

    /// <summary>
    /// 強さを表す値
    /// </summary>
    public struct StrengthParams
    {
        public int[] pointsPer;                               //ポイント種別割合[%]
        public RandomSeed<float> centerThrowRange;      //リリース時の方向を 0 にする確率
        public int missThrowPer;                        //指定の向きから大きくずれて投げる確率[%]
        public float missThrowRot;                        //指定の向きから大きくずれて投げる角度
        public float throwErrorRot;                       //投げる際左右にぶれる角度の最大倍率

        //コンストラクタ
        public StrengthParams(int[] _pointsPer, RandomSeed<float> _centerThrowRange, int _missThrowPer, float _missThrowRot, float _throwErrorRot)
        {
            pointsPer = _pointsPer;
            centerThrowRange = _centerThrowRange;
            missThrowPer = _missThrowPer;
            missThrowRot = _missThrowRot;
            throwErrorRot = _throwErrorRot;
        }
        /// <summary>
        /// pointsPer is an array and is assigned by reference, so later edits to
        /// strengthParams.pointsPer also change the strengthParamsList row it came from, and a
        /// later Init on the same component starts from that edited row.
        /// </summary>
        public void Copy(StrengthParams _data)
        {
            pointsPer = _data.pointsPer;
            centerThrowRange = _data.centerThrowRange;
            missThrowPer = _data.missThrowPer;
            missThrowRot = _data.missThrowRot;
            throwErrorRot = _data.throwErrorRot;
        }
    }

    //=========================================================================================
    // 定数
    //=========================================================================================
    private const float MISS_THROW_ROT_MAX = 1f;    //指定の向きから大きくずれて投げる角度の最大値[度]

    //=========================================================================================
    // 変数
    //=========================================================================================
    private StrengthParams strengthParams;
    /// <summary>
    /// Rows are picked by casting aiStrength to int. Each row's six pointsPer weights total 100,
    /// and GetTargetPointIndex depends on that total.
    /// </summary>
    private StrengthParams[] strengthParamsList =
    {
        new StrengthParams(new int[]{ 10, 20, 30, 20, 10, 10, }, new RandomSeed<float>(0.00f, 1.00f), 50, 3.0f    , 1.50f   ),
        new StrengthParams(new int[]{ 10, 30, 30, 20, 10,  0, }, new RandomSeed<float>(0.25f, 1.00f), 30, 3.0f    , 1.50f   ),
        new StrengthParams(new int[]{ 20, 35, 35, 10,  0,  0, }, new RandomSeed<float>(0.35f, 0.65f), 10, 0.075f  , 0.05f  ),
        new StrengthParams(new int[]{ 30, 40, 30,  0,  0,  0, }, new RandomSeed<float>(0.35f, 0.60f),  5, 0.05f   , 0.025f ),
        new StrengthParams(new int[]{ 50, 40, 10,  0,  0,  0, }, new RandomSeed<float>(0.40f, 0.60f),  5, 0.025f  , 0.00f  ),
        new StrengthParams(new int[]{  0, 10, 35, 35, 10, 10, }, new RandomSeed<float>(0.40f, 0.60f),  5, 0.025f  , 0.00f  ),
    };

    private GameDataParams.AiTacticsType aiTacticsType;
    private GameDataParams.AiStrength aiStrength;

    private List<Vector3> targetPosGizmos = new List<Vector3>();

    /// <summary>
    /// Stays false through the first one-second delay of _Throw, becomes true when aiming starts,
    /// and is not reset after the shot.
    /// </summary>
    private bool isNowAim;
    public bool IsNowAim { get { return isNowAim; } }

    //狙っているピンデータ
    BallThrowUI.ThrowData throwData;

    //=========================================================================================
    // 汎用
    //=========================================================================================
    /// <summary>
    /// 指定の乱数範囲からランダムでfloat値を返すメソッド
    /// </summary>
    public float RandomValue(RandomSeed<float> _seed)
    {
        // Unity's float Random.Range can return maxValue itself.
        return Random.Range(_seed.minValue, _seed.maxValue);
    }

    /// <summary>
    /// 指定の乱数範囲からランダムでint値を返すメソッド
    /// </summary>
    public int RandomValue(RandomSeed<int> _seed)
    {
        // Unity's int Random.Range excludes maxValue, so (1, 5) yields 1 to 4.
        return Random.Range(_seed.minValue, _seed.maxValue);
    }

    /// <summary>
    /// 指定の乱数の値を _mag 倍してそれを返します
    /// </summary>
    private RandomSeed<float> RandomValue(RandomSeed<float> _seed, float _mag)
    {
        // _seed is a struct passed by value, so only the returned copy is scaled and the caller's
        // seed is left unchanged.
        _seed.minValue *= _mag;
        _seed.maxValue *= _mag;

        return _seed;
    }

    /// <summary>
    /// 指定の乱数の値を _mag 倍してそれを返します
    /// </summary>
    private RandomSeed<int> RandomValue(RandomSeed<int> _seed, float _mag)
    {
        // The cast truncates toward zero, e.g. (3, 7) scaled by 0.5 becomes (1, 3).
        _seed.minValue = (int)(_seed.minValue * _mag);
        _seed.maxValue = (int)(_seed.maxValue * _mag);

        return _seed;
    }
    private int LimitValue(int _value, int _min, int _max)
    {
        // Applies Max before Min, so when _min is above _max the result is always _max.
        return Mathf.Min(Mathf.Max(_value, _min), _max);
    }
    private float LimitValue(float _value, float _min, float _max)
    {
        return Mathf.Min(Mathf.Max(_value, _min), _max);
    }
    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        //ネットワーク対戦の場合
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            //対戦相手の戦略をここでセット
            NiftyNetwork.RivalData _rivalData = SingletonCustom<NiftyNetwork>.Instance.rivalData;

            //自分の戦本を決定
            aiTacticsType = (GameDataParams.AiTacticsType)_rivalData.tactics;

            //強さを決定
            int count = SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin
                      + SingletonCustom<NiftyNetwork>.Instance.rivalData.battleLose
                      + SingletonCustom<NiftyNetwork>.Instance.rivalData.battleDraw;

            // Rate is the rival's win percentage, from 0 to 100, and it picks a strength bracket
            // below.
            float rate;

            // With no recorded battles, the int overload of Random.Range draws 30 to 69, which can
            // only land in the 20, 40 or 60 brackets.
            if (count == 0)
            {
                //ランダムで決める
                rate = Random.Range(30, 70);
            }
            else
            {
                //勝ち星から算出
                rate = (float)SingletonCustom<NiftyNetwork>.Instance.rivalData.battleWin / (float)count * 100.0f;
            }

            // Brackets are checked from the top down, e.g. 6 wins out of 10 gives 60 and falls in
            // the second bracket, which chooses between VERY_STRONG and STRONG using
            // CalcManager.IsPerCheck(30).
            if (rate >= 80.0f)
            {
                if (CalcManager.IsPerCheck(50))
                {
                    aiStrength = GameDataParams.AiStrength.VERY_STRONG;
                }
                else
                {
                    aiStrength = GameDataParams.AiStrength.STRONG;
                }
            }
            else if (rate >= 60.0f)
            {
                if (CalcManager.IsPerCheck(30))
                {
                    aiStrength = GameDataParams.AiStrength.VERY_STRONG;
                }
                else
                {
                    aiStrength = GameDataParams.AiStrength.STRONG;
                }
            }
            else if (rate >= 40.0f)
            {
                // Nested checks give a three-way split: the outer IsPerCheck(50) chooses COMMON on
                // failure, otherwise the inner IsPerCheck(20) chooses between VERY_STRONG and
                // STRONG.
                if (CalcManager.IsPerCheck(50))
                {
                    if (CalcManager.IsPerCheck(20))
                    {
                        aiStrength = GameDataParams.AiStrength.VERY_STRONG;
                    }
                    else
                    {
                        aiStrength = GameDataParams.AiStrength.STRONG;
                    }
                }
                else
                {
                    aiStrength = GameDataParams.AiStrength.COMMON;
                }
            }
            else if (rate >= 20.0f)
            {
                if (CalcManager.IsPerCheck(50))
                {
                    if (CalcManager.IsPerCheck(40))
                    {
                        aiStrength = GameDataParams.AiStrength.STRONG;
                    }
                    else
                    {
                        aiStrength = GameDataParams.AiStrength.COMMON;
                    }
                }
                else
                {
                    aiStrength = GameDataParams.AiStrength.WEAK;
                }
            }
            else
            {
                if (CalcManager.IsPerCheck(30))
                {
                    aiStrength = GameDataParams.AiStrength.COMMON;
                }
                else
                {
                    aiStrength = GameDataParams.AiStrength.WEAK;
                }
            }
        }

        //それ以外(オフ、オンライン以外)
        else
        {
            //CPUGameの時に選択できるパラメータで来るので数値取ってきて代入するだけでOK
            aiTacticsType = (GameDataParams.AiTacticsType)GameSaveData.GetAiTacticsType();
            aiStrength = (GameDataParams.AiStrength)GameSaveData.GetAiStrength();
        }

        //強さのパラメータ取得(共通)
        strengthParams.Copy(strengthParamsList[(int)aiStrength]);
        
        //作戦作成(共通)

        switch (aiTacticsType)
        {
            // Each tactic branch below moves weight between entries with changes that cancel out
            // (for example +10, +5, -15), so a row that totals 100 still totals 100 afterwards.
            // BALANCE leaves the strength row unchanged.
            case GameDataParams.AiTacticsType.BALANCE:

                //なし

                break;

            case GameDataParams.AiTacticsType.OFFENSIVE:

                // Example with row {50,40,10,0,0,0}: entry 2 is 10, below 20, so the row becomes
                // {60,25,15,0,0,0}.
                if (strengthParams.pointsPer[2] < 20)
                {
                    strengthParams.pointsPer[0] += 10;
                    strengthParams.pointsPer[2] +=  5;
                    strengthParams.pointsPer[1] -= 15;
                }

                else if (strengthParams.pointsPer[3] < 10)
                {
                    strengthParams.pointsPer[1] +=  5;
                    strengthParams.pointsPer[3] +=  5;
                    strengthParams.pointsPer[2] -= 10;
                }

                else
                {
                    strengthParams.pointsPer[1] +=  5;
                    strengthParams.pointsPer[4] +=  5;
                    strengthParams.pointsPer[2] -=  5;
                    strengthParams.pointsPer[3] -=  5;
                }

                break;

            case GameDataParams.AiTacticsType.PRUDENCE:

                // Example with row {20,35,35,10,0,0}: entry 3 is 10, which is not below 10, but
                // entry 4 is 0, so the second branch gives {20,30,45,5,0,0}.
                if (strengthParams.pointsPer[3] < 10)
                {
                    strengthParams.pointsPer[0] -= 10;
                    strengthParams.pointsPer[2] -=  5;
                    strengthParams.pointsPer[1] += 15;
                }

                else if (strengthParams.pointsPer[4] < 10)
                {
                    strengthParams.pointsPer[1] -=  5;
                    strengthParams.pointsPer[3] -=  5;
                    strengthParams.pointsPer[2] += 10;
                }

                else
                {
                    strengthParams.pointsPer[1] -=  5;
                    strengthParams.pointsPer[4] -=  5;
                    strengthParams.pointsPer[2] +=  5;
                    strengthParams.pointsPer[3] +=  5;
                }

                break;

            case GameDataParams.AiTacticsType.TECHNIC:

                // The first test holds for every row whose entry 1 is at least 20. For row
                // {0,10,35,35,10,10} the second branch gives {0,10,35,26,25,4}. If neither test
                // holds, the row is left unchanged.
                if (strengthParams.pointsPer[1] >= 20)
                {
                    strengthParams.pointsPer[0] += 10;
                    strengthParams.pointsPer[2] +=  5;
                    strengthParams.pointsPer[1] -= 15;
                }

                else if (strengthParams.pointsPer[5] >= 10)
                {
                    strengthParams.pointsPer[4] += 15;
                    strengthParams.pointsPer[3] -=  9;
                    strengthParams.pointsPer[5] -=  6;
                }

                break;
        }

        Debug.Log("強さ = " + aiStrength.ToString() + " : 作戦 = " + aiTacticsType.ToString());
    }

    //=============================================
    // 投球までのコルーチン
    //=============================================
    /// <summary>
    /// 投げる
    /// </summary>
    public void Throw()
    {
        // Returns at once; the shot itself happens about 3.5 seconds later, at the end of _Throw.
        StartCoroutine(_Throw());
    }

    private IEnumerator _Throw()
    {
        targetPosGizmos.Clear();
        isNowAim = false;

        //投げるまでのタイムラグ
        float waitTime = 1.0f;

        // Timeline: 1 s idle, 0.5 s aiming, 1.5 s string pull, 0.5 s hold, then the release.
        yield return new WaitForSeconds(waitTime);

        //構える
        isNowAim = true;

        waitTime = 0.5f;

        yield return new WaitForSeconds(waitTime);

        waitTime = 1.5f;

        //矢を引く
        float timer = 0.0f;

        bool soundFlg = false;

        while (timer < waitTime)
        {
            // Feeds the pull a ratio that climbs from 0 toward 1 each frame; the loop exits before
            // the ratio reaches exactly 1.
            SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ChangeStringPull(timer / waitTime);

            // soundFlg makes the draw sound play once per throw, on the first frame after 0.8 s of
            // pulling.
            if (timer > 0.8f)
            {
                if (!soundFlg)
                {
                    soundFlg = true;
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_DRAW_ARROW);
                }
            }

            timer += Time.deltaTime;

            yield return null;
        }

        waitTime = 0.5f;

        yield return new WaitForSeconds(waitTime);

        //投げる

        float disZ = SingletonCustom<MainGameManager>.Instance.Target.transform.position.z - MyBall.GetArrowPos(false).z;

        // The best throw data is the starting point; the lines below deliberately push it off that
        // line by a distance tied to the CPU's strength.
        BowAndArrowScript.ThrowData data
          = MyBall.GetBestThrowData(false);


        // Treats z velocity as constant, so this is the time for the arrow to reach the target's z
        // plane. The offsets below are divided by it to turn a distance at the target into a
        // velocity change.
        float hitTime = disZ / data.velocity.z;

        float oneRadius = 0.048f;

        // Offset distance is one 0.048 step per index plus 0.01 to 0.03; e.g. index 2 gives 0.106
        // to 0.126 away from the best point.
        float moveLength = (oneRadius * GetTargetPointIndex() + Random.Range(0.01f, 0.03f));

        // Rotating up around the z axis by a random angle puts the offset in a random direction
        // across the target face, with a length of about moveLength at hitTime.
        data.velocity += Quaternion.Euler(0.0f, 0.0f, Random.Range(0.0f, 360.0f)) * Vector3.up * moveLength / hitTime;
        // Subtracts the wind drift expected over the flight, so wind does not add to the chosen
        // offset.
        data.velocity -= SingletonCustom<MainStageManager>.Instance.GetWindDir() * SingletonCustom<MainGameManager>.Instance.GetWindDistance(MyBall, data) / hitTime;

        // The arrow is fired before MainGameManager is told about the throw.
        MyBall.Throw(data);

        SingletonCustom<MainGameManager>.Instance.BallThrow();
    }

    //外郭を狙った時の真っ直ぐの方向投球
    private float SettingStraightThrow(BowlingPinScript _targetPin)
    {
        float cameraBallDir = 0.0f;

        return cameraBallDir;
    }

    public int GetTargetPointIndex()
    {
        // Picks an index by cumulative weight. With {50,40,10,0,0,0}, a draw of 0 to 49 gives 0,
        // 50 to 89 gives 1 and 90 to 99 gives 2. Zero-weight entries are never chosen, and larger
        // indices mean a wider miss in _Throw.
        int random = Random.Range(0, 100);

        int count = 0;

        for (int i = 0; i < this.strengthParams.pointsPer.Length; ++i)
        {
            count += this.strengthParams.pointsPer[i];
            if (random < count)
            {
                return i;
            }
        }

        // Reached only if the weights total 100 or less and the draw lands past their sum; with
        // six entries this returns 3.
        return this.strengthParams.pointsPer.Length / 2;
    }

    private void OnDrawGizmos()
    {
        for (int i = 0; i < targetPosGizmos.Count; ++i)
        {
            // Only the first two points get their own colours; later points reuse whatever colour
            // was set last.
            switch (i)
            {
                case 0:
                    Gizmos.color = ColorPalet.yellow;
                    break;
                case 1:
                    Gizmos.color = ColorPalet.green;
                    break;
            }

            Gizmos.DrawWireSphere(targetPosGizmos[i], 0.1f);
        }
    }

    private BowAndArrowScript MyBall
    {
        // Looked up again on every access, so it always refers to whichever bow is taking the
        // current turn at that moment.
        get { return SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow(); }
    }

    private Vector3 MyBallPos
    {
        get { return SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(false); }
    }
}
