/*
 * Runs one challenge stage as a per-frame state machine over GameStateType: standby, aiming,
 * waiting for the shot to settle, showing the result, then the next throw. Init must run first,
 * because it builds the stage, reads its settings and sets up the stage, player, ball, UI and CPU
 * managers. GameStart then readies the first arrow, and the owner calls UpdateMethod and
 * LateUpdateMethod every frame. BallThrow moves play into the settle wait. The remaining stock is
 * stageStockNum minus the player manager's throw number. Once CheckGameEnd holds and waitEndTime
 * has counted down, gameEndCallBack is invoked.
 */
using UnityEngine;

public class ChallengeGameManager : SingletonCustom<ChallengeGameManager> {
#pragma warning disable 0414
	private GameStateType gameState;	//ゲーム状態
	public System.Action gameEndCallBack;
	/// <summary>
	/// Counted down each frame in THROW_RESULT; the result step only proceeds once it reaches zero
	/// or below.
	/// </summary>
	float effectTime;

	[SerializeField, Header("AI")] private CpuArtificialIntelligence cpuAi;
	/// <summary>
	/// Seconds spent in OBJ_STOP_WAIT for the current shot, reset to zero on every new throw so
	/// that stopTimeLimit applies per shot.
	/// </summary>
	float ballDirectStopTime;
	[SerializeField, Header("ストック表示")] private DisplayStockNum displayStockNum;

	#region ゲーム状態プロパティ

	public GameStateType GameState {
		get{ return gameState; }
		set{ gameState = value; }
	}

	/// <summary>
	/// ゲームの状態チェック用
	/// </summary>
	/// <returns><c>true</c>, 指定した状態であれば, <c>false</c> 指定した状態出ない場合.</returns>
	/// <param name="_state">State.</param>
	public bool CheckGameState( GameStateType _state ){
		return gameState == _state;
	}

	#endregion

	#region 座標プロパティ
	Transform target;
	float cameraStopPointZ;

	public Transform Target{
		get{ return target; }
		set{ target = value; }
	}

	public float CameraStopPointZ{
		get{ return cameraStopPointZ; }
	}

	[SerializeField, Header("遠的と近敵の距離")] float targetDistance;

	public float TargetDistance{
		get{ return targetDistance; }
	}
	#endregion

	[SerializeField, Header("弓矢生成オブジェクト")] private GameObject createBow;// 弓矢のプレハブを使う
	private BowAndArrowScript useBowAndArrow;
	public BowAndArrowScript GetChallengeUseBowAndArrow(){
		return useBowAndArrow;
	}

	bool isBlurred; //ぶれる矢かどうか

	[SerializeField, Header("WindAnchor")] private GameObject anchorArrow;
	[SerializeField, Header("RetryButton")] private GameObject anchorRetry;

	[SerializeField, Header("矢の衝突判定")] private GameObject arrowCollision;
	public GameObject ArrowCollision{
		get{ return arrowCollision; }
	}

	//矢の先端に付けるエフェクトのプレハブ
	[Space(20)]
	[SerializeField, Header("矢の先端に適応するエフェクト")] private GameObject arrowEffect;
	bool isArrowEffect;	//矢の先端にエフェクトを付けるチャレンジ

	/// <summary>
	/// Stage stock minus NowThrowNo; for example, 5 - 2 leaves 3 shots.
	/// </summary>
	int numRemaining;	//残りストック数

	/// <summary>
	/// Delay after the last shot before gameEndCallBack fires; it counts down inside THROW_RESULT.
	/// </summary>
	float waitEndTime;

	GameObject arrowEffectInstance;	//Impossibleの時の弓矢削除用
	Vector3 arrowEffectPos;
	Quaternion arrowEffectRot;

	void Awake(){

		// Local offset and rotation for the tip effect, used by ArrowEffectSetting after the
		// effect is parented to the arrow.
		arrowEffectPos = new Vector3( 0.06f, 0.015f, 0f );
		arrowEffectRot = Quaternion.Euler( new Vector3( -90f, 0f, 0f ) );
	}

