/*
 * Holds one challenge stage's inspector settings and runs, every frame, the clear check that Awake
 * picks from clearType. Each check recounts progress from zero into clearNeedNumTemp, using
 * objList or hitCheckList. CheckClear then compares that count with clearNeedNum and raises the
 * static Scene_Challenge.isStageClear flag. GetNowClearNum and GetClearNeedRestNum report the
 * count from the most recent check.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeStage : MonoBehaviour {

    //プロパティにしたかったがインスペクターに表示されないのでメモ
    public int stockNum;    //ボール残存数
    public int limitTime;   //制限時間
    public ChallengeData.PlayType playType;     //プレイの種類（途中で落としちゃダメとか)
	public ChallengeData.ClearType clearType;    //クリア判定の種類：的落下枚数・的落下距離・接触判定有り
	public int ballNo;                 //渡すボールの種類
	public string clearConditions;      //クリア条件
	public Texture2D thumbnail;         //サムネイル
    public int clearNeedNum;            //クリア判定の為に必要な数
    public bool isJustSameClearNum;
    public bool isNotClearCheckBallMove;
    public bool isStopNotWaitClear;
    private int clearNeedNumTemp;
    public bool isFailureStockNotEnough;

	//クリア判定用

	//共通 or Aより優先したいBの処理を書く場合に使う
	public delegate void ClearCheckState();//クリア判定用Callback関数の型
	ClearCheckState clearCheckState;//クリア判定用Callback関数の実体


	//風の処理周り
    public ChallengeData.WIND_FORCE          windForce;
    public ChallengeData.WIND_DIRECTION     windDirection;

	//霧
	public bool isBlurred;

	//両面処理
	public bool isNear;//手前

	//机の上での処理周り
	public bool isDeskNear;//手前の机
	public bool isDeskFar;//奥の机

	//シャベルの先のターゲット座標
	public Transform TargetPoint;



	//矢印の待機時間と使用するかのフラグ
	public float waitTime;         //このステージで使用する矢印の生成までの待機時間
	public bool isArrowEffect;    //矢印を出すか、ネッドかとか見えなくするかとか

	public bool[] isPin = new bool[10];//ボウリングステージのピンのrenderのオンオフ

	
	public List<ChallengeObj> objList = new List<ChallengeObj>();
	public List<ChallengeHitCheck> hitCheckList = new List<ChallengeHitCheck>();


	public float stopTimeLimit = 4.0f;


    /// <summary>
    /// Binds the clear check once, so changing clearType later has no effect. A clearType outside
    /// the three cases leaves the delegate null, and Update then checks nothing.
    /// </summary>
    void Awake()
    {
        switch(clearType)
        {
            case ChallengeData.ClearType.TARGET_DROP:
                clearCheckState = CheckTargetDrop;
                break;

            case ChallengeData.ClearType.TARGET_FALL:
                clearCheckState = CheckTargetFall;
                break;

            case ChallengeData.ClearType.CONTACT_CHECK:
                clearCheckState = CheckContactCheck;
                break;
        }
    }

    void Update()
    {
        // With this flag set, the check is skipped on any frame where the player ball's
        // IsStopCheck() returns true.
        if (isNotClearCheckBallMove)
        {
            if (SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStopCheck())
            {
                return;
            }
        }

        if (clearCheckState != null) clearCheckState();
    }

	/// <summary>
	/// Returns true only when every object is stopped or dropped; an empty list gives true.
	/// </summary>
	public bool IsAllObjStopOrDrop()
	{
		for (int i = 0; i < objList.Count; i++)
		{
			if (!objList[i].IsStop() && !objList[i].IsDrop()) return false;
		}

		return true;
	}


	//------------------------
	//クリア判定周りの処理
	//------------------------


	//的の全部(数)が落として置いた位置からの移動距離でクリア判定
	void CheckTargetDrop()
	{
        // Reset on each call so the count reflects only the current frame, not a running total.
        clearNeedNumTemp = 0;

		for (int i = 0; i < objList.Count; i++)
		{
			if(objList[i].tag == "ChallengeTarget" && objList[i].IsDrop()) clearNeedNumTemp++;
		}

		CheckClear(clearNeedNumTemp);
    }

    //的の全体積が落下した量でクリアチェック
    void CheckTargetFall()
    {
        clearNeedNumTemp = 0;

        for (int i = 0; i < objList.Count; i++)
        {
			// Unlike the drop check, this sums a per-object value from GetAddValue rather than
			// counting objects.
			if (objList[i].tag == "ChallengeTarget" && objList[i].IsFall())
			{
				clearNeedNumTemp += objList[i].GetAddValue();
			}
        }

        CheckClear(clearNeedNumTemp);
    }


    //機能を広げて当たり個所を加算して行きことでクリアチェックする
    void CheckContactCheck()
    {
        clearNeedNumTemp = 0;

		for (int i = 0; i < hitCheckList.Count; i++)
		{
			// Adds hit totals from entries tagged either ChallengeTarget or Target.
			if (hitCheckList[i].tag == "ChallengeTarget" || hitCheckList[i].tag == "Target")
			{
				clearNeedNumTemp += hitCheckList[i].GetHitCnt();
			}

		}

		CheckClear(clearNeedNumTemp);
    }

    void CheckClear(int _clearCheckNum)
    {
        // With clearNeedNum 3, a count of 4 clears normally but not when isJustSameClearNum
        // demands an exact match. This class only sets the flag and never clears it.
        if (_clearCheckNum >= clearNeedNum && !isJustSameClearNum ||
            _clearCheckNum == clearNeedNum && isJustSameClearNum)
        {
            //ステージクリア　フラグ立てるぞ
            Scene_Challenge.isStageClear = true;
        }

    }

	/// <summary>
	/// Goes negative once the count passes the target: need 5 with count 7 gives -2.
	/// </summary>
	public int GetClearNeedRestNum()
    {
        return clearNeedNum - clearNeedNumTemp;
    }

    public int GetNowClearNum()
    {
        return clearNeedNumTemp;
    }


	/// <summary>
	/// Linear search by GameObject; returns null when no entry belongs to it.
	/// </summary>
	public ChallengeObj GetObj(GameObject _obj)
	{
		for(int i = 0; i < objList.Count; i++){
			if(_obj == objList[i].gameObject){
				return objList[i];
			}
		}
		return null;
	}


	public Texture2D GetThumbnail()
	{
		return thumbnail;
	}
}
