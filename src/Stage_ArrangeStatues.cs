/*
 * Runs a puzzle in which statues start at random quarter-turn facings and each button press turns
 * one statue 90 degrees over one second; the stage clears when statues 0, 1 and 2 all face front.
 * PlaceFirst rerolls the layout until the total number of presses needed equals _stocks. Each
 * frame, SwitchButton turns a new press into a rotation coroutine. Once per THROW_RESULT state,
 * JudgeLose sums the presses still needed and fails the stage if they exceed stockNum minus
 * NowThrowNo.
 */
using System.Collections;
using UnityEngine;

public class Stage_ArrangeStatues : MonoBehaviour
{
    [SerializeField, Header("ボタンクラス")]
    private StatueButton[] _statueButton;
    [SerializeField, Header("銅像")]
    private GameObject[] _statues;
    [SerializeField, Header("このステージで使うストック数")]
    private int _stocks;

    /// <summary>
    /// These are quarter-turn indices, and each also equals the presses a statue at that facing
    /// still needs, since a press turns it by -90 degrees (LEFT at 90 needs one).
    /// </summary>
    const int FRONT = 0;
    const int LEFT = 1;
    const int BACK = 2;
    const int RIGHT = 3;
    private int _totalPlaceCount;
    private ChallengeStage _challengeStage;
    private ChallengeGameManager _challengeGameManager;
    /// <summary>
    /// Latch so that JudgeLose evaluates once per THROW_RESULT and rearms on LANE_RESET.
    /// </summary>
    private bool _isOne;
    /// <summary>
    /// One flag per statue, indexed like the buttons, so button i always turns statue i.
    /// </summary>
    private bool[] _isRotating;

    //ゲームの起動時最初の配置
    private void Start()
    {
        PlaceFirst();
        _isRotating = new bool[_statues.Length];
        _challengeStage = FindObjectOfType<ChallengeStage>();
        _challengeGameManager = FindObjectOfType<ChallengeGameManager>();
    }

    private void Update()
    {
        SwitchButton();
        JudgeLose();
    }

