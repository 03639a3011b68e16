/*
 * Swaps pairs of objects by spinning them 180 degrees around their midpoint, repeated
 * _shuffleCountPlan times, as a state machine stepped once per Update. It starts either when the
 * game begins (IS_START_WAIT) or when SetShuffleMode is called. Each round picks two distinct
 * indices, places a pivot object at their midpoint and parents both objects to it. It turns the
 * pivot about the chosen axis until it reaches 180, then reparents the pair to this object and
 * counts the swap. When the count reaches the plan, it sets the done flag read by GetShuffleDone.
 */
using UnityEngine;

public class ObjShuffle : MonoBehaviour
{
    //ゲームオブジェクトとして、シャッフルを外から呼び出して起動するように決定した。

    private enum ShuffleMode
    {
        /// <summary>
        /// Update calls the stage methods in this enum order, so one frame can pass through several
        /// stages, such as selecting targets and computing the centre.
        /// </summary>
        FIRST_CONFIRM = 0,  //最初の確認
        SELECT_SHUFFLE_TARGET,//シャッフル対象の選択
        CALCULATE_CENTER_POS, //シャッフル対象の中心点を計算する
        CHANGE_TARGET_POS,//シャッフル対象の座標を設定する
        SHUFFLE_DONE,  //シャッフル完了の確認
    }

    [SerializeField, Header("シャッフルするゲームオブジェクトを登録する")]
    private GameObject[] _shuffleObjects;
    [SerializeField, Header("オブジェクトを何回シャッフルさせたいか")]
    private int _shuffleCountPlan;

    [SerializeField, Header("シャッフルする際の回転軸をX軸")]
    private bool IS_ROTATE_X = false;
    [SerializeField, Header("シャッフルする際の回転軸をY軸")]
    private bool IS_ROTATE_Y = false;
    [SerializeField, Header("シャッフルする際の回転軸をZ軸")]
    private bool IS_ROTATE_Z = false;

    [SerializeField, Header("シャッフルスピード")]
    private float _shuffleSpeed;
    [SerializeField,Header("シャッフルさせるオブジェクトの角度を変えない場合はチェック")]
    private bool IS_FIXED_TARGETS_ANGLES = false;
    [SerializeField, Header("ゲーム開始時にシャッフルしたい場合はチェック")]
    private bool IS_START_WAIT = false;

    /// <summary>
    /// FIRST_CONFIRM is the default value, so the machine waits there until ConfirmFirst or
    /// SetShuffleMode moves it on.
    /// </summary>
    private ShuffleMode _shuffleMode;   //シャッフルしたら、完了しているかの判定
    private int         _shuffleTarget_1;  //シャッフル対象のオブジェクト番号指定
    private int         _shuffleTarget_2;  //シャッフル対象のオブジェクト番号指定
    private int         _currentShuffleCount; //現在のシャッフル回数
    private GameObject  _rotateCenterObj;  //シャッフル演出用オブジェクト(回転軸)
    private Quaternion[] _tempRotations;//一時的に保存する。
    private bool        _isShuffleDone; //シャッフル完了のフラグ
    /// <summary>
    /// Needed because Rotate is relative; the Y and Z branches read the pivot's Euler angle
    /// instead.
    /// </summary>
    private float       _rotateAngleX;  //X軸回転の累積角度

    void Start()
    {
        // Created under this object and reused as the pivot for every swap.
        _rotateCenterObj = new GameObject();
        _rotateCenterObj.transform.parent = this.transform;
        _tempRotations = new Quaternion[_shuffleObjects.Length];

        // Captured once at start, so fixed angles are those the objects had then; calling
        // SaveTargetsAngles again takes new ones.
        SaveTargetsAngles(IS_FIXED_TARGETS_ANGLES);
    }

    void Update()
    {
        ConfirmFirst();
        CheckShuffleCount();
        CalculateCenterPosition();
        ChangeTargetsPosition();
    }

