/*
 * Holds a challenge's ball, racket array, camera, desk colliders and on-screen text meshes, and
 * exposes them through getters for other scripts. It also tracks a limit time that callers can
 * extend, and lays out a title-and-value text pair so the title sits left of the value's widest
 * form.
 */
using UnityEngine;

public class ChallengePlayerManager : SingletonCustom<ChallengePlayerManager> {
#pragma warning disable 0414	
	public int ServeRacketNo{ get; set; }	//誰が次に打つか

	[SerializeField, Header("ボール")]	private ChallengeBall ball;

	public ChallengeRacket[] arrayRacket;
	public Camera cameraTarget;

	readonly int MAIN_PLAYER_RACKET_NO;

	//打ちミスをした回数
	int serveMissCnt;

	//チャレンジデータが着いている机
	readonly int DESK_GRAFFITI_MAX	= 18;

	int stockNum;
	float limitTime;

	float ballSetInterval;		//次フレームにボールを用意するまでの時間

	bool isBallSet;

	float BALL_SET_INTERVAL = 0.5f;

	[SerializeField, Header("ストック数表示")] private DisplayStockNum displayStockNum;
	[SerializeField, Header("エフェクト生成ルート")] private Transform rootEffect;
	[SerializeField, Header("残り時間文字")] private TextMesh limitTimeText;
	[SerializeField, Header("残り時間")] private TextMesh limitTimeValueText;
	[SerializeField, Header("ラリー文字")] private TextMesh rallyText;
	[SerializeField, Header("ラリー回数")] private TextMesh rallynumText;
	[SerializeField, Header("汎用文字タイトル")] private TextMesh customTitleText;
	[SerializeField, Header("汎用文字")] private TextMesh customText;
	[SerializeField, Header("机")]private BoxCollider[] deskColliderList;

	readonly Vector3 POS_DEFAULT = new Vector3(0, 8.2f, -3.7f);

	#region オブジェクトプロパティ

	public Transform RootEffect{
		get{ return rootEffect; }
	}

	public BoxCollider[] DeskColliderList{
		get{ return deskColliderList; }
	}

	public Vector3 WorldPosDesk{
		// Requires at least one desk collider; an empty array throws here.
		get{ return deskColliderList[0].transform.position; }
	}
	#endregion

	public void Init(){
		
	}
		
	//---サーブ・レシーブ

	/// <summary>
	/// サーブ5セットループの為の処理 
	/// </summary>
	/// <param name="_retry">フレームを戻したフラグ.</param>
	public void SetServeStandby( bool _retry = false )
	{
	}

	/// <summary>
	/// シーンクラスからのレシーブ
	/// </summary>
	/// <param name="racket_no">Racket no. RACKET_NO_MAX.</param>
	public void OnReceive( int _racket_no ){
		
	}

	//---プレイヤーマネージャー メインループ

	public void Update (){
		
	}

	//---ユーティリティ

	public ChallengeBall GetBall(){
		return ball;
	}

	public float GetLimitTime(){
		return limitTime;
	}

	public void AddLimitTime( float _addTime ){
		// Adds the given amount as-is, so a negative value lowers the time.
		limitTime += _addTime;
	}

	//汎用文字設定

	/// <summary>
	///  int値で小数点以下0の文字用
	/// </summary>
	/// <param name="_title">Title.</param>
	/// <param name="_text">Text.</param>
	/// <param name="_maxText">Max text.</param>
	public void SetCustomText( string _title, string _text, string _maxText ){
		// The widest expected string is set first so the renderer bounds measure it. The title is
		// then placed that width plus 15 units left of the value, and only afterwards is the real
		// value shown. As a result, the title keeps its position as the value changes length.
		customText.text = _maxText;
		customTitleText.text = _title;

		customTitleText.transform.SetPositionX(customText.transform.position.x - customText.gameObject.GetComponent<Renderer>().bounds.size.x-15);
		customText.text = _text;
	}

	/// <summary>
	/// 幅が決まっている文字用
	/// </summary>
	/// <param name="_text">Text.</param>
	public void SetCustomText( string _text ){
		customText.text = _text;
	}

	public int GetStockNum(){
		return stockNum;
	}

	public ChallengeRacket GetRacket( int _player = 0 ){
		// The default 0 returns the first racket; the index must fall within the array.
		return arrayRacket[_player];
	}
}
