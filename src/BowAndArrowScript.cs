using UnityEngine;

/// <summary>
/// 弓矢: the bow and arrow every match shoots with (made by BowAndArrowListManager.InstantiateObj,
/// and the real-time copy "BowlingBall_RT"). The arrow object carries the Rigidbody, the sphere
/// collider tagged "Ball" and ArrowScript, which relays its collisions here. Its local +x points
/// along the shot; the arrow mesh sits on a child so the string pull moves only the mesh.
/// Each shot ends with a result: a target hit (TargetScript.Hit, the arrow sticks), a miss (stops
/// on anything else) or a fall past the lane end (MainBallManager.DropHole); in the scoring scenes
/// a miss or a fall is scored 0 the way MainTarget scores a hit.
/// </summary>
public class BowAndArrowScript : Photon.PunBehaviour
{
	/// <summary>
	/// 投球データ
	/// </summary>
	public struct ThrowData
	{
		/// <summary>放つ時の矢の速度</summary>
		public Vector3 velocity;
	}

	[SerializeField, Header("弓")]
	private BowScript bowScript;

	[SerializeField, Header("矢")]
	private GameObject arrowObj;

	[Header("矢のリジッドボディ")]
	public Rigidbody arrowRigid;

	[SerializeField, Header("矢の当たり判定")]
	private SphereCollider arrowCollider;

	[SerializeField, Header("矢のレンダラー(矢の子)")]
	private MeshRenderer arrowRenderer;

	[SerializeField, Header("矢の軌跡")]
	private TrailRenderer trailRenderer;

	[SerializeField, Header("着弾位置マーカー")]
	private GameObject landingObj;

	[SerializeField, Header("自動発射までのゲージ")]
	private Transform timeUpGauge;

	[SerializeField, Header("出現エフェクト")]
	private ParticleSystem hitEffect;

	[SerializeField, Header("弦を引く最大距離")]
	private float pullLength = 0.02f;

	[SerializeField, Header("矢の速さ(弓矢の速さ1の時)")]
	private float shotSpeed = 10f;

	[SerializeField, Header("引き切った時の仰角")]
	private float maxShotAngle = 5f;

	[Header("弓矢の速さで風の効きを変える割合")]
	public float windStatusMagnification = 1f;

	[SerializeField, Header("風の効き")]
	private float windMagnification = 1f;

	[Header("遠的での風の効き")]
	public float distantWindMagnification = 1f;

	/// <summary>
	/// リアルタイム: while set, this copy follows its owner's pose (aiming and reset).
	/// </summary>
	public bool syncPosFlg;

	private const float SHAKE_TIME = 0.5f;
	private const float SHAKE_ANGLE = 6f;
	/// <summary>Turns the arrow's +x onto +z, so LookRotation(velocity) * this points it along its flight.</summary>
	private static readonly Quaternion ARROW_AXIS = Quaternion.Euler(0f, -90f, 0f);

	private int no = -1;

	private Vector3 arrowDefPos;
	private Quaternion arrowDefRot;
	private Vector3 rendererDefPos;
	private Vector3 stringDefPos;

	private ThrowData throwData;
	private Vector3 launchPos;
	private Quaternion launchRot;
	/// <summary>Released and not yet stuck.</summary>
	private bool isThrow;
	/// <summary>This shot has its result (hit, miss or fall).</summary>
	private bool isResult;
	private bool isStickWait;
	private Vector3 stickPos;
	private bool isReplay;
	private GameObject arrowHitObj;
	private bool isShake;
	private float shakeTime;
	private Quaternion shakeRot;

	/// <summary>弓矢番号 (-1 until BowAndArrowSetting)</summary>
	public int No { get { return no; } }
	public float WindMagnification { get { return windMagnification; } }
	public Rigidbody ArrowRigid { get { return arrowRigid; } }
	public Collider ArrowCollider { get { return arrowCollider; } }
	public float ArrowRadius { get { return arrowCollider.radius * arrowObj.transform.lossyScale.x; } }
	/// <summary>World offset from the arrow's position to its head (the collider centre).</summary>
	public Vector3 ArrowCenter { get { return arrowObj.transform.rotation * (arrowCollider.center * arrowObj.transform.lossyScale.x); } }
	/// <summary>The shot has been replayed (once per shot, see ReplayThrow).</summary>
	public bool IsReplay { get { return isReplay; } }
	/// <summary>What the arrow is stuck in, until LeaveAnArrowObj.</summary>
	public GameObject ArrowHitObj { get { return arrowHitObj; } }