	/// <summary>
	/// ゲーム初期化
	/// </summary>
	/// <param name="_gameEndCallBack">Game end call back.</param>
	public void Init( System.Action _gameEndCallBack ){
		//ステージ生成
		SingletonCustom<ChallengeStageManager>.Instance.CreateStage();

		// NowStage is only valid after CreateStage above, so these reads must follow it.
		Target = NowStage.TargetPoint;

		isBlurred = NowStage.isBlurred;	//ぶれる矢かどうか

		waitEndTime = NowStage.waitTime;

		//投球結果は矢の先端で判定を取る
		isArrowEffect = NowStage.isArrowEffect;

		// The camera stops 4 units short of the target; a target at z 20 gives a stop point of 16.
		cameraStopPointZ = Target.position.z - 4f;

		// CPU設定
		if ( NowStage.isNear ){
			GameSaveData.SetPlayDistanceNum( 0 );	// 近的
		}else {
			GameSaveData.SetPlayDistanceNum( 1 );	// 遠的
		}

		//ゲーム情報の設定
		GameSaveData.SetSelectGameMode( GameSaveData.MainGameMode.CHALLENGE, true );
		GameSaveData.SetSelectBallNo( NowStage.ballNo, GameSaveData.RACKET_COLOR_TYPE.COLOR_0,-1, true );
		// The second argument is true for time-limited stages or a negative stock count.
		displayStockNum.SetStockNum( NowStage.stockNum, CSM.CheckPlayType( ChallengeData.PlayType.LIMIT_TIME ) || NowStage.stockNum < 0 );

		// SPLIT stages leave the camera stop offset unset; all other clear types pass the computed
		// stop point.
		if ( CSM.CheckClearType( ChallengeData.ClearType.SPLIT ) ){
		}else {
			SingletonCustom<MainStageManager>.Instance.SetCameraStopOffsetCorr( cameraStopPointZ ); 
		}
		SingletonCustom<MainStageManager>.Instance.Init( false );
		SingletonCustom<MainPlayerManager>.Instance.Init();
		SingletonPhoton<MainBallManager>.Instance.Init();
		BallThrowUI.Create(GameUiManager.Instance.transform);
		BallThrowUI.Instance.Init();

		cpuAi.Init();

		SingletonCustom<MainStageManager>.Instance.SetCameraWorkType( false, MainStageManager.CameraAngleType.RANDOM );

		SettingWind();

		gameState = GameStateType.THROW_STANDBY;

		gameEndCallBack = _gameEndCallBack;
	}

	/// <summary>
	/// ゲーム開始
	/// </summary>
	public void GameStart(){
		SingletonPhoton<MainBallManager>.Instance.BallStandby();

		// Must run before ArrowEffectSetting, which attaches the effect to this bow's arrow.
		useBowAndArrow = createBow.transform.GetChild( 0 ).GetComponent<BowAndArrowScript>();

		ballDirectStopTime = 0f;
		SetUiActive( true );
		SingletonPhoton<MainBallManager>.Instance.arrowShadow.gameObject.SetActive( true );

		if (isArrowEffect == true) {
			ArrowEffectSetting();
		}

		numRemaining = NowStage.stockNum - SingletonCustom<MainPlayerManager>.Instance.NowThrowNo;

		gameState = GameStateType.THROW_WAIT;
	}

