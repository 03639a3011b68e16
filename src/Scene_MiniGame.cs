/*
 * Scene state that hosts the mini game and enforces a cooldown between plays. Resume sets ads,
 * music and save values, shows the wait dialog if the last start is too recent, and initialises
 * MiniGameManager with a callback into the game-end states. Pressing Start stamps the current time
 * in PlayerPrefs and runs StateStart, then StateMain, which drives MiniGameManager each frame.
 * Update refreshes the countdown roughly once a second.
 */
using UnityEngine;

public class Scene_MiniGame : StateBaseClass
{
	[SerializeField]
	[Header ("残り時間表示")]
	private TextMesh timeText;

	[SerializeField]
	[Header ("残り時間ダイアログ")]
	private GameObject timeCheckDialog;

	// Use this for initialization
	public override void Resume ()
	{
		base.Resume();

		OpenLayer();

		switch (GameSaveData.GetSelectGameMode())
		{
			case GameSaveData.MainGameMode.MULTI:
				AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);

				break;

			default:
				AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

				break;
		}

		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.STAGE_STATIONERY);

		//ラケットカラーを初期化
		//オンラインも必ず初期化される
		GameSaveData.SetSelectBallNo(0, GameSaveData.RACKET_COLOR_TYPE.COLOR_0, -1);
		// Mini game runs with one member, set right after the ball selection reset.
		GameSaveData.SetMemberNum(1);

		// Dialog is shown on entry while the cooldown has not elapsed; Update hides it once it
		// has.
		if (CheckTime() == false)
		{
			timeCheckDialog.SetActive(true);
		}

		// Game end switches this scene to StateGameEndInit and StateGameEnd, both empty here.
		SingletonCustom<MiniGameManager>.Instance.Init(() =>
		{
			SetState(StateGameEndInit, StateGameEnd);
		});

		SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TITLE_CALL_MINIGAME, false, 0f, 1f, 1f, 0.5f);
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		// True only while this scene's LayerEnd is the top layer-close callback, so the button
		// handlers ignore clicks when another layer is above.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	private float updateCount;
	private void Update()
	{
		base.Update();

		// updateCount throttles the work to roughly once a second: it is reset to 1 and counted
		// down by frame time.
		if (updateCount <= 0)
		{
			updateCount = 1;

			if (CheckTime() == false)
			{
				// Remaining time is saved start + span − now; e.g. a start 4 h 10 m ago with the
				// 18000 s span gives 00:50:00. Only the Hours component is printed, which covers
				// spans under a day.
				var nextTime = GetSaveTime().AddSeconds(MiniGameManager.PREF_MINIGAME_TIME_SPAN);
				System.TimeSpan ts = nextTime - System.DateTime.Now;

				timeText.text = "遊べるまであと" + string.Format("{0:D2}", ts.Hours) + ":" + string.Format("{0:D2}", ts.Minutes) + ":" + string.Format("{0:D2}", ts.Seconds);
			}
			else
			{
				timeCheckDialog.SetActive(false);
			}
		}
		else
		{
			updateCount -= Time.deltaTime;
		}
	}

	// スタート演出前イニシャル
	private void StateStartInit()
	{
	}

	// スタート演出
	private void StateStart()
	{
		// Start state does nothing but advance straight to the main state.
		SetState(StateMainInit, StateMain);
	}

	private void StateMainInit()
	{
		SingletonCustom<MiniGameManager>.Instance.GameStart();
	}

	// メイン処理
	private void StateMain()
	{
		SingletonCustom<MiniGameManager>.Instance.UpdateMethod();
	}

	// ゲーム終了スタート
	private void StateGameEndInit()
	{
	}

	// ゲーム終了
	private void StateGameEnd()
	{

	}

	public override void LateUpdateMethod()
	{
		base.LateUpdateMethod();

		SingletonCustom<MiniGameManager>.Instance.LateUpdateMethod();
	}

	private void ReturnScene()
	{
	}
	
	public void CliclTitle()
	{
		if (IsActive() == false)
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void CliclStart()
	{
		if (IsActive() == false)
		{
			Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
			return;
		}

		SingletonCustom<MiniGameManager>.Instance.HideStartUI();

		var nowTime = System.DateTime.Now;
		// Saved as the ToBinary value in decimal text so GetSaveTime can rebuild it with
		// FromBinary; this starts the cooldown.
		PlayerPrefs.SetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, nowTime.ToBinary().ToString());
		SetState(StateStartInit, StateStart);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private System.DateTime GetSaveTime()
	{
		// 比較用の日時を作成
		string initString = (new System.DateTime(2000, 1, 1, 16, 32, 00, System.DateTimeKind.Local)).ToBinary().ToString();
		string logString = PlayerPrefs.GetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, initString);
		// A stored value that is not an integer makes Convert.ToInt64 throw.
		var savedTime = System.DateTime.FromBinary(System.Convert.ToInt64(logString));

		return savedTime;
	}

	private bool CheckTime()
	{
		// Playable once at least PREF_MINIGAME_TIME_SPAN seconds have passed since the saved
		// start.
		if ((System.DateTime.Now - GetSaveTime()).TotalSeconds >= MiniGameManager.PREF_MINIGAME_TIME_SPAN)
		{
			return true;
		}

		return false;
	}

	// デバッグ用に遊べるようにする
	public void ClickDebugPlay()
	{
		// Hides the dialog without touching the saved time; Update only hides it and never reshows
		// it, so it stays closed.
		timeCheckDialog.SetActive(false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
