/*
 * Sets a sliced sprite's width from a parameter. Each unit of the parameter adds half the maximum
 * length, and the result is clamped between 10 and gaugeMaxLength.
 */
using UnityEngine;

public class ParamGauge : MonoBehaviour {

	/// <summary>
	/// このゲージの最大の長さ
	/// </summary>
	[SerializeField, Header("ゲージの最大の長さ")]
	private float gaugeMaxLength;


	private const float MIN_GAUGE_SIZE = 10f;
	[SerializeField, Header("ゲージ")]
	private tk2dSlicedSprite gauge;


	/// <summary>
	/// ゲージを変更
	/// </summary>
	/// <param name="_param">_paramは0~1の間で指定(0~0.5したではスプライトのサイズのpx数,0.5~1したはスプライトのサイズのpx枚数)</param>
	public void SetData(float _param)
	{
		// With gaugeMaxLength 200, a parameter of 1.25 gives 125. A parameter of 0.05 would give 5
		// and is raised to 10, and 3 would give 300 and is cut to 200.
		gauge.dimensions = new Vector2((_param) * (gaugeMaxLength / 2), gauge.dimensions.y);

		// サイズが小さすぎたらサイズを再設定
		if (gauge.dimensions.x < MIN_GAUGE_SIZE)
			gauge.dimensions = new Vector2(MIN_GAUGE_SIZE, gauge.dimensions.y);

		// 最大値を超えていたら
		if (gauge.dimensions.x > gaugeMaxLength)
			gauge.dimensions = new Vector2(gaugeMaxLength, gauge.dimensions.y);
	}
}
