/*
 * Maps stage indexes to prefabs under Resources/Stage named by objNameList, loading each on first
 * use and caching its StageData. Awake resets the cache to an empty array sized to the name list.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageListManager : SingletonCustom<StageListManager>
{
    [SerializeField, Header("ステージ名リスト")]
    public List<string> objNameList;

    [SerializeField, Header("ステージプレハブリスト")]
    public StageData[] objListPref;

    void Awake()
    {
        objListPref = new StageData[objNameList.Count];
    }

    /// <summary>
    /// Clones the cached prefab's whole GameObject and returns its component T; _no must be a valid
    /// name list index.
    /// </summary>
    public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot, Transform _parent = null)
    {
        var stage = GameObject.Instantiate(GetStagePref(_no).gameObject, _pos, _rot, _parent);
        return stage.GetComponent<T>();
    }

    private StageData GetStagePref(int _no)
    {
        if (objListPref[_no] == null)
        {
            objListPref[_no] = (Resources.Load("Stage/" + objNameList[_no]) as GameObject).GetComponent<StageData>();
        }
        return objListPref[_no];
    }

    public StageData GetStageData(int _no)
    {
        return GetStagePref(_no);
    }

    public int GetStageNum()
    {
        return objNameList.Count;
    }
}
