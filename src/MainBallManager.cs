/*
 * Creates and tracks one bow-and-arrow object per player slot and routes every per-turn query and
 * command to the one belonging to the current member, `MainPlayerManager.NowMemberNo`. One of the
 * Init variants must run before anything else, because it fills `ballScript`, which every getter
 * indexes without checks. In real-time play only the local player's arrow is spawned at init;
 * `LateUpdateMethod` later collects the network-spawned ones and slots them by owner id, then
 * keeps the bow and arrow shadows under the current turn's objects each frame. `ballState` moves
 * from THROW_WAIT through ROLL to HOLE or STOP and is mirrored over Photon through
 * `OnPhotonSerializeView`.
 */
using UnityEngine;

/// <summary>
/// 弓矢管理クラス
/// </summary>
public class MainBallManager : SingletonPhoton<MainBallManager> {

	/// <summary>
	/// 弓矢状態
	/// </summary>
	public enum BallState {
		/// <summary>
		/// 投げる準備(=矢についた弓を見せる状態)
		/// </summary>
		THROW_WAIT,
		/// <summary>
		/// 放たれた矢の移動中
		/// </summary>
		ROLL,
		/// <summary>
		/// ガーター
		/// </summary>
		GUTTER,
		/// <summary>
		/// 停止中
		/// </summary>
		STOP,
		/// <summary>
		/// 落下中
		/// </summary>
		HOLE,
		/// <summary>
		/// さっきまで生成してた弓矢を消した状態
		/// </summary>
		NONE,
	}
	/// <summary>
	/// 弓矢状態
	/// </summary>
	private BallState ballState;
	/// <summary>
	/// 弓矢状態の確認
	/// </summary>
	/// <returns><c>true</c>, if ball state was checked, <c>false</c> otherwise.</returns>
	/// <param name="_ballState">Ball state.</param>
	public bool CheckBallState(BallState _ballState) { return ballState == _ballState; }
	/// <summary>
	/// 弓矢スクリプト
	/// </summary>
	private BowAndArrowScript[] ballScript;

	[SerializeField, Header("生成アンカー")]
	private Transform createAnchor;
	/// <summary>
	/// 弓矢生成アンカー
	/// </summary>
	/// <value>The create anchor.</value>
	public Transform CreateAnchor {
		get { return createAnchor; }
	}

	/// <summary>
	/// 弓矢の拡大率
	/// </summary>
	private float bowAndArrowSize = 3f;
	/// <summary>
	/// 弓矢の拡大率
	/// </summary>
	/// <value>The size of the bow and arrow.</value>
	public float BowAndArrowSize {
		get{ return bowAndArrowSize; }
	}
	/// <summary>
	/// 弓矢の拡大率(Vector3型)
	/// </summary>
	/// <value>The size of the bow and arrow.</value>
	public Vector3 BowAndArrowScale {
		get{ return Vector3.one * bowAndArrowSize; }
	}
	/// <summary>
	/// ガーターしているか
	/// </summary>
	private bool isGutter;
	/// <summary>
	/// ガーターしているか
	/// </summary>
	/// <value><c>true</c> if this instance is gutter; otherwise, <c>false</c>.</value>
	public bool IsGutter {
		get{ return isGutter; }
	}
	[SerializeField, Header("弓の影")]
	public tk2dSpriteController bowShadow;
	[SerializeField, Header("矢の影")]
	public tk2dSpriteController arrowShadow;
	[SerializeField, Header("的の影")]
	public tk2dSpriteController targetShadow;
	/// <summary>
	/// 弓矢の回転(角度)
	/// </summary>
	private Vector3 arrowQuaternion = new Vector3(0f, -90f, 0f);
	/// <summary>
	/// 矢の回転(角度)
	/// </summary>
	/// <value>The arrow quaternion.</value>
	public Vector3 ArrowQuaternion{
		get{ return arrowQuaternion; }
	}

	/// <summary>
	/// Only `Init` sets this, to true in the challenge scene; while true, `LateUpdateMethod` leaves
	/// the arrow shadow's rotation and visibility alone.
	/// </summary>
	private bool isChallenge = false; 

	/// <summary>
	/// Starts true so that only `InitRealTimeGame` makes `LateUpdateMethod` wait for the
	/// network-spawned arrows; the per-frame shadow work runs only while it is true.
	/// </summary>
	private bool ballSetFlg = true;

