/*
 * Runs the 3D stage for an arrow-shooting game: the stage camera, the wind display and the pins in
 * network play. Init or InitRealTimeGame must run first. It records the camera root's starting
 * pose, works out the lane end and the camera stop point, shifts the anchors forward for
 * near-distance play, and can spawn the selected stage and copy its materials onto the desks,
 * target and banner. SetCameraWorkType then picks a CameraAngleType, and MoveCameraWork, called
 * each frame with the arrow position, passes control to one CameraWork_* routine; ResetCameraPos
 * puts the root back at the recorded pose plus offsets. Wind values set through the setters are
 * shown by UpdateWindView, and UpdateMethod rebuilds the networked pins while pinSetFlg is false.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メインステージマネージャー
/// ステージに関わる全てのイベントを管理
/// </summary>
public class MainStageManager : SingletonCustom<MainStageManager>
{
    // カメラ位置,カメラオフセットはともにスクリプトのみで定めて問題無いので初期化
    public Vector3 cameraPosDefOffset = new Vector3(0, 0.1f, -0.4f);
    /// <summary>
    /// Added to the recorded default angles by InitRealTimeGame, ShotStepCameraMove and
    /// ResetCameraPos; Init copies the default angles without it.
    /// </summary>
    public Vector3 cameraAngDefOffset = new Vector3(0, 0, 0);

    /// <summary>
    /// Camera work moves and turns this root, while the stage camera's own local X tilt is driven
    /// on its own (cameraMoveStartRotX, cameraMoveRotX).
    /// </summary>
    [SerializeField][Header("３D空間用カメラRootアンカー")]
    private Transform stageCameraRoot;

    /// <summary>
    /// Snapshots taken by Init from the root. Init takes them after any near-distance shift, so the
    /// default pose already includes that shift.
    /// </summary>
    private Vector3 cameraPosDef;     // カメラ位置
    private Vector3 cameraAngDef;     // カメラ姿勢

    [SerializeField][Header("３D空間用カメラ")]
    private Camera stageCamera;

    public Camera StageCamera { get { return stageCamera; } }

    private float fieldOfViewMin = 3f;    //超最大望遠
    private float fieldOfViewMax = 45f;   //標準

    /// <summary>
    /// Z distance from the ball create anchor to the camera at Init time. For example, camera z -5
    /// and anchor z -3 give -2. It is scaled by cameraStopOffsetCorr to place the stop point
    /// relative to the lane end.
    /// </summary>
    private float cameraOffset;           // カメラオフセット
    /// <summary>
    /// Filled by SetCameraMoveStartData. They are the Lerp origins for ShotStepCameraMove and
    /// CameraWork_Challenge, and cameraMoveStartRotX is the tilt that ResetCameraPos restores.
    /// </summary>
    private Vector3 cameraMoveStartPos;   // カメラ移動を始める時の位置
    private Vector3 cameraStartAng;       // カメラ移動を始める時の姿勢
    private float cameraMoveStartRotX;    // カメラのローカルX軸回転
    /// <summary>
    /// End point of the CameraWork_Challenge slide. Its z is placed by Init relative to laneEndPos.
    /// </summary>
    private Vector3 cameraMovePos = Vector3.zero;
    private Vector3 cameraMoveAng = Vector3.zero;

    /// <summary>
    /// A negative value is a marker: Init replaces it with the camera's current local X angle.
    /// </summary>
    [SerializeField][Header("カメラ移動角度")]
    private float cameraMoveRotX = -1f;

    /// <summary>
    /// Read only inside Init. A negative value keeps the stop z at the root's own z instead of
    /// computing it from the lane end.
    /// </summary>
    [SerializeField][Header("カメラ停止場所オフセット")]
    private float cameraStopOffsetCorr = 1.75f;

    /// <summary>
    /// Set by Init for each scene type; InitRealTimeGame leaves it unchanged.
    /// </summary>
    private GameDataParams.DistanceType distanceType;
    public GameDataParams.DistanceType DistanceType
    {
        get { return distanceType; }
    }

    #region 風
    /// <summary>
    /// SetWindVec stores a unit direction here, but SetWindDir stores whatever vector it is given,
    /// so GetWindVec is only speed times a unit vector in the first case.
    /// </summary>
    private float windSpeed;    // 風速
    private Vector3 windDir;    // 風向き
    [SerializeField][Header("風のオブジェクト")]
    private GameObject windObj;

    [SerializeField][Header("風のパーティクルシステム")]
    private ParticleSystem windParticle;
    /// <summary>
    /// Extra particle object made by SetLeafParticle. UpdateWindView destroys it before each
    /// rebuild, so at most one exists at a time.
    /// </summary>
    private ParticleSystem windLeafParticle;
    private GameObject windLeafGbj;

    [SerializeField][Header("風の矢印レンダラー")]
    private MeshRenderer windArrowRenderer;

    /// <summary>
    /// Indexed 0, 1 or 2 by wind speed band in UpdateWindView, so it needs at least three entries.
    /// </summary>
    [SerializeField][Header("風の矢印マテリアル")]
    private Material[] windArrowMaterial;

    /// <summary>
    /// Speed bands for the arrow material: above 5.99 uses index 2, above 2.99 uses index 1,
    /// anything else index 0. For example 3.0 gives 1 and 6.0 gives 2.
    /// </summary>
    private const float WIND_SPEED_BORDER_LOW = 2.99f;
    private const float WIND_SPEED_BORDER_HIGH = 5.99f;
    #endregion

    #region 足場
    [SerializeField][Header("足場")]
    private GameObject footObj;
    #endregion

    #region レーンコライダー情報
    /// <summary>
    /// The lane box gives the lane end point and the lane length used by the camera; the approach
    /// box is only exposed for its size.
    /// </summary>
    [System.Serializable] public struct LaneCollider
    {
        [Header("レーン")]
        public BoxCollider center;

        [Header("アプローチ")]
        public BoxCollider approach;
    }

    [SerializeField][Header("レーンコライダー")]
    private LaneCollider laneCollider;
    /// <summary>
    /// Centre of the lane box's far top edge: the box position moved by half its size in z and y.
    /// For example, position z 10 with size z 20 gives z 20.
    /// </summary>
    private Vector3 laneEndPos;
    public Vector3 LaneEndPos
    {
        get { return laneEndPos; }
    }
    #endregion

    /// <summary>
    /// ResetCameraPos loads this into cameraMoveInterval. With zero, the first MoveCameraWork call
    /// after a reset switches movement on.
    /// </summary>
    private const float CAMERA_MOVE_INTERVAL = 0f;
    private float cameraMoveInterval;      // カメラ移動時間
    private bool isCameraMove;             // カメラ移動判定
    /// <summary>
    /// Arrow position captured when camera movement switches on. CameraWork_Challenge measures
    /// progress from its z.
    /// </summary>
    private Vector3 ballPosWhenCameraMove; // ボールがカメラ移動開始時にいた地点

    #region ステージ情報
    [SerializeField][Header("ステージ生成アンカー")]
    private Transform stageCreateAnchor;

    /// <summary>
    /// Assigned only when Init or InitRealTimeGame runs with _createStage true.
    /// </summary>
    private StageData stageData;

    [SerializeField][Header("机リスト")]
    private MeshRenderer[] deskList;

    [SerializeField][Header("的レンダラー")]
    private MeshRenderer targetRenderer;

    [SerializeField][Header("垂れ幕レンダラー")]
    private MeshRenderer roofRenderer;

    [SerializeField][Header("張り紙(モデル追加後削除予定)")]
    private MeshRenderer tempQuad;
    #endregion

    /// <summary>
    /// Camera target while the pitcher arrow is touched in ShotStepCameraMove. Init moves it
    /// forward by the target distance in near play.
    /// </summary>
    [SerializeField][Header("カメラ打つ直前の移動用アンカー")]
    private Transform shotBeforeAnchor;
    public Transform ShotBeforeAnchor
    {
        get { return shotBeforeAnchor; }
        set { shotBeforeAnchor = value; }
    }

    // カメラ移動関連
    private float time;
    /// <summary>
    /// Used as the Lerp t on every ShotStepCameraMove call, so repeated calls close the gap
    /// geometrically. For example, 0.1 leaves 90% of the gap, then 81%.
    /// </summary>
    [SerializeField][Header("カメラの移動速度(0~1)")]
    private float moveSpeed;

    [SerializeField][Header("カメラのズーム速度(0~1)")]
    private float zoomSpeed;

    /// <summary>
    /// zoomMIN is the FOV target of the step zoom. zoomMAX is the normal target, and is halved or
    /// quartered while the pitcher arrow is touched.
    /// </summary>
    [SerializeField][Header("カメラのMINズームの深度(3~45が目安)")]
    private float zoomMIN;

    [SerializeField] [Header("カメラのMAXズームの深度(3~45が目安)")]
    private float zoomMAX;

    #region カメラテスト関連
    // カメラワーク
    public bool cameraDebugOn = false;
    public CameraAngleType cameraAngle;
    /// <summary>
    /// Member order is relied on. SetCameraWorkType draws from contiguous ranges with an exclusive
    /// upper bound, and PlayCameraWork subtracts each group's first member to index the angle
    /// arrays, so inserting or reordering members changes both.
    /// </summary>
    public enum CameraAngleType
    {
        TYPEA_CENTER_0,
        TYPEA_L_0,
        TYPEB_R_2,
        TYPEB_L_2,
        TYPEB_TOP_0,
        PERFECT_0,
        PERFECT_1,
        PERFECT_2,
        PERFECT_3,
        CHALLENGE_0,
        MINI_0,
        RANDOM,
    }

    // typeAの固定角度
    public Vector3[] typeAAngleVec;
    // typeBの固定角度
    public Transform[] typeBAngleAnchor;
    // typeCの固定角度
    public Transform[] typeCAngleAnchor;
    // typePの固定角度
    public Vector3[] typePAngleVec;

    // 開始の矢の地点
    private Vector3 startArrowPos = Vector3.zero;
    #endregion

    private Material pinMaterial;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(bool _createStage = false)
    {
        // Main-game near play moves the ball anchor, the shot anchor, the camera root and the
        // footing forward by TargetDistance along z. The challenge branch moves the first three
        // but not footObj. These shifts come before the default camera pose is recorded below.
        if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME))
        {
            // プレイモードを設定
            distanceType = GameDataParams.GetPlayDistanceType(GameSaveData.GetPlayDistanceNum());

            // 近距離の場合のアンカー遷移
            if (distanceType == GameDataParams.DistanceType.NEAR)
            {
                // ４分割された的まで引くBallアンカー遷移
                MainBallManager.Instance.CreateAnchor.transform.position += new Vector3(0, 0, SingletonCustom<MainGameManager>.Instance.TargetDistance);
                // PerfctAnchor遷移
                shotBeforeAnchor.position += new Vector3(0, 0, SingletonCustom<MainGameManager>.Instance.TargetDistance);
                // Camera遷移
                SetCameraPos(SingletonCustom<MainStageManager>.Instance.GetCameraPos() + new Vector3(0, 0, SingletonCustom<MainGameManager>.Instance.TargetDistance));
                // Foot遷移
                footObj.transform.position += new Vector3(0, 0, SingletonCustom<MainGameManager>.Instance.TargetDistance);
            }
        }
        // MiniSPの場合
        else if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MINI_GAME))
        {
            // The mini game always plays at far distance.
            distanceType = GameDataParams.DistanceType.FAR;
        }
        else if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE))
        {
            // 選択されたステージが近距離かどうか。
            if (SingletonCustom<ChallengeStageManager>.Instance.GetStage().isNear)
            {
                // ４分割された的まで引くBallアンカー遷移
                MainBallManager.Instance.CreateAnchor.transform.position += new Vector3(0, 0, SingletonCustom<ChallengeGameManager>.Instance.TargetDistance);
                // PerfctAnchor遷移
                shotBeforeAnchor.position += new Vector3(0, 0, SingletonCustom<ChallengeGameManager>.Instance.TargetDistance);
                // Camera遷移
                SetCameraPos(SingletonCustom<MainStageManager>.Instance.GetCameraPos() + new Vector3(0, 0, SingletonCustom<ChallengeGameManager>.Instance.TargetDistance));
                // Near is taken from the selected challenge stage rather than from save data.
                distanceType = GameDataParams.DistanceType.NEAR;
            }
            else {
                distanceType = GameDataParams.DistanceType.FAR;
            }
        }

        // レーンの終了地点を格納
        laneEndPos = laneCollider.center.transform.position;
        // Lane end is placed half a box length and half a box height from the box position.
        laneEndPos.z += laneCollider.center.size.z * 0.5f;
        laneEndPos.y += laneCollider.center.size.y * 0.5f;

        // カメラのローカルオフセットを取得
        cameraOffset = stageCamera.transform.position.z - MainBallManager.Instance.CreateAnchor.position.z;

        // 通常位置を格納
        cameraPosDef = stageCameraRoot.position;
        // cameraOffset is measured just before these snapshots, so both use the shifted positions
        // from the near-distance branch.
        cameraAngDef = stageCameraRoot.eulerAngles;

        // 通常時はそのままの位置を格納。
        cameraMovePos = cameraPosDef;
        // Unlike InitRealTimeGame, Init adds no cameraPosDefOffset or cameraAngDefOffset here.
        cameraMoveAng = cameraAngDef;

        // A negative correction keeps the current root z; otherwise the stop z is lane end plus
        // cameraOffset times the correction. For example, lane end 20, offset -2 and correction
        // 1.75 give 16.5.
        if (cameraStopOffsetCorr < 0f)
        {
            cameraMovePos.z = stageCameraRoot.position.z;
        }
        else {
            cameraMovePos.z = laneEndPos.z + cameraOffset * cameraStopOffsetCorr;
        }

        if (cameraMoveRotX < 0f)
        {
            // Replaces the negative marker with the camera's actual tilt, so later lerps start and
            // end on a real angle.
            cameraMoveRotX = stageCamera.transform.localEulerAngles.x;
        }

        // Stage spawning uses the saved stage number and is parented under stageCreateAnchor.
        if (_createStage)
        {
            // ステージを生成
            stageData = SingletonCustom<StageListManager>.Instance.InstantiateObj<StageData>(
                GameSaveData.GetSelectStageNo(),
                stageCreateAnchor.transform.position,
                Quaternion.identity,
                stageCreateAnchor);

            // 飾りを表示
            if (stageData.GetDeskMaterial() != null)
            {
                // Each desk renderer gets the same material, and only when the stage supplies one;
                // a null material leaves the current one in place.
                for (int i = 0; i < deskList.Length; ++i)
                {
                    deskList[i].material = stageData.GetDeskMaterial();
                }
            }

            if (stageData.GetTargetMaterial() != null)
            {
                targetRenderer.material = stageData.GetTargetMaterial();
            }
            if (stageData.GetRoofMaterial() != null)
            {
                roofRenderer.material = stageData.GetRoofMaterial();
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void InitRealTimeGame(bool _createStage = false)
    {
        // Clearing the flag makes UpdateMethod start rebuilding the pins on its next call.
        pinSetFlg = false;
        int myIndex = Scene_RoomMatch.GetPlayerIndex();
     
        // レーンの終了地点を格納
        laneEndPos = laneCollider.center.transform.position;
        laneEndPos.z += laneCollider.center.size.z * 0.5f;
        laneEndPos.y += laneCollider.center.size.y * 0.5f;

        // カメラのローカルオフセットを取得
        cameraOffset = stageCamera.transform.position.z - MainBallManager.Instance.CreateAnchor.position.z;

        // 通常位置を格納
        cameraPosDef = stageCameraRoot.position;
        cameraAngDef = stageCameraRoot.eulerAngles;

        // The real-time path starts camera movement from the default pose plus the fixed offsets;
        // Init does not add them.
        cameraMovePos = cameraPosDef + cameraPosDefOffset;
        cameraMoveAng = cameraAngDef + cameraAngDefOffset;

        if (cameraStopOffsetCorr < 0f)
        {
            cameraMovePos.z = stageCameraRoot.position.z;
        }
        else {
            cameraMovePos.z = laneEndPos.z + cameraOffset * cameraStopOffsetCorr;
        }

        if (cameraMoveRotX < 0f)
        {
            cameraMoveRotX = stageCamera.transform.localEulerAngles.x;
        }

        if (_createStage)
        {
            // ステージを生成
            stageData = SingletonCustom<StageListManager>.Instance.InstantiateObj<StageData>(
                GameSaveData.GetSelectStageNo(),
                stageCreateAnchor.transform.position,
                Quaternion.identity,
                stageCreateAnchor);

            // 飾りを表示
            if (stageData.GetDeskMaterial() != null)
            {
                for (int i = 0; i < deskList.Length; ++i)
                {
                    deskList[i].material = stageData.GetDeskMaterial();
                }
            }

            if (stageData.GetTargetMaterial() != null)
            {
                targetRenderer.material = stageData.GetTargetMaterial();
            }
            if (stageData.GetRoofMaterial() != null)
            {
                roofRenderer.material = stageData.GetRoofMaterial();
            }
        }

    }

    /// <summary>
    /// Starts true, so UpdateMethod does nothing until InitRealTimeGame clears the flag.
    /// </summary>
    bool pinSetFlg = true;

    public bool GetPinSetFlg()
    {
        return pinSetFlg;
    }

    /// <summary>
    /// 継続実行メソッド
    /// </summary>
    public void UpdateMethod()
    {
        // While the flag is false, each call searches the whole scene for pin scripts, hides every
        // pin, and tries to bring them back.
        if (!pinSetFlg)
        {
            BowlingPinScript[] oldPinSc = (BowlingPinScript[])FindObjectsOfType(typeof(BowlingPinScript)) as BowlingPinScript[];
            foreach (BowlingPinScript pinSc in oldPinSc)
            {
                if (pinSc.GetObj().activeSelf == true)
                {
                    // activeを切る
                    pinSc.GetObj().SetActive(false);
                }
            }

            // Waits until exactly PlayerMax × 10 pins exist; for example, 4 players need 40. Until
            // then the pins stay hidden and the search repeats next call.
            if (oldPinSc.Length == Scene_RoomMatch.PlayerMax * 10)
            {
                for (int i = 0; i < oldPinSc.Length; i++)
                {
                    // A pin still numbered -1 has not been set up, so the call ends with all pins
                    // hidden and retries on the next call.
                    if (oldPinSc[i].PinNo == -1)
                    {
                        return;
                    }
                }

                // 配列に格納しつつ、
                for (int i = 0; i < oldPinSc.Length; i++)
                {
                    // マテリアル変更
                    oldPinSc[i].SetMaterial(pinMaterial);

                    // activeを入れる
                    oldPinSc[i].GetObj().SetActive(true);

                    // Matches the pin's PhotonView owner id against playerDataList to find the
                    // owner's slot, and stays at 0 when no entry matches.
                    int ownerId = oldPinSc[i].GetComponent<PhotonView>().ownerId;
                    int playerIndex = 0;
                    for(int j = 0; j < Scene_RoomMatch.playerDataList.Count; j++)
                    {
                        if (Scene_RoomMatch.playerDataList[j].id == ownerId)
                        {
                            playerIndex = j;
                            break;
                        }
                    }
                    int pinNo = oldPinSc[i].PinNo;


                }

                // Runs only after every pin has its material set and is reactivated, which stops
                // further scene searches.
                pinSetFlg = true;
            }
        }
    }

    // 通常時のカメラＸ位置にする
    public void SetStageCameraPosX(float _pos)
    {
        // Changes the local X of the root only, leaving its other axes and its rotation as they
        // are.
        stageCameraRoot.SetLocalPositionX(_pos);
    }

    // 通常時のカメラＹ位置にする
    public void SetStageCameraPosY(float _pos)
    {
        stageCameraRoot.SetLocalPositionY(_pos);
    }

    // カメラ移動開始時のデータをセットする
    public void SetCameraMoveStartData()
    {
        // Each call overwrites the start snapshot, including the tilt that ResetCameraPos later
        // restores.
        cameraMoveStartPos = stageCameraRoot.position;
        cameraStartAng = stageCameraRoot.eulerAngles;
        cameraMoveStartRotX = stageCamera.transform.localEulerAngles.x;
    }

    // カメラの位置をセットする
    public void SetCameraPos(Vector3 _pos)
    {
        // Sets the world position. Init uses this together with GetCameraPos to move the root
        // forward by the target distance.
        stageCameraRoot.position = _pos;
    }

    // カメラの位置を取得する
    public Vector3 GetCameraPos()
    {
        return stageCameraRoot.position;
    }

    // カメラのRoot取得
    public Transform GetCameraRoot()
    {
        return stageCameraRoot;
    }

    // カメラの停止補正をセットする（マイナス値は位置を変えないように設定）
    public void SetCameraStopOffsetCorr(float _corr)
    {
        // Init reads this value, so a change only takes effect on the next Init or
        // InitRealTimeGame.
        cameraStopOffsetCorr = _corr;
    }

    // カメラの移動位置をセットする
    public void SetCameraMovePos(Vector3 _pos)
    {
        cameraMovePos = _pos;
    }

    // カメラの移動位置を取得する
    public Vector3 GetCameraMovePos()
    {
        return cameraMovePos;
    }

    // カメラのX軸回転をセットする
    public void SetCameraMoveRotX(float _rot)
    {
        cameraMoveRotX = _rot;
    }

    // カメラのX軸回転を取得する
    public float GetCameraMoveRotX()
    {
        return cameraMoveRotX;
    }

    /// <summary>
    /// Gates the FOV step zoom in ShotStepCameraMove; the drag check alone does not zoom.
    /// </summary>
    [SerializeField]
    [Header("cameraの移動を２段階にする")]
    bool isStepTest = false;

    /// <summary>
    /// Each call first re-snapshots the current pose, so every Lerp runs from where the camera is
    /// now. By default the camera eases toward the default pose plus offsets, the camera euler
    /// angles toward (6,0,0) and the FOV toward zoomMAX. Touching the pitcher arrow retargets the
    /// position to shotBeforeAnchor. For example, with zoomMAX 40, FOV 40 and zoomSpeed 0.5, the
    /// non-mini touch target of 20 gives 30, then 25.
    /// </summary>
    public void ShotStepCameraMove()
    {
        // センターポイントを更新
        SetCameraMoveStartData();
        Vector3 cameraChangePos  = Vector3.Lerp(cameraMoveStartPos, cameraPosDef + cameraPosDefOffset, moveSpeed);
        Vector3 cameraChangeAng  = Vector3.Lerp(cameraStartAng, cameraAngDef + cameraAngDefOffset, moveSpeed);
        // Euler angles are lerped component by component as plain numbers.
        Vector3 cameraChangeRot  = Vector3.Lerp(StageCamera.transform.eulerAngles, new Vector3(6, 0, 0), zoomSpeed);
        float cameraChangeRange  = Mathf.Lerp(stageCamera.fieldOfView, zoomMAX, zoomSpeed);
        //移動中開始時間が始る前にボールを動かそうとするとスムーズじゃない
        if (SingletonCustom<TouchManager>.Instance.TouchFlg(0))
        {
            if (SingletonCustom<BallThrowUI>.Instance.IsTouchPitcherArrow())
            {
                cameraChangePos = Vector3.Lerp(cameraMoveStartPos, shotBeforeAnchor.position, moveSpeed);

                if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MINI_GAME))
                {
                    // In the mini game the zoom goes deeper (zoomMAX/4) and the camera's own pitch
                    // heads toward 3 degrees instead of 6.
                    cameraChangeRange = Mathf.Lerp(stageCamera.fieldOfView, zoomMAX / 4, zoomSpeed);
                    cameraChangeRot = Vector3.Lerp(StageCamera.transform.eulerAngles, new Vector3(3, 0, 0), zoomSpeed);
                }
                else
                {
                    cameraChangeRange = Mathf.Lerp(stageCamera.fieldOfView, zoomMAX / 2, zoomSpeed);

                    // Outside the mini game the root's rotation follows the shot anchor instead.
                    cameraChangeAng = Vector3.Lerp(cameraStartAng, shotBeforeAnchor.eulerAngles, moveSpeed);
                }
            }
            // The step zoom overrides any FOV target chosen above, but only while a minimum-length
            // drag is held and isStepTest is on.
            if (SingletonCustom<BallThrowUI>.Instance.IsMinLengthDrag() && isStepTest)
            {
                // FOVをズームアップ
                cameraChangeRange = StepFieldOfView();
            }
         }

        stageCameraRoot.transform.position = cameraChangePos;
        stageCamera.fieldOfView = cameraChangeRange;

        // Only one of the two rotations is applied: the camera's own euler in the mini game, the
        // root's euler otherwise. The other computed value is dropped.
        if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MINI_GAME))
        {
            StageCamera.transform.eulerAngles = cameraChangeRot;
        }
        else
        {
            stageCameraRoot.transform.eulerAngles = cameraChangeAng;
        }
    }

    /// <summary>
    /// One zoomSpeed step of the current FOV toward zoomMIN.
    /// </summary>
    float StepFieldOfView()
    {
        float cameraChangeRange = Mathf.Lerp(stageCamera.fieldOfView, zoomMIN, zoomSpeed);

        return cameraChangeRange;
    }

    /// <summary>
    /// カメラのワークタイプを設定
    /// </summary>
    public void SetCameraWorkType(bool _perfect = false, CameraAngleType _cameraAngle = CameraAngleType.RANDOM)
    {
        // Clears the start point even when debug mode then returns early. Without a fixed angle,
        // the main game draws normal angles from TYPEA_CENTER_0 up to but not including PERFECT_0,
        // redrawing while IsStageCameraAngle rejects one. TYPEA values are never rejected, so a
        // draw eventually succeeds. The challenge scene always gets CHALLENGE_0, the mini game
        // always gets MINI_0, and any other scene keeps the previous angle.
        startArrowPos = Vector3.zero;

        if (cameraDebugOn)
        {
            return;
        }

        // 指定カメラアングルが設定されていない場合・・・
        if (_cameraAngle == CameraAngleType.RANDOM)
        {
            // メインゲームシーンの場合
            if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME))
            {
                // パーフェクトの場合
                if (_perfect)
                {
                    // Random.Range with ints excludes the upper bound, so this picks one of
                    // PERFECT_0 to PERFECT_3.
                    cameraAngle = (CameraAngleType)Random.Range((int)CameraAngleType.PERFECT_0, (int)CameraAngleType.CHALLENGE_0);
                }
                // 通常ならば
                else
                {                   
                    // ステージが、カメラアングルの1つでもあり得ないアングルなら再抽選
                    do
                    {
                        // ランダムに決定（カメラワークＡ〜Ｂ）
                        cameraAngle = (CameraAngleType)Random.Range((int)CameraAngleType.TYPEA_CENTER_0, (int)CameraAngleType.PERFECT_0);
                    } while (IsStageCameraAngle(cameraAngle));
                }
            }
            // チャレンジモードシーンの場合
            else if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE))
            {
                // チャレンジ用カメラワークに決定
                cameraAngle = (CameraAngleType)Random.Range((int)CameraAngleType.CHALLENGE_0, (int)CameraAngleType.MINI_0);
            }
            // ミニゲームシーンの場合
            if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MINI_GAME))
            {
                // ミニゲーム用カメラワークに決定
                cameraAngle = (CameraAngleType)Random.Range((int)CameraAngleType.MINI_0, (int)CameraAngleType.RANDOM);
            }

        }
        // カメラアングルが指定されているなら
        else
        {
            // A given angle skips both the scene checks and the stage filter.
            cameraAngle = _cameraAngle;
        }
    }

    /// <summary>
    /// ステージで許容できないカメラアングルかどうかを判定するメソッド
    /// </summary>
    /// <param name="_cameraAngle"></param>
    /// <returns></returns>
    private bool IsStageCameraAngle(CameraAngleType _cameraAngle)
    {

        // True means the angle is rejected for the selected stage, which is looked up by the name
        // text of its prefab. Four of the listed names reject TYPEB_L_2, and two of those also
        // reject TYPEB_R_2. Names not listed, and every other angle including TYPEB_TOP_0, return
        // false.
        switch (SingletonCustom<StageListManager>.Instance.objListPref[GameSaveData.GetSelectStageNo()].GetNameText())
        {
            // 全長がアプローチ含めて足らないステージ
            case "教室": break;
            case "弓道場A": break;
            case "氷山": break;
            // アングル条件が限定されているステージ
            case "ビーチ":
                // 角度が許容できないステージ
                if (_cameraAngle == CameraAngleType.TYPEB_L_2)
                {
                    return true;
                }
                break;
            case "河川敷":
                break;
            case "神社":
                if (_cameraAngle == CameraAngleType.TYPEB_L_2 || _cameraAngle == CameraAngleType.TYPEB_R_2)
                {
                    return true;
                }
                break;
            case "遺跡":
                // 角度が許容できないステージ
                if (_cameraAngle == CameraAngleType.TYPEB_R_2 || _cameraAngle == CameraAngleType.TYPEB_L_2)
                {
                    return true;
                }
                break;
            case "空港":
                if (_cameraAngle == CameraAngleType.TYPEB_L_2)
                {
                    return true;
                }
                break;
            case "弓道場B": break;
            case "恐竜": break;
            case "弓道場C": break;
        }

        return false;
    }

    /// <summary>
    /// カメラワーク
    /// </summary>
    public void MoveCameraWork(Vector3 _pos)
    {
        // While inactive, the countdown runs. The call that ends it records the arrow position and
        // switches movement on; camera work plays from the next call.
        if (isCameraMove)
        {
            PlayCameraWork(cameraAngle, _pos);
        }
        else
        {
            cameraMoveInterval -= Time.deltaTime;
            if (cameraMoveInterval <= 0f)
            {
                ballPosWhenCameraMove = MainBallManager.Instance.GetNowTurnArrowPos();
                isCameraMove = true;
            }
        }
    }

    /// <summary>
    /// カメラを指定した位置に戻す
    /// </summary>
    public void ResetCameraPos(bool _animationMove = false, float _aniTime = 1f)
    {
        // Clears the movement state so MoveCameraWork counts down again from CAMERA_MOVE_INTERVAL.
        time = 0f;
        cameraMoveInterval = CAMERA_MOVE_INTERVAL;
        isCameraMove = false;

        if (_animationMove)
        {
            // Animated reset: position and rotation ease to the defaults plus offsets over
            // _aniTime with easeOutCubic, and the camera's local X eases back to the last snapshot
            // tilt.
            iTween.MoveTo(stageCameraRoot.gameObject, iTween.Hash(
                iTween.PARAM_LIST.X, cameraPosDef.x+ cameraPosDefOffset.x,
                iTween.PARAM_LIST.Y, cameraPosDef.y+ cameraPosDefOffset.y,
                iTween.PARAM_LIST.Z, cameraPosDef.z + cameraPosDefOffset.z,
                iTween.PARAM_LIST.TIME, _aniTime,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
                ));

            iTween.RotateTo(stageCameraRoot.gameObject, iTween.Hash(
                iTween.PARAM_LIST.X, cameraAngDef.x + cameraAngDefOffset.x,
                iTween.PARAM_LIST.Y, cameraAngDef.y + cameraAngDefOffset.y,
                iTween.PARAM_LIST.Z, cameraAngDef.z + cameraAngDefOffset.z,
                iTween.PARAM_LIST.TIME, _aniTime,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
                ));

            // Only the local X angle is given here, so this tween targets the camera's tilt.
            iTween.RotateTo(stageCamera.gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, cameraMoveStartRotX,
                iTween.PARAM_LIST.TIME, _aniTime,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
                ));
        }
        else
        {
            // Instant reset to the same pose the animated branch tweens toward.
            stageCameraRoot.SetPosition(
                cameraPosDef.x+ cameraPosDefOffset.x,
                cameraPosDef.y+ cameraPosDefOffset.y,
                cameraPosDef.z+ cameraPosDefOffset.z);
            stageCameraRoot.SetEulerAngles(
                cameraAngDef.x+ cameraAngDefOffset.x,
                cameraAngDef.y + cameraAngDefOffset.y,
                cameraAngDef.z + cameraAngDefOffset.z);
            stageCamera.transform.SetLocalEulerAnglesX(cameraMoveStartRotX);
        }
    }

    /// <summary>
    /// レーキの移動開始状態を取得
    /// </summary>
    public float RakeMoveStart()
    {
        // Always returns 0f.
        return 0f;
    }

    /// <summary>
    /// レーキが停止したか
    /// </summary>
    public bool IsRakeStop()
    {
        // Always returns true.
        return true;
    }

    #region 風

    /// <summary>
    /// 風関連の表示を更新
    /// </summary>
    public void UpdateWindView()
    {
        // 各UIを更新
        SingletonCustom<GameUiManager>.Instance.SetWindSpeedText(windSpeed);
        SingletonCustom<GameUiManager>.Instance.SetWindSpriteDir(windDir);
        // 風向きの矢印の色を更新
        int arrowMaterialNum = 0;
        // Picks the arrow material from the speed bands set by the two border constants.
        if (windSpeed > WIND_SPEED_BORDER_HIGH)
        {
            arrowMaterialNum = 2;
        }
        else if (windSpeed > WIND_SPEED_BORDER_LOW)
        {
            arrowMaterialNum = 1;
        }
        windArrowRenderer.material = windArrowMaterial[arrowMaterialNum];

        // The old wind particles and the previous extra effect are cleared before rebuilding.
        // Speeds below 0.1 end here with nothing playing.
        windParticle.Clear();
        Destroy(windLeafGbj);

        if (windSpeed >= 0.1f)
        {
            // Turns the wind object about z to face the direction. For example, direction (0,1)
            // gives 90 degrees and (1,0) gives 0.
            windObj.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(windDir.y, windDir.x) * Mathf.Rad2Deg);

            // Particle speed is eight times the wind speed, kept between 10 and 60. For example, 3
            // gives 24, 1 gives 10 and 10 gives 60.
            windParticle.startSpeed = Mathf.Clamp(windSpeed * 8, 10, 60);
            // A burst of one to two particles at 0.2 s with cycle count 0, which Unity treats as
            // repeating without end. The repeat interval shortens as the wind grows: 2 gives 4 s,
            // and 8 or more gives 1 s.
            windParticle.emission.SetBursts(new ParticleSystem.Burst[] {
                new ParticleSystem.Burst(0.2f,1,2, 0, Mathf.Max(1+(8-windSpeed)/2,1))
            });

            windParticle.Play();

            // The extra stage effect is added only in the main game scene.
            if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME))
                SetLeafParticle();
        }
    


    }

    /// <summary>
    /// Chooses an effect prefab path from the selected stage's name text. Several names share the
    /// same path.
    /// </summary>
    private void SetLeafParticle()
    {
        string loadPath = string.Empty;
        switch (SingletonCustom<StageListManager>.Instance.objListPref[GameSaveData.GetSelectStageNo()].GetNameText())
        {
            case "教室":
            case "河川敷":
            case "空港":
                loadPath = "Effect/StageParticle/LeafParticle";
                break;
            case "弓道場 翠":
            case "弓道場 朱":
            case "本堂":
            case "神社":
                loadPath = "Effect/StageParticle/SakuraParticle";
                break;
            case "氷山":
                loadPath = "Effect/StageParticle/SnowParticle";
                break;
            case "ビーチ":
                loadPath = "Effect/StageParticle/BeachParticle";
                break;
            case "遺跡":
                loadPath = "Effect/StageParticle/SandDustParticle";
                break;
            case "恐竜":
                loadPath = "Effect/StageParticle/DinosaurParticle";
                break;
        }

        // Stage names not listed above leave the path empty, so no extra effect is created.
        if (loadPath != string.Empty)
        {
            // Parented under the wind object and given the wind particle's local pose, so it turns
            // with the wind direction.
            windLeafGbj = Instantiate((GameObject)Resources.Load(loadPath), windObj.transform);
            windLeafGbj.transform.localPosition = windParticle.transform.localPosition; // 位置合わせ
            windLeafGbj.transform.localRotation = windParticle.transform.localRotation; // 角度合わせ
            windLeafParticle = windLeafGbj.GetComponent<ParticleSystem>();
            // Start speed is 1 plus the wind speed, and emission is 10 plus 4 × wind speed per
            // second. For example, wind 3 gives speed 4 and 22 particles per second.
            windLeafParticle.startSpeed = 1.0f + windSpeed * 1.0f;
            //葉っぱ増量
           ParticleSystem.EmissionModule leafPSC = windLeafParticle.emission;
            leafPSC.rateOverTime = new ParticleSystem.MinMaxCurve(10.0f + windSpeed * 4.0f);

            windLeafParticle.Play();
        }
    }

    /// <summary>
    /// 風速を取得
    /// </summary>
    /// <returns></returns>
    public float GetWindSpeed()
    {
        return windSpeed;
    }

    /// <summary>
    /// 風の方向を取得
    /// </summary>
    /// <returns></returns>
    public Vector3 GetWindDir()
    {
        return windDir;
    }

    /// <summary>
    /// 風の方向×強さを取得
    /// </summary>
    /// <returns></returns>
    public Vector3 GetWindVec()
    {
        // Speed times the stored direction. It is a true wind vector only if the direction is unit
        // length.
        return windDir * windSpeed;
    }
    public Vector3 GetLaneSize
    {
        get { return laneCollider.center.size; }
    }
    public Vector3 GetLanePos
    {
        get { return laneCollider.center.transform.position; }
    }
    public Vector3 GetApproachSize
    {
        get { return laneCollider.approach.size; }
    }
    /// <summary>
    /// 風速を設定
    /// </summary>
    /// <param name="_speed"></param>
    public void SetWindSpeed(float _speed)
    {
        windSpeed = _speed;
    }

    /// <summary>
    /// 風の向きを設定
    /// </summary>
    /// <returns></returns>
    public void SetWindDir(Vector3 _dir)
    {
        windDir = _dir;
    }

    /// <summary>
    /// 風を設定
    /// </summary>
    /// <returns></returns>
    public void SetWindVec(Vector3 _vec)
    {
        // A zero vector gives speed 0 and a zero direction.
        windSpeed = _vec.magnitude;
        windDir = _vec.normalized;
    }
    #endregion

    /// <summary>
    /// 再生前処理が必要なカメラワーク
    /// </summary>
    /// <param name="_angleType"></param>
    private void PlayCameraWork(CameraAngleType _angleType, Vector3 _pos)
    {
        // Turns the angle into an index within its group by subtracting the group's first member.
        // For example, TYPEB_TOP_0 minus TYPEB_R_2 gives 2 for typeBAngleAnchor. The start arrow
        // point is captured first so every routine below can measure from it.
        int angleNum = (int)_angleType;

        SetStartArrowPos(_pos);
        switch (_angleType)
        {
            case CameraAngleType.TYPEA_CENTER_0:
            case CameraAngleType.TYPEA_L_0:
                angleNum -= (int)CameraAngleType.TYPEA_CENTER_0;
                CameraWork_A(_pos, angleNum);
                break;
            case CameraAngleType.TYPEB_R_2:
            case CameraAngleType.TYPEB_L_2:
            case CameraAngleType.TYPEB_TOP_0:
                angleNum -= (int)CameraAngleType.TYPEB_R_2;
                CameraWork_B(_pos, angleNum);
                break;
            case CameraAngleType.PERFECT_0:
            case CameraAngleType.PERFECT_1:
            case CameraAngleType.PERFECT_2:
            case CameraAngleType.PERFECT_3:
                angleNum -= (int)CameraAngleType.PERFECT_0;
                CameraWork_P_0(_pos, angleNum); 
                break;
            case CameraAngleType.CHALLENGE_0:
                angleNum -= (int)CameraAngleType.CHALLENGE_0; 
                CameraWork_ChallengeA(_pos,angleNum);
                break;
            case CameraAngleType.MINI_0:
                angleNum -= (int)CameraAngleType.MINI_0;
                CameraWork_MiniGame(_pos);
                break;
            default:
                // Any value without its own case, including RANDOM, falls back to type A at index
                // 0.
                angleNum = 0;
                CameraWork_A(_pos, angleNum);
                break;
        }
    }

    /// <summary>
    /// 矢の開始地点の設定
    /// </summary>
    /// <param name="_pos"></param>
    private void SetStartArrowPos(Vector3 _pos)
    {
        // Only the first position after a SetCameraWorkType call is kept, because zero marks the
        // point as unset.
        if (startArrowPos == Vector3.zero)
        {
            startArrowPos = _pos;
        }
    }


    /// <summary>
    /// カメラワーク固定Aメソッド
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_nomber"></param>
    private void CameraWork_A(Vector3 _pos, int _nomber)
    {
        // Once the arrow passes 35% of the way from its start z to the target z, ReplayThrow is
        // called on every call. For example, start 0 and target 20 trigger from z 7. The camera
        // follows only while IsReplay is true, at a fixed offset and looking at the arrow.
        if ((MainGameManager.Instance.Target.transform.position.z - startArrowPos.z) * 0.35f + startArrowPos.z < _pos.z)
        {
            MainBallManager.Instance.GetNowTurnBowAndArrow().ReplayThrow();
        }
        if (MainBallManager.Instance.GetNowTurnBowAndArrow().IsReplay)
        {
            Vector3 offset = typeAAngleVec[_nomber];
            stageCameraRoot.position = _pos + offset;

            stageCameraRoot.LookAt(_pos);
        }
        // FOV is reset to 45 on every call, whether or not a replay is running.
        stageCamera.fieldOfView = 45;


    }

    /// <summary>
    /// カメラワーク固定Bメソッド
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_nomber"></param>
    private void CameraWork_B(Vector3 _pos, int _nomber)
    {
        // Same replay trigger as type A, but the camera sits on a fixed anchor and only turns to
        // follow the arrow.
        if ((MainGameManager.Instance.Target.transform.position.z - startArrowPos.z) * 0.35f + startArrowPos.z < _pos.z)
        {
            MainBallManager.Instance.GetNowTurnBowAndArrow().ReplayThrow();
        }
        if (MainBallManager.Instance.GetNowTurnBowAndArrow().IsReplay)
        {
            stageCameraRoot.position = typeBAngleAnchor[_nomber].position;
           
            stageCameraRoot.LookAt(_pos);
        }
        stageCamera.fieldOfView = 45;
    }

    /// <summary>
    /// カメラワーク固定Cメソッド
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_nomber"></param>
    private void CameraWork_C(Vector3 _pos, int _nomber)
    {
        // Copies the anchor's full pose without looking at the arrow.
        stageCameraRoot.position = typeCAngleAnchor[_nomber].position;
        stageCameraRoot.rotation = typeCAngleAnchor[_nomber].rotation;
        stageCamera.fieldOfView = 45;
    }

    /// <summary>
    /// パーフェクトPlay時のカメラワーク
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_nomber"></param>
    private void CameraWork_P_0(Vector3 _pos, int _nomber)
    {
        // Uses an earlier 15% trigger than types A and B.
        if ((MainGameManager.Instance.Target.transform.position.z - startArrowPos.z) * 0.15f + startArrowPos.z < _pos.z)
        {
            MainBallManager.Instance.GetNowTurnBowAndArrow().ReplayThrow();
        }
        if (MainBallManager.Instance.GetNowTurnBowAndArrow().IsReplay)
        {
            // Within 2.5 units of the start, the camera holds near the bow and time slows. The
            // time scale is the z gap from the camera to the bow tip, divided by 3 when positive
            // or by 4 when negative, then kept between 0.03 and 0.7. For example, a gap of 1.2
            // gives 0.4 and a gap of -0.4 gives 0.1.
            if (_pos.z <= startArrowPos.z + 2.5f)
            {
                Vector3 bowPos = MainBallManager.Instance.GetNowTurnBowAndArrow().GetArrowTipPos(true);
                // マイナスでもいいようにplusに
                Vector3 plusCameraAngle = startArrowPos + typePAngleVec[_nomber];
                float stepFloat = bowPos.z - plusCameraAngle.z;
                if (stepFloat < 0)
                {
                    // マイナスは弓が後ろに行ったときなので、大きめ
                    stepFloat = Mathf.Abs(stepFloat / 4);
                }
                else
                {
                    stepFloat /= 3;
                }

                stepFloat = Mathf.Max(0.03f, Mathf.Min(stepFloat, 0.7f));
                Time.timeScale = stepFloat;
                // Scaling the physics step with the time scale keeps the same number of physics
                // steps per game second. For example, a time scale of 0.4 gives 0.008.
                Time.fixedDeltaTime = Time.timeScale * 0.02f;

                stageCameraRoot.position = plusCameraAngle;
                stageCameraRoot.LookAt(bowPos);
            }
            else
            {
                // Past the slow zone, normal speed returns and the camera follows with the first
                // type A offset.
                Time.timeScale = 1;
                Time.fixedDeltaTime = Time.timeScale * 0.02f;

                Vector3 offset = typeAAngleVec[0];
                stageCameraRoot.position = _pos + offset;
                stageCameraRoot.LookAt(_pos);

            }
            // Here the FOV is set only during a replay, unlike types A and B.
            stageCamera.fieldOfView = 45;
        }
    }

    /// <summary>
    /// チャレンジモード中のカメラワーク・Aメソッド
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_nomber"></param>
    private void CameraWork_ChallengeA(Vector3 _pos, int _nomber)
    {
        // Once the root is past the challenge stop z, the camera stays where it is and its FOV is
        // left alone.
        if (stageCameraRoot.position.z > SingletonCustom<ChallengeGameManager>.Instance.CameraStopPointZ)
        {
            return;
        }
        Vector3 offset = typeAAngleVec[_nomber];
        stageCameraRoot.position = _pos + offset;

        stageCameraRoot.LookAt(_pos);
        stageCamera.fieldOfView = 45;
    }

    /// <summary>
    /// MoveCameraWorkのチャレンジ地獄ステージ版
    /// </summary>
    /// <param name="_pos"></param>
    public void CameraWork_Challenge(Vector3 _pos)
    {
        // Progress is the arrow's z measured against a span that starts at the ball's z when
        // movement began. The span is the lane length minus the anchor-to-start gap, and the
        // result goes through CalcManager.LimitValue with bounds 0 and 1. For example, lane 20,
        // anchor z 0 and start z 2 give a span from 2 to 20, so an arrow at 11 gives 0.5.
        stageCameraRoot.position = Vector3.Lerp(
            cameraMoveStartPos,
            cameraMovePos,
            CalcManager.LimitValue(
                Mathf.InverseLerp(
                    ballPosWhenCameraMove.z,
                    ballPosWhenCameraMove.z + (GetLaneSize.z - Mathf.Abs(MainBallManager.Instance.CreateAnchor.transform.position.z - ballPosWhenCameraMove.z)),
                    MainBallManager.Instance.GetNowTurnArrowPos().z), 0f, 1f));
        // X follows the arrow directly; only y and z come from the lerp.
        stageCameraRoot.position = new Vector3(_pos.x, stageCameraRoot.position.y, stageCameraRoot.position.z);

        // The tilt uses the same progress value, lerped as an angle from the snapshot tilt to
        // cameraMoveRotX.
        stageCamera.transform.SetLocalEulerAnglesX(
            Mathf.LerpAngle(
                 cameraMoveStartRotX,
                 cameraMoveRotX,
                 CalcManager.LimitValue(
                     Mathf.InverseLerp(
                         ballPosWhenCameraMove.z,
                         ballPosWhenCameraMove.z + (GetLaneSize.z - Mathf.Abs(MainBallManager.Instance.CreateAnchor.transform.position.z - ballPosWhenCameraMove.z)),
                         MainBallManager.Instance.GetNowTurnArrowPos().z), 0f, 1f)));
    }

    /// <summary>
    /// ミニゲーム用カメラワーク
    /// </summary>
    /// <param name="_pos"></param>
    public void CameraWork_MiniGame(Vector3 _pos)
    {
        // The replay starts at 20% of the way to the mini-game target. The camera then follows at
        // (0, 0.2, -1) from the arrow until the arrow is within 1 unit of the target, and holds
        // there after that.
        if ((MiniGameManager.Instance.Target.transform.position.z - startArrowPos.z) * 0.2f + startArrowPos.z < _pos.z)
        {
            MainBallManager.Instance.GetNowTurnBowAndArrow().ReplayThrow();
        }
        if (MainBallManager.Instance.GetNowTurnBowAndArrow().IsReplay)
        {
            if (MiniGameManager.Instance.Target.transform.position.z -1f >= _pos.z)
            {
                Vector3 offset = new Vector3(0, 0.2f, -1);
                stageCameraRoot.position = _pos + offset;

                stageCameraRoot.LookAt(_pos);
            }
        }
        stageCamera.fieldOfView = 45;


    }
}
