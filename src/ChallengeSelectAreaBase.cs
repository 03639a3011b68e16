/*
 * One page of the challenge select scroller. Awake builds a 2 by 3 grid of stage buttons, and
 * SetAreaData fills them for an area number, or shows a coming-soon page past the last area. The
 * page also handles the area lock, which can be bought with points through a dialog whose
 * callbacks run UnlockChallenge or NoUnlockArea. isPlayingUnlockAnim blocks repeat presses until
 * UnlockArea or NoUnlockArea clears it.
 */
using UnityEngine;

public class ChallengeSelectAreaBase : MonoBehaviour
{
	int ROW_NUM		= 2;
	int COLUMN_NUM	= 3;

	// 解放ポイント
	int CHALLENGE_UNLOCK_POINT = 2000;

	/// <summary>
	/// Offset between neighbouring buttons: each column steps 235 right and each row steps 349.5
	/// down. Button 4 (row 1, column 1) therefore sits at (235, -349.5, 0) locally.
	/// </summary>
	Vector3 BUTTON_GAP		= new Vector3 ( 235f, -349.5f, 0f );

	// メンバ
	ChallengeSelectButton[]		challengeSelectButton;
	[SerializeField,Header("ロックオブジェクト")]
	GameObject					lockObj;
	[SerializeField,Header("鍵画像")]
	GameObject					lockSprite;
	[SerializeField,Header("通常ページ")]
	GameObject					normalPage;
	[SerializeField,Header("カミングスーンページ")]
	GameObject					comingSoonPage;

	int							selectAreaNo;

	bool						isPlayingUnlockAnim = false;

	//セーブキー文字
	static string PREF_UNLOCK_CHALLENGE = "PREF_UNLOCK_CHALLENGE";

	/// <summary>
    /// ボタン生成場所のアンカー
    /// </summary>
    [SerializeField, Header("ボタン生成アンカー")]
    private Transform buttonCreateAnchor;

	/// <summary>
	/// コラボアプリ導線にしたいボタン
	/// </summary>
	[SerializeField, Header("コラボアプリ導線ボタン")]
	GameObject[] mCollaboAppButton;
    //各コラボボタンを表示するエリア番号（1始まり）
    readonly int[] mCollaboAreaNo = { 20, 4 };


    void Awake ()
	{
		CreatePage ();
	}
	/// <summary>
	/// ページ作成
	/// </summary>
	public void CreatePage ()
	{
		challengeSelectButton = new ChallengeSelectButton[ROW_NUM * COLUMN_NUM];

		// ボタン生成
        for (int row = 0; row < ROW_NUM; row++)
        {
            for (int column = 0; column < COLUMN_NUM; column++)
            {
                // Buttons are numbered row-major from 0 to 5, and the number is appended to the
                // clone's name. ChallengeSelectButton.Start reads the last character back as its
                // index, which only works while indices stay single-digit.
                int num = row * COLUMN_NUM + column;

                challengeSelectButton[num]
					= (UnityEngine.Object.Instantiate(Resources.Load("ChallengeStageButton"), buttonCreateAnchor.position, Quaternion.identity, buttonCreateAnchor) as GameObject).GetComponent<ChallengeSelectButton>();

                // 名前
                challengeSelectButton[num].name += num;

				challengeSelectButton [num].transform.SetLocalPosition ( BUTTON_GAP.x * column, BUTTON_GAP.y * ( row ), 0f );
			}
		}
	}


