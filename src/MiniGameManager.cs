/*
 * Drives one round of the mini game. Init prepares the stage, player, ball and throw UI and parks
 * the fall counter. The owning scene then calls GameStart, and calls UpdateMethod and
 * LateUpdateMethod every frame. gameState advances from THROW_STANDBY to THROW_WAIT (GameStart),
 * then to OBJ_STOP_WAIT (BallThrow), then to THROW_RESULT once the ball reports HOLE or STOP.
 * THROW_RESULT calls gameEndCallBack when effectTime has run down. Scoring runs on a separate
 * path: the roulette target passes the hit sector's points through GetPointValue and calls
 * ShowResult when its spin stops, which picks the character reaction, adds the points to the saved
 * total and shows the result UI.
 */
using System;
using UnityEngine;
using TMPro;

public class MiniGameManager : SingletonCustom<MiniGameManager>
{
	[SerializeField]
	[Header ("投球UIアンカー")]
	private Transform ballThrowUiAnchor;

	[SerializeField]
	[Header ("倒したピン数アンカー")]
	private Transform fallPinNumAnchor;

	[SerializeField]
	[Header ("倒したピン数")]
	private NumberSpriteManager fallPinNum;

	[SerializeField]
	[Header ("倒したピン数の中心アンカー")]
	private Transform fallPinNumCenterAnchor;

	private GameStateType gameState;

	/// <summary>
	/// Set by Init; THROW_RESULT invokes it directly, so Init must run before that state is
	/// reached.
	/// </summary>
	public System.Action gameEndCallBack;

	/// <summary>
	/// Countdown in seconds read only by THROW_RESULT; at zero or below, that state calls
	/// gameEndCallBack.
	/// </summary>
	private float effectTime;

	/// <summary>
	/// Value shown by fallPinNum on every frame; a nonzero value also triggers the pop animation in
	/// UpdateFalPinlNum.
	/// </summary>
	private int gotPoint;

	/// <summary>
	/// Camera root local position captured on the frame the ball stops; LateUpdateMethod lerps from
	/// it to the roulette view, with lerpTime as the progress and reset to 0 at capture.
	/// </summary>
	private float cameraLocalPosX;
	private float cameraLocalPosY;
	private float lerpTime;

	[SerializeField]
	[Header("ルーレット")]
	private MiniGameTarget roulette;

	[SerializeField]
	[Header("お楽しみロゴ")]
	private GameObject minigameLogo;

	[SerializeField]
	[Header("ターゲット位置")]
	private GameObject target;

	[SerializeField]
	[Header("開始UI")]
	private GameObject startUi;

	[SerializeField]
	[Header("リザルトUI")]
	private GameObject resultUi;

	[SerializeField]
	[Header ("獲得テキストアンカー")]
	private Transform pointTextAnchor;

	[SerializeField]
	[Header ("獲得ポイント")]
	private TextMeshPro getPoint;
	private int getPointValue;

	[SerializeField]
	[Header ("所持ポイント")]
	private NumberSpriteManager havePoint;

	[SerializeField]
	[Header ("スタートキャラアンカー")]
	private Transform startCharaAnchor;

	[SerializeField]
	[Header ("リザルトキャラアンカー")]
	private Transform resultCharaAnchor;

	/// <summary>
	/// Reaction lines for higher scores; ShowCharacter picks indices 0–1 above 999, 2–3 for 500–999
	/// and 4–5 for 300–499, with the voice clip matched by index.
	/// </summary>
	private string[] wordList_0 =
	{
		"カンペキだ！",
		"狙い通り！",
		"やった！",
		"いただき！",
		"よし！",
		"いいね！",
	};

	/// <summary>
	/// Reaction lines for scores up to 199, chosen at random among all four, with BAD_0 to BAD_3
	/// voices paired by index.
	/// </summary>
	private string[] wordList_1 =
	{
		"残念…！",
		"次こそは…！",
		"そんな…！",
		"ありえない…！",
	};

	[SerializeField]
	[Header ("紙吹雪エフェクト")]
	private ParticleSystem confettiEffect;

	[SerializeField]
	[Header ("クラッカーエフェクト")]
	private ParticleSystem crackerEffect;