	private void Awake()
	{
		arrowDefPos = arrowObj.transform.localPosition;
		arrowDefRot = arrowObj.transform.localRotation;
		rendererDefPos = arrowRenderer.transform.localPosition;
		stringDefPos = bowScript.GetStringObj().transform.localPosition;
		HoldArrow();
		SetTrailRender(false);
		LandingDisplay(false);
	}

	/// <summary>
	/// 弓矢の設定: number, meshes and material from BowAndArrowListManager.
	/// </summary>
	public void BowAndArrowSetting(int _no, GameSaveData.RACKET_COLOR_TYPE _color)
	{
		no = _no;
		BowAndArrowListManager list = SingletonCustom<BowAndArrowListManager>.Instance;
		bowScript.GetBowObj().GetComponent<MeshFilter>().mesh = list.GetBowMesh(_no);
		bowScript.GetStringObj().GetComponent<MeshFilter>().mesh = list.GetStringMesh(_no);
		arrowRenderer.GetComponent<MeshFilter>().mesh = list.GetArrowMesh(_no);
		ChangeColor(_color);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int _playerNo)
	{
		bowScript.PlayerNo = _playerNo;
		ResetPos();
	}

	/// <summary>
	/// 色の変更
	/// </summary>
	public void ChangeColor(GameSaveData.RACKET_COLOR_TYPE _color)
	{
		Material mat = SingletonCustom<BowAndArrowListManager>.Instance.GetMaterial(no, _color);
		bowScript.GetBowObj().GetComponent<MeshRenderer>().material = mat;
		bowScript.GetStringObj().GetComponent<MeshRenderer>().material = mat;
		arrowRenderer.material = mat;
	}

	/// <summary>
	/// Places arrow and string by the bow's data (arrowOffset, stringOffset), for the display models.
	/// </summary>
	public void ArrowPosSetting()
	{
		arrowDefPos = GameDataParams.GetBallData(no).arrowOffset;
		stringDefPos = GameDataParams.GetBallData(no).stringOffset;
		arrowObj.transform.localPosition = arrowDefPos;
		bowScript.GetStringObj().transform.localPosition = stringDefPos;
	}

	/// <summary>
	/// The gacha result places the arrow as the select screens do.
	/// </summary>
	public void ArrowPosSettingGacha()
	{
		ArrowPosSetting();
	}

	public void SetTrailRender(bool _isShow)
	{
		trailRenderer.enabled = _isShow;
	}

	public GameObject GetArrowObj()
	{
		return arrowObj;
	}

	/// <summary>
	/// 弦を引く (0: rest, 1: fully drawn); the arrow mesh goes back with the string.
	/// </summary>
	public void ChangeStringPull(float _per)
	{
		Vector3 back = Vector3.right * (Mathf.Clamp01(_per) * pullLength);
		arrowRenderer.transform.localPosition = rendererDefPos - back;
		bowScript.GetStringObj().transform.localPosition = stringDefPos - back;
	}

	/// <summary>
	/// 着弾予想位置: where this aim meets the plane _targetZ (gravity included, wind left to the player).
	/// </summary>
	public void LandingPositionSet(Vector3 _vec, float _anglePer, GameDataParams.ThrowType _throwType, float _targetZ)
	{
		Vector3 velocity = CalcThrowData(_vec, _anglePer, _throwType).velocity;
		float time = (_targetZ - LaunchPoint.z) / velocity.z;
		landingObj.transform.position = LaunchPoint + velocity * time + Fall(Physics.gravity, time);
	}

	public void LandingDisplay(bool _isShow)
	{
		landingObj.SetActive(_isShow);
	}

	/// <summary>
	/// Aim time against the automatic release (0 to 1); the gauge shrinks as it runs out.
	/// </summary>
	public void SetTimeUpGauge(float _lerpTime)
	{
		timeUpGauge.localScale = new Vector3(1f - Mathf.Clamp01(_lerpTime), 1f, 1f);
	}

