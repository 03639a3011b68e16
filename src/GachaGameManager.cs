/*
 * Runs a lottery scene in which the player draws one arrow, or all five at once, and the shelf
 * drawer matching each drawn lot number opens to reveal a prize. GameStart or Restart shuffles the
 * drawer indices and writes a lot number onto each of the five arrows. ChooseArrow and
 * ChooseArrowFivePlay then start coroutines that chain iTween camera and arrow moves with fixed
 * waits, ending in the scene's result display. lotNums and selectedLotNum are shared state:
 * CalcSelectedLotNum must run before PutBowAndArrowInDrawer and OpenDrawer, since both index
 * drawers with selectedLotNum. UpdateMethod is a separate throw state machine driven by BallThrow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;


public class GachaGameManager : SingletonCustom<GachaGameManager>
{
	public enum GameStateType
	{
		THROW_STANDBY = 0,
		THROW_WAIT,
		OBJ_STOP_WAIT,
		THROW_RESULT,
		LANE_RESET,
		NEXT_THROW,
	}

	/// <summary>
	/// Starts at THROW_STANDBY; GameStart and Restart move it to THROW_WAIT, and BallThrow sets
	/// OBJ_STOP_WAIT, which UpdateMethod then consumes.
	/// </summary>
	private GameStateType gameState = GameStateType.THROW_STANDBY;
	public GameStateType GameState { get { return gameState; } set { gameState = value; } }

	public bool CheckGameState( GameStateType _state ) { return gameState == _state; }

	private const int ARROW_NUMS = 5;

	private const float PULL_DRAWER_DISTANCE = 0.5f;

	private const float ARROW_SPACE = 0.5f;

	[SerializeField, Header("シーン")]
	private Scene_Gacha scene;

	[SerializeField, Header("矢を引いた時に移動させるカメラ")]
	private GameObject rootCamera;

	[SerializeField, Header("棚の引き出し(左上から 左→右 上→下 の順で指定)")]
	private GameObject[] drawers;

	[SerializeField, Header("棚の1列分の引き出しの数")]
	private int rowDrawerNum;

	[SerializeField, Header("全ての矢")]
	private GameObject[] allArrows = new GameObject[ ARROW_NUMS ];

	[SerializeField, Header("矢の選択用UI")]
	private GameObject selectUI;

	[SerializeField, Header("スキップボタン")]
	private GameObject skipButton;	

	/// <summary>
	/// 0-based drawer index for each arrow, in allArrows order; the values come from one shuffle,
	/// so they are distinct. The five-arrow sequence reorders the array in place.
	/// </summary>
	private int[] lotNums = new int[ ARROW_NUMS ];

	/// <summary>
	/// Index into drawers of the drawer being filled and opened; it stays -1 until
	/// CalcSelectedLotNum runs.
	/// </summary>
	private int selectedLotNum = -1;

	public System.Action gameEndCallBack = null;

	private float effectTime	= 0f;


	public void Init( System.Action _gameEndCallBack )
	{
		gameEndCallBack	= _gameEndCallBack;

		// The skip button is shown only by ChooseArrowFivePlay.
		skipButton.SetActive(false);
		gameState		= GameStateType.THROW_STANDBY;
	}


	public void GameStart()
	{
		DecideLotNum();
		gameState	= GameStateType.THROW_WAIT;
	}

	public void Restart()
	{
		DecideLotNum();
		gameState	= GameStateType.THROW_WAIT;
	}

	public void UpdateMethod()
	{
		// Only OBJ_STOP_WAIT and LANE_RESET change state here; the other states wait for outside
		// calls.
		switch( gameState )
		{
			case GameStateType.THROW_STANDBY:
				break;
			case GameStateType.THROW_WAIT:
				break;
			case GameStateType.OBJ_STOP_WAIT:
				// The state is switched before the callback, so the callback fires once per throw,
				// and any state the callback sets is kept.
				gameState = GameStateType.THROW_RESULT;
				if( gameEndCallBack != null ){
					gameEndCallBack();
				}
				break;
			case GameStateType.THROW_RESULT:
				break;
			case GameStateType.LANE_RESET:
				gameState	= GameStateType.NEXT_THROW;
				break;
			default:
				break;
		}
	}

	public void LateUpdateMethod()
	{
	}

	public void ClickSkipButton()
	{
		// The string form of StopCoroutine stops coroutines started by that name, which is how
		// ChooseArrowFivePlay starts it; the result then shows at once, and drawers not yet
		// reached stay closed.
		StopCoroutine( "MoveArrowFivePlay" );

		skipButton.SetActive(false);
		ShowResult();
	}

	/// <summary>
	/// Shuffles 0..drawers.Length-1 with a Fisher–Yates pass and hands the first five to the
	/// arrows, so no two arrows share a drawer; drawers needs at least ARROW_NUMS entries.
	/// </summary>
	private void DecideLotNum()
	{
		int num = drawers.Length;
		int[] lotNumTmp = new int[num];

		for(int i=0; i<num; i++)
		{
			lotNumTmp[i] = i;
		}

		int n = num;
		while(n > 1)
		{
			int tmp = 0;
			// Integer Random.Range excludes its upper bound, so k falls in 0..n-1 and an element
			// may swap with itself; with 12 drawers, the first pass swaps slot 11 with any of
			// 0..11.
			int k = Random.Range(0,n);
			n--;
			tmp = lotNumTmp[n];
			lotNumTmp[n] = lotNumTmp[k];
			lotNumTmp[k] = tmp;
		}

		for(int i=0; i<ARROW_NUMS; i++)
		{
			// Stored before the label lookup, so an arrow without a LotNum child still gets its
			// lot number.
			lotNums[i] = lotNumTmp[i];

			Transform lotNum = allArrows[i].transform.Find("LotPaper/LotNum");
			if(!lotNum){
				continue;
			}
			TMPro.TextMeshPro tmpLotNum = lotNum.GetComponent<TMPro.TextMeshPro>();
			if(tmpLotNum)
			{
				// Labels are 1-based, so lot 0 is shown as 1; numbers above 10 get font size 5 and
				// the rest get 8.
				tmpLotNum.text = GetChineseNumText(lotNums[i]+1);
				if(lotNums[i]+1 > 10){
					tmpLotNum.fontSize = 5;
				}else{
					tmpLotNum.fontSize = 8;
				}
			}
		}
	}

	/// <summary>
	/// Maps 1 to 12 to a numeral label; any other number gets no label text, so lots above 12 show
	/// no numeral.
	/// </summary>
	private string GetChineseNumText(int num)
	{
		string text;
		switch(num)
		{
		case 1:  text = "一"; break;
		case 2:  text = "二"; break;
		case 3:  text = "三"; break;
		case 4:  text = "四"; break;
		case 5:  text = "五"; break;
		case 6:  text = "六"; break;
		case 7:  text = "七"; break;
		case 8:  text = "八"; break;
		case 9:  text = "九"; break;
		case 10: text = "十"; break;
		case 11: text = "十一"; break;
		case 12: text = "十二"; break;
		default: text = ""; break;
		}
		return text;
	}

	public void BallThrow()
	{
		scene.menu.HideInstructionText();

		scene.BallThrow();
		// The next UpdateMethod call sees this state, moves it to THROW_RESULT and fires
		// gameEndCallBack.
		gameState = GameStateType.OBJ_STOP_WAIT;
	}


	public void ChooseArrow( GameObject arrow )
	{
		selectUI.SetActive( false );

		scene.StartedGame();

		StartCoroutine( "MoveArrow", arrow );
	}

	/// <summary>
	/// Single-draw timeline: lift for 1s (of a 2s tween), rotate and zoom to the tip, after 1.5s
	/// zoom to the matching drawer and place the prize, after 1s open it, and after 1s more show
	/// the result.
	/// </summary>
	private IEnumerator MoveArrow( GameObject arrow )
	{
		DrawArrow( arrow );

		yield return new WaitForSeconds( 1f );

		RotateArrow( arrow );

		ZoomArrowTip( arrow );

		yield return new WaitForSeconds( 1.5f );

		ZoomDrawer( arrow );

		yield return new WaitForSeconds( 1f );

		OpenDrawer();

		yield return new WaitForSeconds( 1f );

		ShowResult();
	}

	private void DrawArrow( GameObject arrow )
	{
		// The arrow rises 1 unit over 2s while the camera rig backs off 0.3 in z (0.5 × 0.6) and
		// its first child rotates to x 0.
		iTween.MoveTo( arrow,
			iTween.Hash(
				"y", arrow.transform.position.y + 1f,
				"time", 2f ) );

		iTween.MoveBy( rootCamera.gameObject,
			iTween.Hash(
				"z", ( -PULL_DRAWER_DISTANCE ) * 0.6f,
				"time", 2f ) );

		GameObject[] childObj = rootCamera.GetChildren();
		iTween.RotateTo( childObj[0].gameObject,
			iTween.Hash(
				"x", 0f,
				"time", 2f ) );
	}

	private void RotateArrow( GameObject arrow )
	{
		iTween.RotateTo( arrow,
			iTween.Hash(
				"z", -250f ) );
	}

	/// <summary>
	/// Keeps the target's x and y and sets z halfway between the camera and the target: camera z
	/// -10 and target z 0 give distance.z 10, so the new z is -5.
	/// </summary>
	private Vector3 CalcCameraPositionAfterZoom( Vector3 pos )
	{
		Vector3 distance = pos - rootCamera.transform.position;
		Vector3 newCameraPosition = pos;
		newCameraPosition.z -= distance.z/2;

		return newCameraPosition;
	}

	private void ZoomArrowTip( GameObject arrow )
	{
		Transform anchor = arrow.transform.Find( "ZoomAnchor" );
		if( !anchor ){
			return;
		}

		// 回転前の矢の先端の座標
		Vector3 distance = anchor.position - arrow.transform.position;

		// 回転させる
		distance = Quaternion.Euler( 0f, 0f, -160f ) * distance;
		// Adding the arrow position back turns the offset, rotated -160° about Z, into a world
		// point around the arrow's pivot; the camera then zooms halfway toward it in z.
		distance += arrow.transform.position;

		// カメラのズーム位置の座標
		Vector3 newCameraPosition = CalcCameraPositionAfterZoom( distance );

		iTween.MoveTo( rootCamera.gameObject, newCameraPosition, 0.8f );
	}

	private void CalcSelectedLotNum( int index )
	{
		// For a positive rowDrawerNum the column and row recombine to the lot number itself: lot 7
		// with 3 drawers per row gives x 1, y 2, 1 + 2×3 = 7.
		int x = lotNums[index] % rowDrawerNum;
		int y = lotNums[index] / rowDrawerNum;
		selectedLotNum = x + y * rowDrawerNum;
	}

	private void PutBowAndArrowInDrawer( int getDataNoIndex=0 )
	{
		// The prize comes from scene.GetDataNo and GetDataColor at getDataNoIndex (0 for a single
		// draw, the sorted position for five) and spawns at the selected drawer.
		GameObject bowAndArrow = SingletonCustom< BowAndArrowListManager >.Instance.InstantiateObj<GameObject>( scene.GetDataNo[getDataNoIndex], scene.GetDataColor[getDataNoIndex], drawers[selectedLotNum].transform.position, Quaternion.identity, null );

		bowAndArrow.transform.parent = drawers[selectedLotNum].transform;
		bowAndArrow.transform.localScale = new Vector3( 3.5f, 3.5f, 3.5f );
		// Scale and position are set after parenting, so they are relative to the drawer; the
		// rotation keeps the prize's y angle and sets x 90 and z 45.
		bowAndArrow.transform.localPosition = new Vector3( 0f, -0.12f, -0.15f );
		bowAndArrow.GetComponent<BowAndArrowScript>().ArrowPosSetting();

		Vector3 drawerAngles = bowAndArrow.transform.localRotation.eulerAngles;
		drawerAngles.x = 90f;
		drawerAngles.z = 45f;
		bowAndArrow.transform.localRotation = Quaternion.Euler( drawerAngles );
	}

	private void ZoomDrawer( GameObject arrow )
	{
		// 引いた矢の番号を調べる
		string getName = arrow.name.Substring( arrow.name.Length - 1 );
		// The arrow number is the last character of the name, 1-based: a name ending in "3" gives
		// index 2. Only one digit is read, and a name that does not end in a digit makes int.Parse
		// throw.
		int decideNum = int.Parse( getName ) - 1;

		// 棚の何箇所目に対応するかを調べる
		CalcSelectedLotNum( decideNum );

		PutBowAndArrowInDrawer();

		// 棚の中央の座標と同一線上かつ手前になるように移動
		Vector3 pos = drawers[ selectedLotNum ].transform.position;
		Vector3 newCameraPosition = CalcCameraPositionAfterZoom( pos );
		// The camera stops 1.5 above the halfway point and 0.5 further back in z, then its child
		// rotates to x 45 over 1s.
		newCameraPosition.y += 1.5f;
		newCameraPosition.z -= 0.5f;
		iTween.MoveTo( rootCamera.gameObject, newCameraPosition, 1f );

		// カメラを広げて撮るため、子オブジェクトを回転させる
		GameObject[] childObj = rootCamera.GetChildren();
		iTween.RotateTo( childObj[0].gameObject,
			iTween.Hash(
				"x", 45f,
				"time", 1f ) );
	}

	/// <summary>
	/// MoveBy is relative, so each call slides the selected drawer out a further
	/// PULL_DRAWER_DISTANCE in z, using iTween's default duration; the drawer sound plays at the
	/// same time.
	/// </summary>
	private void OpenDrawer()
	{
		// 選択された引き出しを開ける
		iTween.MoveBy( drawers[ selectedLotNum ],
			iTween.Hash(
				"z", PULL_DRAWER_DISTANCE ) );

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SE_DRAWER_OPEN, false );
	}

	private void ShowResult()
	{
		scene.ShowResult();
	}


	public void ChooseArrowFivePlay()
	{
		selectUI.SetActive( false );

		skipButton.SetActive(true);

		scene.StartedGame();

		// Started by name so ClickSkipButton can stop it with the same string.
		StartCoroutine( "MoveArrowFivePlay" );
	}

	private IEnumerator MoveArrowFivePlay()
	{
		DrawAllArrows();

		yield return new WaitForSeconds( 1f );

		RotateAllArrows();

		AlignAllArrows();

		yield return new WaitForSeconds( 1f );

		ZoomFirstArrowTip( allArrows[0] );

		yield return new WaitForSeconds( 1.3f );

		// Each of the four passes shifts the whole row left by ARROW_SPACE; after AlignAllArrows
		// this brings the next arrow to the x that the previous one held.
		for( int i=1; i<5; i++ )
		{
			MoveArrowsAfterTheSecond( );

			yield return new WaitForSeconds( 1.3f );
		}

		// Sorting descending turns lots {3,9,0,11,5} into {11,9,5,3,0}, so drawers open from
		// highest lot to lowest and prize i goes into the i-th of them; the arrow labels were
		// written earlier and do not change.
		System.Array.Sort( lotNums,
			(a,b) => b - a );

		// Holds the camera z chosen for the first drawer; later drawers reuse it, so the camera
		// only pans in x and y.
		float distanceCamera = 0f;

		for( int i=0; i<5; i++ )
		{
			ZoomDrawerAscOfLotNums( i, ref distanceCamera );

			yield return new WaitForSeconds( 0.7f );

			OpenDrawer();

			yield return new WaitForSeconds( 0.8f );
		}

		skipButton.SetActive(false);
		ShowResult();
	}

	private void DrawAllArrows()
	{
		for( int i=0; i<5; i++ )
		{
			iTween.MoveTo( allArrows[i],
				iTween.Hash(
					"y", allArrows[i].transform.position.y + 1f,
					"time", 2f ) );
		}

		iTween.MoveBy( rootCamera.gameObject,
			iTween.Hash(
				"z", ( -PULL_DRAWER_DISTANCE ) * 0.6f,
				"time", 2f ) );

		GameObject[] childObj = rootCamera.GetChildren();
		iTween.RotateTo( childObj[0].gameObject,
			iTween.Hash(
				"x", 0f,
				"time", 2f ) );
	}

	private void RotateAllArrows()
	{
		for( int i=0; i<5; i++ )
		{
			iTween.RotateTo( allArrows[i],
				iTween.Hash(
					"x", 0f,
					"y", 0f,
					"z", -250f ) );
		}
	}

	private void AlignAllArrows()
	{
		for( int i=0; i<5; i++ )
		{
			// Targets are measured from arrow 0's current position: arrow i goes to x0 + i×0.5, so
			// arrow 4 ends 2 units right of arrow 0, at arrow 0's y and z.
			float addPositionX = allArrows[0].transform.position.x + ( i*ARROW_SPACE );

			iTween.MoveTo( allArrows[i],
				iTween.Hash(
					"x", addPositionX,
					"y", allArrows[0].transform.position.y,
					"z", allArrows[0].transform.position.z
				) );
		}
	}

	private void ZoomFirstArrowTip( GameObject arrow )
	{
		Transform anchor = arrow.transform.Find( "ZoomAnchor" );
		if( !anchor ){
			return;
		}

		// カメラのズーム位置の座標
		Vector3 newCameraPosition = CalcCameraPositionAfterZoom( anchor.position );

		iTween.MoveTo( rootCamera.gameObject, newCameraPosition, 0.8f );
	}

	private void MoveArrowsAfterTheSecond(  )
	{
		for( int i=0; i<5; i++ )
		{
			// Each call moves every arrow ARROW_SPACE left of wherever it is when called.
			float newPositionX = allArrows[i].transform.position.x - ARROW_SPACE;

			iTween.MoveTo( allArrows[i],
				iTween.Hash(
					"x", newPositionX
				) );
		}
	}

	/// <summary>
	/// index is the position in the sorted lotNums, not an arrow number; it picks both the drawer
	/// and the prize.
	/// </summary>
	private void ZoomDrawerAscOfLotNums( int index, ref float distance )
	{
		// 棚の何箇所目に対応するかを調べる
		CalcSelectedLotNum( index );

		PutBowAndArrowInDrawer( index );

		// 棚の中央の座標と同一線上かつ手前になるように移動
		Vector3 pos = drawers[ selectedLotNum ].transform.position;
		Vector3 newCameraPosition = CalcCameraPositionAfterZoom( pos );
		newCameraPosition.y += 1.5f;

		// The first drawer fixes the camera z (0.5 back from the halfway point) and stores it in
		// distance for the following calls.
		if( index == 0 )
		{
			newCameraPosition.z -= 0.5f;
			distance = newCameraPosition.z;
		}
		else
		{
			newCameraPosition.z = distance;
		}

		iTween.MoveTo( rootCamera.gameObject, newCameraPosition, 1f );

		// カメラを広げて撮るため、子オブジェクトを回転させる
		if( index == 0 )
		{
			GameObject[] childObj = rootCamera.GetChildren();
			iTween.RotateTo( childObj[0].gameObject,
				iTween.Hash(
					"x", 45f,
					"time", 1f ) );
		}
	}
}
