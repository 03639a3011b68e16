/*
 * Turns an InfiniteScroll into a bounded list of max items. Setup sizes the content and makes it
 * spring back at the edges, and updates hide rows outside the range.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (InfiniteScroll))]
public class ItemControllerLimited : UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup
{
	[SerializeField, Range (1, 999)]
	private int max = 30;

	public void OnPostSetupItems ()
	{
		// ScrollRectに用意されているイベントを登録
		var is2 = GetComponent<InfiniteScroll> ();
		is2.onUpdateItem.AddListener (OnUpdateItem);
		var scrollRect = GetComponentInParent<ScrollRect> ();
		scrollRect.movementType = ScrollRect.MovementType.Elastic;// バネ式にする
		var rt = GetComponent<RectTransform> ();
		var size = rt.sizeDelta;
		// Content height is item size times count, e.g. 100 × 30 = 3000.
		size.y = is2.ItemScale * max;
		rt.sizeDelta = size;
	}

	public void OnUpdateItem (int itemCount, GameObject obj)
	{
		// With max 30, index -1 or 30 hides the row, while 0 to 29 are shown and filled.
		if (itemCount < 0 || itemCount >= max) {
			obj.SetActive (false);
			return;
		} else {
			obj.SetActive (true);
		}
		var item = obj.GetComponentInChildren<Item> ();// 子要素にあるコードを使う
		item.UpdateItem (itemCount);
	}
}