	/// <summary>
	/// 投球データの計算: the aim _vec raised by _anglePer of the full draw angle, at this bow's speed
	/// (only the straight shot exists).
	/// </summary>
	public ThrowData CalcThrowData(Vector3 _vec, float _anglePer, GameDataParams.ThrowType _throwType)
	{
		ThrowData data;
		data.velocity = Quaternion.Euler(-maxShotAngle * _anglePer, 0f, 0f) * _vec * ShotSpeed;
		return data;
	}

	/// <summary>
	/// The shot at this bow's speed that puts the arrow head on the centre of the target; with
	/// _isWind the wind drift is taken off too.
	/// </summary>
	public ThrowData GetBestThrowData(bool _isWind)
	{
		Vector3 gap = SingletonCustom<MainGameManager>.Instance.Target.transform.position - LaunchPoint;
		float time = gap.z / ShotSpeed;
		Vector3 fall = Fall(Physics.gravity + (_isWind ? WindAcceleration : Vector3.zero), time);
		ThrowData data;
		data.velocity = (gap - fall) / time;
		return data;
	}

	/// <summary>
	/// プレイヤーの投球
	/// </summary>
	public void Throw(Vector3 _vec, float _anglePer, GameDataParams.ThrowType _throwType)
	{
		Throw(CalcThrowData(_vec, _anglePer, _throwType));
	}

