/*
 * Tag-filtered contact sensor: its flags choose which of Ball, Target, Object or ChallengeTarget
 * it reacts to, and typeColl picks the one physics callback that counts. A matching enter sets
 * IS_COLLISION (collision) or IS_COLLIDER (trigger) and counts the hit. On the first hit it
 * reveals the objActive objects and swaps the material, and every hit replays the effect. A second
 * hit with IS_NG_HIT_TWO sets the static stage-failed flag. IS_COLLISION, IS_COLLIDER and
 * collCount are never reset here, so readers see them stay set after the first hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjCollision : MonoBehaviour
{
	public enum TYPE_COLL{
		COLLISION_ENTER,//Collision Enter
		COLLISION_STAY,//Collision Stay
		TRIGGER_ENTER,//Trigger Enter
		TRIGGER_STAY,//Trigger Stay
	}

	[SerializeField, Header("タグ”Ball”と判定する")]
	private bool IS_BALL         = false;
	[SerializeField, Header("タグ”Target”と判定する")]
	private bool IS_TARGET       = false;
	[SerializeField, Header("タグ”Object”と判定する")]
	private bool IS_OBJECT       = false;
	[SerializeField, Header("タグ”ChallengeTarget”と判定する")]
	private bool IS_CHALLENGE_TARGET = false;
	[SerializeField, Header("取得する判定")]
	private TYPE_COLL typeColl = TYPE_COLL.COLLISION_ENTER;

	[SerializeField,Header("二回衝突時NG")]
	private bool IS_NG_HIT_TWO   = false;

	/// <summary>
	/// Set by the collision-kind enter or stay callbacks and read through isCollision; the trigger
	/// kind uses IS_COLLIDER instead.
	/// </summary>
	private bool IS_COLLISION    = false;
	private bool IS_COLLIDER     = false;

	/// <summary>
	/// Holds 1 after a stay call that did not match and 0 after one that did; isStay reports
	/// whether it is nonzero.
	/// </summary>
	private int stayCount        = 0;

	private bool isNoObj;//ObjectActiveの数が０であればTrue

	private bool isActive = false;

	/// <summary>
	/// Counts matching enter events for the object's whole life; only the values 1 and 2 or more
	/// change behaviour.
	/// </summary>
	private int collCount = 0;

	//マテリアル変更関係
	[SerializeField, Header("マテリアル変更を行う")]
	private bool isChangeMaterial = false;
	[SerializeField,Header("変更マテリアル")]
	private Material changeMat;
	[SerializeField, Header("マテリアル変更をするモデル")]
	private MeshRenderer changeMesh;

	//エフェクト関係
	[SerializeField, Header("エフェクトを使用する"), Space(10f)]
	private bool IS_USE_EFFECT = false;
	[SerializeField, Header("エフェクト座標を合わせる")]
	private bool IS_EFFECT_POS = false;
	[SerializeField, Header("再生するエフェクト")]
	private ParticleSystem effect;
	//【↓】SE再生用
	[SerializeField, Header("SE再生判定"), Space(10f)]
	private bool IS_SE = false;
	[SerializeField, Header("再生するSE")]
	private AudioManager.SE_INDEX playSE;
	//【↑】SE再生用
	[SerializeField, Header("衝突時ActiveにするGameObject")]
	private List<GameObject> objActive = new List<GameObject>();


	/*-------------------------------*/
	/*-------------------------------*/
	void Start()
	{
		collCount = 0;
		isNoObj = true;

		// Hidden at start so the objects only appear on the first matching hit.
		if (objActive.Count > 0)
		{
			isNoObj =  false;
			isActive = false;
			SetObjectActive(false);           
		}

		//エフェクトがついてたら止めておく
		if (IS_USE_EFFECT)
		{
			// The effect must be assigned whenever IS_USE_EFFECT is on; stopping it keeps it from
			// playing on load.
			effect.Stop();
		}
	}

	public bool isCollision {
		get {return IS_COLLISION;}
	}
	public bool isCollider {
		get {return IS_COLLIDER;}
	}
	public int StayCount {
		get {return stayCount;}
	}
	//stayが起こってるかどうか
	public bool isStay {
		get {return stayCount==0? false:true;}
	}

	private void OnCollisionEnter(Collision _coll){
		if(typeColl != TYPE_COLL.COLLISION_ENTER){
			return;
		}
		bool isHit = (IS_BALL && _coll.gameObject.tag == "Ball") ||
			(IS_TARGET && _coll.gameObject.tag == "Target") ||
			(IS_OBJECT && _coll.gameObject.tag == "Object") ||
			(IS_CHALLENGE_TARGET && _coll.gameObject.tag == "ChallengeTarget");
		if(!isHit){
			return;
		}
		IS_COLLISION = true;
		collCount++;

		// Every hit from the second onward sets the flag again; collCount 2 and 3 both do.
		if (IS_NG_HIT_TWO && collCount >= 2)
		{
			Scene_Challenge.isStageOnceFailed = true;
		}

		if (!isNoObj && collCount == 1)
		{
			SetObjectActive();
		}

		//初回実行のときのみ行われる
		if (isChangeMaterial && collCount == 1)
		{
			ChanegeMaterial();
		}

		if (IS_USE_EFFECT)
		{
			if (IS_EFFECT_POS)
			{
				effect.transform.position = transform.position;
			}
			// Simulate(0) rewinds the system, so Play restarts it even if it is still running from
			// a previous hit.
			effect.Simulate(0);
			effect.Play();
		}
	}

	void OnTriggerEnter(Collider _coll){
		if(typeColl != TYPE_COLL.TRIGGER_ENTER){
			return;
		}
		bool isHit = (IS_BALL && _coll.gameObject.tag == "Ball") ||
			(IS_TARGET && _coll.gameObject.tag == "Target") ||
			(IS_OBJECT && _coll.gameObject.tag == "Object") ||
			(IS_CHALLENGE_TARGET && _coll.gameObject.tag == "ChallengeTarget");
		if(!isHit){
			return;
		}
		IS_COLLIDER = true;
		collCount++;

		if (IS_NG_HIT_TWO && collCount >= 2)
		{
			Scene_Challenge.isStageOnceFailed = true;
		}

		if (!isNoObj && collCount == 1)
		{
			SetObjectActive(true);
		}

		//初回実行のときのみ行われる
		if (isChangeMaterial && collCount == 1)
		{
			ChanegeMaterial();
		}

		if (IS_USE_EFFECT)
		{
			if (IS_EFFECT_POS)
			{
				effect.transform.position = transform.position;
			}
			effect.Simulate(0);
			effect.Play();
		}
	}

	void OnCollisionStay(Collision _coll){
		// Set before the type check, so stay calls under another typeColl, or from tags not
		// tracked, leave it at 1.
		stayCount = 1;
		// Runs only under COLLISION_STAY.
		if(typeColl != TYPE_COLL.COLLISION_STAY){
			return;
		}
		if(IS_BALL){
			if (_coll.gameObject.tag == "Ball") {
				IS_COLLISION = true;
				stayCount = 0;
			}
		}
		if(IS_TARGET){
			if (_coll.gameObject.tag == "Target") {
				IS_COLLISION = true;
				stayCount = 0;
			}
		}
		if(IS_OBJECT){
			if (_coll.gameObject.tag == "Object") {
				IS_COLLISION = true;
				stayCount = 0;
			}
		}
		if (IS_CHALLENGE_TARGET) {
			if (_coll.gameObject.tag == "ChallengeTarget") {
				IS_COLLISION = true;
				stayCount = 0;
			}
		}
	}

	void OnTriggerStay(Collider _coll){
		stayCount = 1;
		// Like OnCollisionStay with its stay type, this one needs TRIGGER_STAY.
		if(typeColl != TYPE_COLL.TRIGGER_STAY){
			return;
		}
		if(IS_BALL){
			if (_coll.gameObject.tag == "Ball") {
				IS_COLLIDER = true;
				stayCount = 0;
			}
		}
		if(IS_TARGET){
			if (_coll.gameObject.tag == "Target") {
				IS_COLLIDER = true;
				stayCount = 0;
			}
		}
		if(IS_OBJECT){
			if (_coll.gameObject.tag == "Object") {
				IS_COLLIDER = true;
				stayCount = 0;
			}
		}
		if (IS_CHALLENGE_TARGET) {
			if (_coll.gameObject.tag == "ChallengeTarget") {
				IS_COLLIDER = true;
				stayCount = 0;
			}
		}
	}


	//-----メソッド-----//

	/// <summary>Visible objects set.
	/// 見えないオブジェクトを起動させる処理</summary>
	///<param name="_isActive">Is active.</param>
	void SetObjectActive(bool _isActive = true)
	{        
		if (objActive.Count > 0)
		{
			for (int i = 0; i < objActive.Count; i++)
			{

				//オブジェクトアクティブ
				objActive[i].SetActive(_isActive);
			}
		}
	}

	//マテリアルの変更
	void ChanegeMaterial()
	{
		// Repeats the caller's check, so calling this with isChangeMaterial off does nothing.
		if(!isChangeMaterial){
			return;
		}
		changeMesh.material = changeMat;
	}
}
