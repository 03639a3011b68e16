// Stand-in for the InfiniteScroll package (uGUI recycling list): a few row copies laid out top-down and re-used while the content scrolls.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public interface IInfiniteScrollSetup
{
    void OnPostSetupItems();
    void OnUpdateItem(int itemCount, GameObject obj);
}

public class InfiniteScroll : UIBehaviour
{
    [System.Serializable]
    public class OnItemPositionChange : UnityEvent<int, GameObject> { }

    [SerializeField] private RectTransform itemBase;
    [SerializeField] private int instantateItemCount = 9;
    public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

    private readonly List<GameObject> items = new List<GameObject>();
    private int head;           // row index of items[0]
    private float startY;

    // the height of one row
    public float ItemScale => itemBase.sizeDelta.y;

    void Start()
    {
        itemBase.gameObject.SetActive(false);
        startY = transform.localPosition.y;
        for (int i = 0; i < instantateItemCount; i++)
        {
            var item = Instantiate(itemBase.gameObject);
            item.transform.parent = transform;
            item.name = itemBase.name + i;
            item.SetActive(true);
            items.Add(item);
            Place(item, i, false);
        }
        foreach (var c in GetComponents<MonoBehaviour>()) if (c is IInfiniteScrollSetup setup) setup.OnPostSetupItems();
        for (int i = 0; i < items.Count; i++) onUpdateItem.Invoke(i, items[i]);
    }

    // The content moving up by a row sends the top row to the bottom with the next index, and back.
    void Update()
    {
        if (items.Count == 0) return;
        float scrolled = transform.localPosition.y - startY;
        while (scrolled - ItemScale * head > ItemScale)
        {
            var item = items[0];
            items.RemoveAt(0);
            items.Add(item);
            head++;
            Place(item, head + items.Count - 1, true);
        }
        while (scrolled < ItemScale * head)
        {
            var item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            items.Insert(0, item);
            head--;
            Place(item, head, true);
        }
    }

    private void Place(GameObject item, int index, bool update)
    {
        item.transform.localPosition = new Vector3(item.transform.localPosition.x, -ItemScale * index, 0f);
        if (update) onUpdateItem.Invoke(index, item);
    }
}
