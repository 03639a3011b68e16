/*
 * Runs a memory stage as a state machine in Update. After _rememberTime seconds, the registered
 * dharma objects turn 180 degrees over one second, and after _startShuffleTime more seconds, the
 * scene's ObjShuffle is started. When the shuffle reports done, the ruler group drops one unit and
 * the stage is judged: a hit on the goal-side ChallengeHitCheck wins, and otherwise a collided
 * dharma loses. Either result turns the dharmas back and, one second later, a coroutine sets the
 * clear or failure flag. Touching the ruler fails the stage at any point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage_DropRealDharma : MonoBehaviour
{
    private enum Mode
    {
        SET_TIME,
        REMEMBER_TIME,
        ROTATE,
        DELAY,
        RULER_DOWN,
        JUDGEMENT,
        WIN,
        LOSE,
    }

    [SerializeField, Header("ダルマを登録する")] private ObjCollision[] _dharmaObjs;
    [SerializeField, Header("ダルマの回転スピード")] private float _dharmaRotateSpeed;
    [SerializeField, Header("定規をまとめたオブジェクトを登録する")] private ObjCollision _rulerRoughly;
    [SerializeField, Header("定規の落ちるスピード")] private float _rulerDownSpeed;
    [SerializeField, Header("プレイヤーに何秒間覚えさせるか")] private float _rememberTime;
    [SerializeField, Header("反対を向いてからシャッフル開始までの時間")] private float _startShuffleTime;
    [SerializeField, Header("ターゲットのヒットチェッククラスを入れる")] private ChallengeHitCheck challengeHitCheck;

    /// <summary>
    /// Moves in order through SET_TIME, REMEMBER_TIME, ROTATE, DELAY, RULER_DOWN and JUDGEMENT,
    /// then to WIN or LOSE; nothing leaves WIN or LOSE.
    /// </summary>
    Mode _mode = Mode.SET_TIME;

    ObjShuffle _objShuffle;

    /// <summary>
    /// Target Y angle, in degrees, of the turn away.
    /// </summary>
    float rotDef = 180f;

    /// <summary>
    /// Time.time when the current timed wait began; REMEMBER_TIME and DELAY both use it.
    /// </summary>
    float _oldTime;

    Vector3 _tempRulerPos;

    /// <summary>
    /// Progress of the current turn from 0 to 1. It grows by Time.deltaTime, so each turn lasts
    /// about one second.
    /// </summary>
    float rotTime = 0;

    // Start is called before the first frame update
    void Start()
    {
        // ROTATE, DELAY and RULER_DOWN call into this one ObjShuffle.
        _objShuffle = FindObjectOfType<ObjShuffle>();

        // The ruler's start height; RULER_DOWN ends once the ruler is more than 1 unit below it.
        _tempRulerPos = _rulerRoughly.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // チャレンジの状態が(制限時間(カウントダウン中含む)内(クリア状態などではない))かどうか
        if (!Scene_Challenge.IsDuringGame()) return;

        // Checked every frame before the switch, so ruler contact fails the stage in every mode.
        if (_rulerRoughly.isCollision) Scene_Challenge.isStageOnceFailed = true;

        switch (_mode)
        {
            case Mode.SET_TIME:
                // SET_TIME lasts one frame and stamps the start of the memorising phase.
                _oldTime = Time.time;
                _mode = Mode.REMEMBER_TIME;
                break;
            case Mode.REMEMBER_TIME:
                if (Time.time > _oldTime + _rememberTime)
                {
                    rotTime = 0;
                    _mode = Mode.ROTATE;
                }
                break;
            case Mode.ROTATE:
                if(rotTime < 1)
                {
                    rotTime += Time.deltaTime;
                    if(rotTime > 1)
                    {
                        rotTime = 1;
                    }
                }

                for (int i = 0; i < _dharmaObjs.Length; i++)
                {
                    // Example: rotTime 0.5 gives LerpAngle(0, 180, 0.5), which is 90 degrees on Y.
                    _dharmaObjs[i].transform.SetEulerAnglesY(Mathf.LerpAngle(0, rotDef, rotTime));

                    if (rotTime >= 1)
                    {
                        // This runs inside the loop, so on the final frame SaveTargetsAngles is
                        // called once per dharma, after that dharma's last rotation.
                        _objShuffle.SaveTargetsAngles(true);
                        _oldTime = Time.time;
                        _mode = Mode.DELAY;
                    }
                }
                break;
            case Mode.DELAY:
                if(Time.time > _oldTime + _startShuffleTime)
                {
                    _objShuffle.SetShuffleMode();
                    _mode = Mode.RULER_DOWN;
                }
                break;
            case Mode.RULER_DOWN:

                if (_objShuffle.GetShuffleDone())
                {
                    // The ruler moves only after the shuffle is done. At a _rulerDownSpeed of 2 it
                    // takes about 0.5 s to drop past 1 unit.
                    _rulerRoughly.transform.position += Vector3.down * Time.deltaTime * _rulerDownSpeed;

                    if (_rulerRoughly.transform.position.y < _tempRulerPos.y - 1)
                    {
                        _mode = Mode.JUDGEMENT;
                    }
                }

                break;
            case Mode.JUDGEMENT:
                // ゴール側にボールがない場合
                if (challengeHitCheck.GetHitCnt() == 0)
                {
                    for (int i = 0; i < _dharmaObjs.Length; i++)
                    {
                        if (_dharmaObjs[i].isCollision)
                        {
                            rotTime = 0;
                            _mode = Mode.LOSE;

                            break;
                        }
                    }
                }
                // ゴール側にボールがある場合  且つ  定規が一番下まで落ちた場合
                else {

                    rotTime = 0;
                    // A goal hit wins even if dharmas have collided.
                    _mode = Mode.WIN;
                }
                
                break;
            case Mode.LOSE:
                if (rotTime < 1)
                {
                    rotTime += Time.deltaTime;
                    if (rotTime > 1)
                    {
                        rotTime = 1;
                    }
                }

                for (int i = 0; i < _dharmaObjs.Length; i++)
                {
                    // Reverses the ROTATE turn, from 180 back to 0 degrees over about one second.
                    _dharmaObjs[i].transform.SetEulerAnglesY(Mathf.LerpAngle(rotDef, 0, rotTime));

                    if (rotTime >= 1)
                    {
                        StartCoroutine(_ResltDelay(false));
                    }
                }
                break;
            case Mode.WIN:
                if (rotTime < 1)
                {
                    rotTime += Time.deltaTime;
                    if (rotTime > 1)
                    {
                        rotTime = 1;
                    }
                }

                for (int i = 0; i < _dharmaObjs.Length; i++)
                {
                    _dharmaObjs[i].transform.SetEulerAnglesY(Mathf.LerpAngle(rotDef, 0, rotTime));

                    if (rotTime >= 1)
                    {
                        StartCoroutine(_ResltDelay(true));
                    }
                }
                break;
        }
    }

    private IEnumerator _ResltDelay(bool _clear)
    {
        // The result flag is set one second after the return turn completes.
        yield return new WaitForSeconds(1f);
        if (_clear)
        {
            Scene_Challenge.isStageClear = true;
        }
        else
        {
            Scene_Challenge.isStageOnceFailed = true;
        }
    }
}