	/// <summary>
	/// PlayerPrefs key under which Scene_MiniGame stores the last start time as DateTime.ToBinary
	/// text.
	/// </summary>
	public static string PREF_MINIGAME_SAVE_TIME = "PREF_MINIGAME_SAVE_TIME";
	/// <summary>
	/// Cooldown between plays in seconds, as used with AddSeconds and TotalSeconds: 18000 s is 5
	/// hours.
	/// </summary>
	public static double PREF_MINIGAME_TIME_SPAN = 18000;

	public enum GameStateType
	{
		THROW_STANDBY,
		THROW_WAIT,
		OBJ_STOP_WAIT,
		THROW_RESULT,
		LANE_RESET,
		NEXT_THROW
	}

	public GameStateType GameState
	{
		get { return gameState; }
		set { gameState = value; }
	}

	public bool CheckGameState(GameStateType _state)
	{
		return gameState == _state;
	}

	public GameObject Target
	{
		get { return target; }
	}

	public void Init(System.Action _gameEndCallBack)
	{
		SingletonCustom<MainStageManager>.Instance.Init(false);
		SingletonCustom<MainPlayerManager>.Instance.Init();
		SingletonPhoton<MainBallManager>.Instance.InitMiniGame();

		// The throw UI must exist before SingletonCustom<BallThrowUI>.Instance is used, so Create
		// comes first.
		BallThrowUI.Create(ballThrowUiAnchor);
		SingletonCustom<BallThrowUI>.Instance.Init();

		SingletonPhoton<MainBallManager>.Instance.BallStandby();

		gameEndCallBack = _gameEndCallBack;

		gameState = GameStateType.THROW_STANDBY;

		SingletonCustom<CharacterManager>.Instance.Show(1, startCharaAnchor.position, CharacterManager.FaceType.NORMAL, 1.1f, false, 0.5f);

		// Logo pulses between its scale and 1.05 every 2 s in a ping-pong loop.
		iTween.ScaleTo(minigameLogo, iTween.Hash("x", 1.05f, "y", 1.05f, "time", 2.0f, "islocal", true, "loopType", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));
		// Parks the fall counter at local y −500; BallThrow slides it to 500 and ShowResult slides
		// it back to −500.
		fallPinNumAnchor.SetLocalPositionY(-500);
		fallPinNum.SetNumber("0");
	}

	private void OnDisable()
	{
		// Clears any reaction line shown by ShowCharacter whenever the manager is disabled.
		base.OnDisable();
		SingletonCustom<CharacterManager>.Instance.HideWord();
	}

	/// <summary>
	/// Called by the scene's StateMainInit after Start is pressed; it shows the aiming arrow, picks
	/// a random camera angle, removes the start character and hands control to THROW_WAIT.
	/// </summary>
	public void GameStart()
	{
		SingletonCustom<BallThrowUI>.Instance.SetActiveThrowArrow(true);
		SingletonCustom<MainStageManager>.Instance.SetCameraWorkType(false, MainStageManager.CameraAngleType.RANDOM);
		gameState = GameStateType.THROW_WAIT;
		SingletonCustom<CharacterManager>.Instance.Hide();
	}

	public void UpdateMethod()
	{

		// Stage update runs every frame regardless of state, before the state-specific work.
		SingletonCustom<MainStageManager>.Instance.UpdateMethod();

		switch (gameState)
		{
			case GameStateType.THROW_STANDBY:
				break;



			case GameStateType.THROW_WAIT:
				SingletonCustom<MainPlayerManager>.Instance.UpdateMethod();
				SingletonCustom<MainStageManager>.Instance.ShotStepCameraMove();
				// Camera follows the bow: the bow x times CreateAnchor's x scale, e.g. x 2 at
				// scale 0.5 sets camera x 1.
				SingletonCustom<MainStageManager>.Instance.SetStageCameraPosX(SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(true).x * SingletonPhoton<MainBallManager>.Instance.CreateAnchor.localScale.x);
				SingletonPhoton<MainBallManager>.Instance.UpdateHandShake();
				break;



			case GameStateType.OBJ_STOP_WAIT:
				SingletonPhoton<MainBallManager>.Instance.CheckBallStop();
				SingletonCustom<MainStageManager>.Instance.MoveCameraWork(SingletonPhoton<MainBallManager>.Instance.GetNowTurnArrowPos(false));

				// HOLE and STOP both count as finished; the camera root position saved here is the
				// start point of the zoom in LateUpdateMethod.
				if (SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.HOLE) || SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.STOP))
				{
					gameState = GameStateType.THROW_RESULT;
					var trans = SingletonCustom<MainStageManager>.Instance.GetCameraRoot();
					cameraLocalPosX = trans.localPosition.x;
					cameraLocalPosY = trans.localPosition.y;
					lerpTime = 0;
				}
				break;



