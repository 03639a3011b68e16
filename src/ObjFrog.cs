/*
 * Makes a Rigidbody frog hop when its ObjCollision pads report hits, checked each Update only
 * while it is grounded. In ordered mode it waits for the pads in list order, jumping once per pad
 * and advancing an index. Otherwise the first pad with a collision flag triggers a jump. While
 * airborne, FixedUpdate pushes it along its forward axis.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjFrog : MonoBehaviour {

	[SerializeField, Header("ジャンプ順序")]
	bool IS_JUMP_ORDER = false;


	[SerializeField, Header("ジャンプのパワー")]
	float jumpPower;

	[SerializeField, Header("ジャンプ時前に進む速度")]
	float moveSpeed;


	Rigidbody rigid;

	//ジャンプ台にいるかどうかだけ判断する用
	[SerializeField]
	bool isGround;

	//n番目のジャンプ台を踏んだかどうか
	[SerializeField]
	int nowCollisionList;//一応表示しとく

	//リストが最大いくつあるのか
	[SerializeField]
	int maxCollisionList;//一応表示しとく

	[SerializeField, Header("ジャンプ用判定")]
	private List<ObjCollision> objCollisionList = new List<ObjCollision>();


	/*-----------------------------------------------------------------*/
	/*-----------------------------------------------------------------*/

	void Start()
	{
		rigid = GetComponent<Rigidbody>();
        isGround = true;

        //ジャンプ順序を見ていく際に初期化しておかないとだめ
        nowCollisionList = 0;

        //リスト数の最大値を取得
        maxCollisionList = objCollisionList.Count;

	}

	void Update()
	{
		CallCollsion();
	}

	void FixedUpdate(){
		if(!isGround){
			// Force mode applies moveSpeed on every physics step, so the forward push lasts the
			// whole flight.
			rigid.AddForce(transform.forward * moveSpeed, ForceMode.Force);
		}
	}


	/*-----------------------------------------------------------------*/

	//順序判定orノーマル判定を読み込む場所
	void CallCollsion()
	{

		//地面にいない場合実行をしない
		if (!isGround)
		{
			return;
		}

		if (IS_JUMP_ORDER)
		{
			// Ordered mode does not clear isGround itself; only OnCollisionExit stops the checks
			// until the next landing.
			OrderJump();
		}
		else
		{
			NormalJump();
		}

	}//void CallCollsion()
	/*-----------------------------------------------------------------*/


	//順序通りにジャンプ台を踏んだ時の処理
	void OrderJump()
	{
		//今はこの条件だけだけど今後の為に別関数にしておく
		if (CheckCollList())
		{

			//ジャンプ
			DoJump();

			//今のジャンプ達に加える
			nowCollisionList += 1;
		}
	}//void OrderJump()


	//順番に見る判定
	bool CheckCollList()
	{
		// Past the last pad nothing is checked, so ordered jumping ends after maxCollisionList
		// jumps.
		if (nowCollisionList >= maxCollisionList)
		{
			//これ以上チェックをする判定が存在しないのでFalseを返す
			return false;
		}
		else if (objCollisionList[nowCollisionList].isCollision || objCollisionList[nowCollisionList].isCollider)
        {
            return true;
        }

		return false;
	}//bool CheckCollList()	


	//ランダムにジャンプ台を踏んだ時の処理
	void NormalJump()
	{
		// Reads only isCollision, not isCollider. Since ObjCollision never clears that flag, a pad
		// hit once triggers a jump on every later landing.
		for (int i = 0; i < objCollisionList.Count; i++)
		{
			// The first flagged pad triggers one jump, then no more until the frog is grounded again.
			if (objCollisionList[i].isCollision)
			{
				DoJump();
				isGround = false;
				break;
			}
		}
	}//void NormalJump()



	//ジャンプ
	void DoJump()
	{
		//音を鳴らす
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_NORMAL);
		rigid.AddForce(Vector3.up * jumpPower, ForceMode.Impulse);
	}


	//地面に着いているかどうかを判定
	//Rigidで動いているので動かない物と当たった際に呼び出される判定になっている
	void OnCollisionEnter()
	{
		// Any collision at all counts as a landing, not just a pad.
		isGround = true;
	}

	//地面から出た時の判定
	void OnCollisionExit()
	{
		isGround = false;
	}

}
