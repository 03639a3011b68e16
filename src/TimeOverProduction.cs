/*
 * Shows a time-over banner each time StartProduction is called and returns how long the caller
 * should wait. A bad-shot sound plays, and then one of two texts is chosen: text[0] when _kind is
 * 0, text[1] for any other value. A backing fades in, the texts fade in as an anchor slides into
 * place, and after SHOW_TIME both fade out while the anchor slides 1000 units further left. Awake
 * sizes colorBuf to the text count, and StartProduction stores each text's target colour in it.
 */
using UnityEngine;

/// <summary>
/// タイムオーバー演出
/// </summary>
public class TimeOverProduction : MonoBehaviour {

	/// <summary>
	/// 下敷き
	/// </summary>
	[SerializeField]
	[Header("下敷き")]
	private tk2dSlicedController back;

	/// <summary>
	/// 文字アンカー
	/// </summary>
	[SerializeField]
	[Header("文字アンカー")]
	private Transform textAnchor;

	/// <summary>
	/// 文字
	/// </summary>
	[SerializeField]
	[Header("文字")]
	private tk2dSpriteController[] text;

	/// <summary>
	/// 文字長さ
	/// </summary>
	private float textLength;



	/// <summary>
	/// カラーバッファ
	/// </summary>
	private Color[] colorBuf;

	/// <summary>
	/// フェード時間
	/// </summary>
	[SerializeField]
	[Header("フェード時間")]
	private float FADE_TIME = 0.2f;

	/// <summary>
	/// 文字フェードイン時間
	/// </summary>
	[SerializeField]
	[Header("文字フェードイン時間")]
	private float TEXT_FADE_IN_TIME = 0.1f;

	/// <summary>
	/// 表示時間
	/// </summary>
	[SerializeField]
	[Header("表示時間")]
	private float SHOW_TIME = 0.4f;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		//バッファ生成
		colorBuf = new Color[text.Length];
	}

	/// <summary>
	/// 演出開始
	/// </summary>
	/// <returns>演出にかかる時間</returns>
	public float StartProduction(int _kind) {

		//SE
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SHOT_BAD);

		//下敷きフェード
		back.ColorA = 0.0f;
		// Stopping running tweens first lets a repeated call restart cleanly instead of mixing
		// with old fades.
		iTween.Stop(back.gameObject);
		iTween.ColorTo(back.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, ColorPalet.white, iTween.PARAM_LIST.TIME, FADE_TIME));

		// Both text[0] and text[1] are used, so text needs at least two elements.
		if (_kind == 0){
			text[0].gameObject.SetActive(true);
			text[1].gameObject.SetActive(false);

		} else {
			text[0].gameObject.SetActive(false);
			text[1].gameObject.SetActive(true);
		}

		//文字フェードイン
		for (int i = 0; i < text.Length; i++) {
			// The text's own RGB is copied with alpha 1 as the fade-in target, and the visible
			// alpha is then set to 0. The same buffer entry is reused for the fade-out, so the
			// colour is kept.
			iTween.Stop(text[i].gameObject);
			colorBuf[i] = text[i].Color;
			colorBuf[i].a = 1.0f;
			text[i].ColorA = 0.0f;
			// The delay is FADE_TIME - TEXT_FADE_IN_TIME (0.1s by default), so the text finishes
			// at 0.2s, together with the backing.
			iTween.ColorTo(text[i].gameObject, iTween.Hash(
				iTween.PARAM_LIST.COLOR, colorBuf[i],
				iTween.PARAM_LIST.TIME, TEXT_FADE_IN_TIME,
				iTween.PARAM_LIST.DELAY, FADE_TIME - TEXT_FADE_IN_TIME));
		}
		//位置移動
		iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, -textLength * 0.5f,
			iTween.PARAM_LIST.TIME, FADE_TIME,
			iTween.PARAM_LIST.DELAY, FADE_TIME - TEXT_FADE_IN_TIME));

		//下敷きフェードアウト
		iTween.ColorTo(back.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME + SHOW_TIME));

		//文字フェードアウト
		for (int i = 0; i < text.Length; i++) {
			// Only the alpha is lowered; RGB stays the colour copied above.
			colorBuf[i].a = 0.0f;
			iTween.ColorTo(text[i].gameObject, iTween.Hash(
				iTween.PARAM_LIST.COLOR, colorBuf[i],
				iTween.PARAM_LIST.TIME, FADE_TIME,
				iTween.PARAM_LIST.DELAY, FADE_TIME + SHOW_TIME));
		}
		//位置移動
		iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, -1000f - textLength * 0.5f,
			iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME + SHOW_TIME));

		// With the defaults this returns 0.2 + 0.4 * 2 = 1.0s.
		return FADE_TIME + SHOW_TIME * 2;
	}

}
