/*
 * Hooks an InfiniteScroll's item updates to each item's Item component and lets the parent
 * ScrollRect scroll without bounds, for an endless list.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (InfiniteScroll))]
public class ItemControllerInfinite : UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup
{
	public void OnPostSetupItems ()
	{
		// ScrollRectに用意されているイベントを登録
		var is2 = GetComponent<InfiniteScroll> ();
		is2.onUpdateItem.AddListener (OnUpdateItem);
		var scrollRect = GetComponentInParent<ScrollRect> ();
		scrollRect.movementType = ScrollRect.MovementType.Unrestricted;// 範囲外に出ても良いようにUnrestrictedを使う
	}

	public void OnUpdateItem (int itemCount, GameObject obj)
	{
		// The index is passed on unchanged, with no range check.
		var item = obj.GetComponentInChildren<Item> ();// 子要素にあるコードを使う
		item.UpdateItem (itemCount);
	}
}