	/// <summary>
	/// メインループ
	/// </summary>
	public void UpdateMethod (){
		SingletonCustom<MainStageManager>.Instance.UpdateMethod();
		switch ( gameState ){
		case GameStateType.THROW_STANDBY:	//投球準備
			SettingWind();
			break;

		case GameStateType.THROW_WAIT:	//投球前待機
			SingletonCustom<MainPlayerManager>.Instance.UpdateMethod();

			SingletonCustom<MainStageManager>.Instance.ShotStepCameraMove();
			// Follows the bow sideways: a bow x of 0.5 with an anchor scale of 2 puts the camera
			// at x 1.
			SingletonCustom<MainStageManager>.Instance.SetStageCameraPosX(SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(true).x * SingletonPhoton<MainBallManager>.Instance.CreateAnchor.localScale.x );	// x座標補正

			if ( isBlurred ){
				SingletonPhoton<MainBallManager>.Instance.UpdateHandShake();	//ぶれる矢
			}
			break;

		case GameStateType.OBJ_STOP_WAIT:	//オブジェクト停止待機
			SingletonPhoton<MainBallManager>.Instance.CheckBallStop();
			SingletonCustom<MainStageManager>.Instance.MoveCameraWork( SingletonPhoton<MainBallManager>.Instance.GetNowTurnArrowPos(false) );
			ballDirectStopTime += Time.deltaTime;
			// The arrow shadow is hidden once the bow has passed the desk's far end.
			if ( SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowPos(false).z > SingletonCustom<ChallengeStageManager>.Instance.DeskEndPoint.z ){
				SingletonPhoton<MainBallManager>.Instance.arrowShadow.gameObject.SetActive( false );
			}
			// A shot ends when the ball has reached HOLE or STOP, or when the per-shot timer has
			// reached stopTimeLimit. Even then the state only advances once the stage reports
			// every object stopped or dropped; otherwise it keeps waiting each frame.
			if ( SingletonPhoton<MainBallManager>.Instance.CheckBallState( MainBallManager.BallState.HOLE )
				|| SingletonPhoton<MainBallManager>.Instance.CheckBallState( MainBallManager.BallState.STOP )
				|| ballDirectStopTime >= NowStage.stopTimeLimit ){
				if ( NowStage.IsAllObjStopOrDrop() ){
					SingletonPhoton<MainBallManager>.Instance.arrowShadow.gameObject.SetActive( false );
					gameState = GameStateType.THROW_RESULT;
				}
			}
			break;

		case GameStateType.THROW_RESULT:	//投球結果
			effectTime -= Time.deltaTime;
			if ( effectTime <= 0f ){
				if ( CheckGameEnd() ){
					// The check comes before the decrement, so the callback fires on the first
					// frame after waitEndTime has gone below zero.
					if ( waitEndTime < 0f ) {
						Debug.Log("全フレーム終了");
						gameEndCallBack.Invoke();
					}
					waitEndTime -= Time.deltaTime;
				}else {
					// This can mark the stage as failed when too few shots remain; play then
					// continues through LANE_RESET.
					StockNotEnough();

					gameState = GameStateType.LANE_RESET;
				}
			}
			break;

		case GameStateType.LANE_RESET:		//レーン側の処理
			// Restores the shadow hidden during the settle wait; this state lasts a single frame.
			SingletonPhoton<MainBallManager>.Instance.arrowShadow.gameObject.SetActive( true );

			gameState = GameStateType.NEXT_THROW;
			break;

		case GameStateType.NEXT_THROW:		//次の投球
			if ( isArrowEffect == true ) {
				// Removes the previous tip effect before ThrowStandby creates a new one.
				Destroy(arrowEffectInstance);
			}
			ThrowStandby();
			break;

		}
	}

	/// <summary>
	///　メインループ最後の更新処理
	/// </summary>
	public void LateUpdateMethod (){
		SingletonPhoton<MainBallManager>.Instance.LateUpdateMethod();
	}

	//---ゲームのクリア、ストック管理
	public bool CheckGameEnd(){
		// True on the last shot; with a stock of 3, it holds once NowThrowNo is 2 or more.
		return SingletonCustom<MainPlayerManager>.Instance.NowThrowNo >= NowStage.stockNum - 1;
	}


	/// <summary>
	/// 投球準備
	/// </summary>
	public void ThrowStandby()
	{
		// The whole reset runs in this one call, which ends by entering THROW_WAIT.
		gameState = GameStateType.THROW_STANDBY;

		//カメラ移動
		SingletonCustom<MainStageManager>.Instance.ResetCameraPos( false, 1f );
		// NextBall comes before the stock count, so the count reflects the new throw number.
		SingletonCustom<MainPlayerManager>.Instance.NextBall();
		SingletonPhoton<MainBallManager>.Instance.BallStandby();

		if ( isArrowEffect == true ) {
			ArrowEffectSetting();
		}

		//射撃ストック数	UI使用
		numRemaining = NowStage.stockNum - SingletonCustom<MainPlayerManager>.Instance.NowThrowNo;
		Debug.Log("残りストック数 = " + numRemaining );

		displayStockNum.UpdateStockNum( numRemaining );

		BallThrowUI.Instance.SetActiveThrowArrow( true, true );
		BallThrowUI.Instance.SetParameterGauge();

		ballDirectStopTime = 0f;
		SingletonCustom<MainStageManager>.Instance.SetCameraWorkType( false, MainStageManager.CameraAngleType.RANDOM );

		gameState = GameStateType.THROW_WAIT;
	}

	/// <summary>
	/// ボール投球
	/// </summary>
	public void BallThrow()
	{
		//カメラ強制移動準備
		SingletonCustom< MainStageManager >.Instance.SetCameraMoveStartData();

		// From here, UpdateMethod tracks the shot until it settles.
		gameState = GameStateType.OBJ_STOP_WAIT;
	}


	//---ユーティリティ

