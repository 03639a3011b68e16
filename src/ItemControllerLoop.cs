/*
 * Sets the parent ScrollRect to Unrestricted for a looping InfiniteScroll and forwards item
 * updates to Item only until setup is done.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (InfiniteScroll))]
public class ItemControllerLoop : UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup
{
	// Loop Scrollのremove 0のみ呼ばれない仕様に対応
	private bool isSetuped = false;

	public void OnPostSetupItems ()
	{
		// ScrollRectの動作をUnrestrictedにして表示領域より全体が小さくてもスクロールできるようにする
		var scrollRect = GetComponentInParent<ScrollRect> ();
		scrollRect.movementType = ScrollRect.MovementType.Unrestricted;

		isSetuped = true;
	}

	public void OnUpdateItem (int itemCount, GameObject obj)
	{
		// After OnPostSetupItems has run, every update returns here; this class never subscribes
		// to onUpdateItem itself.
		if(isSetuped)
		{
			return;
		}

		var item = obj.GetComponentInChildren<Item> ();// 子要素にあるコードを使う
		item.UpdateItem (itemCount);
	}
}