    //角度のセット
    private void PlaceFirst()
    {
        for (int i = 0; i < _statues.Length; i++)
        {
            // The integer overload excludes the maximum, so this yields 0 to 3.
            int ranMap = Random.Range(FRONT, RIGHT + 1);
            if (ranMap == FRONT)
            {
                _statues[i].transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else if (ranMap == LEFT)
            {
                _statues[i].transform.eulerAngles = new Vector3(0, 90, 0);
            }
            else if (ranMap == BACK)
            {
                _statues[i].transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else if (ranMap == RIGHT)
            {
                _statues[i].transform.eulerAngles = new Vector3(0, 270, 0);
            }
            // Example: three statues at LEFT, BACK and FRONT add 1 + 2 + 0 = 3, which is accepted
            // only when _stocks is 3.
            _totalPlaceCount += ranMap;
        }
        //配置した総数がストック数と違うならもう1回配置しなおす
        if (_totalPlaceCount != _stocks)
        {
            _totalPlaceCount = 0;
            // Retries by recursion until the sum matches, so _stocks must lie between 0 and three
            // times the statue count.
            PlaceFirst();
        }
    }

    private void SwitchButton()
    {
        for (int i = 0; i < _statueButton.Length; i++)
        {
            // A new press shows as the hit check's total exceeding this button's handled count.
            if (_statueButton[i]._challengeHitCheck.GetHitCnt() > _statueButton[i]._hitcount)
            {
                // No new turn starts while the statue is rotating, or until the handled count
                // catches up and clears _isPlayEffect.
                if (!_statueButton[i]._isPlayEffect && !_isRotating[i])
                {
                    _statueButton[i]._challengeHitCheck.transform.AddLocalPositionY(-0.1f);
                    _statueButton[i]._meshRenderer.material.SetTexture("_MainTex", _statueButton[i]._buttonOnTex);
                    _statueButton[i]._switchEffect.Play();
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SWITCH, false);
                    // Each coroutine keeps its own timer; a statue starts a new turn only after the
                    // previous one has finished.
                    _isRotating[i] = true;
                    StartCoroutine(_RotateStatue(i, _statues[i].transform.eulerAngles.y));
                    _statueButton[i]._hitcount++;
                    _statueButton[i]._isPlayEffect = true;
                }
            }
            else
            {
                _statueButton[i]._isPlayEffect = false;
            }
        }
    }
    
    private IEnumerator _RotateStatue(int hitNum, float oldAngle)
    {
        float rotTime = 0f;
        while (true)
        {
            // rotTime is clamped to 1, so the last lerp lands exactly on oldAngle - 90; at 60 fps
            // that takes about 60 frames.
            if (rotTime < 1f)
            {
                rotTime += Time.deltaTime;
                if (rotTime > 1f)
                {
                    rotTime = 1f;
                }
            }
            // LerpAngle takes the shortest way, so the statue turns 90 degrees toward smaller
            // angles.
            _statues[hitNum].transform.SetEulerAnglesY(Mathf.LerpAngle(
                oldAngle, oldAngle - 90f,
                rotTime
                ));
            if (rotTime >= 1f)
            {
                _statueButton[hitNum]._challengeHitCheck.transform.AddLocalPositionY(0.1f);
                _statueButton[hitNum]._meshRenderer.material.SetTexture("_MainTex", _statueButton[hitNum]._buttonOffTex);
                JudgeWin();
                _isRotating[hitNum] = false;
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Only statues 0, 1 and 2 are checked, so _statues needs at least three entries.
    /// </summary>
    private void JudgeWin()
    {
        // eulerAngles.y is read back after the lerp, so each angle is rounded to the nearest
        // quarter turn before comparing.
        if (GetQuarter(0) == FRONT)
        {
            if (GetQuarter(1) == FRONT)
            {
                if (GetQuarter(2) == FRONT)
                {
                    //正面で止まったのでステージクリア
                    Scene_Challenge.isStageClear = true;
                }
            }
        }
    }

    private void JudgeLose()
    {
        if (_challengeGameManager.CheckGameState(ChallengeGameManager.GameStateType.THROW_RESULT) && !_isOne)
        {
            _totalPlaceCount = 0;
            for (int i = 0; i < _statues.Length; i++)
            {
                if (GetQuarter(i) == FRONT)
                {
                    // FRONT needs no more presses, so it adds nothing.
                    _totalPlaceCount = _totalPlaceCount;
                }
                else if (GetQuarter(i) == LEFT)
                {
                    _totalPlaceCount++;
                }
                else if (GetQuarter(i) == BACK)
                {
                    _totalPlaceCount+=2;
                }
                else if (GetQuarter(i) == RIGHT)
                {
                    _totalPlaceCount+=3;
                }
            }
            //回転させ終わったやつから減らして残ストックの数より大きかったら負け
            if (_totalPlaceCount > _challengeStage.stockNum-SingletonCustom<MainPlayerManager>.Instance.NowThrowNo)
            {
                // Example: 4 remaining presses with stockNum 5 and NowThrowNo 2 give 4 > 3, so the
                // stage fails.
                Scene_Challenge.isStageOnceFailed = true;
            }
            _isOne = true;
        }
        else if (_challengeGameManager.CheckGameState(ChallengeGameManager.GameStateType.LANE_RESET) && _isOne)
        {
            _isOne = false;
        }
    }

    private int GetQuarter(int index)
    {
        // Example: 269.98 / 90 rounds to 3 (RIGHT); 359.9 / 90 rounds to 4, and % 4 maps it to
        // FRONT.
        return Mathf.RoundToInt(_statues[index].transform.eulerAngles.y / 90f) % 4;
    }

    //ボタンクラス
    [System.Serializable]
    public struct StatueButton
    {
        [SerializeField, Header("スイッチエフェクト")]
        public ParticleSystem _switchEffect;
        [SerializeField, Header("ボタンの衝突判定取得用")]
        public ChallengeHitCheck _challengeHitCheck;
        [SerializeField, Header("ボタンのメッシュレンダラー")]
        public MeshRenderer _meshRenderer;
        [SerializeField, Header("ON画像")]
        public Texture _buttonOnTex;
        [SerializeField, Header("OFF画像")]
        public Texture _buttonOffTex;
        /// <summary>
        /// Runtime state kept in the serialized struct: _isPlayEffect blocks repeat triggers, and
        /// _hitcount counts presses already handled.
        /// </summary>
        public bool _isPlayEffect;
        public int _hitcount;
    }
}
