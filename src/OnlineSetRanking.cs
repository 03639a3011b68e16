/*
 * Feeds ranking rows into an infinite-scroll list. SetData stores the user array. OnPostSetupItems
 * connects OnUpdateItem to the scroller and sizes the content to max rows. OnUpdateItem then fills
 * or hides each recycled row by its index. The stored array must be set before any row in 0..max-1
 * is drawn, and it needs an entry for every such index.
 */
using UnityEngine;

using System;

using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class OnlineSetRanking : UIBehaviour, IInfiniteScrollSetup
{
	// -------------------------------------------------------------------------
	/// ランキングデータ
	private NiftyNetwork.UserData[] dailyUser;

	// -------------------------------------------------------------------------
	/// スクロール情報
	[SerializeField] private ScrollRect scrollRect = null;

	// -------------------------------------------------------------------------
	/// ランキング上限
	[SerializeField, Range(1, 999)] public int max = 30;

	//--------------------------------------------------------------------------
	/// スクロール時のコールバック
	public void OnPostSetupItems()
	{
		InfiniteScroll infinite = GetComponent< InfiniteScroll >();
		// From here on, every row the scroller recycles is passed to OnUpdateItem along with its
		// index.
		infinite.onUpdateItem.AddListener( OnUpdateItem );

		scrollRect.movementType = ScrollRect.MovementType.Elastic;

		RectTransform rectTransform = GetComponent<RectTransform>();

		Vector2 size = rectTransform.sizeDelta;
		// Content height is the item height times max. For example, max 30 with an item scale of
		// 100 gives content 3000 units tall.
		size.y = infinite.ItemScale * max;
		rectTransform.sizeDelta = size;
	} 

	// -------------------------------------------------------------------------
	/// 表示処理
	public void OnUpdateItem(int rankCount, GameObject obj)
	{
		// 範囲外の場合
		if (rankCount < 0 || rankCount >= max) {
			// Indices outside 0..max-1 are hidden instead of filled, so spare rows past either end
			// show nothing.
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
			// ランキングをセットする
			OnlineRankBase rankBase = obj.GetComponentInChildren<OnlineRankBase>();
			// The row receives the zero-based index and the one-based rank, so row 0 shows rank 1,
			// together with the name and the own-player flag.
			bool isMe = false;
			string myId = SingletonCustom<NiftyNetwork>.Instance.GetUserId();

			// もし表示したデータが自分の場合
			if (dailyUser[rankCount].userId == myId)
			{
				// The row is marked as the player's own when its userId equals the id held by the
				// network singleton.
				isMe = true;
			}

			// rank0~、score、name、自分かどうか
			rankBase.SetData(rankCount, rankCount + 1, dailyUser[rankCount].userName, isMe);
		}

	}

	// -------------------------------------------------------------------------
	/// ランキング情報をセット
	public void SetData(NiftyNetwork.UserData[] value)
	{
		dailyUser = value;
	}
}
