using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the infinite-scroll samples: shows its row number.
/// </summary>
public class Item : MonoBehaviour
{
	[SerializeField, Header("テキスト")]
	private Text text;

	public void UpdateItem(int _count)
	{
		text.text = _count.ToString();
	}
}
