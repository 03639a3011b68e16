/*
 * Renders a cutout fade. Assigning Range passes the value to the material's _Range and blits
 * texture into rt through the material, then switches the Mask off and on again.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
[RequireComponent(typeof(Mask))]
public class FadeUI : MonoBehaviour, IFade
{
	[SerializeField, Range(0f, 1f)]
	private float cutoutRange = 0.0f;
	[SerializeField]
	private Material mat;
	[SerializeField]
	private RenderTexture rt; // メイン描画用の画面
	[SerializeField]
	private Texture texture; // 画面のテクスチャを使用する場合はnull

	/// <summary>
	/// Only this setter redraws. The Range attribute limits the inspector, not the values assigned
	/// here.
	/// </summary>
	public float Range // マスクのフェード処理の割合
	{
		get
		{
			return cutoutRange;
		}
		set
		{
			cutoutRange = value;
			UpdateMaskCutout(cutoutRange);
		}
	}

	/// <summary>
	/// マスク内の更新
	/// </summary>
	/// <param name="range"></param>
	void UpdateMaskCutout(float range)
	{
		mat.SetFloat("_Range", range);
		Graphics.Blit(texture, rt, mat);

		Mask mask = this.GetComponent<Mask>();
		mask.enabled = false;
		mask.enabled = true;
	}
}