	/// <summary>
	/// ゲーム状態
	/// </summary>
	public enum GameStateType {
		THROW_STANDBY	= 0,	//ポジション・投球セット待機
		THROW_WAIT		= 1,	//投球前待機
		OBJ_STOP_WAIT	= 2,	//停止待機
		THROW_RESULT	= 3,	//投球結果表示
		LANE_RESET		= 4,	//レーン側リセット処理
		NEXT_THROW		= 5,	//次の投球審査へ
	}

	// Challenge Stage Singleton
	private ChallengeStageManager CSM{
		get{ return SingletonCustom<ChallengeStageManager>.Instance; }
	}

	private ChallengeStage NowStage{
		get{ return SingletonCustom<ChallengeStageManager>.Instance.GetStage(); }
	}

	//風設定
	void SettingWind(){
		// Both stay at zero for an unlisted enum value, which gives no wind.
		float force = 0f;
		Vector3 dir = Vector3.zero;
		switch ( SingletonCustom<ChallengeStageManager>.Instance.GetStage().windForce ){
			case ChallengeData.WIND_FORCE.NONE:
			force = 0f;
			break;

			case ChallengeData.WIND_FORCE.WIND_WEAK:
			force = 1.2f;
			break;

			case ChallengeData.WIND_FORCE.WIND_MEDIUM:
			force = 3f;
			break;

			case ChallengeData.WIND_FORCE.WIND_FORCEFUL:
			force = 5.5f;
			break;

			case ChallengeData.WIND_FORCE.WIND_MAX_POWER:
			force = 12f;
			break;
		}

		switch ( SingletonCustom<ChallengeStageManager>.Instance.GetStage().windDirection ){
			case ChallengeData.WIND_DIRECTION.UP:
			dir = Vector3.up;
			break;

			case ChallengeData.WIND_DIRECTION.DOWN:
			dir = -Vector3.up;
			break;

			case ChallengeData.WIND_DIRECTION.RIGHT:
			dir = Vector3.right;
			break;

			case ChallengeData.WIND_DIRECTION.LEFT:
			dir = -Vector3.right;
			break;

			case ChallengeData.WIND_DIRECTION.RIGHT_UP:
			dir = Vector3.up+Vector3.right;
			break;

			case ChallengeData.WIND_DIRECTION.RIGHT_DOWN:
			dir = -Vector3.up+Vector3.right;
			break;

			case ChallengeData.WIND_DIRECTION.LEFT_UP:
			dir = Vector3.up+(-Vector3.right);
			break;

			case ChallengeData.WIND_DIRECTION.LEFT_DOWN:
			dir = -Vector3.up+(-Vector3.right);
			break;
		}

		Vector3 tmp = dir*force;//力

		// Vertical wind is halved before splitting into direction and speed. For example, RIGHT_UP
		// at MEDIUM gives (3, 1.5, 0), a speed of about 3.35 and a direction of about (0.89, 0.45,
		// 0). With NONE the vector is zero, and Unity's normalized returns zero for it.
		tmp.y *= 0.5f;

		dir = tmp.normalized;//方向
		force = tmp.magnitude;


		SingletonCustom<MainStageManager>.Instance.SetWindSpeed( force );
		SingletonCustom<MainStageManager>.Instance.SetWindDir( dir );
		SingletonCustom<MainStageManager>.Instance.UpdateWindView();
	}

	public void SetUiActive( bool _isActive ){
		// Shows or hides the wind anchor and the retry button together.
		anchorArrow.SetActive( _isActive );
		anchorRetry.SetActive( _isActive );
	}

	// 矢の先端にエフェクト
	void ArrowEffectSetting() {
		// Instantiate with a parent takes a world-space position and rotation, so the local
		// position is overwritten afterwards to pin the effect to the arrow tip.
		arrowEffectInstance = Instantiate( arrowEffect, useBowAndArrow.GetArrowPos( false ), arrowEffectRot, useBowAndArrow.GetArrowObj().transform ) as GameObject;
		arrowEffectInstance.transform.localPosition = arrowEffectPos;
	}

	void StockNotEnough() {
		// Fails the stage once the clears still needed exceed the shots left after this one; with
		// 3 remaining and 3 needed, 3 > 2 fails.
		if ( NowStage.isFailureStockNotEnough && NowStage.GetClearNeedRestNum() > numRemaining - 1) {
			Scene_Challenge.isStageOnceFailed = true;
			gameState = GameStateType.THROW_RESULT;
		}
	}
}