	public void SetAreaData ( int _areaNo )
	{
		selectAreaNo = _areaNo;

        ShowCollabo();

        // Area numbers at or above the area count get the coming-soon page. With 10 areas, index
        // 10 shows it, and the scene's right arrow can scroll to that index.
        if ( selectAreaNo >= SingletonCustom< ChallengeStageData >.Instance.GetAreaNum () )
		{
			normalPage.SetActive ( false );
			comingSoonPage.SetActive ( true );
		}
		else
		{
			normalPage.SetActive ( true );
			comingSoonPage.SetActive ( false );

			for ( int i = 0; i < challengeSelectButton.Length; i++ )
			{
				// サムネイルセット
				challengeSelectButton [ i ].SetThumbnail ( SingletonCustom< ChallengeStageData >.Instance.GetStagePrefab ( selectAreaNo, i ).GetThumbnail(), selectAreaNo, i );
			}

			// ロックセット
			lockObj.SetActive ( true );
			// The lock opens if GameSaveData.CheckChallengeUnlockNeedClear accepts the previous
			// area number, or if this area was bought. Area 0 passes -1 here, and the lines below
			// force area 0 open regardless.
			if ( GameSaveData.CheckChallengeUnlockNeedClear ( selectAreaNo - 1 ) || IsUnlockChallenge ( selectAreaNo ) )
			{
				lockObj.SetActive ( false );
			}

			//一番最初のページは常時解放
			if ( selectAreaNo == 0 )
			{
				lockObj.SetActive ( false );
			}

			// クリアマークセット
			for ( int i = 0; i < challengeSelectButton.Length; i++ )
			{
				challengeSelectButton [ i ].SetClear ( GameSaveData.IsChallengeClear ( selectAreaNo, i ) );
				// The split pin display is shown only for stages whose clear type is SPLIT, and it
				// receives their pin flags.
				challengeSelectButton [ i ].SetSplit
                (
                    SingletonCustom< ChallengeStageData >.Instance.GetStagePrefab(_areaNo, i).clearType == ChallengeData.ClearType.SPLIT,
                    SingletonCustom<ChallengeStageData>.Instance.GetStagePrefab( _areaNo, i ).isPin
                );
            }
		}
	}

    /// <summary>
    /// コラボボタンの該当箇所を表示
    /// </summary>
    void ShowCollabo()
    {
        for (int i = 0; i < mCollaboAppButton.Length; i++)
        {
            mCollaboAppButton[i].SetActive(false);
        }

        for (int i = 0; i < mCollaboAreaNo.Length; i++)
        {
            // Collabo area numbers are 1-based while selectAreaNo is 0-based, so entry 20 matches
            // page index 19. Button i pairs with entry i, and at most one button is re-shown after
            // all are hidden.
            if (mCollaboAreaNo[i] - 1 == selectAreaNo)
            {
                mCollaboAppButton[i].SetActive(true);
                return;
            }
        }
    }


