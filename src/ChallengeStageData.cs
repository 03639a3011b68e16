/*
 * Singleton catalogue of stage prefabs per area. Each prefab is loaded lazily from Resources under
 * "Stage/Area{n}/{name}" and cached in a 2D array, so it is loaded once. InstantiateObj builds on
 * GetStagePrefab to spawn a stage and return the part asked for.
 */
using UnityEngine;

public class ChallengeStageData : SingletonCustom<ChallengeStageData>
{
	[Header("チャレンジステージデータ")]
	public AreaList[] stageList;

    private ChallengeStage[,] stagePrefab;


    public void Awake()
    {
        if (stagePrefab == null || stagePrefab.Length > 0)
        {
            // The second dimension comes from area 0's name count, so every area is indexed as if
            // it had that many stages, and GetStageNum reports that number.
            stagePrefab = new ChallengeStage[stageList.Length, stageList[0].stagePrefabName.Length];
        }
    }


    //リソースをロードしてステージデータを取得する
    //基本的にスクリプトのみで使われるようにする
    public ChallengeStage GetStagePrefab(int _areaNo, int _stageNo)
    {
        if (stagePrefab[_areaNo, _stageNo] == null)
        {
            stagePrefab[_areaNo, _stageNo] = Resources.Load<ChallengeStage>("Stage/Area" + _areaNo + "/" + stageList[_areaNo].stagePrefabName[_stageNo]);

            if (stagePrefab[_areaNo, _stageNo] == null) Debug.Log("null ");
        }

        return stagePrefab[_areaNo, _stageNo];
    }
	
    //Instantiateしたゲームオブジェクトのコンポーネントを直接取得できるメソッド
    public T InstantiateObj<T>(int _areaNo, int _stageNo, Vector3 _pos, Quaternion _rot, Transform _parent = null)
    {
        // A GameObject request returns the instance itself; any other type returns that component
        // from it.
        GameObject temp = Instantiate(GetStagePrefab(_areaNo, _stageNo), _pos, _rot, _parent).gameObject;

        if(typeof(T) == typeof(GameObject))
        { 
            return (T)System.Convert.ChangeType(temp, typeof(T));
        }

        return temp.GetComponent<T>();
    }


	public int GetAreaNum()
	{
		return stageList.Length;
	}

	public int GetStageNum()
	{
		return stagePrefab.GetLength(1);
	}


	//-----------------------------
	//スピンスポアードのクラスとして定義し変更しやすくしておく
	[System.Serializable]
    public struct AreaList
    {
        [Header("ステージデータ名")]
        public string[] stagePrefabName;
    }

}
