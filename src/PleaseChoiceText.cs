/*
 * Switches a prompt sprite between a per-player text with that player's background colour and a
 * fixed stage-choice text with a fixed colour.
 */
using UnityEngine;

public class PleaseChoiceText : MonoBehaviour {

	/// <summary>
	/// テキスト
	/// </summary>
	[SerializeField, Header("テキスト")]
	private tk2dSpriteController pleaseText;

	/// <summary>
	/// 後ろの背景
	/// </summary>
	[SerializeField, Header("背景")]
	private tk2dSlicedController back;

	private Vector3 textDefLocalPos;

	void Awake()
	{
		textDefLocalPos = pleaseText.transform.localPosition;
	}
	
	string pleaseTextBaseName = string.Empty;

	public void SetPlayer(int _no)
	{
		// The base name is taken only once, by removing every "0" from the current texture name.
		// Later calls build from it even after TextureName has changed.
		if (pleaseTextBaseName == string.Empty)
			pleaseTextBaseName = pleaseText.TextureName.Replace("0", string.Empty);

		// PlayerNoを代入
		pleaseText.TextureName = pleaseTextBaseName + _no.ToString();
		// Both methods restore the saved position first, so the -10 shift in SetChoiceStage never
		// accumulates.
		pleaseText.transform.localPosition = textDefLocalPos;
		// 背景の色を設定
		back.Color = GameDataParams.PlayerColor[_no];
	}

	public void SetChoiceStage()
	{
		// テキストを変更
		pleaseText.TextureName = "tex_font_push_lane_select";
		pleaseText.transform.localPosition = textDefLocalPos;
		// 座標を変更
		pleaseText.transform.AddLocalPositionX(-10f);

		// 背景の色を設定
		back.Color = new Color(Mathf.InverseLerp(0f, 255f, 255f), Mathf.InverseLerp(0f, 255f, 108f), Mathf.InverseLerp(0f, 255f, 10f));
	}
}