	/// <summary>
	/// ロックボタン押下
	/// </summary>
	public void ClickLockButton ()
	{
		// スクロール中 or 非アクティブ時は無効
		if ( SingletonCustom<Scene_ChallengeSelect >.Instance.GetScrollManager().IsButtonInvalid()
		  || ! SingletonCustom<Scene_ChallengeSelect >.Instance.IsActive() )
		{
			return;
		}

		// たまに押せるバグ対策
		if ( isPlayingUnlockAnim )
		{
			return;
		}

		// ポイント解放ならポイント確認してよければ減算して開放
		// 　　　　　　  足りなければ足りない旨表示
		if ( GameSaveData.GetHavePoint () >= CHALLENGE_UNLOCK_POINT )
		{
			SingletonCustom<DM>.Instance.OpenDialog ( DM.PARAM_LIST.DIALOG_TEXT, CHALLENGE_UNLOCK_POINT + "Pを消費してエリア" + System.Environment.NewLine + "を解放しますか？"
								   , DM.PARAM_LIST.BUTTON_TEXT, DM.List ( new string[] { "はい", "いいえ" } )
								   , DM.PARAM_LIST.CALL_BACK, DM.List ( new System.Action[] { UnlockChallenge, NoUnlockArea } ) );
			// Set after opening the purchase dialog, so the lock stays inert until UnlockArea
			// finishes the animation or the player declines through NoUnlockArea.
			isPlayingUnlockAnim = true;
		}
		else
		{
			// When points are short, the dialog offers OpenPointGet instead; its second button has
			// no callback and leaves the flag untouched.
			SingletonCustom<DM>.Instance.OpenDialog ( DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + System.Environment.NewLine + "無料でポイントを" + System.Environment.NewLine + "獲得しますか？"
								   , DM.PARAM_LIST.BUTTON_TEXT, DM.List ( new string[] { "はい", "いいえ" } )
								   , DM.PARAM_LIST.CALL_BACK, DM.List ( new System.Action[] { OpenPointGet, null } ) );
		}

		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	public void UnlockChallenge ()
	{
		// The unlock flag is saved before points are deducted. The lock object itself is hidden
		// only later, in UnlockArea.
		SetUnlockChallenge ( selectAreaNo );

		GameSaveData.ReduceHavePoint ( CHALLENGE_UNLOCK_POINT );
		SingletonCustom<Scene_ChallengeSelect> . Instance.UpdatePointDisplay();

		AnimationUnlock();
	}
	
	void AnimationUnlock ()
	{
		iTween.ShakePosition ( lockSprite, iTween.Hash ( "x", 5f, "y", 5f, "delay", 0.3f, "time", 1f ) );

		// Invoke looks UnlockArea up by its name string, so the name and the method must stay in
		// step. The 1.5 seconds covers the shake's 0.3 second delay plus its 1 second run.
		Invoke ("UnlockArea", 1.5f);
	}

	void UnlockArea ()
	{
		isPlayingUnlockAnim = false;
		
		lockObj.SetActive ( false );

		// 演出再生
		SingletonCustom< Scene_ChallengeSelect >.Instance . PlayUnlockEffect();
	}
	void NoUnlockArea ()
	{
		isPlayingUnlockAnim = false;
	}
	public void OpenPointGet ()
	{
		SingletonCustom< PointGetManager >.Instance . OpenDialog ();
		
		SingletonCustom< AudioManager >.Instance . SePlay ( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	void CompleteVideoAd ( bool _success )
	{
		if ( _success )
		{
			GameSaveData.AddHavePoint ( 100 );
			SingletonCustom< PointGetProduction >.Instance . Play ( 100 );

			SingletonCustom< Scene_ChallengeSelect > .Instance.UpdatePointDisplay();
		}
		else
		{
		}

		if ( SingletonCustom<AudioManager > .Instance.IsSound() )
		{
			SingletonCustom<AudioManager > .Instance.BgmPlay ( AudioManager.BGM_INDEX.MENU, true );
		}	
	}

	// 開放確認
	public static bool IsUnlockChallenge ( int _areaNo )
	{
		// Each area has its own PlayerPrefs key: the prefix with the area number appended. A
		// missing key reads as 0, which means locked.
		bool isUnlock = ( PlayerPrefs.GetInt ( PREF_UNLOCK_CHALLENGE + _areaNo, 0 ) == 1 );

		return isUnlock;
	}
	// 開放セット
	public static void SetUnlockChallenge ( int _areaNo )
	{
		// Save writes the flag to disk immediately instead of waiting for the application to quit.
		PlayerPrefs.SetInt ( PREF_UNLOCK_CHALLENGE + _areaNo, 1 );
		PlayerPrefs.Save ();
	}

	public bool IsPlayingUnlockAnim ()
	{
		return this.isPlayingUnlockAnim;
	}

    /// <summary>
    /// コラボアプリ導線ボタン押下
    /// </summary>
    public void ClickCollaboAppButton()
    {
        for (int i = 0; i < mCollaboAreaNo.Length; i++)
        {
            if (mCollaboAreaNo[i] - 1 == selectAreaNo)
            {
                string url;
                // The house-ad entry depends on the collabo slot: slot 0 opens appDataList index
                // 8, slot 1 opens index 20, and any other slot opens index 0.
                switch (i)
                {
                    case 0:
                        url = SingletonCustom<HouseAdManager>.Instance.appDataList[8].GetUrl();
                        break;
                    case 1:
                        url = SingletonCustom<HouseAdManager>.Instance.appDataList[20].GetUrl();
                        break;
                    default:
                        url = SingletonCustom<HouseAdManager>.Instance.appDataList[0].GetUrl();
                        break;
                }

                Application.OpenURL(url);

                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            }
        }
    }
}
