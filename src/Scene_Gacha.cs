/*
 * Drives the capsule-draw screen: on enable it registers a layer-close callback, switches to the
 * gacha music and resets the draw results, then either shows the title or starts a draw at once
 * when the previous scene was this one, using the static single or five-draw flag that survives
 * the reload. ToGame decides the prizes up front through SelectGetData, which picks a rarity, a
 * ball number and a color and unlocks the prize in save data, then shows the arrow tap UI.
 * GachaGameManager runs the play each frame and calls back through BallDrop, while HitCapsule
 * moves to RESULT and shows the result after a delay. StateType keeps ToGame and ToRetry from
 * starting a game that is already running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scene_Gacha : MonoBehaviour {

	[SerializeField][Header("矢のタップ判定用UI")]
	private GameObject[] arrowClickUI = new GameObject[5];
	[SerializeField][Header("矢のタップ判定用UI(5連用)")]
	private GameObject arrowClickFivePlayUI;

	#region 定数宣言
	public List<GachaCapsule> capsulePrefab;

	// プレファレンス名
	private string PREF_GET_BALL_NO = "PREF_GET_BALL_NO";

	public const int FIVE_PLAY = 5;
	public int PLAY_POINT = 500;
	public int FIVE_PLAY_POINT = 2200;
	#endregion

	#region ゲームモード類
	/// <summary>
	/// ゲームの状態変数
	/// </summary>
	public enum STATE_TYPE {
		/// <summary> 待機 </summary>
		TITLE,
		/// <summary> ゲーム中 </summary>
		GAME,
		/// <summary> 結果 </summary>
		RESULT,

		RETRY_WAIT,
	}
	#endregion

	#region SerializeField変数

	[SerializeField][Header("タイトル")]
	GachaTitle title;

	[SerializeField][Header("リザルト")]
	GachaResult result;

	[SerializeField][Header("メニュー")]
	public GachaMenu menu;

	[SerializeField][Header("弓矢がタップされるまで表示し続けるテキスト")]
	private GameObject textOnePlay;

	[SerializeField][Header("弓矢がタップされるまで表示し続けるテキスト(5連用)")]
	private GameObject textFivePlay;

	#endregion

	/// <summary>
	/// Per-slot draw results filled by SelectGetData: slot 0 for a single draw, slots 0 to 4 for a
	/// five-draw; Init resets them to 0 and COLOR_0.
	/// </summary>
	public int[] GetDataNo;
	public GameSaveData.RACKET_COLOR_TYPE[] GetDataColor;

	/// <summary>
	/// Capsule type that sets the rarity odds in SelectGetData(int): Bronze can still give NORMAL,
	/// any other value gives at least RARE.
	/// </summary>
	public GachaBall.ColorType rareBall;

	[SerializeField][Header("スクリーンショット時に非表示にするもの")]
	GameObject[] invisibleScreenShotObj;

	[SerializeField][Header("ガチャランプアニメーション")]
	GachaLampAnimation gachaLampAnimation;

	bool isRetry;

	#region デバック用フラグ
	public bool debugFlg;
	public int debugIndex;
	#endregion

	// ゲーム状態変数
	STATE_TYPE StateType;

	public int hitKindCapsule;

	/// <summary>
	/// 初期化時はON
	/// </summary>
	void OnEnable()
	{
		OpenLayer();

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
		// The music is only restarted when the gacha track is not already playing, so a retry
		// reload keeps it running.
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.GACHA)) {
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA, true);
		}

		Init();
	}

	/// <summary>
	/// 終了時はOFF
	/// </summary>
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	public bool IsActive()
	{
		// True only while this instance's LayerEnd is the current layer-close callback, that is,
		// while this screen is the top layer.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	void ReturnScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
		/// 初期化
		/// </summary>
		public void Init() {

		GetDataNo = new int[FIVE_PLAY];
		GetDataColor = new GameSaveData.RACKET_COLOR_TYPE[FIVE_PLAY];
		for (int i = 0; i < FIVE_PLAY; i++) {
			GetDataNo[i] = 0;
			GetDataColor[i] = GameSaveData.RACKET_COLOR_TYPE.COLOR_0;
		}
		GameSaveData.SetSelectBallNo (0, GameSaveData.RACKET_COLOR_TYPE.COLOR_0, -1);
		// BallDrop is handed to the game manager as the callback it uses when a ball drops.
		SingletonCustom<GachaGameManager>.Instance.Init(BallDrop);

		textOnePlay.SetActive(false);
		textFivePlay.SetActive(false);
		// When SceneManager reports GACHA as the previous scene, ToRetry has reloaded it, so the
		// draw starts at once with the static isOnePlay chosen before the reload and the title is
		// closed instead of shown.
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.GACHA))
		{
			ToGame(isOnePlay);
			title.Close();
		}
		else
		{
			GameStart();
		}
		
	}

	/// <summary>
	/// ゲーム起動時初期化
	/// </summary>
	public void GameStart() {
		StateType = STATE_TYPE.TITLE;


		title.Show();
		result.Hide();
		menu.Show();
	}

	/// <summary>
	/// スクリーンショット呼び出し
	/// </summary>
	public void ScreenShot()
	{
		// ScreenShotBeforeAfter runs before and after the capture, and CloseScreenShotDialog runs
		// when the preview closes; the file name carries the selected challenge area and stage
		// numbers.
		SingletonCustom<ScreenShotManager>.Instance.ScreenShot(
			ScreenShotBeforeAfter
			, CloseScreenShotDialog
			, 0
			, 0
			, Screen.width
			, Screen.height
			, "TTOD_Challenge[" + GameSaveData.GetSelectChallengeAreaNo() + "," + GameSaveData.GetSelectChallengeStageNo() + "]_[time]"
			, ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG);

	}

	/// <summary>
	/// スクリーンショット呼び出し
	/// </summary>
	public void ScreenShotBeforeAfter(bool _before)
	{
		if (_before)
		{
			// A timeScale of zero freezes time-based motion so the capture matches the screen; the
			// listed objects are hidden only for the capture, and time stays paused until
			// CloseScreenShotDialog.
			Time.timeScale = 0;
			for (int i = 0; i < invisibleScreenShotObj.Length; i++)
			{
				invisibleScreenShotObj[i].SetActive(false);
			}
		}
		else {
			for (int i = 0; i < invisibleScreenShotObj.Length; i++)
			{
				invisibleScreenShotObj[i].SetActive(true);
			}
			SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot();
		}

	}

	/// <summary>
	/// スクリーンショット呼び出し
	/// </summary>
	public void CloseScreenShotDialog()
	{
		Time.timeScale = 1;
	}


	/// <summary>
	/// ゲーム開始時
	/// タイトル/リザルトを閉じる
	/// </summary>
	/// <param name="_isOnePlay"></param>
	public void ToGame(bool _isOnePlay = true)
	{

		// Ignoring a second call while a game runs keeps the prizes from being drawn and unlocked
		// twice.
		if (StateType == STATE_TYPE.GAME)
		{
			return;
		}

		isOnePlay = _isOnePlay;
		
		result.Hide();

		// ゲーム開始
		StateType = STATE_TYPE.GAME;

		title.Hide();
		menu.Hide();

		SingletonCustom<GachaGameManager>.Instance.GameStart();
		bool oneActive = false;
		bool fiveActive = false;

		if (isOnePlay)
		{
			SelectGetDataOnePlay();
			oneActive = true;
			fiveActive = false;
		}
		else {
			SelectGetDataFivePlays();
			oneActive = false;
			fiveActive = true;
		}

		// A single draw shows the per-arrow tap targets and its prompt text, and a five-draw shows
		// the one five-draw target; StartedGame hides both.
		for (int i = 0; i < arrowClickUI.Length; i++)
		{
			arrowClickUI[i].SetActive(oneActive);
		}
		arrowClickFivePlayUI.SetActive(fiveActive);

		textOnePlay.SetActive(oneActive);
		textFivePlay.SetActive(fiveActive);
	}

	public void StartedGame()
	{
		for (int i = 0; i < arrowClickUI.Length; i++)
		{
			arrowClickUI[i].SetActive(false);
		}
		arrowClickFivePlayUI.SetActive(false);

		textOnePlay.SetActive(false);
		textFivePlay.SetActive(false);
	}


	void Update()
	{
		SingletonCustom<GachaGameManager>.Instance.UpdateMethod();

		if (textOnePlay.GetActive())
		{
			iTween.ScaleTo(textOnePlay, iTween.Hash("x", 1.1f, "y", 1.1f,
												"time", 1f,
												"islocal", true,
												"looptype", iTween.LoopType.pingPong,
												"easetype", iTween.EaseType.easeInOutQuad));

		}
		if (textFivePlay.GetActive())
		{
			iTween.ScaleTo(textFivePlay, iTween.Hash("x", 1.1f, "y", 1.1f,
												"time", 1f,
												"islocal", true,
												"looptype", iTween.LoopType.pingPong,
												"easetype", iTween.EaseType.easeInOutQuad));
			
		}
	}

	private void LateUpdate()
	{
		SingletonCustom<GachaGameManager>.Instance.LateUpdateMethod();
	}

	/// <summary>
	/// タイトルへ戻る
	/// </summary>
	public void ToTitle()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// ガチャを引き直す
	/// </summary>
	public void ToRetry(bool _isOnePlay = true)
	{
		// A retry reloads the current scene instead of starting in place; the static isOnePlay
		// carries the choice across, and Init reads it because the previous scene is then GACHA.
		if (StateType == STATE_TYPE.GAME)
		{
			return;
		}

		isOnePlay = _isOnePlay;
		SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene(), LoadingManager.FADE_TYPE.OUT);
		StateType = STATE_TYPE.GAME;

		menu.Hide();
		result.Hide();
	}

	void SelectGetData(int index)
	{

		GameDataParams.Rarity rarity = GameDataParams.Rarity.NORMAL;
		// Roll 0 to 99. With Bronze, 0 to 9 gives SUPER_RARE (10%), 10 to 29 RARE (20%), and the
		// rest stays NORMAL (70%). With any other capsule, 0 to 29 gives SUPER_RARE (30%) and the
		// rest RARE (70%), so a roll of 45 gives NORMAL from Bronze and RARE otherwise.
		int rarenum = UnityEngine.Random.Range(0, 100);

		// カプセル毎のレア度抽選割合
		if (rareBall == GachaBall.ColorType.Bronze) {
			if (rarenum < 10) {
				rarity = GameDataParams.Rarity.SUPER_RARE;
			}else if (rarenum < 30) {
				rarity = GameDataParams.Rarity.RARE;
			}

		}else{
			if (rarenum < 30) {
				rarity = GameDataParams.Rarity.SUPER_RARE;
			} else{
				rarity = GameDataParams.Rarity.RARE;
			}
		}

		SelectGetData(index, rarity);

	}

	void SelectGetData(int index, GameDataParams.Rarity rarity)
	{
		// データに含まれているラケット情報で、
		// 指定されたレアリティのものを格納
		List<int> lotteryDataNo = new List<int>();
		// Candidates are ball numbers from 4 upward with the requested rarity; numbers below 4 are
		// never drawn.
		for (int i = 4; i < GameDataParams.GetBallNum(); i++)
		{
			if (GameDataParams.GetBallData(i).rarity == rarity)
			{
				lotteryDataNo.Add(i);
			}
		}

		// ここから同種類
		int[] items = new int[GameDataParams.BALL_UNLOCK_NEED_NUM.Count];
		// Ball numbers that are keys of BALL_UNLOCK_NEED_NUM are removed from the pool, so a draw
		// never gives them.
		GameDataParams.BALL_UNLOCK_NEED_NUM.Keys.CopyTo(items, 0);
		for(int i =0; i< items.Length;i++)
		{
			lotteryDataNo.Remove(items[i]);
		}

		int randomNo = UnityEngine.Random.Range(0, lotteryDataNo.Count);

		int getNum = 0;
		for (int i = 0; i < 28; i++)
		{
			if (!GameSaveData.IsUnlockBall(i, GameSaveData.RACKET_COLOR_TYPE.COLOR_0))
			{
				continue;
			}
			getNum++;
		}

		bool overlap = false;

		// With 15 or fewer of balls 0 to 27 owned in COLOR_0, owned candidates are removed and
		// redrawn until an unowned one is found; if the pool runs out, overlap is set.
		if (getNum <= 15)
		{
			while (GameSaveData.IsUnlockBall(lotteryDataNo[randomNo], GameSaveData.RACKET_COLOR_TYPE.COLOR_0))
			{
				lotteryDataNo.Remove(lotteryDataNo[randomNo]);
				// データ配列にもうなにも無いか
				if (lotteryDataNo.Count == 0)
				{
					overlap = true;
					break;
				}
				randomNo = UnityEngine.Random.Range(0, lotteryDataNo.Count);
			}
		}

		// When a rarity has no new ball left, the draw repeats one rarity lower: RARE becomes
		// NORMAL, SUPER_RARE becomes RARE, and NORMAL wraps to SUPER_RARE. For example, with every
		// RARE owned the draw moves to NORMAL, and if those are owned too, to SUPER_RARE.
		if (overlap)
		{
			if (rarity == GameDataParams.Rarity.RARE)
			{
				rarity = GameDataParams.Rarity.NORMAL;
			}
			else if (rarity == GameDataParams.Rarity.SUPER_RARE)
			{
				rarity = GameDataParams.Rarity.RARE;
			}
			else
			{
				rarity = GameDataParams.Rarity.SUPER_RARE;
			}
			SelectGetData(index, rarity);
			return;
		}


		// 排出対象のデータを保存
		PlayerPrefs.SetInt(PREF_GET_BALL_NO, lotteryDataNo[randomNo]);

		// 結果格納配列に抽選されたデータ No を入れる
		GetDataNo[index] = lotteryDataNo[randomNo];

		// プレゼントデータをロックしているか調べる
		bool commonBallFlag = GameSaveData.IsUnlockBall(GetDataNo[index], GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
		bool unCommonBallFlag = GameSaveData.IsUnlockBall(GetDataNo[index], GameSaveData.RACKET_COLOR_TYPE.COLOR_1);


		// カラー0が解放されておらず
		if (!commonBallFlag || getNum <= 15)
		{
			GetDataColor[index] = GameSaveData.RACKET_COLOR_TYPE.COLOR_0;
			Debug.Log("カラー0が解放されてなかったら:" + GetDataColor[index]);
		}
		// カラー0が解放されていて、かつカラー１が解放されていなかったら
		else if (commonBallFlag && !unCommonBallFlag)
		{
			GetDataColor[index] = GameSaveData.RACKET_COLOR_TYPE.COLOR_1;
			Debug.Log("カラー0が解放されててカラー1が解放されてなかったら:" + GetDataColor[index]);
		}
		else if (commonBallFlag && unCommonBallFlag)
		{
			// 解放済みだったらランダムで一致
			int random = UnityEngine.Random.Range(0, 2);
			if (random == 0)
			{
				GetDataColor[index] = GameSaveData.RACKET_COLOR_TYPE.COLOR_0;
			}
			else
			{
				GetDataColor[index] = GameSaveData.RACKET_COLOR_TYPE.COLOR_1;
			}
			Debug.Log("全色解放されてたらランダム:" + GetDataColor[index]);
		}

		Debug.Log("ラケット解放-----------------");

		int ballNum = GetDataNo[index];
		bool unlockFlag = true;
		GameSaveData.RACKET_COLOR_TYPE colorNo = GetDataColor[index];

		GameSaveData.SetUnlockBall(ballNum, unlockFlag, true, colorNo);

	}
	public void SelectGetDataOnePlay()
	{
		SelectGetData(0);
	}

	public void SelectGetDataFivePlays()
	{
		// Five draws in sequence: each one unlocks its prize before the next draw, so earlier
		// slots change the owned count and the colors of later ones.
		for (int i = 0; i<FIVE_PLAY;i++)
		{
			SelectGetData(i);
		}
	}

	public void HitCapsule(int _num, int _kind)
	{

		StateType = STATE_TYPE.RESULT;
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SE_BALL_ROLLING);
		hitKindCapsule = _kind;
		gachaLampAnimation.StartHitAnimation(_kind);



		// The coroutine is started by its name, so Fase2 must keep that name.
		StartCoroutine("Fase2");
	}

	public void BallThrow()
	{
	}

	public void BallDrop()
	{
		// A ball that drops before any capsule hit restarts play, and the prizes drawn in ToGame
		// stay as they are.
		if (StateType != STATE_TYPE.RESULT)
		{
			Debug.Log("ピンに当たっていない場合");
			SingletonCustom<GachaGameManager>.Instance.Restart();
		}
	}

	public void SlowMotion()
	{
		
	}

	public void NohitCapsule()
	{
		
	}
	IEnumerator Fase2()
	{
		yield return new WaitForSeconds(1.3f);

		result.Show(isOnePlay);

	}

	/// <summary>
	/// リザルト表示 唐突に画面閉じると落とすので追加したもの
	/// </summary>
	public void ShowResult()
	{
		StateType = STATE_TYPE.RESULT;
		result.Show(isOnePlay);
	}


	/// <summary>
	/// Static, so the single or five-draw choice survives the scene reload done by ToRetry.
	/// </summary>
	static bool isOnePlay = true;
}