	/// <summary>
	/// 投球
	/// </summary>
	public void Throw(ThrowData _data)
	{
		ChangeStringPull(0f);
		LandingDisplay(false);
		throwData = _data;
		launchPos = arrowObj.transform.position;
		launchRot = arrowObj.transform.rotation;
		isReplay = false;
		Launch();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_NORMAL);
	}

	/// <summary>
	/// Runs the shot once more from the release point for the replay camera; called every frame
	/// once the camera wants it, it acts once per shot, and only while the arrow is still flying.
	/// </summary>
	public void ReplayThrow()
	{
		if (isReplay)
		{
			return;
		}
		isReplay = true;
		if (isThrow && !isResult)
		{
			Launch();
		}
	}

	/// <summary>
	/// The arrow quivers once after it has stuck (called every frame while stopped or fallen).
	/// </summary>
	public void StartArrowShake()
	{
		if (isShake || isThrow)
		{
			return;
		}
		isShake = true;
		shakeTime = 0f;
		shakeRot = arrowObj.transform.rotation;
	}

	/// <summary>
	/// 弓矢を構え直す: the arrow back on the bow, held still, and the aim displays off.
	/// </summary>
	public void ResetPos(bool _isPlayHitEffect = false)
	{
		isThrow = false;
		isResult = false;
		isStickWait = false;
		isReplay = false;
		isShake = false;
		arrowHitObj = null;
		HoldArrow();
		arrowObj.transform.localPosition = arrowDefPos;
		arrowObj.transform.localRotation = arrowDefRot;
		ChangeStringPull(0f);
		SetTrailRender(false);
		LandingDisplay(false);
		SetTimeUpGauge(0f);
		if (_isPlayHitEffect)
		{
			hitEffect.Play();
		}
	}

	/// <summary>
	/// Leaves a copy of the stuck arrow (without physics) in _obj, before the arrow itself is reset.
	/// </summary>
	public void LeaveAnArrowObj(GameObject _obj)
	{
		if (_obj == null)
		{
			return;
		}
		// The collider is off while copying, so the copy keeps it off.
		arrowCollider.enabled = false;
		GameObject copy = Instantiate(arrowObj, arrowObj.transform.position, arrowObj.transform.rotation, _obj.transform);
		arrowCollider.enabled = true;
		Destroy(copy.GetComponent<Rigidbody>());
		copy.transform.localScale = arrowObj.transform.lossyScale / _obj.transform.lossyScale.x;
		arrowHitObj = null;
	}

	public Vector3 GetArrowPos(bool _local = false)
	{
		return _local ? arrowObj.transform.localPosition : arrowObj.transform.position;
	}

	public Vector3 GetArrowTipPos(bool _local = false)
	{
		Vector3 tip = arrowObj.transform.position + ArrowCenter;
		return _local ? transform.InverseTransformPoint(tip) : tip;
	}

	public Vector3 GetBowPos(bool _local = false)
	{
		return _local ? bowScript.GetBowObj().transform.localPosition : bowScript.GetBowObj().transform.position;
	}

	public Vector3 GetBowEulerAngles(bool _local = false)
	{
		return _local ? bowScript.GetBowObj().transform.localEulerAngles : bowScript.GetBowObj().transform.eulerAngles;
	}

	public Vector3 GetArrowEulerAngles(bool _local = false, bool _isRenderer = false)
	{
		Transform tr = _isRenderer ? arrowRenderer.transform : arrowObj.transform;
		return _local ? tr.localEulerAngles : tr.eulerAngles;
	}

	/// <summary>
	/// 矢の進行方向 (the way it points while not moving)
	/// </summary>
	public Vector3 GetArrowDir()
	{
		if (arrowRigid.velocity.sqrMagnitude > 0.0001f)
		{
			return arrowRigid.velocity.normalized;
		}
		return arrowObj.transform.rotation * Vector3.right;
	}

	/// <summary>
	/// Called every LateUpdate by MainBallManager: the flying arrow points along its flight, the
	/// stopped one quivers.
	/// </summary>
	public void LateUpdateMethod()
	{
		if (isThrow && arrowRigid.velocity.sqrMagnitude > 0.0001f)
		{
			arrowObj.transform.rotation = Quaternion.LookRotation(arrowRigid.velocity) * ARROW_AXIS;
		}
		if (isShake && shakeTime < SHAKE_TIME)
		{
			shakeTime += Time.deltaTime;
			float angle = Mathf.Sin(shakeTime * 60f) * SHAKE_ANGLE * Mathf.Max(0f, 1f - shakeTime / SHAKE_TIME);
			arrowObj.transform.rotation = shakeRot * Quaternion.Euler(0f, angle, 0f);
		}
	}

	private void FixedUpdate()
	{
		if (!isThrow)
		{
			return;
		}
		if (isStickWait)
		{
			Stick();
			return;
		}
		if (isResult)
		{
			return;
		}
		// Wind pushes in every fixed step, as MainGameManager.GetWindDistance assumes.
		arrowRigid.AddForce(WindAcceleration, ForceMode.Acceleration);
		if (GetArrowPos().z > SingletonCustom<MainStageManager>.Instance.LaneEndPos.z + ArrowRadius)
		{
			// Past the lane end: the arrow falls off the desk.
			isResult = true;
			SingletonPhoton<MainBallManager>.Instance.DropHole();
			SetMissScore();
		}
	}

	/// <summary>
	/// ArrowScript: the arrow hit a collider. A target scores where the path crosses its face;
	/// anything else is a miss. The arrow stops in the next fixed step, so the other side's own
	/// handler still sees its speed.
	/// </summary>
	public void ArrowCollisionEnter(Collision _col)
	{
		if (!isThrow || isResult)
		{
			return;
		}
		isResult = true;
		isStickWait = true;
		arrowHitObj = _col.gameObject;
		stickPos = arrowObj.transform.position + ArrowCenter;
		TargetScript target = _col.gameObject.GetComponent<TargetScript>();
		if (target == null)
		{
			SetMissScore();
			return;
		}
		Vector3 velocity = arrowRigid.velocity;
		if (velocity.z > 0f)
		{
			stickPos -= velocity * ((stickPos.z - target.transform.position.z) / velocity.z);
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ARROW_HIT_0);
		target.Hit(stickPos);
	}

	/// <summary>
	/// ArrowScript: nothing to do when the arrow leaves a collider.
	/// </summary>
	public void ArrowCollisionExit(Collision _col)
	{
	}

	/// <summary>
	/// ArrowScript: trigger areas (Bumper, CushionArea…) act on the arrow themselves.
	/// </summary>
	public void ArrowTriggerStay(Collider _col)
	{
	}

	/// <summary>
	/// リアルタイム: the owner has left and this client now holds the view; it runs the shot itself.
	/// </summary>
	public void Disconnect()
	{
		syncPosFlg = false;
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(no);
			stream.SendNext(transform.position);
			stream.SendNext(arrowObj.transform.position);
			stream.SendNext(arrowObj.transform.rotation);
			stream.SendNext(arrowRigid.velocity);
		}
		else
		{
			no = (int)stream.ReceiveNext();
			Vector3 pos = (Vector3)stream.ReceiveNext();
			Vector3 arrowPos = (Vector3)stream.ReceiveNext();
			Quaternion arrowRot = (Quaternion)stream.ReceiveNext();
			Vector3 velocity = (Vector3)stream.ReceiveNext();
			if (!syncPosFlg)
			{
				return;
			}
			transform.position = pos;
			arrowObj.transform.position = arrowPos;
			arrowObj.transform.rotation = arrowRot;
			// The owner has released: this copy flies the same shot by itself from here.
			if (!isThrow && velocity != Vector3.zero)
			{
				throwData.velocity = velocity;
				launchPos = arrowPos;
				launchRot = arrowRot;
				Launch();
			}
		}
	}

	/// <summary>The round being played, from the manager of the scene.</summary>
	private int PlayShotNo
	{
		get
		{
			return GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME)
				? SingletonPhoton<RealTimeGameManager>.Instance.PlayShotNo
				: SingletonCustom<MainGameManager>.Instance.PlayShotNo;
		}
	}

	private float ShotSpeed
	{
		get { return shotSpeed * GameDataParams.GetBallData(no).speed; }
	}

	/// <summary>Where the arrow head starts a shot.</summary>
	private Vector3 LaunchPoint
	{
		get { return arrowObj.transform.position + ArrowCenter; }
	}

	/// <summary>
	/// The wind's pull on the arrow: windDir × windSpeed × the correction MainGameManager.GetWindDistance uses.
	/// </summary>
	private Vector3 WindAcceleration
	{
		get
		{
			float corr = (1.0f + (GameDataParams.GetBallData(no).GetSpeedCorr() - 1.0f) * windStatusMagnification) * WindMagnification;
			if (SingletonCustom<MainStageManager>.Instance.DistanceType == GameDataParams.DistanceType.FAR)
			{
				corr *= distantWindMagnification;
			}
			return SingletonCustom<MainStageManager>.Instance.GetWindDir() * SingletonCustom<MainStageManager>.Instance.GetWindSpeed() * corr;
		}
	}

	/// <summary>
	/// Drift from a steady acceleration after _time, as the fixed step integrates it
	/// (½at² and the half step the integration adds).
	/// </summary>
	private static Vector3 Fall(Vector3 _accel, float _time)
	{
		return _accel * (0.5f * _time * (_time + Time.fixedDeltaTime));
	}

	private void Launch()
	{
		isThrow = true;
		isResult = false;
		isStickWait = false;
		arrowHitObj = null;
		arrowObj.transform.position = launchPos;
		arrowObj.transform.rotation = launchRot;
		arrowRigid.constraints = RigidbodyConstraints.None;
		arrowRigid.isKinematic = false;
		arrowRigid.useGravity = true;
		arrowRigid.velocity = throwData.velocity;
		arrowRigid.angularVelocity = Vector3.zero;
		SetTrailRender(true);
	}

	private void HoldArrow()
	{
		arrowRigid.velocity = Vector3.zero;
		arrowRigid.angularVelocity = Vector3.zero;
		arrowRigid.useGravity = false;
		arrowRigid.isKinematic = true;
		arrowRigid.constraints = RigidbodyConstraints.FreezeAll;
	}

	private void Stick()
	{
		isStickWait = false;
		isThrow = false;
		HoldArrow();
		arrowObj.transform.position = stickPos - ArrowCenter;
	}

	/// <summary>
	/// A miss or a fall scores 0, as MainTarget scores a hit (only the main game and real-time
	/// scenes keep scores).
	/// </summary>
	private void SetMissScore()
	{
		if (!SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME)
			&& !SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.REAL_TIME_GAME))
		{
			return;
		}
		SingletonCustom<ScoreManager>.Instance.SetScore(
			SingletonCustom<MainPlayerManager>.Instance.NowMemberNo,
			PlayShotNo,
			SingletonCustom<MainPlayerManager>.Instance.NowThrowNo,
			0,
			SingletonPhoton<MainBallManager>.Instance.IsGutter
		);
	}
}
