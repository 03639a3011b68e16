/*
 * Controls the challenge area select screen. Start builds the looping page scroller once, and each
 * Resume registers LayerEnd as the current layer's close handler. IsActive compares against that
 * handler to gate every click. Pages are filled through PageUpdate, or directly on the centre page
 * on later resumes, and Update keeps the area label and arrows in step with the scroll anchor.
 */
using UnityEngine;
using TMPro;


public class Scene_ChallengeSelect : SingletonCustom<Scene_ChallengeSelect>
{
	[SerializeField,Header ("スクロール")]
	ScrollManager						scrollManager;
	[SerializeField,Header ("所持ポイント")]
	HavePointDisplay					pointDisplay;
	[SerializeField]
	NumberSpriteManager					havePoint;
	[SerializeField,Header ("エリア数")]
	TextMeshPro						areaNum;

	[SerializeField, Header ("右矢印画像")]
	GameObject							rightArrow;
	[SerializeField, Header ("右矢印2画像")]
	GameObject							rightDoubleArrow;	// 次のエリアに行かないがまだ存在する場合
	[SerializeField, Header ("左矢印画像")]
	GameObject							leftArrow;
	[SerializeField, Header ("左矢印2画像")]
	GameObject							leftDoubleArrow;

	[SerializeField, Header ("アンロックエフェクト")]
	ParticleSystem							unlockEffect;

	bool								isInit = false;

	[SerializeField, Header("ループスクロール")]
	LoopScrollManager					loopScrollManager;

	public override void Resume ()
	{
		base.Resume ();

		// Menu music is restarted only when returning from a challenge stage.
		if ( SingletonCustom<SceneManager>.Instance.CheckPrevScene ( SceneManager.SceneType.CHALLENGE ) )
		{
			SingletonCustom<AudioManager>.Instance.BgmStop ( AudioManager.BGM_INDEX.MAX_NUM );
			SingletonCustom<AudioManager>.Instance.BgmPlay ( AudioManager.BGM_INDEX.MENU, true );
		}

		OpenLayer ();

		// 広告表示
		AdManager.Instance.ShowFullScreen(0);
		AdManager.Instance.ShowBanner ( AdManager.BANNER_POS.BOTTOM );

		// ポイント表記
		pointDisplay.UpdateDisplay ();
		// Skipped until Start has built the scroller. After that, the centre page is refilled on
		// each resume for the current anchor, so changes to the save data show.
		if ( isInit )
		{
			// 更新かかった場合起動する
			loopScrollManager.GetCenterObj().GetComponent<ChallengeSelectAreaBase>().SetAreaData ( scrollManager.GetNowAnchorNo () );
		}
	}

	void LayerEnd ( SceneManager.LayerCloseType _closeType )
	{
		ReturnScene ();
	}

