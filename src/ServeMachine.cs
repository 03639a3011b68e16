/*
 * Chooses a random serve point, given as an offset from this machine, and computes a launch
 * velocity that carries a ball there over a random flight time. Gizmos mark the serve points in
 * the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServeMachine : MonoBehaviour {
#pragma warning disable 0414

	int serveNo;
	Vector3 serveVec;

	[SerializeField, Header("テスト")]private bool IS_TEST;
	[SerializeField, Header("テストオブジェクト")]private Rigidbody testObj;
	[SerializeField, Header("サーブ点")]private List<Vector3> servePos = new List<Vector3>();
	[SerializeField, Header("サーブ時間")]private ServeTime serveTime = new ServeTime( 0.25f, 0.5f );

	// Use this for initialization
	void Start ()
	{
		if ( IS_TEST ){
			// The returned velocity is not applied to testObj.
			SeekServePos( testObj );
		}	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public Vector3 SeekServePos( Rigidbody _ball ){
		// The integer Random.Range excludes its upper bound, so this picks an index from 0 to
		// Count - 1; the list needs at least one entry.
		serveNo = Random.Range( 0, servePos.Count );

		//サーブを発射するベクトルを計算
		serveVec = CalcManager.GetVelocityPositionVec( _ball.transform.position, transform.position + servePos[serveNo], Random.Range( serveTime.min, serveTime.max ), Physics.gravity.y, true );
		return serveVec;
	}

	void OnDrawGizmos ()
	{
		for (int i = 0; i < servePos.Count; ++i ){
			Gizmos.DrawWireSphere( transform.position + servePos[i], 0.2f );
		}

		Gizmos.DrawCube( transform.position, new Vector3(0.25f, 1f, 0.25f) );
	}

	[System.Serializable] public struct ServeTime {
		public ServeTime( float _min, float _max ){
			min = _min;
			max = _max;
		}

		public float min;
		public float max; 
	}
}
