/*
 * Runs the bow-and-arrow preview. CreateBall shows the selected bow under a rotating anchor,
 * refreshes its name, and animates the rarity icons and the speed and control gauges from the ball
 * data. Each bow object is created on its first selection and cached per index in ballObjList, so
 * selecting it again only recolours and re-poses it. Update lets a drag inside hitCheckArea spin
 * the anchor. Otherwise it starts a slow auto-spin after a one-second wait, and a touch stops that
 * spin until the next CreateBall.
 */
using UnityEngine;

public class BallSelectManager : MonoBehaviour {

	/// <summary>
	/// 生成するオブジェクトの親
	/// </summary>
	[SerializeField, Header("生成アンカー")]
	private Transform ballCreateAnchor;
	/// <summary>
	/// 生成してるオブジェクトのリスト
	/// </summary>
	private GameObject[] ballObjList = new GameObject[GameDataParams.GetBallNum()];
	/// <summary>
	/// 弓矢の回転速度
	/// </summary>
	[SerializeField , Header("回転速度")]
	private float ROT_SPEED = 0.5f;

	private int selectNo;
	private GameSaveData.RACKET_COLOR_TYPE selectColor;

	/// <summary>
	/// After each CreateBall this counts down from 1 second before auto rotation starts.
	/// </summary>
	private float rotIntervalTime;
	/// <summary>
	/// タッチ判定
	/// </summary>
	[SerializeField, Header("タッチ範囲")]
	private GameObject hitCheckArea;

	private bool isTouch;

	private bool isAutoRot;

	[SerializeField, Header("弓矢名テキスト")]
	private TMPro.TextMeshPro nameText;

	private const float SPEED_ANIM_TIME = 0.3f;
	[SerializeField, Header("パラメータ(スピード)")]
	private ParamGauge speedGauge;

	private const float CONTROL_ANIM_TIME = 0.3f;
	[SerializeField, Header("パラメータ(コントロール)")]
	private ParamGauge controlGauge;

	private const float RARITY_ANIM_TIME = 0.25f;
	private const float RARITY_ANIM_INTERVAL = 0.08f;

	[SerializeField, Header("レア度アンカー")]
	private Transform rarityAnchor;
	[SerializeField, Header("レア度")]
	private tk2dSpriteController[] rarity;

	private const float THROW_PARAM_ANIM_INTERVAL = 0.05f;

	/// <summary>
	/// Both branches set the local Y of this object and of rarityAnchor to 0.
	/// </summary>
	public void SettingLayout(bool _single)
	{
		if (_single)
		{
			//	シングルの場合
			transform.SetLocalPositionY(0f);
			rarityAnchor.SetLocalPositionY(0f);
		}
		else
		{
			//	マルチの場合
			transform.SetLocalPositionY(0f);
			rarityAnchor.SetLocalPositionY(0f);
		}
	}

	public void Init()
	{
		// 背景のレアリティを透明に
		for (int i = 0; i < rarity.Length; i++)
		{
			rarity[i].ColorA = 0f;
		}
	}

	public void CreateBall(int _no ,GameSaveData.RACKET_COLOR_TYPE _color)
	{
		selectNo = _no;
		selectColor = _color;
		// This clears any drag or auto rotation left on the anchor before the bow is posed.
		ballCreateAnchor.SetLocalEulerAngles(0f, 0f, 0f);
		// もし作られていなかったら
		if (ballObjList[selectNo] == null)
		{
			// 弓矢の生成
			ballObjList[selectNo] = SingletonCustom<BowAndArrowListManager>.Instance.InstantiateObj<GameObject>(selectNo,selectColor,ballCreateAnchor.position, Quaternion.identity, ballCreateAnchor);
			ballObjList[selectNo].transform.localScale = GameDataParams.GetBallData(selectNo).selectScale;
			ballObjList[selectNo].GetComponent<BowAndArrowScript>().ArrowPosSetting();
		}
		else
		{
			// 色の変更
			ballObjList[selectNo].GetComponent<BowAndArrowScript>().ChangeColor(selectColor);
		}

		//データの回転とポジションで上書きする
		ballObjList[selectNo].transform.eulerAngles = GameDataParams.GetBallData(selectNo).eulerAngles;
		// World rotation and local position from the data overwrite the pose, whether the bow was
		// just created or reused.
		ballObjList[selectNo].transform.localPosition = GameDataParams.GetBallData(selectNo).selectOffset;

		// 弓矢オブジェクトを選択したボールだけ表示にする
		for (int i = 0; i < ballObjList.Length; i++)
		{
			// Slots never created are skipped, and every created bow except the selected one is
			// hidden.
			if (ballObjList[i] != null)
				ballObjList[i].SetActive(i == selectNo);
		}

		// 自動回転開始までの時間の設定
		rotIntervalTime = 1f;
		// 自動回転を行うか
		isAutoRot = true;

		//弓矢の名前表示のテキスト変更
		// テキストの変更
		SetNameText(selectNo);

		//弓矢のレアリティアニメーション
		AnimationRarity((int)GameDataParams.GetBallData(selectNo).rarity);

		//弓矢のスピードのアニメーション
		AnimationSpeed(GameDataParams.GetBallData(selectNo).speed);

		//弓矢のコントロールのアニメーション
		AnimationControl(GameDataParams.GetBallData(selectNo).control);

		//弓矢を1回転させるアニメーション
		iTween.Stop(ballCreateAnchor.gameObject);
		// The anchor turns once fully in RARITY_ANIM_TIME (0.25 s). The Stop just before cancels a
		// turn still running from a previous selection.
		iTween.RotateAdd(
			ballCreateAnchor.gameObject,
			iTween.Hash(
				"y", 360f,
				"time", RARITY_ANIM_TIME,
				"easetype", iTween.EaseType.linear
			)
		);
	}

