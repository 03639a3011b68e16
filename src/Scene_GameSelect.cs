/*
 * Runs the game settings screen: on enable it registers its layer-close callback, shows ads,
 * switches to menu music and lays out the page for single or multi-player mode. Each button
 * handler checks IsActive, writes the choice into GameSaveData, then calls SettingData, which
 * reads the value back and moves the matching selection frame onto the chosen button. In single
 * mode, member number, AI strength and shot number are also kept in one PlayerPrefs string, loaded
 * into GameSaveData on Init and written back when the player starts or leaves. Enemy strength is
 * changed on a second page that previews each choice and can be cancelled back to the value held
 * when that page opened.
 */
using UnityEngine;

/// <summary>
/// ゲーム画面選択画面のUI制御クラス
/// GameSaveDataクラスでアクセスする
/// </summary>
public class Scene_GameSelect : MonoBehaviour {

	/// <summary>
	/// ボタン種類
	/// </summary>
	public enum ButtonType {
		/// <summary> モード </summary>
		MODE,
        /// <summary> 敵強さ </summary>
        ENEMY_STRENGTH,
        /// <summary> 射数 </summary>
        SHOT_NUM,
        /// <summary> プレイ人数人数 </summary>
        PLAYER_NUM,
        /// <summary> 近的遠的 </summary>
        DISTANCE_NUM,
	}

    /// <summary>
    /// シングルプレイ用のセーブデータ
    /// </summary>
    class SingleSettingData
    {
        // メンバー数設定
        public int memberNum = 0;
        // エネミーAI強さ
        public int aiStrength = 2;
        // フレーム数
        public int frameNum = 0;

        public SingleSettingData(int _memberNum, int _aiStrength,int _frameNum)
        {
            this.memberNum = _memberNum;
            this.aiStrength = _aiStrength;
            this.frameNum = _frameNum;
        }
    }

    /// <summary>
    /// シングルプレイのセーブデータの取得
    /// </summary>
    /// <returns></returns>
    SingleSettingData GetSingleSettingData()
    {
        // Parsed once per instance and cached. The string holds member number, AI strength and
        // frame number separated by commas, so the default "1,2,0" gives member number 1, strength
        // 2 and frame number 0. A stored string with fewer than three parts, or with a non-numeric
        // part, makes the indexing or int.Parse throw.
        if (singleSettingData == null)
        {
            string[] settingData = PlayerPrefs.GetString(PREF_SINGLE_SETTING, "1,2,0").Split(',');
            singleSettingData = new SingleSettingData(int.Parse(settingData[0]), int.Parse(settingData[1]), int.Parse(settingData[2]));
        }
        return singleSettingData;
    }

    /// <summary>
    /// セーブデータの値をロード
    /// </summary>
    void LoadSingleSettingMemberNum()
    {
        // Member number, strength and shot count are put back into GameSaveData.
        GameSaveData.SetMemberNum(GetSingleSettingData().memberNum);
        GameSaveData.SetAiStrength(GetSingleSettingData().aiStrength, false);
        GameSaveData.SetPlayShotNum(GetSingleSettingData().frameNum);
    }

    /// <summary>
    /// セーブデータの値をセーブ
    /// </summary>
    void SaveSingleSettingMemberNum()
    {
        // The cached object is updated first, so later reads in this instance see the new values;
        // the string is then written in the same order the loader parses.
        GetSingleSettingData().memberNum = GameSaveData.GetMemberNum();
        GetSingleSettingData().aiStrength = GameSaveData.GetAiStrength();
        GetSingleSettingData().frameNum = GameSaveData.GetPlayShotNum();

        PlayerPrefs.SetString(PREF_SINGLE_SETTING, GetSingleSettingData().memberNum + ","
                                                 + GetSingleSettingData().aiStrength + ","
                                                 + GetSingleSettingData().frameNum);
    }

	////////////////////////////////////////////////////
	// モード選択
	////////////////////////////////////////////////////
	/// <summary> モード選択アンカー </summary>
	[SerializeField][Header("モード選択アンカー")]
	private GameObject modeAnchor;
	/// <summary> モード選択ボタン /summary>
	[SerializeField][Header("モード選択ボタン")]
	private Transform[] modeBtn;
	/// <summary> モード選択フレーム </summary>
	[SerializeField][Header("モード選択フレーム")]
	private Transform modeSeleFrame;

