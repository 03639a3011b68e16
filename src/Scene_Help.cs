/*
 * Help viewer singleton that pages through sprite images. It uses the English array when
 * Define.IsEnglishLanguage() or tk2dLocalizer.isDebug is true, and the Japanese array otherwise.
 * ShowHelp opens at page 0 and shows the return button, background, marker and image. ClickHelp
 * moves forward one page, or to the page stored in mJumpPage by ClickPage_0/1/2. Stepping past the
 * last page hides everything and reports CloseComplete to SceneManager. mSelectedIconList[mHelpNo]
 * marks the current page, and IsShowHelp reports open while the background is active.
 */
using UnityEngine;

/// <summary>
/// ヘルプ
/// </summary>
public class Scene_Help : SingletonCustom<Scene_Help> {

	/// <summary>
	/// ヘルプ日本語画像
	/// </summary>
	[SerializeField]
	private Sprite[] helpSpriteJp;

	/// <summary>
	/// ヘルプ英語画像
	/// </summary>
	[SerializeField]
	private Sprite[] helpSpriteEn;

	/// <summary>
	/// SpriteRenderer
	/// </summary>
	[SerializeField]
	private SpriteRenderer spriteRenderer;

	/// <summary>
	/// マーク
	/// </summary>
	[SerializeField]
	private GameObject mSelectedIcon;

	/// <summary>
	/// マークリスト
	/// </summary>
	[SerializeField]
	private GameObject[] mSelectedIconList;

	/// <summary>
	/// もどるボタン
	/// </summary>
	[SerializeField]
	private GameObject mReturnButton;

	/// <summary>
	/// 背景
	/// </summary>
	[SerializeField]
	public GameObject mBackGround;


	/// <summary>
	/// ヘルプ表示No
	/// </summary>
	private int mHelpNo;

	/// <summary>
	/// ジャンプページ
	/// </summary>
	private int mJumpPage = -1;


	/// <summary>
	/// ヘルプを表示
	/// </summary>
	public void ShowHelp() {
	
		// Registers CloseHelp so SceneManager can close this layer itself, for example on a scene
		// change.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( new SceneManager.LayerClose( CloseHelp ) );

		mHelpNo = 0;

		mReturnButton.SetActive ( true );
		mBackGround.SetActive ( true );
		mSelectedIcon.SetActive ( true );

		spriteRenderer.gameObject.SetActive ( true );

		// Both branches start at page 0, so each sprite array and mSelectedIconList need at least
		// one entry.
		if(Define.IsEnglishLanguage() || tk2dLocalizer.isDebug){
			spriteRenderer.sprite = helpSpriteEn[mHelpNo];
			mSelectedIconList [mHelpNo].SetActive ( true );
		}else{
			spriteRenderer.sprite = helpSpriteJp[mHelpNo];
			mSelectedIconList [mHelpNo].SetActive ( true );
		}
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

	}

	/// <summary>
	/// ClickCloseHelp
	/// </summary>
	public void ClickCloseHelp()
	{
		CloseHelp ();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	/// <summary>
	/// ヘルプをクリック
	/// </summary>
	public void ClickHelp() {

		// The old page's marker is switched off before mHelpNo changes; afterwards the index no
		// longer points at it.
		mSelectedIconList [mHelpNo].SetActive ( false );

		// mJumpPage is -1 unless a ClickPage_ method set it just before calling.
		if(mJumpPage == -1){
			//ページめくり
			mHelpNo++;
		} else {
			mHelpNo = mJumpPage;
		}

		if(Define.IsEnglishLanguage() || tk2dLocalizer.isDebug){
			//ヘルプ画面が少ない場合
			if(mHelpNo <= helpSpriteEn.Length -1 ){
				// Page limits come from the sprite array for the chosen language, but markers are
				// indexed by the same number. mSelectedIconList therefore needs as many entries as
				// the longer array.
				spriteRenderer.sprite = helpSpriteEn[mHelpNo];
				mSelectedIconList [mHelpNo].SetActive ( true );
			} else {
				//ヘルプ画面を閉じる時
				spriteRenderer.gameObject.SetActive ( false );
				// Past the last page: with 3 English sprites, clicking on page 2 gives mHelpNo 3,
				// so the viewer closes and the index resets to 0.
				mReturnButton.SetActive ( false );
				mBackGround.SetActive ( false );
				mSelectedIcon.SetActive ( false );
				SingletonCustom<SceneManager>.Instance.CloseComplete();
				mHelpNo = 0;
			}
		}else{
			//ヘルプ画面が少ない場合
			if(mHelpNo <= helpSpriteJp.Length -1 ){
				spriteRenderer.sprite = helpSpriteJp[mHelpNo];
				mSelectedIconList [mHelpNo].SetActive ( true );
			} else {
				//ヘルプ画面を閉じる時
				spriteRenderer.gameObject.SetActive ( false );
				mReturnButton.SetActive ( false );
				mBackGround.SetActive ( false );
				mSelectedIcon.SetActive ( false );
				SingletonCustom<SceneManager>.Instance.CloseComplete();
				mHelpNo = 0;
			}

		}

		//ページ送りリセット
		mJumpPage = -1;

		// The button sound plays both after a page turn and after a close.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

	}


	/// <summary>
	/// ヘルプを見ているか
	/// </summary>
	/// <returns><c>true</c>ヘルプを見ている<c>false</c>ヘルプを見ていない</returns>
	public bool IsShowHelp() {
		// The background serves as the open/closed flag because every show and close path toggles
		// it.
		return mBackGround.activeSelf;
	}

	/// <summary>
	/// 流れ
	/// </summary>
	public void ClickPage_0() {
		// ClickHelp clears mJumpPage at its end, so the jump affects only this click.
		mJumpPage = 0;
		ClickHelp ();
	}

		
	/// <summary>
	/// 説明
	/// </summary>
	public void ClickPage_1() {
		mJumpPage = 1;
		ClickHelp ();
	}

		
	/// <summary>
	/// 操作方法
	/// </summary>
	public void ClickPage_2() {
		mJumpPage = 2;
		ClickHelp ();
	}


	/// <summary>
	/// ヘルプ画面を閉じる
	/// </summary>
	public void CloseHelp( SceneManager.LayerCloseType _closeType = SceneManager.LayerCloseType.NORMAL ) {
			
		//すでに閉じている場合は何もしない
		if(!spriteRenderer.gameObject.activeSelf){
			// Without this guard, a second close would report CloseComplete again.
			return;
		}
		spriteRenderer.gameObject.SetActive ( false );
		// Relies on mHelpNo still being the page on screen, which ClickHelp keeps true.
		mSelectedIconList [mHelpNo].SetActive ( false );
		mReturnButton.SetActive ( false );
		mBackGround.SetActive ( false );
		mSelectedIcon.SetActive ( false );

		// During a scene change, CloseComplete is not reported.
		if(_closeType != SceneManager.LayerCloseType.CHANGE_SCENE){
			SingletonCustom<SceneManager>.Instance.CloseComplete();
		}
	}


}