	public void SetNameText(int no)
	{
		if (nameText != null)
		{
			//弓矢の名前表示のテキスト変更
			nameText.text = GameDataParams.GetBallData(no).ballName;
		}
	}

	public void AnimationSpeed(float _speed)
	{
		// InverseLerp clamps to 0–1, so the gauge target runs from 0.5 to 2.0. A speed halfway
		// between min and max gives 0.5 × 1.5 + 0.5 = 1.25, which ParamGauge turns into 62.5% of
		// its maximum length.
		float _next = Mathf.InverseLerp(GameDataParams.MIN_SPEED_STATUS, GameDataParams.MAX_SPEED_STATUS, _speed) * 1.5f + 0.5f;

		iTween.Stop(speedGauge.gameObject);
		// Stopping first keeps an unfinished tween from fighting the new one, and the gauge always
		// refills from 0.
		iTween.ValueTo(speedGauge.gameObject, iTween.Hash("from", 0, "to", _next, "time", SPEED_ANIM_TIME, "easetype", iTween.EaseType.easeOutQuad, "onupdate", (System.Action<object>)((value) =>
		{
			speedGauge.SetData((float)value);
		})));
	}

	public void AnimationControl(float _control)
	{
		// This uses the same mapping as AnimationSpeed over the control range, so the target again
		// runs from 0.5 to 2.0.
		float _next = Mathf.InverseLerp(GameDataParams.MIN_CONTROL_STATUS, GameDataParams.MAX_CONTROL_STATUS, _control) * 1.5f + 0.5f;

		iTween.Stop(controlGauge.gameObject);
		iTween.ValueTo(controlGauge.gameObject, iTween.Hash("from", 0, "to", _next, "time", CONTROL_ANIM_TIME, "easetype", iTween.EaseType.easeOutQuad, "onupdate", (System.Action<object>)((value) =>
		{
			controlGauge.SetData((float)value);
		})));
	}

	/// <summary>
	///レアリティを表現するアニメーション
	/// </summary>
	/// <param name="_rarity"></param>
	public void AnimationRarity(int _rarity)
	{
		// レア度の背景を透明に
		for (int i = 0; i < rarity.Length; i++)
		{
			// Every icon is reset to zero scale and full transparency before the new ones animate
			// in.
			iTween.Stop(rarity[i].gameObject);
			rarity[i].transform.SetLocalScale(0f, 0f, 1f);
			rarity[i].ColorA = 0f;
		}

		// レア度分の背景を不透明に
		for (int i = 0; i <= _rarity; i++)
		{
			// 色
			iTween.ColorTo(
				rarity[i].gameObject,
				iTween.Hash(
					iTween.PARAM_LIST.COLOR, new Color(1f, 1f, 1f, 1f),
					iTween.PARAM_LIST.DELAY, (0.01f + RARITY_ANIM_INTERVAL * i),
					iTween.PARAM_LIST.TIME, RARITY_ANIM_TIME,
					iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
				)
			);

			// 拡大
			iTween.ScaleTo(
				rarity[i].gameObject,
				iTween.Hash(
					iTween.PARAM_LIST.X, 1f,
					iTween.PARAM_LIST.Y, 1f,
					iTween.PARAM_LIST.DELAY, (0.01f + RARITY_ANIM_INTERVAL * i + 0.1f),
					iTween.PARAM_LIST.TIME, RARITY_ANIM_TIME,
					iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackPowerful
				)
			);
		}
	}

	void Update()
	{
		// タッチしていたら
		if (SingletonCustom<TouchManager>.Instance.TouchFlg())
		{
			// 回転対象の範囲エリアを触っていたら
			if (SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheckArea))
			{
				isTouch = true;
				// Touching the area switches auto rotation off, and only CreateBall turns it back
				// on.
				isAutoRot = false;
			}
		}
		else
		{
			isTouch = false;
		}

		// タッチしているときはターゲットボールを独立して回転
		if (isTouch)
		{
			CalcManager.mCalcVector3.x = 0f;
			// Horizontal drag distance becomes rotation about y, with its sign flipped.
			CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			CalcManager.mCalcVector3.z = 0f;
			ballCreateAnchor.Rotate(CalcManager.mCalcVector3);
		}

		// 自動回転を行う
		if (isAutoRot)
		{
			// 自動回転開始の時間を待つ
			if (rotIntervalTime >= 0f)
			{
				rotIntervalTime -= Time.deltaTime;
			}
			else
			{
				// 回転
				ballCreateAnchor.Rotate(0, ROT_SPEED, 0);
			}
		}
	}

	/// <summary>
	/// 選択している弓矢の番号を返す
	/// </summary>
	public int GetSelectNo()
	{
		return selectNo;
	}
}
