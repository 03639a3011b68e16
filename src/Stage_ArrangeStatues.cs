using System.Collections;
using UnityEngine;

/// <summary>
/// Statue puzzle. Each button hit turns its statue by -90 degrees; the stage is cleared when
/// statues 0 to 2 all face 0 degrees.
/// </summary>
public class Stage_ArrangeStatues : MonoBehaviour
{
    [SerializeField, Header("ボタンクラス")]
    private StatueButton[] _statueButton;
    [SerializeField, Header("銅像")]
    private GameObject[] _statues;
    [SerializeField, Header("このステージで使うストック数")]
    private int _stocks;

    const int FRONT = 0;
    const int LEFT = 1;
    const int BACK = 2;
    const int RIGHT = 3;
    private float _rotTime;
    /// <summary>
    /// Total of quarter turns. Example: statues at 90, 180 and 0 degrees give 1 + 2 + 0 = 3.
    /// </summary>
    private int _totalPlaceCount;
    private ChallengeStage _challengeStage;
    private ChallengeGameManager _challengeGameManager;
    private bool _isOne;

    //ゲームの起動時最初の配置
    private void Start()
    {
        PlaceFirst();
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
            // The upper bound of the int Range is exclusive, so RIGHT + 1 gives values 0 to 3.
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
            // Each statue adds its index, so the total counts the number of rotations still
            // needed.
            _totalPlaceCount += ranMap;
        }
        //配置した総数がストック数と違うならもう1回配置しなおす
        if (_totalPlaceCount != _stocks)
        {
            _totalPlaceCount = 0;
            // Redraws every statue from zero until the total equals _stocks, so the number of
            // steps still needed matches the stocks on a fresh start.
            PlaceFirst();
        }
    }

    private void SwitchButton()
    {
        for (int i = 0; i < _statueButton.Length; i++)
        {
            // Each new count above the button's stored _hitcount starts exactly one rotation;
            // _hitcount is then raised by one.
            if (_statueButton[i]._challengeHitCheck.GetHitCnt() > _statueButton[i]._hitcount)
            {
                if (!_statueButton[i]._isPlayEffect)
                {
                    // Pressing the button down here is undone by the +0.1 at the end of the
                    // rotation.
                    _statueButton[i]._challengeHitCheck.transform.AddLocalPositionY(-0.1f);
                    _statueButton[i]._meshRenderer.material.SetTexture("_MainTex", _statueButton[i]._buttonOnTex);
                    _statueButton[i]._switchEffect.Play();
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SWITCH, false);
                    // All coroutines share one _rotTime, so two rotations running at once step the
                    // same timer.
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
        while (true)
        {
            if (_rotTime < 1f)
            {
                _rotTime += Time.deltaTime;
                if (_rotTime > 1f)
                {
                    _rotTime = 1f;
                }
            }
            // LerpAngle takes the short way round, so each turn is exactly a 90 degree step over
            // about one second.
            _statues[hitNum].transform.SetEulerAnglesY(Mathf.LerpAngle(
                oldAngle, oldAngle - 90f,
                _rotTime
                ));
            if (_rotTime >= 1f)
            {
                _statueButton[hitNum]._challengeHitCheck.transform.AddLocalPositionY(0.1f);
                _statueButton[hitNum]._meshRenderer.material.SetTexture("_MainTex", _statueButton[hitNum]._buttonOffTex);
                // Cleared so the next JudgeLose sum starts from zero.
                _totalPlaceCount = 0;
                JudgeWin();
                _rotTime = 0f;
                yield break;
            }
            yield return null;
        }
    }

    private void JudgeWin()
    {
        // The angles are compared exactly, and eulerAngles.y is read back after the lerp, so it
        // must land on 0 after rounding.
        if (_statues[0].transform.eulerAngles.y == 0)
        {
            if (_statues[1].transform.eulerAngles.y == 0)
            {
                if (_statues[2].transform.eulerAngles.y == 0)
                {
                    //正面で止まったのでステージクリア
                    Scene_Challenge.isStageClear = true;
                }
            }
        }
    }

    private void JudgeLose()
    {
        // _isOne makes this run once per throw result and resets on LANE_RESET.
        if (_challengeGameManager.CheckGameState(ChallengeGameManager.GameStateType.THROW_RESULT) && !_isOne)
        {
            for (int i = 0; i < _statues.Length; i++)
            {
                if (_statues[i].transform.eulerAngles.y == 0)
                {
                    _totalPlaceCount = _totalPlaceCount;
                }
                else if (_statues[i].transform.eulerAngles.y == 90f)
                {
                    _totalPlaceCount++;
                }
                else if (_statues[i].transform.eulerAngles.y == 180f)
                {
                    _totalPlaceCount+=2;
                }
                else if (_statues[i].transform.eulerAngles.y == 270f)
                {
                    _totalPlaceCount+=3;
                }
            }
            //回転させ終わったやつから減らして残ストックの数より大きかったら負け
            if (_totalPlaceCount > _challengeStage.stockNum-SingletonCustom<MainPlayerManager>.Instance.NowThrowNo)
            {
                Scene_Challenge.isStageOnceFailed = true;
            }
            _isOne = true;
        }
        else if (_challengeGameManager.CheckGameState(ChallengeGameManager.GameStateType.LANE_RESET) && _isOne)
        {
            _isOne = false;
        }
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
        public bool _isPlayEffect;
        public int _hitcount;
    }
}
