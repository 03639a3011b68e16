/*
 * Shows a horizontally paged scroll using only three reusable page objects that follow a
 * ScrollManager's current anchor. Init registers one anchor per page, spaced PAGE_WIDTH.x apart,
 * and creates or reuses the page objects. LateUpdate then watches the anchor number. When it
 * changes, slots 0, 1 and 2 are moved to pages now-1, now and now+1, slots outside the page range
 * are hidden, and each visible slot is passed to the PageUpdateMethod callback to be refilled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoopScrollManager : MonoBehaviour
{
    [SerializeField, Header("スクロールマネージャー")]
    private ScrollManager scrollManager;

#pragma warning disable 1591
    /// <summary>
    /// Receives the page number a slot now shows, plus that slot's object, so the caller can fill
    /// the slot with content.
    /// </summary>
    public delegate void PageUpdateMethod(int _no, GameObject _page);
#pragma warning restore 1591

    [SerializeField, Header("ページ間隔")]
    private Vector3 PAGE_WIDTH = new Vector3(750f, 0f, 0f);

    /// <summary>
    /// Pool size. GetAreaNo centres the pool by subtracting (CREATE_PAGE_NUM - 1) / 2, which is 1
    /// for three slots.
    /// </summary>
    private int CREATE_PAGE_NUM = 3;// 最低3つ以上
    private List<GameObject> selectPageList = new List<GameObject>();
    private Vector3[] autoScrollAnchorPos;
    private int pageNum;
    private int areaNum;
    private int nowPageNo;
    private PageUpdateMethod pageUpdate;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="_areaNum"></param>
    /// <param name="_pageObjPre"></param>
    /// <param name="_pageUpdate"></param>
    public void Init(int _areaNum, GameObject _pageObjPre, PageUpdateMethod _pageUpdate)
    {
        pageUpdate = _pageUpdate;
        areaNum = _areaNum;
        // Pages run from 0 to areaNum inclusive. For areaNum 4 with the default width, the anchors
        // are 0, -750, -1500, -2250 and -3000.
        pageNum = areaNum + 1;
        scrollManager.SetEndAnchorPos(-PAGE_WIDTH.x * areaNum, 0f, 0f);
        autoScrollAnchorPos = new Vector3[pageNum];
        for (int setNo = 0; setNo < autoScrollAnchorPos.Length; setNo++)
        {
            autoScrollAnchorPos[setNo].x = -(PAGE_WIDTH.x * setNo);// スクロールバーの左から順に入っている
        }
        scrollManager.SetAutoScrollAnchor(autoScrollAnchorPos);
        nowPageNo = scrollManager.GetNowAnchorNo();
        for (int createNo = 0; createNo < CREATE_PAGE_NUM; createNo++)
        {
            // Only creates slots the list does not yet hold, so calling Init again reuses the
            // existing objects.
            if (selectPageList.Count <= createNo)
            {
                // Slots start one page width left of, on, and right of the scroll object's
                // position. LateUpdate later places them by local X at their page number times the
                // width.
                selectPageList.Add(Instantiate(_pageObjPre, scrollManager.GetScrollObj().position + new Vector3(PAGE_WIDTH.x * (createNo - (CREATE_PAGE_NUM - 1) / 2), 0f, 0f), Quaternion.identity));
                selectPageList[createNo].transform.parent = scrollManager.GetScrollObj();
            }
            selectPageList[createNo].gameObject.SetActive(IsActivePage(createNo));
            if (IsActivePage(createNo) && pageUpdate != null)
            {
                pageUpdate(GetAreaNo(createNo), selectPageList[createNo]);
            }
        }
    }

    private void LateUpdate()
    {
        // Slots are repositioned and refilled only when the anchor number changes, not on every
        // frame.
        if (nowPageNo != scrollManager.GetNowAnchorNo())
        {
            nowPageNo = scrollManager.GetNowAnchorNo();
            for (int setNo = 0; setNo < selectPageList.Count; setNo++)
            {
                selectPageList[setNo].gameObject.SetActive(IsActivePage(setNo));
                if (selectPageList[setNo].gameObject.activeSelf)
                {
                    selectPageList[setNo].transform.SetLocalPositionX(PAGE_WIDTH.x * GetAreaNo(setNo));

                    if (pageUpdate != null)
                    {
                        pageUpdate(GetAreaNo(setNo), selectPageList[setNo]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// エリア番号を返す
    /// </summary>
    /// <param name="_partsNo">ページ番号</param>
    /// <returns></returns>
     int GetAreaNo(int _partsNo)
    {
        // With nowPageNo 2, slots 0, 1 and 2 map to pages 1, 2 and 3.
        return nowPageNo + (_partsNo - (CREATE_PAGE_NUM - 1) / 2);
    }

    /// <summary>
    /// ページアクティブフラグを返す
    /// </summary>
    private bool IsActivePage(int _partsNo)
    {
        // Hides slots that map below page 0 or past the last page. On page 0, slot 0 maps to -1
        // and stays inactive.
        return GetAreaNo(_partsNo) < pageNum && GetAreaNo(_partsNo) >= 0;
    }

    /// <summary>
    /// 中央に表示されているオブジェクトを返す
    /// </summary>
    /// <returns></returns>
    public GameObject GetCenterObj()
    {
        // Returns the slot whose mapped page equals the current anchor, or null when none matches,
        // such as when the list is still empty.
        for (int no = 0; no < selectPageList.Count; no++)
        {
            if (scrollManager.GetNowAnchorNo() == GetAreaNo(no))
            {
                return selectPageList[no];
            }
        }
        return null;
    }
}