    //最初に確認を行う処理
    private void ConfirmFirst()
    {
        // Without IS_START_WAIT the machine stays idle until SetShuffleMode is called from
        // outside.
        if(_shuffleMode == ShuffleMode.FIRST_CONFIRM &&
           Scene_Challenge.IsDuringGame(true) &&
           IS_START_WAIT)
        {
            _shuffleMode = ShuffleMode.SELECT_SHUFFLE_TARGET;
        }
    }

    //シャッフル回数に関する処理(最初のみ実行)
    private void CheckShuffleCount()
    {
        //最初のみ実行
        if (_shuffleMode == ShuffleMode.SELECT_SHUFFLE_TARGET)
        {
            // A plan of 3 gives three swaps; on the fourth entry the count is 3 and the done flag
            // is set. A plan of 0 finishes at once.
            if (_currentShuffleCount < _shuffleCountPlan)
            {
                SelectShuffleTarget();
            }
            else
            {
                _isShuffleDone = true;
                _shuffleMode = ShuffleMode.SHUFFLE_DONE;
            }
        }
    }

    //シャッフルするオブジェクトをランダムに選択
    private void SelectShuffleTarget()
    {
         _shuffleTarget_1 = Random.Range(0, _shuffleObjects.Length);
        _shuffleTarget_2 = Random.Range(0, _shuffleObjects.Length);

        // The second index is redrawn through recursion until it differs from the first, so the
        // array needs at least two entries.
        if (_shuffleTarget_2 == _shuffleTarget_1)
        {
            SelectShuffleTarget();
        }
        else
        {
            // Zeroing the pivot before reparenting makes each swap start from angle 0, which the
            // 180 test on every axis relies on.
            _rotateCenterObj.transform.eulerAngles = new Vector3(0, 0, 0);　//シャッフル対象のゲームオブジェクトの親子関係を変える前に、回転軸の角度を統一しておく。
            _rotateAngleX = 0;
            _shuffleMode = ShuffleMode.CALCULATE_CENTER_POS;
            return;
        }
    }

    //シャッフル対象の中心点を計算する
    private void CalculateCenterPosition()
    {
        if (_shuffleMode == ShuffleMode.CALCULATE_CENTER_POS)
        {
            //計算式(仮)
            float centerX = (_shuffleObjects[_shuffleTarget_1].transform.position.x + _shuffleObjects[_shuffleTarget_2].transform.position.x) / 2;　
        　　float centerY = (_shuffleObjects[_shuffleTarget_1].transform.position.y + _shuffleObjects[_shuffleTarget_2].transform.position.y) / 2;
            float centerZ = (_shuffleObjects[_shuffleTarget_1].transform.position.z + _shuffleObjects[_shuffleTarget_2].transform.position.z) / 2;
            // Midpoint of the two positions: (0,0,0) and (2,0,4) give (1,0,2), so a half turn
            // around it swaps their places.
            _rotateCenterObj.transform.position = new Vector3(centerX, centerY, centerZ);

            // Parented after the pivot is placed, so reparenting keeps each object's world
            // position.
            _shuffleObjects[_shuffleTarget_1].transform.parent = _rotateCenterObj.transform;//親を指定の回転軸に設定する
            _shuffleObjects[_shuffleTarget_2].transform.parent = _rotateCenterObj.transform;

            _shuffleMode = ShuffleMode.CHANGE_TARGET_POS;
        }
    }

