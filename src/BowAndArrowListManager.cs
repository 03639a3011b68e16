using System.Collections.Generic;
using UnityEngine;

public class BowAndArrowListManager : SingletonCustom<BowAndArrowListManager>
{
	/// <summary>
	/// インサートオーダーデータ
	/// </summary>
	public struct OrderInsertData
	{
		/// <summary>
		/// オーダー番号
		/// </summary>
		public int orderNo;
		/// <summary>
		/// インサート番号
		/// </summary>
		public int[] insertNo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_orderNo"></param>
		/// <param name="_insertNo"></param>
		public OrderInsertData(int _orderNo, int[] _insertNo)
		{
			orderNo = _orderNo;
			insertNo = _insertNo;
		}
	}


	/// <summary>
	/// 弓メッシュリスト
	/// </summary>
	[SerializeField, Header ("弓メッシュリスト")]
	public List<Mesh> bowMeshList;

	/// <summary>
	/// 弦メッシュリスト
	/// </summary>
	[SerializeField, Header ("弦メッシュリスト")]
	public List<Mesh> stringMeshList;

	/// <summary>
	/// 矢メッシュリスト
	/// </summary>
	[SerializeField, Header ("矢メッシュリスト")]
	public List<Mesh> arrowMeshList;

	/// <summary>
	/// マテリアルリスト
	/// </summary>
	[SerializeField, Header ("マテリアルリスト")]
	public List<Material> materialList_Color0;

	/// <summary>
	/// マテリアルリスト
	/// </summary>
	[SerializeField, Header ("マテリアルリスト 色違い")]
	public List<Material> materialList_Color1;

	/// <summary>
	/// サムネイルリスト
	/// </summary>
	[SerializeField, Header ("弓矢サムネイルリスト")]
	public List<Sprite> thumbnailList;


	/// <summary>
	/// 必ず一緒に出現するデータリスト
	/// </summary>
	List<OrderInsertData> selectOrderInsertData;

	/// <summary>
	/// 選択順番
	/// </summary>
	List<int> selectOrderTemp;
	/// <summary>
	/// 選択順番
	/// </summary>
	int[] selectOrderData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BowAndArrowListManager ()
	{
		// 必ず一緒に出現するデータリスト
		List<OrderInsertData> _order = new List<OrderInsertData> ();
		// When item 0 is reached in the order, these items follow it directly in this sequence.
		// Each listed number must be below materialList_Color0.Count, or the insert overruns
		// selectOrderData.
		_order.Add( new OrderInsertData( 0, new int[] { 1, 2, 3, 18, 24, 17, 8, 21, 23, 5, 6, 7, 19, 22, 14, 15, 16,25,26,27,20,9,10,11,12,13,4 ,37,28,29,30,31,32,33,34,35,36} ));
		selectOrderInsertData = _order;

		// 選択順番設定
		selectOrderTemp = new List<int> ();
	}

	public T InstantiateObj<T> ( int _no, GameSaveData.RACKET_COLOR_TYPE _color, Vector3 _pos, Quaternion _rot, Transform _parent = null )
	{
		Object obj = Instantiate ( Resources.Load ( "Object/BowAndArrow" ), _pos, _rot, _parent );
		( obj as GameObject ).GetComponent<BowAndArrowScript>().BowAndArrowSetting ( _no, _color );

		// プレハブを返却の場合
		// GameObjectに変換してから返却
		if ( typeof(T) == typeof (GameObject) )
		{
			// Only a GameObject T takes this path; any other T must be a component on the
			// instantiated prefab.
			return ( T )System.Convert.ChangeType  ( obj, typeof(T) );
		}
		else
		{
			return ( obj as GameObject ).GetComponent<T> ();
		}
	}