	void OpenLayer ()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack ( LayerEnd );
	}
	public bool IsActive ()
	{
		// Active only while this scene's LayerEnd is the current close callback. Any other
		// registered callback makes every click handler here return early.
		return ( SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack () == LayerEnd );
	}

	void Start ()
	{
		// スクロールの初期化だけかかる
		// ボタンの初期化
		// ページの初期化は	Resume ->	SetAreaData
		if ( !isInit )
		{
			Debug.Log ( "初期化" );
			loopScrollManager.Init ( SingletonCustom<ChallengeStageData>.Instance.GetAreaNum (), Resources.Load<GameObject> ( "ChallengeSelectAreaBase" ), PageUpdate );
			isInit = true;
		}
	}

	/// <summary>
	/// プレハブ更新
	/// </summary>
	void PageUpdate ( int _areaNo, GameObject _pageObj )
	{
		_pageObj.GetComponent<ChallengeSelectAreaBase>().SetAreaData ( _areaNo );
	}

	/// <summary>
	/// ボタン押下
	/// </summary>
	/// <param name="_buttonNo"></param>
	public void ClickStageButton ( int _buttonNo )
	{
		if ( !IsActive () )
		{
			return;
		}

		if ( scrollManager.IsButtonInvalid () )
		{
			return;
		}

		//エリアNOとステージNOをセーブデータに格納
		GameSaveData.SetSelectChallengeAreaNo ( scrollManager.GetNowAnchorNo () );
		GameSaveData.SetSelectChallengeStageNo ( _buttonNo );

		SingletonCustom<SceneManager>.Instance.NextScene ( SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT );

		SingletonCustom<AudioManager>.Instance.SePlay ( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	/// <summary>
	/// ロック押下
	/// </summary>
	public void ClickLockButton ()
	{
		if ( !IsActive () )
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay ( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	void Update ()
	{
		scrollManager.SetDisableFlg(!IsActive());

		//スクロールの状況でエリアナンバーを更新
		areaNum.text = ( scrollManager.GetNowAnchorNo () + 1 ).ToString ();

		// 左右矢印表示切替
		// 左矢印
		leftArrow.SetActive ( scrollManager.GetNowAnchorNo () != 0 );
		leftDoubleArrow.SetActive ( leftArrow.activeSelf );

		// 右矢印
		rightArrow.SetActive ( scrollManager.GetNowAnchorNo () != SingletonCustom<ChallengeStageData>.Instance.GetAreaNum () );
		rightDoubleArrow.SetActive ( rightArrow.activeSelf );
	}

	public void ClickTitleButton ()
	{
		if ( !IsActive () )
		{
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene ( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT );

		SingletonCustom<AudioManager>.Instance.SePlay ( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	//フェードアウトしてタイトルに戻る
	void ReturnScene ()
	{
		//タイトルへ
		SingletonCustom<SceneManager>.Instance.NextScene ( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT );
	}


    /// <summary>
    /// 引数は進めたい数値
    /// </summary>
    public void ClickRightArrow(int _num)
    {
        if (!IsActive())
        {
            return;
        }

        // ゼロからスタートとしているので0を返す場合があり
        scrollManager.ForcingMove(Mathf.Min(scrollManager.GetNowAnchorNo() + _num, SingletonCustom<ChallengeStageData>.Instance.GetAreaNum()));

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickLeftArrow(int _num)
    {
        if (!IsActive())
        {
            return;
        }
        // ゼロからスタートとしているので0を返す場合があり
        scrollManager.ForcingMove(Mathf.Max(0, scrollManager.GetNowAnchorNo() - _num));

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    void CallBackScroll ()
	{
	}

	/// <summary>
	/// スクロール取得
	/// </summary>
	/// <returns></returns>
	public ScrollManager GetScrollManager ()
	{
		return scrollManager;
	}

	/// <summary>
	/// ポイント表記更新
	/// </summary>
	public void UpdatePointDisplay ()
	{
		pointDisplay.UpdateDisplay ();
	}

	/// <summary>
	/// アンロック演出
	/// </summary>
	public void PlayUnlockEffect ()
	{
		unlockEffect.Play ();
	}

	//デバッグ用：ステージ開放
	public void DebugAreaOpen()
	{
		for ( int i = 0; i < SingletonCustom<ChallengeStageData>.Instance.GetAreaNum(); i++ )
        {
            // Marks every stage of every area as cleared, then reloads this scene so the pages
            // reread the save data.
            for ( int a = 0; a < ChallengeData.STAGE_ONESET_NUM; a++ )
            {
				GameSaveData.SetChallengeClearData ( i, a );
			}
		}

        //遷移だけする
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT);

    }

	public void DebugAddPoint()
	{
		GameSaveData.AddHavePoint( 1000 );
		// Refreshes the separate havePoint number sprite, not pointDisplay.
		havePoint.SetNumber(GameSaveData.GetHavePoint().ToString(),-1,-1,NumberSpriteManager.FONT_TYPE.MAX,NumberSpriteManager.SPRITE_TYPE.MAX);
	}
}