	////////////////////////////////////////////////////
	// 敵強さ変更
	////////////////////////////////////////////////////
	/// <summary> 敵強さ暗転画像 </summary>
	[SerializeField][Header("敵強さ暗転画像")]
	private GameObject enemyStrengthFadeTex;
	/// <summary> 敵強さTextMeshPro </summary>
	[SerializeField][Header("敵強さTextMeshPro")]
	private TMPro.TextMeshPro[] enemyStrengthTextMeshPro;
    /// <summary> 敵強さボタンsprite>
    [SerializeField][Header("敵強さボタン")]
	private tk2dSlicedController enemyStrengthButton;
	/// <summary> 敵強さダイアログボタンアンカーリスト </summary>
	[SerializeField][Header("敵強さダイアログボタンアンカー")]
	private Transform[] enemyStrengttButtonList;
	/// <summary> 敵強さ選択フレーム </summary>
	[SerializeField][Header("敵強さ選択フレーム")]
	private Transform enemyStrengttSeleFrame;
	/// <summary> 敵強さ文字 </summary>
	[SerializeField][Header("敵強さ文字")]
	private TextMesh enemyStrengthText;
	// 敵強さのバッファ
	private int enemyStrengthBuf;

	/// <summary> 敵強さ文字配列 </summary>
	public static string[] EnemyStrengthTextList = new string[]{
		"とても弱い",
		"弱い",
		"普通",
		"強い",
		"とても強い"
	};

	////////////////////////////////////////////////////
	// プレイヤー人数選択
	////////////////////////////////////////////////////
	/// <summary> プレイヤー人数選択アンカー</summary>
	[SerializeField][Header("プレイヤー人数選択アンカー")]
	private GameObject playerNumSeleAnchor;
	/// <summary> プレイヤー人数ボタン </summary>
	[SerializeField][Header("プレイヤー人数ボタン")]
	private Transform[] playerNumBtn;
	/// <summary> プレイヤー人数ボタン選択フレーム</summary>
	[SerializeField][Header("プレイヤー人数ボタン選択フレーム")]
	private Transform playerNumSeleFrame;

	////////////////////////////////////////////////////
	// 射数選択
	////////////////////////////////////////////////////

	/// <summary> 射数選択アンカー </summary>
	[SerializeField][Header("射数選択アンカー")]
	private Transform shotNumSeleAnchor;
	/// <summary> 射数ボタン </summary>
	[SerializeField][Header("射数ボタン")]
	private Transform[] shotNumBtn;
	/// <summary> 射数ボタン選択フレーム </summary>
	[SerializeField][Header("射数ボタン選択フレーム")]
	private Transform shotNumSeleFrame;

    ////////////////////////////////////////////////////
    // 近的遠的選択
    ////////////////////////////////////////////////////

    /// <summary> 近的遠的射数選択アンカー </summary>
    [SerializeField][Header("近的遠的選択アンカー")]
    private Transform distanceSeleAnchor;
    /// <summary> 近的遠的ボタン </summary>
    [SerializeField][Header("近的遠的ボタン")]
    private Transform[] distanceBtn;
    /// <summary> 近的遠的ボタン選択フレーム </summary>
    [SerializeField][Header("近的遠的ボタン選択フレーム")]
    private Transform distanceSeleFrame;

    [SerializeField][Header("ページアンカー")]
	private GameObject[] pageAnchor;

    [SerializeField][Header("ボタンアンカー")]
    private GameObject[] buttonAnchor;

    /// <summary>
    /// Filled lazily by GetSingleSettingData and null until first use.
    /// </summary>
    SingleSettingData singleSettingData;
    string PREF_SINGLE_SETTING = "PREF_SINGLE_SETTING";