	/// <summary>
	/// マテリアル取得
	/// </summary>
	/// <param name="_no">ボール番号</param>
    /// <param name="_color">タイプ</param>
	/// <returns></returns>
	public Material GetMaterial ( int _no, GameSaveData.RACKET_COLOR_TYPE _color = GameSaveData.RACKET_COLOR_TYPE.COLOR_0 )
	{
		if (_color == GameSaveData.RACKET_COLOR_TYPE.COLOR_1)
		{
			return materialList_Color1 [ _no ];
		}
		else
		{
			return materialList_Color0 [ _no ];
		}
	}

	/// <summary>
	/// 弓メッシュ取得
	/// </summary>
	/// <param name="_no"></param>
	/// <returns></returns>
	public Mesh GetBowMesh ( int _no )
	{
		// This overload maps a ball number to its BallType before indexing, unlike the int
		// overloads of the string and arrow meshes, which index by number directly.
		return bowMeshList [ ( int )GameDataParams.GetBallData ( _no ).ballType ];
	}
	public Mesh GetBowMesh ( GameDataParams.BallType _type )
	{
		return bowMeshList [ ( int )_type ];
	}
	/// <summary>
	/// 弦メッシュ取得
	/// </summary>
	/// <param name="_no"></param>
	/// <returns></returns>
	public Mesh GetStringMesh ( int _no )
	{
		return stringMeshList [ _no ];
	}
	public Mesh GetStringMesh ( GameDataParams.BallType _type )
	{
		return stringMeshList [ ( int )_type ];
	}
	/// <summary>
	/// 矢メッシュ取得
	/// </summary>
	/// <param name="_no"></param>
	/// <returns></returns>
	public Mesh GetArrowMesh ( int _no )
	{
		return arrowMeshList [ _no ];
	}
	public Mesh GetArrowMesh ( GameDataParams.BallType _type )
	{
		return arrowMeshList [ ( int )_type ];
	}

	/// <summary>
	/// サムネイルの取得
	/// </summary>
	/// <param name="_no"></param>
	/// <returns></returns>
	public Sprite GetThumbnailSprite(int _no)
	{
		return thumbnailList [ _no ];
	}

	/// <summary>
	/// 選択順番取得
	/// </summary>
	/// <returns></returns>
	public int[] GetSelectOrder ()
	{
		// Built lazily once and cached. The default order is 0..Count-1, with insert lists spliced
		// in after their trigger item.
		if ( selectOrderData == null || selectOrderData.Length == 0 )
		{
			selectOrderData = new int[ materialList_Color0.Count ];

			// 一時データ設定
			for ( int no = 0; no < materialList_Color0.Count; no++ )
			{
				selectOrderTemp.Add ( no );
			}

			// 番号仕分け
			int order = -1;
			for ( int no = 0; no < selectOrderData.Length; no++ )
			{
				// 一時データから取得
				selectOrderData [ no ] = selectOrderTemp [ 0 ];
				selectOrderTemp.RemoveAt ( 0 );

				// 挿入検索
				order = CheckOrderInsert ( selectOrderData [ no ] );

				// 挿入ある場合 挿入実施
				if ( order >= 0 )
				{
					for ( int i = 0; i < selectOrderInsertData [ order ].insertNo.Length; i++ )
					{
						// Advancing no here fills the following slots. The outer loop's no++ then
						// moves past the last inserted slot, and the inserted items are removed
						// from the temp list so they are never placed twice.
						no++;
						selectOrderData [ no ] = selectOrderInsertData [ order ].insertNo [ i ];
						selectOrderTemp.Remove ( selectOrderInsertData [ order ].insertNo [ i ] );
					}
				}
			}
		}

		return selectOrderData;
	}

	/// <summary>
	/// 該当の番号があるか探す
	/// </summary>
	/// <param name="_orderNo"></param>
	/// <returns></returns>
	int CheckOrderInsert ( int _orderNo )
	{
		for ( int i = 0; i < selectOrderInsertData.Count; i++ )
		{
			if ( selectOrderInsertData [ i ].orderNo == _orderNo )
			{
				return i;
			}
		}
		return -1;
    }
}
