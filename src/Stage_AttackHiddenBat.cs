/*
 * Makes a bat hide at a randomly chosen spot for _hideTime seconds, then swing out and back along
 * a sine wave before moving to a new spot. SetBatPosition places the bat and starts the hidden
 * wait, and SetOutMode maps the spot index to a direction. After the wait, Update has BatClass
 * move the bat relative to the spot each frame and, for side spots, tilt it. Once the sine goes
 * negative, the cycle restarts at a newly drawn spot.
 */
using System;
using UnityEngine;

public class Stage_AttackHiddenBat : MonoBehaviour
{
    [SerializeField, Header("コウモリのクラス")]
    private BatClass _batClass;
    [SerializeField, Header("コウモリの隠れるオブジェクトを入れる")]
    private GameObject[] _hidePosObject;
    [SerializeField, Header("コウモリの隠れている秒数")]
    private float _hideTime = 3f;
    private int _hidePosNum;
    /// <summary>
    /// Time.time when the current hidden wait began.
    /// </summary>
    private float _oldTime;
    private bool _isHided;
    private BatClass.Dir_Type _out;

    //ゲーム開始後最初の位置をセットする
    private void Start()
    {
        _oldTime = Time.time;
        // Integer Random.Range excludes the maximum, so any spot index can be drawn; at least one
        // spot is required.
        _hidePosNum = UnityEngine.Random.Range(0, _hidePosObject.Length);
        SetBatPosition(_hidePosNum);
        SetOutMode(_hidePosNum);
    }

    private void Update()
    {
        //ゲーム中じゃなかったら
        if (!Scene_Challenge.IsDuringGame(true))
        {
            return;
        }

        //コウモリのスクリプトを操作

        //コウモリが隠れている秒数に達したら出現
        if (Time.time > _oldTime + _hideTime && _isHided == true)
        {
            // Example: hidden at time 10 with _hideTime 3, the bat comes out on the first frame
            // after 13.
            _isHided = false;
        }
        if (_isHided == false)
        {
            //出現方法のジャッジ
            _batClass.JudgeOutMode(_out, _hidePosObject[_hidePosNum].transform.position);
            //回転方法のジャッジ
            _batClass.JudgeRotateMode(_out);

            //もし、ループ値が0より小さくなったら
            if (_batClass._loopValue < 0f)
            {
                //もう一回隠れる場所を抽選して
                _hidePosNum = UnityEngine.Random.Range(0, _hidePosObject.Length);
                //位置と出現方法を指定する
                SetBatPosition(_hidePosNum);
                // SetBatPosition sets _isHided again, so the next cycle begins with a fresh hidden
                // wait.
                SetOutMode(_hidePosNum);
            }
        }
    }

    /// <summary>
    /// 座標を指定する関数　
    /// </summary>
    /// <param name="hideNum"> 隠れている場所の番号</param>
    private void SetBatPosition(int hideNum)
    {
        //バットの座標をhideNum（抽選した隠れている場所）の位置にセットする
        _batClass._bat.transform.position = _hidePosObject[hideNum].transform.position;

        //Batクラスの_startRotZ値にバットの現在の角度を格納
        _batClass._startRotZ = _batClass._bat.transform.eulerAngles.z;

        //隠れている状態にする
        _isHided = true;

        //隠れ始めた時間を記録する
        _oldTime = Time.time;

        //_loopTimeを０にリセットする。
        _batClass._loopTime = 0f;
    }

    /// <summary>
    /// 出現方法を指定する関数
    /// </summary>
    /// <param name="hideNum"></param>
    private void SetOutMode(int hideNum)
    {
        //バットの角度を元に戻す
        _batClass._bat.transform.eulerAngles = Vector3.zero;

        //隠れている場所に合わせてDirタイプをセットする
        if (hideNum == 0 || hideNum == 1 || hideNum == 4 || hideNum == 5)
        {
            // Spots 0, 1, 4 and 5 rise upward; any index not listed keeps the previous _out, which
            // starts as UP.
            _out = BatClass.Dir_Type.UP;
        }
        else if (hideNum == 2)
        {
            _out = BatClass.Dir_Type.LEFT;
        }
        else if (hideNum == 3)
        {
            _out = BatClass.Dir_Type.RIGHT;
        }
    }