	/// <summary>
	/// ボール初期化
	/// </summary>
	public void Init() {

		// With the default size of 3 the anchor scale becomes (3,3,3), and every arrow created
		// under it inherits that scale.
		createAnchor.localScale = BowAndArrowScale;

		// One slot per member, indexed by member number, so `NowMemberNo` picks the current
		// player's arrow.
		ballScript = new BowAndArrowScript[SingletonCustom<MainPlayerManager>.Instance.MemberNum];

		for (int i = 0; i < ballScript.Length; i++) {
			// In single play, -1 is passed to look up the saved ball and colour; otherwise the
			// member-order entry for slot i is used.
			ballScript[i] = SingletonCustom<BowAndArrowListManager>.Instance.InstantiateObj<BowAndArrowScript> (
				GameSaveData.GetSelectBallNo (GameSaveData.IsSinglePlay () ? -1 : SingletonCustom<MainPlayerManager>.Instance.MemberOlder [i]),
				GameSaveData.GetSelectBallColor (GameSaveData.IsSinglePlay () ? -1 : SingletonCustom<MainPlayerManager>.Instance.MemberOlder [i]),
				createAnchor.position,
				Quaternion.Euler (arrowQuaternion),
				createAnchor
			);
			ballScript [i].Init (SingletonCustom<MainPlayerManager>.Instance.MemberOlder [i]);
			// Objects start hidden; `BallStandby` shows the current player's one when its turn
			// begins.
			ballScript [i].gameObject.SetActive (false);
		}
		// Only in the main game scene on stage 4 or stage 7 are the shadow heights shifted; any
		// other stage or scene keeps the positions set in the scene.
		if( SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME) && ( GameSaveData.GetSelectStageNo() == 4 )) {
			arrowShadow.transform.SetLocalPositionY (7.318f);
			// The target shadow is optional in the inspector, so it is moved only when assigned.
			if (targetShadow != null) {
				targetShadow.transform.SetLocalPositionY (0.05f);
				targetShadow.transform.SetLocalPositionZ (4.98f);
			}
		}else if(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME) && ( GameSaveData.GetSelectStageNo() == 7 )) {
			arrowShadow.transform.SetLocalPositionY (7.30f);
			if (targetShadow != null) {
				targetShadow.transform.SetLocalPositionY (0.012f);
			}
		}

		// Reset on every `Init` so a value left from an earlier challenge scene does not persist.
		isChallenge = false;
		if(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE)) {
			isChallenge = true;
		}
	}

	/// <summary>
	/// ミニゲーム用初期化
	/// </summary>
	public void InitMiniGame() {
		createAnchor.localScale = BowAndArrowScale;
		
		ballScript = new BowAndArrowScript[SingletonCustom<MainPlayerManager>.Instance.MemberNum];

		// Only slot 0 is filled, with ball 0 and colour 0; the other slots stay null, so the
		// current member number has to be 0 for the getters to work.
		ballScript[0] = SingletonCustom<BowAndArrowListManager>.Instance.InstantiateObj<BowAndArrowScript> (
			GameSaveData.GetSelectBallNo(0),//強制的に0を使用している
			GameSaveData.RACKET_COLOR_TYPE.COLOR_0,//強制的に0を使用している
			createAnchor.position,
			Quaternion.Euler (arrowQuaternion),
			createAnchor
		);
		// Applies ball 0 and colour 0 explicitly after instantiation, before `Init`.
		ballScript[0].BowAndArrowSetting(0, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
		ballScript [0].Init (SingletonCustom<MainPlayerManager>.Instance.MemberOlder [0]);
		ballScript[0].gameObject.SetActive (false);
	}

	/// <summary>
	/// レアガチャ用のボールを出力
	/// </summary>
	public void InitGacha() {
		createAnchor.localScale = BowAndArrowScale;

		ballScript = new BowAndArrowScript[SingletonCustom<MainPlayerManager>.Instance.MemberNum];

		// Same construction as `InitMiniGame`: only slot 0 is created, using ball 0 and colour 0.
		ballScript[0] = SingletonCustom<BowAndArrowListManager>.Instance.InstantiateObj<BowAndArrowScript> (
			GameSaveData.GetSelectBallNo(0),//強制的に0を使用している
			GameSaveData.RACKET_COLOR_TYPE.COLOR_0,//強制的に0を使用している
			createAnchor.position,
			Quaternion.Euler (arrowQuaternion),
			createAnchor
		);
		ballScript[0].BowAndArrowSetting(0, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
		ballScript [0].Init (SingletonCustom<MainPlayerManager>.Instance.MemberOlder [0]);
		ballScript[0].gameObject.SetActive (false);
	}

	public bool GetBallSetFlg() {
		return ballSetFlg;
	}

	/// <summary>
	/// リアルタイム対戦での初期化
	/// </summary>
	public void InitRealTimeGame () {

		// False makes `LateUpdateMethod` hide shadows and search for the other players' arrows
		// each frame until all are mapped.
		ballSetFlg = false;//Trueだったら一回通った事になる

		ballScript = new BowAndArrowScript[SingletonCustom<MainPlayerManager>.Instance.MemberNum];

		// Only the local player's slot is filled here; the other slots stay null until
		// `LateUpdateMethod` maps the network copies into them.
		int myNo = Scene_RoomMatch.GetPlayerIndex();

		// Spawning through Photon makes the object exist on every client, which is how the other
		// clients' `LateUpdateMethod` later finds it.
		ballScript[myNo] = PhotonNetwork.Instantiate("BowlingBall_RT", createAnchor.position, Quaternion.Euler(arrowQuaternion), 0).GetComponent<BowAndArrowScript>();
		ballScript[myNo].transform.parent = createAnchor;
		ballScript[myNo].Init(SingletonCustom<MainPlayerManager>.Instance.MemberOlder[myNo]);
		ballScript[myNo].BowAndArrowSetting(Scene_RoomMatch.playerDataList[myNo].ball, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
		// The arrow child and the whole object are hidden until `BallStandby` shows them for this
		// player's turn.
		ballScript[myNo].GetArrowObj().SetActive(false);
		ballScript[myNo].gameObject.SetActive(false);
	}

	public void LateUpdateMethod () {
		// Runs every frame until the mapping below succeeds, hiding both shadows and every arrow
		// found in the scene while waiting.
		if (!ballSetFlg) { //ボール生成後必ず通る

			bowShadow.gameObject.SetActive(false);
			arrowShadow.gameObject.SetActive(false);
			BowAndArrowScript[] scripts = FindObjectsOfType(typeof(BowAndArrowScript)) as BowAndArrowScript[];

			foreach(BowAndArrowScript v in scripts) {
				if(v.GetArrowObj().activeSelf) {
					v.GetArrowObj().SetActive(false);
				}
			}

			// Mapping starts only when the scene holds exactly `PlayerMax - 1` arrows; for
			// example, with a `PlayerMax` of 3 it waits for 2 arrows.
			if (scripts.Length == Scene_RoomMatch.PlayerMax - 1) {

				//リアルタイムのみ
				for (int n = 0; n < scripts.Length; n++) {
					// Any arrow whose `No` is still -1 aborts this frame's attempt, and the search
					// repeats next frame.
					if (scripts[n].No == -1) {//No.が入っていない弓矢がいたら何もせずに返す
						return;
					}
				}

				foreach (BowAndArrowScript v in scripts) {
					// The Photon owner id is matched against `playerDataList` ids to find the
					// slot; if no id matches, `nextNum` stays 0.
					int num = v.GetComponent<PhotonView>().ownerId;
					int nextNum = 0;
					//自分のプレイヤー人数に応じて生成されたボールのPhotonNetwork.playerのオブジェクトとIDの引っ掛け
					for (int j = 0; j < Scene_RoomMatch.playerDataList.Count; j++)
					{
						if (Scene_RoomMatch.playerDataList[j].id == num)
						{
							nextNum = j;
							break;
						}
					}
					// The local player's own arrow is found here as well and re-stored in its
					// slot, so every slot is refilled and reset the same way.
					ballScript[nextNum] = v;
					ballScript[nextNum].transform.parent = createAnchor;
					ballScript[nextNum].Init(SingletonCustom<MainPlayerManager>.Instance.MemberOlder[nextNum]);
					ballScript[nextNum].BowAndArrowSetting(Scene_RoomMatch.playerDataList[nextNum].ball, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
					ballScript[nextNum].ResetPos(false);
					ballScript[nextNum].gameObject.SetActive(false);
					ballSetFlg = true;
				}

				ballSetFlg = true;

				
			}
		}

		// Skips the shadow updates until the arrows are mapped, because the getters below would
		// otherwise index null slots.
		if (!ballSetFlg) {
			return;
		}
		arrowShadow.transform.SetPositionX(GetNowTurnArrowPos().x);
		arrowShadow.transform.SetPositionZ (GetNowTurnArrowPos().z);
		if(isChallenge == false) {
			// `Atan2(x, z)` converted to degrees gives the arrow's heading around the vertical
			// axis; for example, a direction of (1,0,0) gives 90°.
			arrowShadow.transform.SetEulerAngles(90.0f, Mathf.Atan2(GetNowTurnArrowDir().x, GetNowTurnArrowDir().z) * Mathf.Rad2Deg, 0.0f);
				// The arrow shadow shows only while the arrow is at or above the lane end's height
				// and its x offset from the bow-and-arrow root is within the approach width.
				arrowShadow.gameObject.SetActive( (GetNowTurnArrowPos().y >= SingletonCustom<MainStageManager>.Instance.LaneEndPos.y &&
				GetNowTurnArrowPos().x - GetNowTurnBowAndArrowPos().x <= SingletonCustom<MainStageManager>.Instance.GetApproachSize.x ));
		}
		bowShadow.transform.SetPositionX(GetNowTurnBowPos().x);
		bowShadow.transform.SetPositionZ (GetNowTurnBowPos().z);
		// Hands the rest of the late update to the current turn's arrow, after the shadows have
		// been placed.
		GetNowTurnBowAndArrow().LateUpdateMethod();
	}

	/// <summary>
	/// 誰かが退出した時の処理
	/// </summary>
	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
		// Once results are showing, a departure changes nothing.
		if(Scene_RealTimeGame.ResultFlg) {
			return;
		}
		int num = 0;
		// If the departed id is not in the list, `num` stays 0, and slot 0 is marked as
		// disconnected.
		for (int i = 0; i < Scene_RoomMatch.playerDataList.Count; i++) {
			if (Scene_RoomMatch.playerDataList[i].id == otherPlayer.ID) {
				num = i;
			}
		}
		SingletonCustom<ScoreManager>.Instance.GetBoard(num).SetDisConnectData();
		Scene_RoomMatch.PLAYER_DATA data = Scene_RoomMatch.playerDataList [num];
		data.connect = false;
		// `PLAYER_DATA` is copied out, changed and written back, as needed when the list holds
		// structs.
		Scene_RoomMatch.playerDataList [num] = data;
		Debug.Log ((Scene_RoomMatch.playerDataList [num].name) + "が退室した");

		if (SingletonCustom<MainPlayerManager>.Instance.NowMemberNo == num) {
			// When the leaver owned the current turn, the arrow's view is given to the master
			// client before `Disconnect` is called on it.
			GetNowTurnBowAndArrow().GetComponent<PhotonView>().ownerId = PhotonNetwork.masterClient.ID;
			GetNowTurnBowAndArrow().Disconnect();
		}

		if(Scene_RealTimeGame.ResultFlg) {
			return;
		}
		int temp = 0;
		// Counts players who are still connected and not disqualified; one or none left ends the
		// match.
		for(int i = 0; i < Scene_RoomMatch.playerDataList.Count; i++) {
			if(Scene_RoomMatch.playerDataList[i].connect) {
				if(!Scene_RoomMatch.playerDataList[i].disqualification) {
					temp++;
				}
			}
		}
		if(temp <= 1) {
			// Started by name, so the string must match the coroutine method's name.
			StartCoroutine("DisConnect");
		}
	}
	/// <summary>
	/// 接続が切れた時の表示
	/// </summary>
	/// <returns>The connect.</returns>
	private System.Collections.IEnumerator DisConnect() {
		SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT,"接続が切れました" + System.Environment.NewLine + "対戦を終了します");
		// Keeps the dialog up for 3 seconds before returning to the room-match scene.
		yield return new WaitForSeconds (3.0f);
		SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SceneType.ROOM_MATCH);
	}

	public void CheckBallStop()
	{
		// HOLE and STOP are final; once either is set, later calls change nothing.
		if (ballState != BallState.HOLE && ballState != BallState.STOP) {
			// The arrow counts as fallen once its z passes the lane end by more than its radius.
			if (GetNowTurnArrowPos ().z > SingletonCustom<MainStageManager>.Instance.LaneEndPos.z + GetNowTurnBowAndArrow().ArrowRadius) {
				Debug.Log ("落ちた1");
				ballState = BallState.HOLE;
			}
			// This check runs after the fall check, so an arrow that is past the lane end and
			// slower than 0.1 ends as STOP, not HOLE.
			if (GetNowTurnBowAndArrow().ArrowRigid.velocity.magnitude <= 0.1f) {
				Debug.Log ("止まった");
				ballState = BallState.STOP;
			}
		}
	}

	/// <summary>
	/// 手振れ補正と矢の進む方向に矢の先端を合わせる
	/// </summary>
	public void UpdateHandShake ()
	{
		SingletonCustom<BallThrowUI>.Instance.UpdateBlurred();
	}

	/// <summary>
	/// いまプレイヤーが使ってる弓で投げる
	/// </summary>
	public void NowTurnBallThrow (Vector3 _vec, float _anglePer, GameDataParams.ThrowType _throwType) {
		// Every mode throws the same way; the branch only chooses which mode manager is told about
		// the throw, with the main game as the fallback.
		if (GameSaveData.CheckSelectGameMode (GameSaveData.MainGameMode.CHALLENGE)) {
			GetNowTurnBowAndArrow().Throw(_vec, _anglePer, _throwType);
			SingletonCustom<ChallengeGameManager>.Instance.BallThrow ();
		} else if (GameSaveData.CheckSelectGameMode (GameSaveData.MainGameMode.MINI_GAME)) {
			GetNowTurnBowAndArrow().Throw(_vec, _anglePer, _throwType);
			SingletonCustom<MiniGameManager>.Instance.BallThrow ();
		} else if (GameSaveData.CheckSelectGameMode (GameSaveData.MainGameMode.REAL_TIME)) {
			GetNowTurnBowAndArrow().Throw(_vec, _anglePer, _throwType);
			SingletonPhoton<RealTimeGameManager>.Instance.BallThrow ();
		} else {
			GetNowTurnBowAndArrow().Throw(_vec, _anglePer, _throwType);
			SingletonCustom<MainGameManager>.Instance.BallThrow ();
		}
		// Set after the mode manager's `BallThrow`, so the state is still THROW_WAIT during that
		// call.
		ballState = BallState.ROLL;
	}

	/// <summary>
	/// いまプレイヤーが使ってる弓が落下落下地点に矢印を
	/// </summary>
	public void NowTurnCursorMove(Vector3 _vec, float _speed, GameDataParams.ThrowType _throwType) {
		if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.MAIN_GAME)) {
			// The landing cursor is limited to 0.05 in front of the scene's target z. In a scene
			// other than these three, nothing happens.
			GetNowTurnBowAndArrow().LandingPositionSet(_vec, _speed, _throwType, SingletonCustom<MainGameManager>.Instance.Target.transform.position.z - 0.05f);
		} else if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.MINI_GAME)) {
			GetNowTurnBowAndArrow().LandingPositionSet(_vec, _speed, _throwType, SingletonCustom<MiniGameManager>.Instance.Target.transform.position.z - 0.05f);
		} else if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.CHALLENGE)) {
			GetNowTurnBowAndArrow().LandingPositionSet(_vec, _speed, _throwType, SingletonCustom<ChallengeGameManager>.Instance.Target.transform.position.z - 0.05f);
		}
	}

	/// <summary>
	/// いまプレイヤーが使ってる弓が落下地点矢印の表示非表示
	/// </summary>
	public void NowTurnCursorSetActive(bool _isActive){
		// All three scenes do the same thing; in any other scene the cursor is left unchanged.
		if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.MAIN_GAME)) {
			GetNowTurnBowAndArrow().LandingDisplay(_isActive);
		} else if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.MINI_GAME)) {
			GetNowTurnBowAndArrow().LandingDisplay(_isActive);
		} else if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.CHALLENGE)) {
			GetNowTurnBowAndArrow().LandingDisplay(_isActive);
		}
	}

	/// <summary>
	/// Passes the time-up gauge value to the current arrow, but only in the main, mini or challenge
	/// scene.
	/// </summary>
	public void NowTurnSetTimeUpGauge (float _lerpTime) {
		if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.MAIN_GAME)) {
			GetNowTurnBowAndArrow().SetTimeUpGauge (_lerpTime);
		} else if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.MINI_GAME)) {
			GetNowTurnBowAndArrow().SetTimeUpGauge (_lerpTime);
		} else if (SingletonCustom<SceneManager>.Instance.CheckNowScene (SceneManager.SceneType.CHALLENGE)) {
			GetNowTurnBowAndArrow().SetTimeUpGauge (_lerpTime);
		}
	}

	/// <summary>
	/// いまのプレイヤー弓矢初期化
	/// </summary>
	public void NowTurnBallResetPos (bool _isPlayHitEffect = false) {
		// Clears the gutter flag on every reset; this method never sets it to true.
		isGutter = false;
		GetNowTurnBowAndArrow().ResetPos (_isPlayHitEffect);
	}

	/// <summary>
	/// ボール投げるためにボールの出現する場合
	/// </summary>
	public void BallStandby () {
		// The hit effect plays only when resetting for the player's first throw, when `NowThrowNo`
		// is 0.
		NowTurnBallResetPos (SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 0);
		ballState = BallState.THROW_WAIT;
		GetNowTurnBowAndArrow().gameObject.SetActive(true);
		// The arrow child can be hidden separately from its parent, as the real-time init and
		// mapping do, so it is turned back on here.
		if (!GetNowTurnBowAndArrow().GetArrowObj().activeSelf) {
			GetNowTurnBowAndArrow().GetArrowObj().SetActive(true);
		}
	}

	/// <summary>
	/// いまのプレイヤー弓矢取ってくる
	/// </summary>
	public BowAndArrowScript GetNowTurnBowAndArrow(){
		// Indexes without a bounds or null check; it relies on the slot for `NowMemberNo` having
		// been filled by an Init variant or by the real-time mapping.
		return ballScript[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo]; 
	}
	/// <summary>
	/// いまのプレイヤー弓取ってくる
	/// </summary>
	public Vector3 GetNowTurnBowAndArrowPos(bool _local = false){
		// Local position is relative to `createAnchor`, the parent of every arrow.
		if (_local) {
			return ballScript [SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].transform.localPosition;
		}
		return ballScript [SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].transform.position;
	}
	/// <summary>
	/// いまのプレイヤー弓取ってくる
	/// </summary>
	public Vector3 GetNowTurnBowPos(bool _local = false) {
		return ballScript [SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].GetBowPos (_local);
	}
	/// <summary>
	/// いまのプレイヤー矢取ってくる
	/// </summary>
	public Vector3 GetNowTurnArrowPos(bool _local = false) {
		return ballScript[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].GetArrowPos(_local);
	}

	/// <summary>
	/// いまのプレイヤー弓角度取ってくる
	/// </summary>
	public Vector3 GetNowTurnBowEulerAngles(bool _local = false) {
		return ballScript [SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].GetBowEulerAngles (_local);
	}
	/// <summary>
	/// いまのプレイヤー矢角度取ってくる
	/// </summary>
	public Vector3 GetNowTurnArrowEulerAngles(bool _local = false, bool _isRenderer = false) {
		return ballScript[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].GetArrowEulerAngles(_local, _isRenderer);
	}
	/// <summary>
	/// いまのプレイヤー矢進行方向取ってくる
	/// </summary>
	public Vector3 GetNowTurnArrowDir(){
		return ballScript[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].GetArrowDir ();
	}

	/// <summary>
	/// プレイヤー番号から弓矢取ってくる
	/// </summary>
	public BowAndArrowScript GetBall(int _no = 0){
		// Returns the stored slot, which can be null for members that an Init variant did not
		// create.
		return ballScript[_no];
	}

	/// <summary>
	/// 穴に落ちました
	/// </summary>
	public void DropHole(){
		ballState = MainBallManager.BallState.HOLE;
		// Stops the arrow spinning as it falls; its linear velocity is left as it is.
		GetNowTurnBowAndArrow().ArrowRigid.angularVelocity = CalcManager.mVector3Zero;
	}

	/// <summary>
	/// ボールの状態変更
	/// </summary>
	public void ChangeNone(){
		// Marks the arrow as removed; `CheckBallStop` will still evaluate it because NONE is
		// neither HOLE nor STOP.
		ballState = BallState.NONE;
	}

	/// <summary>
	/// Photon calls this for an observed view: the writer sends the state as an int, and the reader
	/// casts it back, so both sides must agree on the enum order.
	/// </summary>
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) { // 書き込みモード(送る時)
			stream.SendNext((int)ballState);
		} else { // 受け取るモード
			ballState = (BallState)stream.ReceiveNext();
		}
	}
}