    //シャッフル対象のゲームオブジェクトを入れ替える
    private void ChangeTargetsPosition()
    {
        if (_shuffleMode == ShuffleMode.CHANGE_TARGET_POS)
        {
            // Reapplied every frame so the objects keep their saved world rotations while the
            // pivot turns them.
            FixedTargetAngles(IS_FIXED_TARGETS_ANGLES);

            if (IS_ROTATE_X)
            {
                _rotateAngleX += Time.deltaTime * _shuffleSpeed;
                _rotateCenterObj.transform.Rotate(Time.deltaTime * _shuffleSpeed, 0, 0);

                //180ブレると、入れ替えが終わった判定にして、角度をフリーズさせ、回数をカウント、回数ごとのシャッフル択へ戻る。
                if (_rotateAngleX > 180)
                {
                    // Turns back by the overshoot: at 183 accumulated it rotates by -3, landing
                    // exactly on 180.
                    _rotateCenterObj.transform.Rotate(180 - _rotateAngleX, 0, 0);

                    _shuffleObjects[_shuffleTarget_1].transform.parent = this.transform;//親を空のオブジェクトに指定して、親子関係をリセットする
                    _shuffleObjects[_shuffleTarget_2].transform.parent = this.transform;

                    _currentShuffleCount += 1;
                    _shuffleMode = ShuffleMode.SELECT_SHUFFLE_TARGET;
                }
            }

            if (IS_ROTATE_Y)
            {
                _rotateCenterObj.transform.eulerAngles = new Vector3(_rotateCenterObj.transform.eulerAngles.x,
                                                                     _rotateCenterObj.transform.eulerAngles.y + Time.deltaTime * _shuffleSpeed,
                                                                     _rotateCenterObj.transform.eulerAngles.z);

                //180ブレると、入れ替えが終わった判定にして、角度をフリーズさせ、回数をカウント、回数ごとのシャッフル択へ戻る。
                if (_rotateCenterObj.transform.eulerAngles.y > 180)
                {
                    // Euler y starts at 0 and reads back within 0 to 360, so passing 180 marks the
                    // half turn; this snaps it to exactly 180.
                    _rotateCenterObj.transform.eulerAngles = new Vector3(_rotateCenterObj.transform.eulerAngles.x,
                                                                     180,
                                                                     _rotateCenterObj.transform.eulerAngles.z);

                    _shuffleObjects[_shuffleTarget_1].transform.parent = this.transform;
                    _shuffleObjects[_shuffleTarget_2].transform.parent = this.transform;

                    _currentShuffleCount += 1;
                    _shuffleMode = ShuffleMode.SELECT_SHUFFLE_TARGET;
                }
            }

            if (IS_ROTATE_Z)
            {
                _rotateCenterObj.transform.eulerAngles = new Vector3(_rotateCenterObj.transform.eulerAngles.x,
                                                                     _rotateCenterObj.transform.eulerAngles.y,
                                                                     _rotateCenterObj.transform.eulerAngles.z + Time.deltaTime * _shuffleSpeed);

                //180ブレると、入れ替えが終わった判定にして、角度をフリーズさせ、回数をカウント、回数ごとのシャッフル択へ戻る。
                if (_rotateCenterObj.transform.eulerAngles.z > 180)
                {
                    _rotateCenterObj.transform.eulerAngles = new Vector3(_rotateCenterObj.transform.eulerAngles.x,
                                                                     _rotateCenterObj.transform.eulerAngles.y,
                                                                     180);

                    _shuffleObjects[_shuffleTarget_1].transform.parent = this.transform;
                    _shuffleObjects[_shuffleTarget_2].transform.parent = this.transform;

                    _currentShuffleCount += 1;
                    _shuffleMode = ShuffleMode.SELECT_SHUFFLE_TARGET;
                }
            }
        }
    }

    //角度を固定させる
    private void FixedTargetAngles(bool value)
    {
        if (value)
        {
            for (int i = 0; i < _shuffleObjects.Length; i++)
            {
              _shuffleObjects[i].transform.rotation = _tempRotations[i];
            }
        }
  
    }


    //角度情報を保存する
    public void SaveTargetsAngles(bool value)
    {

        if (value)
        {
            // Reallocated so the buffer always matches the current array length.
            _tempRotations = new Quaternion[_shuffleObjects.Length];
            
            for(int i = 0; i < _shuffleObjects.Length; i++)
            {   
                _tempRotations[i] = _shuffleObjects[i].transform.rotation;
            }
          
        }

    }


    //最初の状態に戻します
    public void SetShuffleMode()
    {
        // Does not reset _currentShuffleCount or _isShuffleDone, so after a finished run it
        // reaches SHUFFLE_DONE again without swapping.
        _shuffleMode = ShuffleMode.SELECT_SHUFFLE_TARGET;
    }

    //シャッフルのフラグを参照して、完了したかどうかを知る。
    public bool GetShuffleDone()
    {
        return _isShuffleDone;
    }
}
