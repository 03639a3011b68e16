/*
 * Shows one of three server dialogs (version, message or error) with a scale-in animation and
 * closes them with a scale-out, and sends its buttons either to scene changes on the online scene
 * or to the platform store page. Show stores the type and text, turns the frame on at once and
 * uses Invoke to delay the pop-in by 0.3 seconds. Hide shrinks the current dialog, hides the frame
 * and deactivates every dialog 0.3 seconds later. ShowInvoke and Hide both index the dialog array
 * by dialogType, so the array must be ordered to match the enum.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineServerDialog : MonoBehaviour {
	//--------------------------------------------------------------------------
	/// ダイアログ種別
	public enum DIALOG_TYPE {

		/// <summary>
		/// The enum values are also the indices into the dialog array: 0, 1 and 2.
		/// </summary>
		SERVER_VERSION,	// サーバーバージョン
		SERVER_MESSAGE,	// サーバーメッセージ
		SERVER_ERROR	// サーバーエラー
	}

	// 現在表示中のダイアログ
	public DIALOG_TYPE dialogType;

	// 参照
	[SerializeField] private Scene_Online sceneOnline = null;

	// ダイアログ一覧
	[SerializeField] private GameObject[] dialog = null;

	/// <summary>
	/// Show fills these labels only for the message and error types. The version type leaves both
	/// unchanged.
	/// </summary>
	[SerializeField] private Text message = null;
	[SerializeField] private Text error = null;

	// フレームオブジェクト
	[SerializeField] private GameObject Frame = null;

	private void Start() {
	}

	//--------------------------------------------------------------------------
	/// ダイアログ表示
	public void Show(DIALOG_TYPE type, string text = "") {

		// 渡された情報を保持する
		dialogType = type;

		// 表示内容の設定
		if (dialogType == DIALOG_TYPE.SERVER_MESSAGE) { message.text = text; }
		if (dialogType == DIALOG_TYPE.SERVER_ERROR) { error.text = text; }

		// The frame appears immediately. The dialog itself appears only in ShowInvoke, 0.3 seconds
		// later.
		Frame.SetActive(true);

		// 0.3秒後に呼び出す
		Invoke("ShowInvoke", 0.3f);
	}

	//-------------------------------------- ----------------------------------
	/// ダイアログ表示(Invoke)
	public void ShowInvoke() {
	
		// 現在表示中のダイアログの場合
		dialog[(int)dialogType].transform.localScale = new Vector3(0, 0, dialog[(int)dialogType].transform.localScale.z);
		// X and y are set to zero first, keeping z, so the 0.2-second tween always grows the
		// dialog from nothing to full size.
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		// 現在表示中のダイアログを表示
		dialog[(int)dialogType].SetActive(true);
	}

	//--------------------------------------------------------------------------
	/// ダイアログ終了
	public void ClickHide() {

		// UI決定音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false,0.0f, 1.0f, 1.0f, 0.0f);
		Hide();
	}
	public void Hide() {

		// Only the dialog picked by the last Show shrinks. The 0.3-second delay before HideInvoke
		// is longer than this 0.2-second tween, so the shrink is visible before the objects turn
		// off.
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		Frame.SetActive(false);

		Invoke("HideInvoke", 0.3f);
	}

	//-------------------------------------- ----------------------------------
	/// ダイアログ終了(Invoke)
	public void HideInvoke() {

		// ダイアログを非表示
		for (int i = 0; i < dialog.Length; i++) {
			// Every dialog is turned off, not only the current one, whichever type was last shown.
			dialog[i].SetActive(false);
		}
	}

	//--------------------------------------------------------------------------
	/// タイトル移動
	public void ToStart() {

		// UI決定音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);

		// The scene change is requested first. Hide then only starts the closing animation and
		// schedules the deactivation.
		sceneOnline.ToStart();
		Hide();
	}

	//--------------------------------------------------------------------------
	/// タイトル移動
	public void ToTitle() {

		// UI決定音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);

		sceneOnline.ToTitle();
		Hide();
	}

	//--------------------------------------------------------------------------
	/// マーケットへ
	public void ToMarket() {

		// UI決定音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);

		Debug.Log("マーケットへ");

		// マーケットへ
		if (Application.platform == RuntimePlatform.IPhonePlayer) {	// iPhone
			// Every platform other than iPhone, the editor included, opens the Android store
			// address.
			Application.OpenURL(Define.URL_IOS_STORE);
		} else {	// アンドロイド
			Application.OpenURL(Define.URL_ANDROID_STORE);
		}
	}
}
