/*
 * Shows the remaining stock as a row of marks, or as a single endless mark. SetStockNum builds the
 * row once, and UpdateStockNum toggles its marks, one for each stock beyond the first.
 */
using UnityEngine;

/// <summary>
/// ストック数表示クラス
/// </summary>
public class DisplayStockNum : MonoBehaviour
{
	[SerializeField,Header("配置座標間隔")]
	float POS_GAP = -75.5f;

	[SerializeField,Header("ストックマーク")]
	GameObject stockMarkRoot;
	[SerializeField,Header("無限マーク")]
	GameObject endlessMark;

	GameObject[] stockMarkList;
	bool isEndlessStock = false;

	/// <summary>
	/// ストック数設定
	/// </summary>
	/// <param name="_stockNum"></param>
	/// <param name="_endless"></param>
	public void SetStockNum(int _stockNum, bool _endless = false)
	{
		// The endless case returns before any row is built, and after that UpdateStockNum returns
		// at once.
		if (_stockNum == ChallengeData.ENDLESS_STOCK_NUM || _endless)
		{
			isEndlessStock = true;
			endlessMark.SetActive(true);
			return;
		}
		else if (_stockNum > 1)
		{
			// Builds one mark fewer than the stock. For 4 stock that is 3 marks at x 0, -75.5 and
			// -151 with the default gap, each clone offset from the previous one.
			stockMarkList = new GameObject[_stockNum - 1];

			stockMarkRoot.transform.SetLocalPositionX(0f);
			stockMarkList[0] = stockMarkRoot;
			for (int i = 1; i < stockMarkList.Length; ++i)
			{
				stockMarkList[i] = Instantiate(stockMarkRoot, stockMarkList[i - 1].transform.position, Quaternion.identity, stockMarkRoot.transform.parent);
				stockMarkList[i].transform.AddLocalPositionX(POS_GAP);
			}
		}
		else
		{
			// With 1 stock or fewer the list stays null, so UpdateStockNum changes nothing.
			stockMarkRoot.SetActive(false);
		}
	}

	/// <summary>
	/// ストック数更新
	/// </summary>
	/// <param name="_stockNum"></param>
	public void UpdateStockNum(int _stockNum)
	{
		if (isEndlessStock) return;

		if (stockMarkList != null)
		{
			for (int i = 0; i < stockMarkList.Length; ++i)
			{
				// Shows the first _stockNum - 1 marks. With 2 stock left, only mark 0 stays
				// visible.
				stockMarkList[i].SetActive(i < _stockNum - 1);
			}
		}
	}

	/// <summary>
	/// 無限ストックならtrue
	/// </summary>
	/// <returns></returns>
	public bool IsEndlessStock()
	{
		return isEndlessStock;
	}
}