			case GameStateType.THROW_RESULT:
				// Counts effectTime down by frame time; at zero or below, the round-end callback
				// runs, and the scene switches to its game-end states.
				effectTime -= Time.deltaTime;
				if (effectTime <= 0)
				{
					Debug.Log("全フレーム終了");
					gameEndCallBack();
				}
				break;



			// LANE_RESET passes straight to NEXT_THROW, which has no case of its own and does
			// nothing.
			case GameStateType.LANE_RESET:
				gameState = GameStateType.NEXT_THROW;
				break;

		}

		// Runs every frame so the counter always reflects gotPoint.
		UpdateFalPinlNum();
	}

	public void LateUpdateMethod()
	{
		// Only after an arrow has hit the roulette. lerpTime grows by 5 per second, so the camera
		// moves from the captured position to x 0, y 8.3 in 0.2 s (about 12 frames at 60 fps).
		// Lerp clamps t, so the camera then stays there.
		if (roulette.IsHitArrow)
		{
			lerpTime += Time.deltaTime*5;
			var targetX = Mathf.Lerp(cameraLocalPosX, 0, lerpTime);
			SingletonCustom<MainStageManager>.Instance.SetStageCameraPosX(targetX);
			var targetY = Mathf.Lerp(cameraLocalPosY, 8.3f, lerpTime);
			SingletonCustom<MainStageManager>.Instance.SetStageCameraPosY(targetY);
		}

		// Ball late update runs every frame, after the camera adjustment.
		SingletonPhoton<MainBallManager>.Instance.LateUpdateMethod();
	}

	private void UpdateFalPinlNum()
	{
		if (gotPoint != 0)
		{
			// iTweenの移動を止める
			iTween.Stop(fallPinNumCenterAnchor.gameObject);
			// The number is detached, the anchor is moved onto the number's centre, and the number
			// is reattached, so scaling the anchor grows the digits about their visual centre
			// rather than the anchor's old pivot.
			fallPinNum.transform.parent = fallPinNumCenterAnchor.transform.parent;
			fallPinNumCenterAnchor.transform.SetPosition(fallPinNum.GetCenterPos().x, fallPinNum.GetCenterPos().y, fallPinNumCenterAnchor.transform.position.z);
			fallPinNum.transform.parent = fallPinNumCenterAnchor.transform;

			// Two chained tweens give a pop: up to 1.1 over 0.2 s after a 0.01 s delay, then back
			// to 1 over 0.25 s starting at 0.21 s, just as the first ends.
			iTween.ScaleTo(fallPinNumCenterAnchor.gameObject, iTween.Hash(
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.X, 1.1f,
				iTween.PARAM_LIST.Y, 1.1f,
				iTween.PARAM_LIST.TIME, 0.2f,
				iTween.PARAM_LIST.DELAY, 0.01f)
			);

			iTween.ScaleTo(fallPinNumCenterAnchor.gameObject, iTween.Hash(
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.X, 1f,
				iTween.PARAM_LIST.Y, 1f,
				iTween.PARAM_LIST.TIME, 0.25f,
				iTween.PARAM_LIST.DELAY, 0.21f)
			);
		}

		fallPinNum.SetNumber(gotPoint.ToString());
	}

	/// <summary>
	/// Slides the fall counter to local y 500 over 1 s, records the camera start data used by
	/// MoveCameraWork, and starts waiting for the ball to stop.
	/// </summary>
	public void BallThrow()
	{
		iTween.MoveTo(fallPinNumAnchor.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.Y, 500,
			iTween.PARAM_LIST.TIME, 1.0f)
			);

		SingletonCustom<MainStageManager>.Instance.SetCameraMoveStartData();
		gameState = GameStateType.OBJ_STOP_WAIT;
	}

	/// <summary>
	/// Write-only; MiniGameTarget.Hit stores the scored sector's points here before ShowResult
	/// reads them.
	/// </summary>
	public int GetPointValue
	{
		set { getPointValue = value; }
	}

	public void HideStartUI()
	{
		startUi.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called by MiniGameTarget once its spin has stopped; uses getPointValue as last set by Hit.
	/// </summary>
	public void ShowResult()
	{
		ShowCharacter(getPointValue);

		getPoint.text = getPointValue.ToString();

		// Values of four or more digits sit at x 0 and shorter ones shift to −24, e.g. 1000 gives
		// 0 and 500 gives −24.
		if (getPointValue > 999)
		{
			pointTextAnchor.SetLocalPositionX(0);
		}
		else
		{
			pointTextAnchor.SetLocalPositionX(-24);
		}

		// Points are added to the saved total before the total is read back, so the display
		// includes this round.
		GameSaveData.AddHavePoint(getPointValue);

		havePoint.SetNumber(GameSaveData.GetHavePoint().ToString());

		iTween.MoveTo(fallPinNumAnchor.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.Y, -500f,
			iTween.PARAM_LIST.TIME, 1.0f)
		);

		resultUi.SetActive(true);
	}

	/// <summary>
	/// Maps the score to a face, a line and a voice. Up to 99 gives SP_3 and 100–199 gives SP_2,
	/// both drawing from wordList_1. 200–299 gives NORMAL with a fixed line, 300–499 gives SP_1,
	/// and 500 and up gives SP_0, with 500 and up also firing PlayWinEffect. For example, 450 calls
	/// Random.Range(4, 6), which yields 4 or 5 because the int overload excludes the max.
	/// </summary>
	private void ShowCharacter(int _fallNum)
	{
		int idx = 0;
		CharacterManager.FaceType faceType = CharacterManager.FaceType.NORMAL;
		if(_fallNum <= 99)
		{
			faceType = CharacterManager.FaceType.SP_3;
			idx = UnityEngine.Random.Range(0, wordList_1.Length);
			SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_1[idx]);
			switch (idx)
			{
				case 0:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_0);
					break;
				case 1:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_1);
					break;
				case 2:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_2);
					break;
				case 3:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_3);
					break;
			}
		}
		else if(_fallNum <= 199)
		{
			faceType = CharacterManager.FaceType.SP_2;
			idx = UnityEngine.Random.Range(0, wordList_1.Length);
			SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_1[idx]);
			switch (idx)
			{
				case 0:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_0);
					break;
				case 1:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_1);
					break;
				case 2:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_2);
					break;
				case 3:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_3);
					break;
			}
		}
		else if(_fallNum <= 299)
		{
			faceType = CharacterManager.FaceType.NORMAL;
			SingletonCustom<CharacterManager>.Instance.ShowWord("まぁまぁだな");
			SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.NORMAL_0);
		}
		else if(_fallNum <= 499)
		{
			faceType = CharacterManager.FaceType.SP_1;
			idx = UnityEngine.Random.Range(4, wordList_0.Length);
			SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_0[idx]);
			switch (idx)
			{
				case 4:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_4);
					break;
				case 5:
				default:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_5);
					break;
			}
		}
		else if(_fallNum <= 999)
		{
			faceType = CharacterManager.FaceType.SP_0;
			// Range(2, 4) returns 2 or 3, matching the case labels below.
			idx = UnityEngine.Random.Range(2, 4);
			SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_0[idx]);
			switch (idx)
			{
				case 2:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
					break;
				case 3:
				default:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_3);
					break;
			}
			PlayWinEffect();
		}
		else
		{
			faceType = CharacterManager.FaceType.SP_0;
			// Range(0, 2) returns 0 or 1.
			idx = UnityEngine.Random.Range(0, 2);
			SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_0[idx]);
			switch (idx)
			{
				case 0:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_0);
					break;
				case 1:
				default:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_1);
					break;
			}
			PlayWinEffect();
		}
		// The character appears at the result anchor with the face chosen above, after its line
		// and voice are set.
		SingletonCustom<CharacterManager>.Instance.Show(1, resultCharaAnchor.position, faceType, 1.1f, false, 0.5f);
	}

	private void PlayWinEffect()
	{
		confettiEffect.Play();
		crackerEffect.Play();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER, false, 0f, 1f, 1f, 0.425f);
	}
}