    /// <summary>
    /// 初期化時はON
    /// </summary>
    void OnEnable()
	{
		OpenLayer();

		AdManager.Instance.ShowFullScreen(0);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
		// The menu track is only restarted when it is not already playing, so moving between menu
		// screens keeps it running.
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true);
		}

		Init();
	}

	/// <summary>
	/// 終了時はOFF
	/// </summary>
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// Closing the layer leaves the same way as the return button, but without saving the
		// single settings.
		ReturnScene();
	}

	void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	bool IsActive()
	{
		// Button handlers use this to ignore taps unless this screen's LayerEnd is the current
		// layer-close callback.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	// 初期化
	void Init()
    {

		// Anchor visibility must be set before the SettingData calls below, because the mode,
		// strength and player-number cases only update while their anchor is active. Single mode
		// places the distance and shot rows at y 282 and 4; otherwise the player-number row is
		// shown and those rows move to 11 and -267.
		if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            modeAnchor.SetActive(true);
			playerNumSeleAnchor.SetActive(false);
			distanceSeleAnchor.SetLocalPositionY(282);
            shotNumSeleAnchor.SetLocalPositionY(4);
            buttonAnchor[0].SetActive(true);
            buttonAnchor[1].SetActive(false);
            // Only single mode restores saved settings; the other mode keeps whatever GameSaveData
            // already holds.
            LoadSingleSettingMemberNum();
        }
        else
        {
            modeAnchor.SetActive(false);
			playerNumSeleAnchor.SetActive(true);
			distanceSeleAnchor.SetLocalPositionY(11);
            shotNumSeleAnchor.SetLocalPositionY(-267);
            buttonAnchor[0].SetActive(false);
            buttonAnchor[1].SetActive(true);
        }

        // モード設定
        SettingData((int)ButtonType.MODE);
        // 敵強さ設定
        SettingData((int)ButtonType.ENEMY_STRENGTH);
        // プレイ人数選択
        SettingData((int)ButtonType.PLAYER_NUM);
        // 射数選択
        SettingData((int)ButtonType.SHOT_NUM);
        // 近的遠的選択
        SettingData((int)ButtonType.DISTANCE_NUM);

        pageAnchor[0].SetActive(true);
		pageAnchor[1].SetActive(false);
    }

	// GameSaveDataのデータを更新する番号
	void SettingData(int _type)
    {
        switch (_type)
        {
			case (int)ButtonType.MODE:
				if(modeAnchor.activeSelf)
				{
					// Member number is 1-based here, so member number 1 puts the frame on
					// modeBtn[0]. Resetting the local position and scale makes the frame sit
					// exactly on its new parent button.
					modeSeleFrame.parent = modeBtn[GameSaveData.GetMemberNum() - 1];
					modeSeleFrame.SetLocalPosition(0, 0, 0);
					modeSeleFrame.SetLocalScale(1, 1, 1);
					enemyStrengthFadeTex.SetActive(GameSaveData.IsSinglePlay());
				}
				break;

			case (int)ButtonType.ENEMY_STRENGTH:
				if (modeAnchor.activeSelf)
				{
					int enemyStrength = GameSaveData.GetAiStrength();
					// A stored strength of 5 is outside the five labels (indices 0 to 4), so it is
					// shown as index 2 and COMMON is saved in its place.
					if (enemyStrength == 5)
					{
						enemyStrength = 2;
						GameSaveData.SetAiStrength(GameDataParams.AiStrength.COMMON);
					}
					enemyStrengttSeleFrame.parent = enemyStrengttButtonList[enemyStrength];
					enemyStrengttSeleFrame.SetLocalPosition(0, 0, 0);
					enemyStrengttSeleFrame.SetLocalScale(1, 1, 1);

					for (int i = 0; i < enemyStrengthTextMeshPro.Length; ++i)
					{
						enemyStrengthTextMeshPro[i].gameObject.SetActive(false);
					}

					enemyStrengthTextMeshPro[enemyStrength].gameObject.SetActive(true);
					// The last character of the button's texture name is replaced by strength plus
					// 2, so strength 0 makes the name end in 2 and strength 4 makes it end in 6.
					enemyStrengthButton.TextureName = enemyStrengthButton.TextureName.Remove(enemyStrengthButton.TextureName.Length - 1, 1) + (enemyStrength + 2).ToString();
					// The label is only refreshed while the dialog page is hidden, which is why
					// ClickEnemyStrengthClose hides that page before calling here.
					if (!pageAnchor[1].activeSelf)
					{
						enemyStrengthText.text = "現在は「" + ColorPalet.ConvertColor(EnemyStrengthTextList[enemyStrength], "FFE71AFF") + "」に" + System.Environment.NewLine + "設定されています";
					}
				}
				break;

			case (int)ButtonType.PLAYER_NUM:
				if(playerNumSeleAnchor.activeSelf)
				{
					playerNumSeleFrame.parent = playerNumBtn[GameSaveData.GetMemberNum() - 1];
					playerNumSeleFrame.SetLocalPosition(0, 0, 0);
					playerNumSeleFrame.SetLocalScale(1, 1, 1);
				}
				break;

			case (int)ButtonType.SHOT_NUM:
                // Shot and distance values are used directly as 0-based button indices and are
                // refreshed in both modes, with no anchor check.
                shotNumSeleFrame.parent = shotNumBtn[GameSaveData.GetPlayShotNum()];
                shotNumSeleFrame.SetLocalPosition(0, 0, 0);
                shotNumSeleFrame.SetLocalScale(1, 1, 1);
                break;

			case (int)ButtonType.DISTANCE_NUM:
				distanceSeleFrame.parent = distanceBtn[GameSaveData.GetPlayDistanceNum()];
				distanceSeleFrame.SetLocalPosition(0, 0, 0);
				distanceSeleFrame.SetLocalScale(1, 1, 1);
				break;
		}
	}

	/// <summary>
	/// モード変更ボタン
	/// </summary>
	public void ClickModeNo(int _no)
	{
		if (!IsActive())
		{
			return;
		}

		// Button number _no is 0-based, so button 0 sets member number 1.
		GameSaveData.SetMemberNum(_no + 1);

		// モード設定
		SettingData((int)ButtonType.MODE);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// ダイアログを出す
	/// 敵の強さ変更
	/// </summary>
	public void ClickEnemyStrength()
	{
		if (!IsActive())
		{
			return;
		}

		// The current strength is kept so that closing the dialog with cancel can restore it.
		enemyStrengthBuf = GameSaveData.GetAiStrength();
		pageAnchor[0].SetActive(false);
		pageAnchor[1].SetActive(true);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// 敵の強さ変更の各ボタンのイベント
	/// </summary>
	/// <param name="_no"></param>
	public void ClickEnemyStrength(int _no)
	{
		// There is no IsActive check here: each dialog button applies its choice at once as a
		// preview, and SettingData moves the frame and swaps the shown text.
		GameSaveData.SetAiStrength(_no);
		// 敵の強さ設定
		SettingData((int)ButtonType.ENEMY_STRENGTH);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// 敵の強さ変更の各ボタンのイベント
	/// </summary>
	/// <param name="_no"></param>
	public void ClickEnemyStrengthClose(int _no)
	{
		// Closing with _no 0 restores the value kept on opening, and any other number keeps the
		// previewed one. The dialog page is hidden first so that SettingData also refreshes the
		// main-page label.
		pageAnchor[1].SetActive(false);
		if (_no == 0){
			GameSaveData.SetAiStrength(enemyStrengthBuf);
		}
		SettingData((int)ButtonType.ENEMY_STRENGTH);
		pageAnchor[0].SetActive(true);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// プレイヤー人数ボタンを押したら
	/// </summary>
	/// <param name="_no">0スタートのためそのままメンバー人数に設定</param>
	public void ClickPlayerNum(int _no)
	{
		if (!IsActive())
		{
			return;
		}

		// Unlike the mode buttons, _no is stored as the member number unchanged, so SettingData
		// selects playerNumBtn[_no - 1]; button 2 selects playerNumBtn[1].
		GameSaveData.SetMemberNum(_no);
        GameSaveData.SetPlayerNum(_no);

		// プレイヤー人数設定
		SettingData((int)ButtonType.PLAYER_NUM);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// 射数ボタンを押したら
	/// </summary>
	/// <param name="_no">射数の番号</param>
	public void ClickShotNum(int _no)
	{
		if (!IsActive())
		{
			return;
		}

		GameSaveData.SetPlayShotNum(_no);

		// 射数設定
		SettingData((int)ButtonType.SHOT_NUM);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// 近的遠的ボタンを押したら
	/// </summary>
	/// <param name="_no">近的遠的の番号</param>
	public void ClickDistanceNum(int _no)
	{
		if (!IsActive())
		{
			return;
		}

		GameSaveData.SetPlayDistanceNum(_no);

		// 近的遠的設定
		SettingData((int)ButtonType.DISTANCE_NUM);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// スタートボタンを押したら
	/// </summary>
	public void ClickStartButton()
	{
		if (!IsActive())
		{
			return;
		}

		// Single settings are saved before leaving, so the next Init can restore them.
		if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
		{
		    SaveSingleSettingMemberNum();
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.BALL_SELECT, LoadingManager.FADE_TYPE.OUT);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// ボタンを押したら
	/// ステージセレクト画面へ遷移
	/// </summary>
	public void ClickReturnButton()
	{
		if (!IsActive())
		{
			return;
		}

		if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            SaveSingleSettingMemberNum();
		}

		ReturnScene();
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	void ReturnScene()
    {
		// Both modes return to STAGE_SELECT.
		if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);
		}
		else
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);
		}
	}

}