    [Serializable]
    public class BatClass
    {
        [SerializeField,Header("コウモリの出現する際の移動スピード")]
        private float _batMoveSpeed = 5f;
        [SerializeField, Header("コウモリの出現する際の角度スピード")]
        private float _batAngleSpeed = 5f;
        [SerializeField, Header("コウモリのゲームオブジェクトを入れる。")]
        public GameObject _bat;
        /// <summary>
        /// The last sine value; the stage ends a cycle when it drops below zero.
        /// </summary>
        public float _loopValue;
        /// <summary>
        /// Accumulated phase, reset to zero for each cycle by SetBatPosition.
        /// </summary>
        public float _loopTime;
        public float _startRotZ;
        public enum Dir_Type { //Dir_Typeという型を定義する
            UP, //上を指す場所
            LEFT, //左を指す場所
            RIGHT, //右を指す場所
        }
        /// <summary>
        /// 時間経過に合わせたサイン波の値を返す関数
        /// </summary>
        /// <returns></returns>
        public float GetValue()
        {
            //時間計算
            _loopTime += Time.deltaTime * 0.5f;
            //-1から1の値
            _loopValue = Mathf.Sin(_loopTime);
            // Each call advances the phase, and the sine first turns negative once _loopTime
            // passes pi. For UP, which calls this once per frame, that takes about 6.3 s; side
            // spots call it twice per frame (move and tilt), so it takes about 3.1 s.
            return _loopValue;
        }
        public void UpOut(float prePositionY)
        {
            // Offsets from the spot's y rather than the current y, so the bat rises by up to
            // _batMoveSpeed and returns without drifting.
            _bat.transform.position = new Vector3(
                _bat.transform.position.x, 
                prePositionY + GetValue() * _batMoveSpeed, 
                _bat.transform.position.z);
        }
        public void LeftOut(float prePositionX)
        {
            // LEFT flips the sign, so the bat slides toward negative x.
            _bat.transform.position = new Vector3(
                prePositionX + GetValue() * _batMoveSpeed * -1f,
                _bat.transform.position.y,
                _bat.transform.position.z);
        }
        public void RightOut(float prePositionX)
        {
            _bat.transform.position = new Vector3(
                prePositionX + GetValue() * _batMoveSpeed * 1f,
                _bat.transform.position.y,
                _bat.transform.position.z);
        }

        /// <summary>
        /// 出現方法を判定する関数
        /// </summary>
        /// <param name="outMode"></param>
        /// <param name="preBatPos"></param>
        public void JudgeOutMode(Dir_Type outMode, Vector3 preBatPos)
        {
            switch (outMode)
            {
                case Dir_Type.UP:
                    UpOut(preBatPos.y);
                    break;

                case Dir_Type.LEFT:
                    LeftOut(preBatPos.x);
                    break;

                case Dir_Type.RIGHT:
                    RightOut(preBatPos.x);
                    break;
            }
        }

        public void JudgeRotateMode(Dir_Type rotateMode)
        {
            switch (rotateMode)
            {
                case Dir_Type.UP:
                    // Upward spots move without tilting.
                    break;

                case Dir_Type.LEFT:
                    // The tilt swings up to _batAngleSpeed degrees from _startRotZ, mirrored for
                    // RIGHT.
                    _bat.transform.eulerAngles = new Vector3(
                    0, 0, _startRotZ + GetValue() * _batAngleSpeed);
                    break;

                case Dir_Type.RIGHT:
                    _bat.transform.eulerAngles = new Vector3(
                    0, 0, _startRotZ + GetValue() * _batAngleSpeed * -1f);
                    break;
            }
        }
    }
}
