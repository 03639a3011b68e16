/*
 * Writes the saved point total, suffixed with P, into the text when UpdateDisplay runs.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// 所持ポイント表示
/// </summary>
public class HavePointDisplay : MonoBehaviour
{
	[SerializeField, Header("ポイントテキスト")]
	private TextMeshPro pointText;

	public void UpdateDisplay()
	{
		pointText.text = GameSaveData.GetHavePoint() + "P";
	}
}
