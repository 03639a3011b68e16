/*
 * Runs an online-mode selection screen where the player browses bow-and-arrow models and confirms
 * one. Show slides the panels in, saves the current pick in workPen for cancelling, builds or
 * refreshes the scrollable buttons through SettingData, and then displays the picked model. A
 * button tap goes through ClickSelectButton to ChangeColor, CreateSelectBall and
 * ChangeSelectFrame. These all read and write sceneOnline.myData.kindPen and penColor as shared
 * state. CreateSelectBall caches one model per number and refreshes the name, gauges and rarity
 * icons, while Update turns the model by drag or by auto-rotation. ClickReturn restores the saved
 * pick and ClickChange keeps the new pick only if it is unlocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine.UI;

public class OnlineSelect : MonoBehaviour
{
	[SerializeField] private GameObject Frame;

	[SerializeField] Scene_Online sceneOnline;

	[SerializeField] OnlineSelectList[] onlineSelectList;

	/// <summary>
	/// Numbers shown by the paged slot list: slot i on the current page shows openPenList[i + page
	/// * 12].
	/// </summary>
	public List<int> openPenList;

	/// <summary>
	/// Holds kindPen as it was when Show ran; ClickReturn writes it back, so any model previewed
	/// during the visit is discarded on return.
	/// </summary>
	int workPen;// キャンセル処理用

	/// <summary>
	/// Current page of the slot list; the arrow handlers keep it within 0 to pageMax, wrapping or
	/// clamping at either end.
	/// </summary>
	int page;
	int pageMax;

	[SerializeField] MeshRenderer selectObjRenderer;

	[SerializeField] GameObject textFrame;
	[SerializeField] GameObject eraserFrame;
	[SerializeField] GameObject buttonFrame;
	[SerializeField] GameObject selectAnchor;

	[SerializeField] Transform selectRacketAnchor;
	[SerializeField] BowAndArrowListManager ballListManager;
	[Header("回転速度")]
	[SerializeField] float ROT_SPEED = 0.5f;
	/// <summary>
	/// While auto-rotation is on, Update counts this down each frame, and rotation starts only once
	/// it drops below zero.
	/// </summary>
	private float rotIntervalTime;

	[Header("タッチ範囲")]
	[SerializeField] GameObject hitCheckArea;
	bool isTouch;
	bool isAutoRot;

	[Header("弓矢名テキスト")]
	[SerializeField] TextMeshPro nameText;

	[Header("レア度")]
	[SerializeField] tk2dSpriteController[] rarity;

	private Vector3[] rarityDefaultPos = new Vector3[5];

	[Header("パラメータ(スピード)")]
	[SerializeField]
	ParamGauge speedGauge;		///< 速さのゲージ
	const float SPEED_ANIM_TIME = 0.3f;	///< 速さが伸びるアニメーションの所要時間

	[Header("パラメータ(コントロール)")]
	[SerializeField]
	ParamGauge controlGauge;	///< コントロールのゲージ
	const float CONTROL_ANIM_TIME = 0.3f;	///< コントロールが伸びるアニメーションの所要時間

	const float RARITY_ANIM_TIME = 0.25f;		///< レアリティ表示のアニメーションの所要時間
	const float RARITY_ANIM_INTERVAL = 0.08f;	///< レアリティ表示のアニメーションの間隔
	int nowAnimRarityNo;

	const float THROW_PARAM_ANIM_INTERVAL = 0.05f;				///< ステータスアニメーションのインターバル

	[Header("ボタン縦横幅")]
	[SerializeField] private Vector2 BUTTON_POS_GAP = new Vector2( 172.0f, 177.5f ) ;

	[Header("選択ボタンアンカー")]
	[SerializeField]
	private Transform	selectButtonAnchor	= null ;

	[Header("選択ボタンプレハブ")]
	[SerializeField]
	private BallSelectButton	selectButtonPre		= null ;
	
	/// <summary>
	/// Stays null until the first SettingData call, and that null check decides between building
	/// the buttons and only refreshing them. Its index is a display position, not a ball number;
	/// GetSelectOrder maps one to the other.
	/// </summary>
	private BallSelectButton[]	selectButton		= null ;	// 生成した各弓矢ボタン

	[Header("スクロール")]
	[SerializeField]
	private ScrollManager		scrollManager		= null ;	// スクロール処理

	[Header("選択フレーム")]
	[SerializeField]
	private Transform			selectFrame			= null ;	// 現在、選択されている弓矢ボタンのフレーム
	/// <summary>
	/// Ball number for the display position being processed, reused as scratch by the loops in
	/// SettingData.
	/// </summary>
	private int					selectNoTemp		= 0 ;		// フレームの親を切り替える操作に利用する一時変数

	// 選択画面での表示用
	GameObject[] selectPenObj = new GameObject[GameDataParams.GetBallNum()];

	///////////////////////////////////////////////////////
	// UIボタンとの紐づけ
	///////////////////////////////////////////////////////
	void SettingData()
	{
		// 作成時のみ実行
		if( selectButton == null )
		{
			// Sized to the ball count, like selectPenObj, so every ball gets one button. The
			// scroll end set next is -count * gap.x - anchorX * 2 - gap.x / 2; for example, 10
			// buttons with the default gap of 172 and an anchor x of 0 give -1806.
			this.selectButton	= new BallSelectButton[ GameDataParams.GetBallNum() ] ;

			// スクロールバーの制御を紐付け
			scrollManager.SetEndAnchorPos( -this.selectButton.Length * BUTTON_POS_GAP.x - selectButtonAnchor.localPosition.x * 2.0f - BUTTON_POS_GAP.x / 2.0f,
										   0.0f, 0.0f ) ;		// スクロールの最大値を指定

			// mCalcVector3 is a shared scratch vector, so z is cleared once here and only x and y
			// are rewritten inside the loop.
			CalcManager.mCalcVector3.z = 0.0f;
			// 全ての弓矢データをセット
			for( int i = 0; i < selectButton.Length; i++ )
			{
				// With the default gap, button i sits at x = i * 172 and y = -88.75 relative to
				// the anchor, so button 3 is at (516, -88.75).
				CalcManager.mCalcVector3.x = i * BUTTON_POS_GAP.x;
				CalcManager.mCalcVector3.y = BUTTON_POS_GAP.y / -2.0f;

				selectButton[ i ]	= UnityEngine.Object.Instantiate( selectButtonPre,
																	  selectButtonAnchor.position + CalcManager.mCalcVector3,
																	  Quaternion.identity ) ;
				// Assigning transform.parent keeps the world position given to Instantiate, so the
				// button stays at its laid-out spot under the anchor.
				selectButton[ i ].transform.parent	= this.selectButtonAnchor ;

				// Buttons are laid out in GetSelectOrder order, so position i shows whichever ball
				// that order puts there.
				selectNoTemp = SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[ i ] ;

				// Passes the display position, the ball number, its thumbnail, ClickSelectButton
				// as the tap callback, whether the base colour is unlocked, and the count of other
				// unlocked colours.
				selectButton[ i ].SetData( i,
										   selectNoTemp,
										   SingletonCustom<BowAndArrowListManager>.Instance.GetThumbnailSprite( selectNoTemp ),
										   ClickSelectButton,
										   GameSaveData.IsUnlockBall( selectNoTemp, GameSaveData.RACKET_COLOR_TYPE.COLOR_0 ),
										   GameSaveData.GetUnlockRacketOtherColorNum( selectNoTemp ) ) ;
			}
		}
		// 作成済みなら選択中のボタンのみ
		else
		{
			// On later shows the buttons already exist, so only the frame is moved onto the button
			// whose ball matches the current kindPen.
			for( int i = 0; i < this.selectButton.Length; i++ )
			{
				// スクロール後の順番から選択されている弓矢と一致するか判定
				if( BowAndArrowListManager.Instance.GetSelectOrder()[ i ] == this.sceneOnline.myData.kindPen )
				{
					// 選択フレームの位置を変更
					this.ChangeSelectFrame( i ) ;
					break ;
				}
			}

			// 解放状態を再設定
			for( int i = 0 ; i < this.selectButton.Length ; ++i )
			{
				// Unlock flags are read again from save data each time the screen opens, so the
				// buttons reflect current save data.
				this.selectNoTemp = BowAndArrowListManager.Instance.GetSelectOrder()[ i ] ;

				this.selectButton[ i ].SetUnlockData( GameSaveData.IsUnlockBall( this.selectNoTemp, GameSaveData.RACKET_COLOR_TYPE.COLOR_0 ),
													  GameSaveData.GetUnlockRacketOtherColorNum( this.selectNoTemp ) ) ;
			}
		}

		// スクロールバーを表示
		scrollManager.ShowScrollBar( true ) ;

	}

	/// <summary>
	///	フレームを弓矢ボタンの中へ切り替え
	/// </summary>
	/// <param name="_buttonNo"></param>
	private void ChangeSelectFrame( int _buttonNo )
	{
		// Parenting the frame to the button makes it move with the scrolled list. The local reset
		// that follows centres it on the button at unit scale, whatever its previous parent was.
		selectFrame.parent	= selectButton[ _buttonNo ].Button().transform ;		// フレームの親をボタンの子供に切り替える

		// ローカル座標を0、スケールを1に
		selectFrame.SetLocalPosition( 0.0f, 0.0f, 0.0f ) ;
		selectFrame.SetLocalScale( 1.0f, 1.0f, 1.0f ) ;
	}


	public void ClickSelectButton( int _buttonNo, int _ballNo )
	{
		// Taps are ignored while Frame is inactive.
		if( IsActive() == false )
		{
			return;
		}

		// Also ignored while the scroll manager marks buttons invalid, so a drag that ends over a
		// button does not select it.
		if( scrollManager.IsButtonInvalid() == true )
		{
			return;													// スクロール中は操作無効
		}

		// 解放されていない選択中の弓矢ならダイアログ表示
		if( selectButton[ _buttonNo ].IsUnlock() == false && _ballNo == sceneOnline.myData.kindPen )
		{
			// A locked ball can still be previewed: the first tap goes to the else branch and
			// makes it kindPen, and only a second tap on the same locked ball opens this dialog.
			// The text comes from BALL_UNLOCK_DESC when it has an entry for the ball, otherwise a
			// generic gacha message is shown.
			if( GameDataParams.BALL_UNLOCK_DESC.ContainsKey( _ballNo ) )
			{
				SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.BALL_UNLOCK_DESC[_ballNo]) ;
			}
			else
			{
				SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + Environment.NewLine + "解放されます");
			}
		}
		else
		{
			// 色変更
			ChangeColor(_ballNo);
			// ChangeColor must run first, because it compares the tapped ball with the old
			// kindPen, which CreateSelectBall then overwrites. For example, with kindPen 3 and
			// penColor 0, tapping ball 3 with COLOR_1 unlocked sets penColor to 1 and recolours
			// the cached model, while tapping ball 5 resets penColor to 0 and shows model 5.
			CreateSelectBall(_ballNo);

			// 選択フレーム切り替え
			ChangeSelectFrame(_buttonNo);
		}

		// タップ音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
	}

	//戻る
	void ClickReturn()
	{
		// The tap sound plays even when the network check below blocks the action.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		//戦闘中なら戻れない（呼べない）処理
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
		{
			return;
		}
		// Discards the previewed ball by restoring the value saved in Show before returning to the
		// profile.
		sceneOnline.myData.kindPen = workPen;
		sceneOnline.ToProfile(0.5f);
	}

	//弓矢変更
	void ClickChange()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		// 戦闘中なら戻れない（呼べない）処理
		if( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true )
		{
			return ;
		}

		// 解放されていない弓矢が選択中ならダイアログ表示
		if( CheckUnlock( sceneOnline.myData.kindPen ) == false )
		{
			OpenDialogSeleCanNotUse();
			return ;
		}
		sceneOnline.ToProfile(0.5f);
	}

	/// <summary>
	///	指定された弓矢が解放済みかどうか取得
	/// </summary>
	/// <param name="_racketNo"></param>
	/// <returns></returns>
	private bool CheckUnlock( int _racketNo )
	{
		// Finds the ball's display position and returns that button's unlock flag; it returns
		// false when no position holds the ball.
		for( int i = 0 ; i < this.selectButton.Length ; ++i )
		{
			if( BowAndArrowListManager.Instance.GetSelectOrder()[ i ] == _racketNo )
			{
				return this.selectButton[ i ].IsUnlock() ;
			}
		}

		return false ;
	}

	private void OpenDialogSeleCanNotUse()
	{
		SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT,
												 "解放されていない弓矢が" + Environment.NewLine + "選択されています" ) ;
	}

	//右矢印を押された処理
	void ClickArrowRight()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		this.page++;
		// Single step right wraps past the last page back to 0.
		if (this.page > this.pageMax)
		{
			this.page = 0;
		}
		this.ChangePage();
	}

	//右矢印(2個送り)を押された処理
	void ClickArrowRight2()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		// A double step stops on the last page before wrapping. For example, with pageMax 3, page
		// 2 becomes 4, which is clamped to 3; from page 3 it becomes 5, and since it started on
		// the last page it wraps to 0.
		int before = this.page;
		this.page+=2;
		if (this.page > this.pageMax)
		{
			if (before == this.pageMax)
			{
				this.page = 0;
			}
			else
			{
			this.page = this.pageMax;
			}
		}
		this.ChangePage();
	}

	//左矢印を押された処理
	void ClickArrowLeft()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		this.page--;
		if (this.page < 0)
		{
			this.page = this.pageMax;
		}
		this.ChangePage();
	}

	//左矢印(2個送り)を押された処理
	void ClickArrowLeft2()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
		// Mirror of the double right step: with pageMax 3, page 1 clamps to 0, and only a step
		// taken from page 0 wraps to page 3.
		int before = this.page;
		this.page-=2;
		if (this.page < 0)
		{
			if (before == 0)
			{
				this.page = this.pageMax;
			}
			else
			{
				this.page = 0;
			}
		}
		this.ChangePage();
	}

	//ページめくり
	void ChangePage()
	{
		// The highlight is hidden first and shown again only if the selected pen appears on this
		// page. Slot i shows list entry i + page * 12, so on page 2 slot 3 shows entry 27. A slot
		// stays inactive when that entry lies past EraserTable or openPenList.
		this.selectObjRenderer.enabled = false;
		for (int i = 0; i < this.onlineSelectList.Length; i++)
		{
			this.onlineSelectList[i].gameObject.SetActive(false);

			int listIndex = i+this.page*12;
			if (OnlineEraserSetting.EraserTable.Length <= listIndex)
			{
				continue;
			}

			if (this.openPenList.Count <= listIndex)
			{
				continue;
			}

			this.onlineSelectList[i].gameObject.SetActive(true);
			this.onlineSelectList[i].SetRacket(openPenList[listIndex]);
			
			// On a match, the highlight moves to the slot's x and y but keeps its own z.
			if ((this.onlineSelectList[i].index == this.sceneOnline.myData.kindPen) == true)
			{
				Debug.Log("index:" + listIndex);

				this.selectObjRenderer.enabled = true;
				this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[i].transform.position.x, this.onlineSelectList[i].transform.position.y, this.selectObjRenderer.transform.position.z);
			}
		}
	}

	public void Show()
	{
		// Frame must be activated before anything else, because IsActive, and through it
		// ClickSelectButton, depends on it.
		Frame.SetActive(true);
		ShowInit();

		// The panels are first placed off screen by ShowInit, and the slide-in starts after a
		// half-second delay.
		Invoke("ShowInvoke", 0.5f);

		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.SELECT;

		// The pick is saved before SettingData and CreateSelectBall run, since CreateSelectBall
		// writes kindPen.
		workPen = sceneOnline.myData.kindPen;
		// SettingData must come before CreateSelectBall and the loop below, because both iterate
		// selectButton, which it creates on the first show.
		SettingData();

		// 選択された弓矢表示
		CreateSelectBall( sceneOnline.myData.kindPen ) ;

		// 選択されている弓矢が見えていなければスクロールする
		for( int i = 0 ; i < selectButton.Length ; ++i )
		{
			//スクロール後の順番から選択されている弓矢と一致するか判定
			if( sceneOnline.myData.kindPen == BowAndArrowListManager.Instance.GetSelectOrder()[ i ] )
			{
				// 4以上の場合、一定値分スクロール
				if( i >= 4 )
				{
					// The first four positions are left unscrolled. Position 6 with the default
					// gap scrolls to -1032, applied 0.1 seconds later by _SetScrollPos.
					StartCoroutine( _SetScrollPos( -i * BUTTON_POS_GAP.x, 0.1f ) ) ;
				}
				break ;
			}
		}
	}

	// 指定時間後にスクロールバーをセット
	private IEnumerator	_SetScrollPos( float _offset, float _time )
	{
		// Waits the given seconds and then applies the offset as the scroll object's x.
		yield return new WaitForSeconds( _time ) ;

		scrollManager.SetScrollObjPos( _offset, 0.0f, 0.0f ) ;
	}


	/// <summary>
	/// The off-screen start positions match the targets of Hide, so showing and hiding move the
	/// panels between the same two points.
	/// </summary>
	void ShowInit()
	{
		textFrame.transform.localPosition = new Vector3(0, 400, textFrame.transform.localPosition.z);
		eraserFrame.transform.localPosition = new Vector3(0, 640, eraserFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
		selectAnchor.transform.localPosition = new Vector3(0, -800, selectAnchor.transform.localPosition.z);
	}

	/// <summary>
	/// Slides each panel to its on-screen spot over 0.4 seconds; the selection anchor settles at y
	/// -45.4 rather than 0.
	/// </summary>
	void ShowInvoke()
	{
		iTween.MoveTo(textFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(selectAnchor, iTween.Hash("x", 0, "y", -45.4f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// The panels slide out over 0.4 seconds, while time only sets the delay before Frame is
	/// deactivated by HideInvoke.
	/// </summary>
	public void Hide(float time)
	{
		iTween.MoveTo(textFrame, iTween.Hash("x", 0, "y", 400f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 640f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(selectAnchor, iTween.Hash("x", 0, "y", -800f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Invoke("HideInvoke", time);
	}

	void HideInvoke()
	{
		this.Frame.gameObject.SetActive(false);
	}

	/// <summary>
	/// ClickList0 to ClickList11 are identical except for the slot index, matching the 12 slots per
	/// page. Each one applies the slot's number through ChangeColor and CreateSelectBall and moves
	/// the highlight onto that slot, keeping its z.
	/// </summary>
	void ClickList0()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[0].GetIndex());
		CreateSelectBall(onlineSelectList[0].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[0].transform.position.x, this.onlineSelectList[0].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList1()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[1].GetIndex());
		CreateSelectBall(onlineSelectList[1].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[1].transform.position.x, this.onlineSelectList[1].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList2()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[2].GetIndex());
		CreateSelectBall(onlineSelectList[2].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[2].transform.position.x, this.onlineSelectList[2].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList3()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[3].GetIndex());
		CreateSelectBall(onlineSelectList[3].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[3].transform.position.x, this.onlineSelectList[3].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList4()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[4].GetIndex());
		CreateSelectBall(onlineSelectList[4].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[4].transform.position.x, this.onlineSelectList[4].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList5()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[5].GetIndex());
		CreateSelectBall(onlineSelectList[5].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[5].transform.position.x, this.onlineSelectList[5].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList6()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[6].GetIndex());
		CreateSelectBall(onlineSelectList[6].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[6].transform.position.x, this.onlineSelectList[6].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList7()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[7].GetIndex());
		CreateSelectBall(onlineSelectList[7].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[7].transform.position.x, this.onlineSelectList[7].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList8()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[8].GetIndex());
		CreateSelectBall(onlineSelectList[8].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[8].transform.position.x, this.onlineSelectList[8].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList9()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[9].GetIndex());
		CreateSelectBall(onlineSelectList[9].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[9].transform.position.x, this.onlineSelectList[9].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList10()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[10].GetIndex());
		CreateSelectBall(onlineSelectList[10].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[10].transform.position.x, this.onlineSelectList[10].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	void ClickList11()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeColor(onlineSelectList[11].GetIndex());
		CreateSelectBall(onlineSelectList[11].GetIndex());

		this.selectObjRenderer.transform.position = new Vector3(this.onlineSelectList[11].transform.position.x, this.onlineSelectList[11].transform.position.y, this.selectObjRenderer.transform.position.z);
	}

	/// <summary>
	/// Colour 1 is chosen only when it is unlocked and the ball is already the current kindPen.
	/// Repeated taps on the same ball toggle between 0 and 1, any other stored value falls back to
	/// 0, and choosing a different ball always resets to 0.
	/// </summary>
	void ChangeColor(int index)
	{
		if (GameSaveData.IsUnlockBall(index, GameSaveData.RACKET_COLOR_TYPE.COLOR_1) == false)
		{
			this.sceneOnline.myData.penColor = 0;
			return;
		}

		if (index != this.sceneOnline.myData.kindPen)
		{
			this.sceneOnline.myData.penColor = 0;
			return;
		}

		//色違い
		if (this.sceneOnline.myData.penColor == 0)
		{
			if (GameSaveData.IsUnlockBall(index, GameSaveData.RACKET_COLOR_TYPE.COLOR_1) == true)
			{
				this.sceneOnline.myData.penColor = 1;
			}
		}
		else if (this.sceneOnline.myData.penColor == 1)
		{
			this.sceneOnline.myData.penColor = 0;
		}
		else
		{
			this.sceneOnline.myData.penColor = 0;
		}
	}

	// 弓矢モデルの生成
	private void CreateSelectBall( int _no )
	{
		// nullなら生成
		if( this.selectPenObj[ _no ] == null )
		{
			// The first request for a number instantiates its model in the current colour and
			// stores it in selectPenObj; later requests reuse it and only recolour it.
			selectPenObj[_no] = this.ballListManager.InstantiateObj<GameObject>( _no, (GameSaveData.RACKET_COLOR_TYPE)this.sceneOnline.myData.penColor,
																			selectRacketAnchor.position, Quaternion.identity, null) ;

			// アンカーの子へ
			selectPenObj[_no].transform.parent = this.selectRacketAnchor;
			selectPenObj[_no].transform.localScale = GameDataParams.GetBallData(_no).selectScale;
			this.selectPenObj[ _no].GetComponent<BowAndArrowScript>().ArrowPosSetting() ;
			selectPenObj[ _no ].transform.eulerAngles = GameDataParams.GetBallData( _no ).eulerAngles ;
			this.selectPenObj[ _no ].transform.localPosition	= GameDataParams.GetBallData( _no ).selectOffset ;
			// The z value is zeroed after applying selectOffset, so only its x and y take effect.
			this.selectPenObj[_no].transform.SetLocalPositionZ(0);

			// 当たり判定を無効にする
			this.selectPenObj[_no].GetComponent<BowAndArrowScript>().ArrowCollider.enabled = false;
		}
		else
		{
			// A cached model is recoloured to the current penColor instead of being rebuilt.
			this.selectPenObj[_no].GetComponent<BowAndArrowScript>().ChangeColor((GameSaveData.RACKET_COLOR_TYPE)this.sceneOnline.myData.penColor);
		}

		// 弓矢の表示切替
		for (int i = 0; i < this.selectPenObj.Length; i++)
		{
			// Only the requested model stays active, while every other cached model is hidden.
			if (this.selectPenObj[i] != null)
			{
				this.selectPenObj[i].SetActive(i == _no);
			}
		}

		// 表示している弓矢データの更新
		this.sceneOnline.myData.kindPen = _no;

		// 選択フレームの表示と切り替え
		this.selectFrame.gameObject.SetActive( true ) ;

		// The frame follows kindPen's display position, so a pick made from the paged slot list
		// also moves the frame in the scrolled button list.
		for( int i = 0 ; i < selectButton.Length ; ++i )
		{
			//スクロール後の順番から選択されている弓矢と一致するか判定
			if( BowAndArrowListManager.Instance.GetSelectOrder()[ i ] == this.sceneOnline.myData.kindPen )
			{
				this.ChangeSelectFrame( i ) ;
				break ;
			}
		}

		// 弓矢名変更
		if ( this.nameText != null )
		{
			// The name label is optional, so a null nameText simply skips it.
			this.nameText.text = GameDataParams.GetBallData( _no ).ballName;
		}
		// スピードの表示割合
		AnimationSpeed(GameDataParams.GetBallData( _no ).speed);
		// コントロールの表示割合
		AnimationControl(GameDataParams.GetBallData( _no ).control);
		// 表示された弓矢のレアリティ
		for(int i = 0; i < this.rarity.Length; ++i)
		{
			// Cleared alpha here means the icons start hidden before AnimationRarity resets and
			// replays them.
			this.rarity[i].ColorA = 0;
		}
		// AnimationRarity lights icons 0 to r, so a rarity of r shows r + 1 icons and must be
		// below rarity.Length.
		AnimationRarity((int)GameDataParams.GetBallData( _no ).rarity);
	}

	/// <summary>スピードのアニメーション</summary>
	/// <param name="_speed">弓矢のスピード</param>
	public void AnimationSpeed(float _speed){
		// 表示用のスピードの割合を求める（0.5～2.0上限と同様とする）
		float _speedMagnification = Mathf.InverseLerp(GameDataParams.MIN_SPEED_STATUS, GameDataParams.MAX_SPEED_STATUS, _speed) * 1.5f + 0.5f;
		// 前回のアニメーションをキャンセル
		iTween.Stop(this.speedGauge.gameObject);

		// 0→speed
		iTween.ValueTo(this.speedGauge.gameObject,iTween.Hash("from",0,"to",_speedMagnification,"time", SPEED_ANIM_TIME,"easetype",iTween.EaseType.easeOutQuad,"onupdate",(System.Action<object>)((value) => {
			// The gauge animates from 0 to 0.5 + 1.5 * t, where t is the speed's position between
			// MIN and MAX: minimum speed gives 0.5, maximum gives 2.0 and the midpoint gives 1.25.
			// The earlier Stop keeps rapid taps from running two tweens on one gauge.
			this.speedGauge.SetData((float)value);
		})));
	}

	/// <summary>コントロールのアニメーション</summary>
	/// <param name="_control">弓矢のコントロール</param>
	public void AnimationControl(float _control){
		// 表示用のコントロールの割合を求める（0.5～2.0上限と同様とする）
		float _controlMagnification = Mathf.InverseLerp(GameDataParams.MIN_CONTROL_STATUS, GameDataParams.MAX_CONTROL_STATUS, _control) * 1.5f + 0.5f;
		// 前回のアニメーションをキャンセル
		iTween.Stop(this.controlGauge.gameObject);

		// 0→control
		iTween.ValueTo(this.controlGauge.gameObject,iTween.Hash("from",0,"to", _controlMagnification, "time", CONTROL_ANIM_TIME, "easetype",iTween.EaseType.easeOutQuad,"onupdate",(System.Action<object>)((value) => {
			// Same mapping as the speed gauge, using the control limits, so a control value
			// halfway between them animates the gauge up to 1.25.
			this.controlGauge.SetData((float)value);
		})));
	}

	/// <summary>レアリティのアニメーション</summary>
	/// <param name="_rarity"></param>
	public void AnimationRarity(int _rarity)
	{
		// 違う弓矢を選択したらアニメーションをキャンセルして初期状態へ戻す
		for(int index = 0; index < this.rarity.Length; ++index)
		{
			// Every icon's tweens are stopped and it is reset to zero x/y scale and zero alpha, so
			// switching balls mid-animation leaves no icon half drawn.
			iTween.Stop(this.rarity[index].gameObject); 
			this.rarity[index].transform.SetLocalScale(0, 0, 1);
			this.rarity[index].ColorA = 0;
		}

		for(int index = 0; index <= _rarity; ++index)
		{
			// Icon k starts fading in at 0.01 + 0.08 * k seconds and starts scaling 0.1 seconds
			// later, each taking 0.25 seconds. For rarity 2, the last icon starts scaling at 0.27
			// and finishes at 0.52 seconds.
			iTween.ColorTo(this.rarity[index].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1 , 1),
				iTween.PARAM_LIST.DELAY, 0.01f + RARITY_ANIM_INTERVAL * index,
				iTween.PARAM_LIST.TIME, RARITY_ANIM_TIME, 
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear));

			iTween.ScaleTo(this.rarity[index].gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f,
				iTween.PARAM_LIST.DELAY, 0.01f + RARITY_ANIM_INTERVAL * index + 0.1f,
				iTween.PARAM_LIST.TIME, RARITY_ANIM_TIME,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBackPowerful));
		}
	}

	/// <summary>
	/// SetRarityAlpha0 to SetRarityAlpha4 each write a fixed yellow colour with the given alpha
	/// into the TextMesh of the matching rarity icon.
	/// </summary>
	private void SetRarityAlpha0(float _value)
	{
		this.rarity[0].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}

	private void SetRarityAlpha1(float _value)
	{
		this.rarity[1].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}

	private void SetRarityAlpha2(float _value)
	{
		this.rarity[2].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}

	private void SetRarityAlpha3(float _value)
	{
		this.rarity[3].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}

	private void SetRarityAlpha4(float _value)
	{
		this.rarity[4].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}

	void Update()
	{
		// A drag starts only when a touch hits hitCheckArea, but it then continues while the touch
		// is held even if it leaves the area; releasing ends it.
		if( SingletonCustom<TouchManager>.Instance.TouchFlg( 0 ) == true )
		{
			// タッチしているなら、指定されたオブジェクトに当たっているか判定
			if( SingletonCustom<TouchManager>.Instance.CheckHitObject( this.hitCheckArea, 0 ) == true )
			{
				this.isTouch	= true ;
				// Touching the model also switches auto-rotation off.
				this.isAutoRot	= false ;
			}
		}
		else
		{
			this.isTouch = false ;
		}

		// ドラッグ中
		if( this.isTouch == true )
		{
			CalcManager.mCalcVector3.x = 0.0f ;
			// Turns the model about its vertical axis by the negated horizontal pointer delta each
			// frame, so a delta x of 10 turns it by -10 degrees.
			CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x ;
			CalcManager.mCalcVector3.z = 0.0f ;

			selectRacketAnchor.Rotate( CalcManager.mCalcVector3 ) ;		// 入力座標をもとに回転
		}

		// 自動回転
		if( this.isAutoRot == true )
		{
			// 待機時間中は回転しない
			if( this.rotIntervalTime >= 0.0f )
			{
				this.rotIntervalTime-= Time.deltaTime;
			}
			// 待機時間が過ぎたら回転する
			else
			{
				// Auto-rotation adds ROT_SPEED degrees per frame and is not scaled by deltaTime.
				this.selectRacketAnchor.Rotate( 0.0f, this.ROT_SPEED, 0.0f ) ;
			}
		}
	}

	private enum PLAYER_TYPE
	{
		NONE		= -1,
		PLAYER_1	= 0,
		PLAYER_2,
		PLAYER_3,
		PLAYER_4
	}

/// <summary>選択画面のボタン</summary>
	public void ClickAbilityHelpButton()
	{
		// フェード中ならタップできない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			// During a fade the tap is ignored without any sound; otherwise only the tap sound
			// plays.
			return;
		}

		// タップ音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);
	}

	/// <summary>表示しているかどうか</summary>
	public bool IsActive(){
		// Reads Frame's own active flag, which Show sets and HideInvoke clears after Hide's delay.
		return this.Frame.activeSelf;
	}
}
